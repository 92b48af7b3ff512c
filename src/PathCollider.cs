using UnityEngine;

/// <summary>
/// Signature for handlers told which exit direction a block was found in.
/// </summary>
public delegate void OnBLockDetected(ExitDirection direction);

public class PathCollider : MonoBehaviour 
{
	public ExitDirection checkerDirection;
	public event OnBLockDetected onBlockDetected;

	/// <summary>
	/// Sets the direction this collider reports for the owning checker.
	/// </summary>
	public void Init(ExitDirection dir)
	{
		checkerDirection = dir;
	}


}
