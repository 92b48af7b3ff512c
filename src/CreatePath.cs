using UnityEngine;

public class CreatePath : MonoBehaviour 
{
	public GameObject[] original;
	public GameObject[] target;

	// Use this for initialization
	void Start ()
	{
		// Copies each original's position to its paired target and then hides the original. target
		// must be at least as long as original, and null targets are skipped.
		for(int i = 0; i < original.Length; i++)
		{
			if (target[i] == null)
				continue;

			target[i].transform.position = original[i].transform.position;
			original[i].SetActive(false);
		} 
	}

	// Update is called once per frame
	void Update () {
	
	}
}
