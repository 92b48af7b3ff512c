/*
 * Start and Update are both empty, so this component does nothing.
 */
using UnityEngine;

public class RCCWheelCamera : MonoBehaviour {


	void Start () {
	
	}
	
	void Update () {
	
	}
}
