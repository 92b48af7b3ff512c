/*
 * Sets this object's CanvasRenderer to full opacity when it starts.
 */
using UnityEngine;

public class CanvasAlpha : MonoBehaviour {
	public float alpha;
	void Start () {
		GetComponent<CanvasRenderer>().SetAlpha(1.0f);
	}
}
