/*
 * Wraps one FMOD Studio event instance so game code can start, stop, pause and set parameters on
 * it. Every constructor passes through Init, which creates the event from FMOD_StudioSystem, looks
 * up the named parameters once into two parallel arrays, optionally starts playback, and then
 * registers the sound with the scene's SoundManager. That registration lets the manager pause all
 * sounds together and stop and release them when it is disabled. Parameter calls without a name
 * act on the first parameter given; named calls find their slot with a linear search through the
 * stored names.
 */
using UnityEngine;
using FMOD.Studio;

namespace Bellaria.FMOD
{
    public class BellariaSound
    {   
        /// <summary>
        /// Kept so PlayOneShot can fire a separate copy of the same event without touching _sound.
        /// </summary>
        private string _assetPath { get; set; }

        private EventInstance _sound { get; set; }
        /// <summary>
        /// Parallel to _parameters: the name at index i belongs to the handle at index i. Both stay
        /// null when the sound is built without parameters.
        /// </summary>
        private string[] _parameterNames { get; set; }
        private ParameterInstance[] _parameters { get; set; }
        private SoundManager _soundManager { get; set; }

        public BellariaSound(FMODAsset asset)
        {
            Init(asset.path, null, false);
        }

        public BellariaSound(string assetPath)
        {
            Init(assetPath, null, false);
        }

        /// <summary>
        /// The single parameter becomes index 0, which is the slot that Start(float, bool) and
        /// SetParameter(float) write to.
        /// </summary>
        public BellariaSound(FMODAsset asset, string parameter)
        {
            Init(asset.path, new string[] { parameter }, false);
        }
        public BellariaSound(FMODAsset asset, string parameter, bool startImmediatly)
        {
            Init(asset.path, new string[] { parameter }, startImmediatly);
        }

        /// <summary>
        /// Order matters: the first name in parameters becomes index 0, the slot that the unnamed
        /// overloads use.
        /// </summary>
        public BellariaSound(FMODAsset asset, bool startImmediatly, params string[] parameters)
        {
            Init(asset.path, parameters, startImmediatly);
        }

        private void Init(string assetPath, string[] parameters, bool startImmediatly)
        {
            _assetPath = assetPath;

            // Every other method acts on this one instance handle.
            _sound = FMOD_StudioSystem.instance.GetEvent(assetPath);

            if (parameters != null)
            {
                _parameters = new ParameterInstance[parameters.Length];
                _parameterNames = new string[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    _parameterNames[i] = parameters[i];

                    ParameterInstance param;

                    // The handle is fetched once here, so later get and set calls go straight to
                    // it instead of looking the name up again.
                    _sound.getParameter(parameters[i], out param);
                    _parameters[i] = param;
                }
            }
            if (startImmediatly)
            {
                _sound.start();
            }

            // Runs after any immediate start, so the manager receives a sound that may already be
            // playing.
            UpdateManager();
        }

        private float Value
        {
            get;
            set;
        }

        public bool IsUpdated { get; set; }

        /// <summary>
        /// Starts sound play.
        /// </summary>
        /// <param name="forcePlay">If true method will play the sound even it's already playing. If false the play method will just make sure that the sound plays once.</param>
        public void Start(bool forcePlay = true)
        {
            PLAYBACK_STATE state;

            // The state is read on both paths but only matters when forcePlay is false. For
            // example, a call while the state is PLAYING does nothing, and a call while it is
            // STOPPED starts the event.
            _sound.getPlaybackState(out state);

            if (forcePlay)
            {
                _sound.start();
            }
            else
            {
                if (state == PLAYBACK_STATE.STOPPED)
                {
                    _sound.start();
                }
            }
        }

        public void Start(float parameterValue, bool forcePlay = true)
        {

            // The value is set before Start so the event begins with it.
            _parameters[0].setValue(parameterValue);
            Start(forcePlay);
        }

        public float GetParameterValue(string parameterName)
        {
            // The index counts the names that do not match until the first one that does. For
            // example, with names {"transition", "Pause"} and "Pause", the index goes up once at i
            // = 0, then the loop breaks at i = 1, giving index 1.
            int indexOfParameter = 0;
            for (int i = 0; i < _parameterNames.Length; i++)
            {
                if (parameterName == _parameterNames[i])
                    break;
                else
                    indexOfParameter++;
            }


            float value;
            _parameters[indexOfParameter].getValue(out value);

            return value;
        }

        public void SetParameter(float value)
        {
            _parameters[0].setValue(value);
        }

        public void SetParameter(float value, string parameterName)
        {
            // Uses the same first-match search as GetParameterValue.
            int indexOfParameter = 0;
            for (int i = 0; i < _parameterNames.Length; i++)
            {
                if (parameterName == _parameterNames[i])
                    break;
                else
                    indexOfParameter++;
            }

            _parameters[indexOfParameter].setValue(value);
        }

        /// <summary>
        /// Stops the sound play and releases sounds resources.
        /// </summary>
        public void StopAndRelease(bool allowFadeout = true)
        {
            // Stopping comes before release, so with allowFadeout the fade can still finish before
            // FMOD destroys the released instance.
            Stop(allowFadeout);
            _sound.release();
        }

        public void Pause(bool value)
        {
            _sound.setPaused(value);
        }

        public void Stop(bool allowFadeout = true)
        {
            if (_sound != null)
            {
                // ALLOWFADEOUT lets the event's fades play out; IMMEDIATE cuts the sound off at
                // once.
                global::FMOD.Studio.STOP_MODE mode = allowFadeout ? STOP_MODE.ALLOWFADEOUT : STOP_MODE.IMMEDIATE;

                _sound.stop(mode);
            }
        }

        public PLAYBACK_STATE GetPlaybackState()
        {
            PLAYBACK_STATE state;
            _sound.getPlaybackState(out state);
            return state;
        }

        /// <summary>
        /// This is for quickfix for playing one shot sounds.
        /// </summary>
        public void PlayOneShot()
        {
            // A fire-and-forget play at the world origin. It ignores _sound, so this instance's
            // parameters, pause state and Stop do not affect it.
            FMOD_StudioSystem.instance.PlayOneShot(_assetPath, Vector3.zero);
        }

        private void PlaySound(global::FMOD.Studio.EventInstance sound)
        {
            // play sound
            sound.start();
        }

        private void UpdateManager()
        {
            // The scene search runs only while no manager is cached. If the scene has no
            // SoundManager, the sound stays unregistered and the caller must stop and release it.
            if (_soundManager == null)
            {
                _soundManager = GameObject.FindObjectOfType<SoundManager>();
            }
            if (_soundManager != null)
            {
                _soundManager.AddSound(this);
            }
        }

    }
}
