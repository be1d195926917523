// Stand-in for Unity's ParticleSystem: playing or not, and its settings (no particles are drawn).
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

        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }
}
