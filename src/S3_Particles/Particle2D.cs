using UnityEngine;

namespace S3_Particles
{
    /// <summary>
    /// Plays pooled particles on the given layer (the UI layer) at a screen element's world
    /// position.
    /// </summary>
    public class Particle2D
    {
        private int layer;

        public Particle2D(int layer)
        {
            this.layer = layer;
        }

        /// <summary>
        /// Places the named particle at position and plays it at the given size; an unknown name
        /// plays nothing.
        /// </summary>
        public void OnWorld(string name, Vector3 position, bool withChildren, int size)
        {
            ParticleManager manager = ParticleManager.instance;
            ParticleSystem p = manager.SetParticle(manager.GetParticle(name), position, Quaternion.identity, null);
            if (p == null)
                return;

            p.gameObject.layer = layer;
            p.startSize = size;
            p.Play(withChildren);
        }
    }
}
