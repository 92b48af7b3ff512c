/*
 * Laser turret. Each physics step it scans a 20-unit sphere for live zombies that a ray can reach,
 * turns toward them and shows the beam, and hides the beam otherwise. Beam hits arrive as
 * OnLaserHit notifications: zombies are damaged through EnemyManager, and obstacle cars are passed
 * on as CarHit. Update copies the last turning direction into multiplier.
 */
using UnityEngine;

public class WeaponRotation : Weapon 
{
	[SerializeField]
	private Laser laserBeam;
	
	[SerializeField]
	private ParticleSystem glitterParticle;
	
	public int multiplier = 1;
	
	GameObject g;
	
	void Start() 
	{
		SetStats("Laser");
		enemyHitNotif.weaponDamage = weaponDamage;
		enemyHitNotif.damageType = DamageType.Laser;
		NotificationCenter.DefaultCenter().AddObserver(this, "OnLaserHit");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnCarHit");
		laserBeam.InitializeLaser();
	}

	void OnDestroy()
	{
		
	}
	
	void Update()
	{
		// Holds 0 until GradualLookAt first runs, then 1 or -1.
		multiplier = directionValue;
	}
	
	void FixedUpdate() 
	{
		if (IsEnabled ()) {
			// The search radius is fixed at 20, but CanHitTarget and FiringCondition still limit
			// by weaponRange.
			Collider[] collidersInRange = Physics.OverlapSphere(transform.position, 20, enemyLayerMask);		
			if ( collidersInRange.Length > 0 ) {
				isSeeking = true;

				// The loop does not stop at a match. FireLaser runs, and the turret turns again,
				// for each live zombie it can reach, so the last one checked remains the target.
				foreach(Collider col in collidersInRange) {
					enemy = col.GetComponent<BaseZombie>();
					if (enemy != null && enemy.AI.lifeState == BreadcrumbAi.Ai.LIFE_STATE.IsAlive) {
						target = col.transform;
						if (CanHitTarget()) {
							isIdle = false;
							isSeeking = false;
							FireLaser();								
						}
					}
				}
				// No live zombie in sight: the beam is hidden.
				if (isSeeking) {
					laserBeam.EnableLine(false, glitterParticle);
				}
			}else {
				// With nothing in the sphere, the line is also reset, not only hidden.
				laserBeam.EnableLine(false, glitterParticle);
				laserBeam.ResetLine();
			}
		}else {
			laserBeam.EnableLine(false, glitterParticle);
		}
	}
	
	void FireLaser() {
		if (FiringCondition()) {
			laserBeam.isTurning = true;
			GradualLookAt();
			
			// This class never clears canFire itself; it changes only through EnableFire or
			// ReInitWeapon.
			if (canFire && VehicleHealth.Instance.isAlive) {
				laserBeam.EnableLine(true, null);
			}
		}else {
			laserBeam.EnableLine(false, glitterParticle);	
		}
	}
	
	void OnLaserHit (Notification hitData) {
		enemyHitNotif.enemyHitGO = hitData.data as GameObject;
		if(enemyHitNotif.enemyHitGO.tag == "Enemy") {
			EnemyManager.Instance.HitZombie(enemyHitNotif.enemyHitGO, weaponDamage, DamageType.Laser);
		} else if (enemyHitNotif.enemyHitGO.tag == "ObstacleCar") {
			NotificationCenter.DefaultCenter().PostNotification(this, "CarHit", enemyHitNotif);
		}
	}
	
	void OnCarHit (Notification hitData) {
		targetAquired = false;
		isSeeking = true;
	}
}
