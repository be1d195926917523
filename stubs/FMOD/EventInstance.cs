// Stand-in for FMOD Studio's event instance (FMOD.Studio.EventInstance): no audio here, it keeps its own state.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public class EventInstance
    {
        private PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        private Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();

        public EventInstance(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The event's path, as FMOD_StudioSystem.GetEvent was given it.
        /// </summary>
        public string path { get; private set; }

        public bool paused { get; private set; }

        /// <summary>
        /// The event's parameters by name, for the host to show.
        /// </summary>
        public IDictionary<string, ParameterInstance> Parameters
        {
            get { return parameters; }
        }

        public bool released { get; private set; }

        public void start()
        {
            state = PLAYBACK_STATE.PLAYING;
        }

        /// <summary>
        /// Immediate stops at once; a fade-out is stopping until the studio system's next update.
        /// </summary>
        public void stop(STOP_MODE mode)
        {
            if (mode == STOP_MODE.IMMEDIATE)
            {
                state = PLAYBACK_STATE.STOPPED;
            }
            else if (state == PLAYBACK_STATE.PLAYING)
            {
                state = PLAYBACK_STATE.STOPPING;
            }
        }

        public void release()
        {
            released = true;
        }

        public void setPaused(bool paused)
        {
            this.paused = paused;
        }

        public void getPlaybackState(out PLAYBACK_STATE state)
        {
            state = this.state;
        }

        /// <summary>
        /// The same parameter every time for a name; a new one starts at 0.
        /// </summary>
        public void getParameter(string name, out ParameterInstance instance)
        {
            if (!parameters.TryGetValue(name, out instance))
            {
                instance = new ParameterInstance();
                parameters[name] = instance;
            }
        }

        /// <summary>
        /// A fade-out has no length here: it ends at the studio system's next update, unless paused.
        /// </summary>
        internal void EndFadeOut()
        {
            if (state == PLAYBACK_STATE.STOPPING && !paused)
            {
                state = PLAYBACK_STATE.STOPPED;
            }
        }
    }
}
