/*
 * Base component for vehicle weapons, holding the targeting state and the shared helpers.
 * Subclasses call SetStats once in Start to scale the inspector values by saved stats. Each
 * physics step they set target, test it with CanHitTarget or FiringCondition, aim with
 * GradualLookAt, clear canFire when they shoot and start WeaponDelay to allow firing again. The
 * flags isSeeking, isIdle, targetAquired and canFire are shared between subclasses and their
 * notification handlers, and ReInitWeapon puts all of them back to their starting state.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour {

	protected float speed = 50f;
	
	Quaternion qTo;

	public bool targetAquired;
	public bool isSeeking = true;
	public bool isIdle = true;
	public float weaponRange;
	float timeStamp;
	public Transform target;
	
	Vector3 targetDirection;
	
	public Vector3 currentForward;
	public float rotationSpeed = 100f;
	Vector3 newForward;
	float angle;
	float maxAngle;
	public float maxAnglePerSecond = 180f;
	
	public float rateOfFire;
	
	public float bulletsToInstantiate;
	
	public float weaponDamage;
	
	public bool canFire = true;
	public bool isMainWeapon = true;

	public BaseZombie enemy;
	public ObstacleCar car;

	/// <summary>
	/// These are bit masks: 512 is bit 9, 2097152 is bit 21 and buildingLayerMask is bit 13.
	/// </summary>
	public int enemyLayerMask = 512;
	public int carObstacleLayerMask = 2097152;
	public int buildingLayerMask = (1 << 13);
	
	public Renderer weaponMesh;
	
	protected int directionValue;
		
	RaycastHit hit;	
	
	protected float reReadTargetInterval = 0.1f;
	
	public WeaponSlotType slotType;
	
	public EnemyHitNotification enemyHitNotif = new EnemyHitNotification();
	/// <summary>
	/// Counts pending WeaponDelay coroutines. A coroutine that finishes while others are still
	/// pending does not re-enable firing.
	/// </summary>
	int delayInstances = 0;

	// Use this for initialization
	void Start () {	
	}
	
	public void Seek () {	
	}
	
	/// <summary>
	/// A null target just returns false. A target that is out of range or blocked also clears
	/// targetAquired and restarts seeking before returning false.
	/// </summary>
	public virtual bool FiringCondition()
	{
		if (target == null)
		{
			return false;
		}
		
		if (!IsInRange(target.position, transform.position) || !CanHitTarget())
		{
			targetAquired = false;
			isSeeking = true;
			return false;
		}
		
		return true;		
	}
	
	public virtual void ReInitWeapon(){
		delayInstances = 0;
		canFire = true;
		isSeeking = true;
		targetAquired = false;
		target = null;
		isIdle = true;
		enemy = null;
		car = null;
	}

	public virtual void FireWeapon (GameObject target = null) {}
	
	/// <summary>
	/// Turns toward the target by slerp, capped at maxAnglePerSecond. For example, at 180 degrees
	/// per second and a 0.02 s frame the cap is 3.6 degrees, so a 10-degree step is cut to 3.6/10
	/// of itself. directionValue is +1 when the target lies to the right and -1 when it lies to the
	/// left. Requires a non-null target.
	/// </summary>
	public void GradualLookAt() {	
		targetDirection = (target.transform.position - transform.position).normalized;
		
		currentForward = transform.forward;
		newForward = Vector3.Slerp(currentForward, targetDirection, Time.deltaTime * rotationSpeed);
		
		Vector3 cross = Vector3.Cross(currentForward, targetDirection);
		directionValue = cross.y < 0 ? -1 : 1;
		
		angle = Vector3.Angle(currentForward, newForward);
		maxAngle = maxAnglePerSecond * Time.deltaTime;
		if (angle > maxAngle)
		{
			newForward = Vector3.Slerp(currentForward, newForward, maxAngle / angle);
		}
		
	
		
		// The check uses the forward from before this frame's turn. Directions count as aligned
		// when they differ by less than 0.1 (squared distance under 0.01).
		if (V3Equal(transform.forward, targetDirection)) {
			targetAquired = true;
		} else {
			targetAquired = false;
		}

		// Pitch is forced to a fixed slight downward value, whatever the target's height.
		newForward.y = -0.055f;
		transform.forward = newForward;
	}
	
	public bool CanHitTarget () {
		Debug.DrawRay(transform.position, target.position - transform.position, Color.blue); 
		// The first collider hit on the enemy, car-obstacle or building layers within weaponRange
		// decides the result. The shot counts only if that collider is not on the building layer,
		// whose index is log2 of the mask, 13.
		if (Physics.Raycast (transform.position, target.position - transform.position , out hit, weaponRange, enemyLayerMask | carObstacleLayerMask | buildingLayerMask)
            && hit.collider.gameObject.layer != Mathf.Log(buildingLayerMask,2)) {
            return true;
        }
		return false;	
	}
	
	/// <summary>
	/// Example: two shots start two delays, raising the count to 2. The first delay to end sees 2,
	/// drops it to 1 and exits; the second sees 1, sets canFire and drops it to 0.
	/// </summary>
	public IEnumerator WeaponDelay () {
		delayInstances++;
		yield return Yielders.Get(rateOfFire);
		if (delayInstances > 1)
		{
			delayInstances--;
			yield break;
		}
        
		canFire = true;
		delayInstances--;
    }
	
	public bool V3Equal(Vector3 a, Vector3 b){
		return Vector3.SqrMagnitude(a - b) < 0.01;
	}
	
	public bool IsInRange(Vector3 a, Vector3 b){
		return Vector3.Distance(a,b) <= weaponRange;
	}

	public virtual void EnableFire(bool value){
		canFire = value;
	}
	
	/// <summary>
	/// Delay adds hundredths to rateOfFire, while Damage and Range scale by tenths. For example,
	/// Delay 50 adds 0.5, and Damage 15 on a base of 20 gives 30. Because this changes the current
	/// values in place, a second call compounds them.
	/// </summary>
	protected void SetStats(string wName){
		WeaponStats stats = GetWeaponStats(wName);
		if (stats != null)
		{
			rateOfFire = rateOfFire + (stats.Delay / 100f);
			
			weaponDamage = weaponDamage * (stats.Damage / 10f);
			
			weaponRange = weaponRange * (stats.Range / 10f);
		}
	}
	
	protected void PlayIdleSound(string wName)
	{
		static_audiomanager.getInstance.PlaySound(wName, null, false, true);
	}
	
	/// <summary>
	/// Primary weapons read from the weapon data and every other slot reads from the side-weapon
	/// data, both keyed by name. The freshly built WeaponStats is replaced by whatever the lookup
	/// returns.
	/// </summary>
	private WeaponStats GetWeaponStats(string wName){
		WeaponStats outStats = new WeaponStats();
		PlayerPrefsManager prefManager = PlayerPrefsManager.Instance;
		if (slotType == WeaponSlotType.PrimaryWeapon)
		{
			outStats = prefManager.WeaponData.GetWeapon(wName);	
		}
		else
		{
			outStats = prefManager.SideWeaponsData.GetSideWeapon(wName);	
		}
		return outStats;
	}

	/// <summary>
	/// Weapons act only while the game is not over and the player's vehicle is alive and started.
	/// </summary>
	protected bool IsEnabled(){
		return !UIManager.Instance.GameOver && VehicleHealth.Instance.isAlive &&  VehicleHealth.Instance.Car.isStarted;
	}
}
