// Stand-in for Unity's ParticleSystem: playing or not, its playback time and its settings (no particles are drawn).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float emissionRate = 10f;
        [NonSerialized] bool playing;
        [NonSerialized] public float time;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Moves the playback time on by t (from 0 when restart).
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }
}
