using S3_Particles;
using S3_Particles.Extras;
using UnityEngine;

public class ParticleManager 
{
    //Singleton Instance
    static ParticleManager _instance = null;
    /// <summary>
    /// Singleton instance
    /// </summary>
    public static ParticleManager instance
    {
        get 
        {
            // Created on first use with no pool, so the constructor has to find or load one.
            if (_instance == null)
                _instance = new ParticleManager(null);
            return _instance;
        }
    }

    public ParticlePool particlePool;
    public string FallbackPoolPath = "Particles_S3/Particle Pool";

    private ParticleExtra _extra;
    public ParticleExtra extra 
    {
        get
        {
            // Created on first access and reused afterwards.
            _extra = _extra ?? new ParticleExtra();
            return _extra;
        }
    }

    private Particle2D _particle2D;
    public Particle2D play2D
    {
        get
        {
            // Created on first access with the argument 5 and reused afterwards.
            _particle2D = _particle2D ?? new Particle2D(5);
            return _particle2D;
        }
    }

    /// <summary>
    /// Create an instance of the manager
    /// </summary>
    /// <param name="pool">Pool of the manager handles</param>
    public ParticleManager(ParticlePool pool)
    {
        // Only the first manager registers itself. A later one returns before any pool is
        // assigned.
        if (_instance != null)
            return;
        _instance = this;

        //Automatically find Pool or Instantiate
        particlePool = pool 
            ?? Object.FindObjectOfType(typeof(ParticlePool)) as ParticlePool 
            ?? (Object.Instantiate(Resources.Load(FallbackPoolPath)) as GameObject).GetComponent<ParticlePool>();

        // The pool comes from the argument, else from the scene, else it is instantiated from the
        // Resources prefab at FallbackPoolPath.
        particlePool.enabled = true;
    }

    /// <summary>
    /// Set the position and rotation of a particle then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    public void Play(string name)
    {
        // With only a name, the particle plays at the world origin with identity rotation and
        // keeps its current parent.
        Play(name, Vector3.zero);
    }

    /// <summary>
    /// Set the position and rotation of a particle then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    /// <param name="copyTransform">Where the particle will be played</param>
    public void Play(string name, Transform copyTransform)
    {
        Play(name, copyTransform.position, copyTransform.rotation);
    }

    /// <summary>
    /// Set the position and rotation of a particle then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    /// <param name="copyTransform">Where the particle will be played</param>
    /// <param name="parent">Parent of the particle</param>
    public void Play(string name, Transform copyTransform, Transform parent)
    {
        Play(name, copyTransform.position, copyTransform.rotation, parent);
    }

    /// <summary>
    /// Set the position then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    /// <param name="position">Where the particle will be played</param>
    public void Play(string name, Vector3 position)
    {
        Play(name, position, Quaternion.identity);
    }

    /// <summary>
    /// Set the position and rotation of a particle then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    /// <param name="position">Where the particle will be played</param>
    /// <param name="rotation">Rotation of the particle when played</param>
    public void Play(string name, Vector3 position, Quaternion rotation)
    {
        Play(name, position, rotation, null);
    }
    
    /// <summary>
    /// Set the position and rotation of a particle then play it
    /// </summary>
    /// <param name="name">name of the particle</param>
    /// <param name="position">Where the particle will be played</param>
    /// <param name="rotation">Rotation of the particle when played</param>
    /// <param name="parent">Parent of the particle</param>
    public void Play(string name, Vector3 position, Quaternion rotation, Transform parent)
    {
        ParticleSystem p = SetParticle(particlePool.GetUnit(name,true), position, rotation, parent);
        if (p == null)
            return;

        p.Play();
    }

    /// <summary>
    /// 파티클의 포지션, 로테이션 그리고 패런트를 세팅한다
    /// </summary>
    public ParticleSystem SetParticle(ParticleSystem p, Vector3 position, Quaternion rotation, Transform parent)
    {
        // Returning null lets every Play overload skip playing instead of throwing.
        if (p == null)
        {
            try { Debug.LogError("this particle return null"); }
            catch { }
            return null;
        }

        // A null parent keeps the current parent, so a pooled particle stays under whatever it was
        // last attached to.
        p.transform.parent = (parent)?
            parent : p.transform.parent;
        
        // World rotation and position are set after reparenting, so the new parent does not shift
        // them.
        p.transform.rotation = rotation;
        p.transform.position = position;

        return p;
    }

    public ParticleSystem GetParticle(string name)
    {
        return particlePool.GetUnit(name, true);
    }

}
