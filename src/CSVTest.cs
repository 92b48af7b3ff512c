using UnityEngine;

/// <summary>
/// Empty component; neither callback does any work.
/// </summary>
public class CSVTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
