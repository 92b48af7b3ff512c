/*
 * Plays pooled particles through the singleton ParticleManager with overridden start settings.
 * Each path fetches a system by name, then positions and parents it with SetParticle. It returns
 * quietly if the pool gave null; otherwise it sets fields and calls Play. The shorter overloads
 * default start size to 5 and color to white.
 */
using UnityEngine;

namespace S3_Particles.Extras
{
    public class ParticleExtra
    {
        public ParticleManager particleManager;


        public ParticleExtra()
        {
            // The manager is captured once here. If no manager exists yet, reading instance
            // creates one, which finds or instantiates a pool.
            this.particleManager = ParticleManager.instance;
        }

        /// <summary>
        /// Extra Play with startSpeed
        /// </summary>
        public void Play(string name,Vector3 position,Quaternion rotation,Transform parent, float startSpeed)
        {
            Play(name, position, rotation, parent, startSpeed, 5f);
        }

        /// <summary>
        /// Extra Play with startSpeed, startSize
        /// </summary>
        public void Play(string name, Vector3 position, Quaternion rotation, Transform parent, float startSpeed,float startSize)
        {
            Play(name, position, rotation, parent, startSpeed, startSize, Color.white);
        }

        /// <summary>
        /// Extra Play with startSpeed, startSize and startColor
        /// </summary>
        public void Play(string name, Vector3 position, Quaternion rotation, Transform parent, float startSpeed, float startSize, Color32 startColor)
        {
            var p = this.particleManager.SetParticle(this.particleManager.GetParticle(name), position, rotation, parent);
            if (p == null)
                return;

            // These values are written after positioning and before Play, so they apply to the
            // particles emitted by this call.
            p.startSpeed = startSpeed;
            p.startSize = startSize;
            p.startColor = startColor;
            
            p.Play();
        }

        /// <summary>
        /// Extra Play with startSpeed, startSize, startColor and looping
        /// </summary>
        public void Play(string name, Vector3 position, Quaternion rotation, Transform parent, float startSpeed, float startSize , Color32 startColor, bool isLooping)
        {
            ParticleSystem p = this.particleManager.SetParticle(this.particleManager.GetParticle(name), position, rotation, parent);
            if (p == null)
                return;

            p.startSpeed = startSpeed;
            p.startSize = startSize;
            p.startColor = startColor;
            // Looping is set before Play so the system starts in the requested mode.
            p.loop = isLooping;

            p.Play();
        }

        /// <summary>
        /// 지정된 파티클을 스케일과 위치 오프셋을 적용해 재생한다
        /// </summary>
        /// <example>PlayScaled("name", transform, transform, Vector3.one, Vector3.zero);</example>
        public void PlayScaled(string name , Transform t, Transform parent,Vector3 scale,Vector3 posOffset,bool hasDelay = false,float delayValue=1f)
        {
            var p = particleManager.SetParticle(particleManager.GetParticle(name), t.position, t.rotation, parent);
            if (p == null)
                return;

            // startDelay is changed only when hasDelay is true; otherwise the system keeps the
            // delay it already has.
            if (hasDelay ==true)
                p.startDelay = delayValue;

            p.transform.localScale = scale;
            // The local position overrides the world position SetParticle just set from t,
            // relative to the system's current parent. For example, a zero posOffset puts it at
            // that parent's origin.
            p.transform.localPosition = posOffset;
            p.Play();
        }
    }
}
