/*
 * Marks one checker point with the exit direction it stands for.
 */
using UnityEngine;

public class PathCollider : MonoBehaviour 
{
	public ExitDirection checkerDirection;
	public event OnBLockDetected onBlockDetected;

	public void Init(ExitDirection dir)
	{
		checkerDirection = dir;
	}


}
