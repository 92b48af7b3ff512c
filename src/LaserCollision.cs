/*
 * Posts OnLaserHit with the struck object when a living Enemy or ObstacleCar enters this trigger;
 * both tags are read through BaseZombie.
 */
using UnityEngine;

public class LaserCollision : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Enemy" || col.gameObject.tag == "ObstacleCar")
		{
			if(col.GetComponent<BaseZombie>().AI.lifeState == BreadcrumbAi.Ai.LIFE_STATE.IsAlive)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "OnLaserHit", col.gameObject);
			}
		}
	}
}
