using UnityEngine;

namespace S3_Particles
{
    /// <summary>
    /// Pairs a prefab with its ParticleSystem, taking the name from the GameObject. Priority starts
    /// at 0.
    /// </summary>
    public class ParticleUnit
    {
        public string name;
        public GameObject prefab;
        public ParticleSystem particle;
        public int priority;

        /// <summary>
        /// Create a new particle unit to be managed
        /// </summary>
        public ParticleUnit(GameObject g)
        {
            name = g.name;
            prefab = g;
            // The prefab must carry a ParticleSystem for Play to have something to start.
            particle = g.GetComponent<ParticleSystem>();
            priority = 0;
        }

        /// <summary>
        /// particle instance
        /// </summary>
        public void Play()
        {
            particle.Play();
        }
    }
}
