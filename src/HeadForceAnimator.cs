/*
 * Sets the sibling Animator's isShown flag on start, so its shown state plays.
 */
using UnityEngine;

public class HeadForceAnimator : MonoBehaviour 
{
	private Animator anim;

	private void Start () 
	{
		anim = GetComponent<Animator> ();
		anim.SetBool ("isShown", true);
	}
}
