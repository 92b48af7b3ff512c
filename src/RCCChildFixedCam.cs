using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour {

	/// <summary>
	/// Hidden in the Inspector, so it has to be assigned from code.
	/// </summary>
	[HideInInspector]
	public Transform player;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(player);
	}
}
