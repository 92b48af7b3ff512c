/*
 * Start and Update are both empty, so this component has no effect.
 */
using UnityEngine;

public class RCCCockpitCamera : MonoBehaviour {



	void Start () {
	
	}
	
	void Update () {
	
	}
}
