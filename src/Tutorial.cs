using UnityEngine;

/// <summary>
/// Scene component; Start and Update hold no behavior.
/// </summary>
public class Tutorial : MonoBehaviour {
    // Use this for initialization
    void Start() {
        
    }
	// Update is called once per frame
	void Update () {
	
	}
}
