/*
 * Stops and clears the ParticleSystem on the same object whenever it goes off-screen. When a
 * looping system becomes visible again, it restarts and jumps playback to half its start lifetime
 * so it looks already running.
 */
using UnityEngine;

public class ParticleOptimizer : MonoBehaviour {

    [SerializeField]
    private bool isSeen;

    private ParticleSystem ps;

	void Awake () {

        ps = GetComponent<ParticleSystem>();          

        if (ps == null)
        {
            enabled = false;
            return;
        }

        this.isSeen = false;        
	}
	
	void OnEnable () {

        this.isSeen = false;
        ps.Stop(true);
        ps.Clear(true);     
		
	}

    void OnBecameInvisible()
    {
        ps.Stop(true);
        ps.Clear(true);
        this.isSeen = false;
    }

    void OnBecameVisible()
    {
        this.isSeen = true;
        if (ps.loop)
        {
            ps.Play(true);
            ps.time = ps.startLifetime * 0.5f;
        }
    }
}
