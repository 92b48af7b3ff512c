/*
 * Drives a tesla turret that lends out one of several TeslaCoil objects per shot. Start scales the
 * stats, puts every coil in the queue and subscribes to notifications. FixedUpdate alternates
 * between two steps. In the seeking step it keeps the first live zombie or intact obstacle car
 * that a ray can reach. In the firing step it takes a coil from the queue, starts that coil's
 * lightning coroutine toward the target and begins the shared fire delay. Coils come back through
 * OnTeslaAvailable, and their hits come in through OnTeslaHit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeslaTargeter : Weapon {
	private AudioSource source;

	private TeslaCoil tesla;
		
	[SerializeField]
	private List<TeslaCoil> teslaCoils = new List<TeslaCoil>();

	[SerializeField]
	private Queue<TeslaCoil> teslaQueue = new Queue<TeslaCoil>();

	// Use this for initialization
	void Start () {
		SetStats("TeslaCoil");
		enemyHitNotif.weaponDamage = weaponDamage;
		enemyHitNotif.damageType = DamageType.TeslaCoil;
		// A coil leaves the queue when it fires and rejoins only when an OnTeslaAvailable
		// notification names it as the sender.
		foreach (TeslaCoil tesla in teslaCoils) {
			teslaQueue.Enqueue(tesla);
		}
		NotificationCenter.DefaultCenter().AddObserver(this,"OnTeslaHit");
		NotificationCenter.DefaultCenter().AddObserver(this,"OnTeslaAvailable");
		NotificationCenter.DefaultCenter().AddObserver(this,"OnCarHit");
	}
	
	/// <summary>
	/// Starts the idle sound every time the component is enabled.
	/// </summary>
	void OnEnable(){
		static_audiomanager.getInstance.PlaySound("AudioSFX/tesla_idl", transform, true, true);
	}

	void OnDestroy() {
		static_audiomanager.getInstance.StopClips ();
	}

	/// <summary>
	/// Besides the base reset, each coil's lightning is reset. The queue itself is left as it is.
	/// </summary>
	public override void ReInitWeapon() {
		base.ReInitWeapon ();
		foreach (TeslaCoil tesla in teslaCoils) {
			tesla.ResetLightning();
		}
	}

	void Update () {
		Seek ();
	}

	void FixedUpdate() {
		if (IsEnabled ()){
			Collider[] collidersInRange = Physics.OverlapSphere(transform.position, weaponRange, enemyLayerMask);
			if (isSeeking) {
				// The loop stops at the first match, so the first visible target in the array is
				// the one kept.
				foreach (Collider col in collidersInRange) {
					enemy = col.GetComponent<BaseZombie>();
					if (enemy != null && enemy.AI.lifeState == BreadcrumbAi.Ai.LIFE_STATE.IsAlive) {
						target = col.transform;						
						if (CanHitTarget()) {
							isIdle = false;
							isSeeking = false;
							break;
                        }
                    } else {
						car = col.GetComponent<ObstacleCar>();
						if (car != null && !car.isDestroyed){
							target = col.transform;
							if (CanHitTarget()) {
								isIdle = false;
								isSeeking = false;
								break;
                            }
						}
					}
				}
			}
			else  if ( FiringCondition() && canFire && teslaQueue.Count > 0) {
				canFire = false;
				tesla = teslaQueue.Dequeue();
				StartCoroutine(tesla.ActivateLightning(target));
                // Seeking resumes right after each shot, so the next shot first picks a target
                // again.
                isSeeking = true;
				StartCoroutine(WeaponDelay());
			}
		}
	}

	/// <summary>
	/// A zombie that is already dead, or a car that is already destroyed, takes no damage and sends
	/// the turret back to seeking. A live zombie is damaged through EnemyManager, and a car is
	/// passed on as a CarHit notification with this weapon's damage data.
	/// </summary>
	void OnTeslaHit (Notification hitData) {
		static_audiomanager.getInstance.PlaySound("AudioSFX/tesla_atk", transform, true, false);
		enemyHitNotif.enemyHitGO = hitData.data as GameObject;
		if(enemyHitNotif.enemyHitGO.tag == "Enemy") {
			if(enemyHitNotif.enemyHitGO.GetComponent<BaseZombie>().AI.lifeState == BreadcrumbAi.Ai.LIFE_STATE.IsDead) {
				isSeeking = true;
				targetAquired = false;
				return;
			}		
			EnemyManager.Instance.HitZombie(enemyHitNotif.enemyHitGO, weaponDamage, DamageType.TeslaCoil);
		} else if (enemyHitNotif.enemyHitGO.tag == "CarObstacle") {
			if(enemyHitNotif.enemyHitGO.GetComponent<ObstacleCar>().isDestroyed) {
				isSeeking = true;
				targetAquired = false;
				return;
			}			
			NotificationCenter.DefaultCenter().PostNotification(this, "CarHit", enemyHitNotif);
		}
	}

	void OnTeslaAvailable (Notification data) {
		teslaQueue.Enqueue(data.sender as TeslaCoil);
	}

	/// <summary>
	/// A car hit drops the current target and resumes seeking.
	/// </summary>
	void OnCarHit (Notification hitData) {
		targetAquired = false;
		isSeeking = true;
	}
}
