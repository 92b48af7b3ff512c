using UnityEngine;

public class tryParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Reading the instance creates the manager if needed, which finds or loads the pool.
        ParticleManager pManager = ParticleManager.instance;
        
	}
	
	// Update is called once per frame
	void Update () {

        
    }
    
}
