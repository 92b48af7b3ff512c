// Stand-in for the Unity engine's ParticleSystem (the Unity 5 era start* properties). No particles
// are simulated: Play starts the clock, and a system that does not loop stops playing after its
// start delay + duration + start lifetime of game time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;

        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - startTime < startDelay + duration + startLifetime); }
        }

        /// <summary>Playback position in seconds since Play.</summary>
        public float time
        {
            get { return playing ? Time.time - startTime : 0f; }
            set { startTime = Time.time - value; }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (!p.isPlaying)
                {
                    p.playing = true;
                    p.startTime = Time.time;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.playing = false;
            }
        }

        // No particles are alive, so there is nothing to clear.
        public void Clear(bool withChildren = true) { }

        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
