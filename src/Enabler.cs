/*
 * Sets every child Renderer found at start to value, once each time isDirty is raised.
 */
using UnityEngine;

public class Enabler : MonoBehaviour {
	public bool value = true;

	public bool isDirty = false;

	private Renderer[] renderers;

	void Start () {
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	void Update () {
		if (isDirty) {
			isDirty = false;
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].enabled = value;
			}
		}
	}
}
