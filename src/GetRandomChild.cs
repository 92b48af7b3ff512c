/*
 * When the object wakes, it hides every child and then shows exactly one, picked at random.
 */
using UnityEngine;

public class GetRandomChild : MonoBehaviour
{
	private Transform[] children;

	void Awake()
	{
        children = new Transform[transform.childCount];
        for (int i = 0; i < children.Length; i++ )
        {
            children[i] = transform.GetChild(i);
            children[i].gameObject.SetActive(false);
        }
        // Integer Random.Range excludes the upper bound, so any child index can be picked, and at
        // least one child is needed.
        children[Random.Range(0, children.Length)].gameObject.SetActive(true);
	}
}
