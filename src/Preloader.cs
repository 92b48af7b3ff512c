using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour 
{
	public Material[] materialsToLoad;
	public Renderer quad;
	public Camera preloaderCamera;

	void Start () 
	{
		StartCoroutine(PreloadTextures());
	}
	
	/// <summary>
	/// Each material is shown on the quad for a frame so it gets loaded. Only the last one stays, and
	/// the children are removed five seconds later.
	/// </summary>
	IEnumerator PreloadTextures()
	{
		foreach(Material mat in materialsToLoad)
		{
			quad.GetComponent<Renderer>().material = mat;
			yield return null;
		}

		StartCoroutine(DestroyQuads());
	}

	IEnumerator DestroyQuads()
	{
		preloaderCamera.gameObject.SetActive(false);
		yield return Yielders.Get(5);

		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

}
