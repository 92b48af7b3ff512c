/*
 * Tests the four neighbours of a city block for occupied space when asked. CheckPathAvailability
 * raises a flag, and the next FixedUpdate probes each PathCollider point and passes the closed
 * directions, the block being checked and this checker to pathHasBeenChecked listeners. The caller
 * sets calculatingBlock before the request and calls ResetChecker to clear results between checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathChecker : MonoBehaviour 
{
	[SerializeField] private PathCollider northCollider;
	[SerializeField] private PathCollider southCollider;
	[SerializeField] private PathCollider westCollider;
	[SerializeField] private PathCollider eastCollider;
	List<PathCollider> colliderGroup = new List<PathCollider>();
	List<ExitDirection> closedBlocks = new List<ExitDirection>();
    int layermask = (1 << 12);
    [HideInInspector] public CityBlock calculatingBlock;
    public event PathHasBeenChecked pathHasBeenChecked;
    [HideInInspector] public bool isCalculating = false;

    void Start ()
	{		
		// This order sets the order of directions in the reported list: north, south, west, east.
		colliderGroup.Add(northCollider);
		colliderGroup.Add(southCollider);
		colliderGroup.Add(westCollider);
		colliderGroup.Add(eastCollider);
		
		foreach(PathCollider path in colliderGroup)
		{
			path.onBlockDetected += BlockDetected;
		}   
	}

	/// <summary>
	/// One check is done per request. Each direction whose point has a block collider (layer 12)
	/// within 10 units is recorded as closed, and then listeners are notified.
	/// </summary>
	void FixedUpdate()
	{
		if (isCalculating)
		{
			foreach(PathCollider path in colliderGroup)
			{
				if(Physics.CheckSphere(path.transform.position,10,layermask))
				{
					// closedBlocks is not cleared here, so without ResetChecker a second check
					// appends to the directions from the first.
					closedBlocks.Add(path.checkerDirection);
					
				}
			}
			
			if (pathHasBeenChecked != null)
			{
                // Listeners receive the live list rather than a copy, so a later ResetChecker
                // empties what they hold.
                pathHasBeenChecked(closedBlocks, calculatingBlock, this);
			}

			isCalculating = false;
            
		}
	}

	public void CheckPathAvailability()
	{
        isCalculating = true;
	}

	public void ResetChecker()
	{
		closedBlocks.Clear();
	}
	
	public void AdjustPathCheckerSize ()
	{


	}
	
	void ToggleColliders(bool isEnabled)
	{
		foreach(PathCollider pc in colliderGroup)
		{
			pc.enabled = isEnabled;
		}
	}

	void BlockDetected(ExitDirection direction)
	{
		
	}

	void OnDrawGizmos()
	{
		// The checker named PathChecker_1 draws in red and blue and every other checker in green
		// and yellow. The spheres have radius 5, half the 10 used by the check.
		if (name == "PathChecker_1")
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(northCollider.transform.position, 5.0f);
            Gizmos.color = Color.blue;
			Gizmos.DrawSphere(southCollider.transform.position, 5.0f);
            Gizmos.color = Color.blue;
			Gizmos.DrawSphere(westCollider.transform.position, 5.0f);
            Gizmos.color = Color.blue;
			Gizmos.DrawSphere(eastCollider.transform.position, 5.0f);
		}
		else
		{
            Gizmos.color = Color.green;
			Gizmos.DrawSphere(northCollider.transform.position, 5.0f);
            Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(southCollider.transform.position, 5.0f);
            Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(westCollider.transform.position, 5.0f);
            Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(eastCollider.transform.position, 5.0f);
		}

	}
}
