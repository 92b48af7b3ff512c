/*
 * A car obstacle explodes once when a player projectile hits it, when something tagged Player or
 * Vehicle enters its trigger, or when a CarHit notification names it. Exploding switches its
 * layer, plays effects, damages layer-9 colliders within 10 units and adds score, and ResetState
 * re-arms it.
 */
using UnityEngine;
public class ObstacleCar : MonoBehaviour 
{
	public bool isDestroyed;
	public float obstacleHealth = 3.0f;
	Material carMaterial;
	Rigidbody rb;
	public int score = 500;

    int enemyLayerMask = (1 << 9);
    EnemyHitNotification enemyHitData = new EnemyHitNotification();
    string PlayerProjectile = "PlayerProjectile";
    string Vehicle = "Vehicle";
    string Player = "Player";
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        carMaterial = GetComponent<Renderer>().material;
        enemyHitData.weaponDamage = 200;
        enemyHitData.damageType = DamageType.Car;
        gameObject.layer = LayerMask.NameToLayer("ObstacleCar");
        gameObject.tag = "CarObstacle";
        // Every CarHit notification reaches CarHit, which keeps only the ones aimed at this
        // object.
        NotificationCenter.DefaultCenter().AddObserver(this, "CarHit");
    }

    void OnCollisionEnter(Collision other)
    {

        if(other.gameObject.CompareTag(PlayerProjectile))
        {
            Explode();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag(Vehicle))
        {
            Explode();
        }
        else if (other.gameObject.CompareTag(Vehicle) || other.gameObject.CompareTag(Player))
        {
            Explode(true);
        }
    }

    void CarHit(Notification notif)
    {
        // The data must be an EnemyHitNotification; any other type becomes null and the next line
        // throws.
        var data = notif.data as EnemyHitNotification;
        if(data.enemyHitGO == gameObject)
        {
            Explode();
        }
        
    }
    
    public void ResetState()
    {
        
        isDestroyed = false;
        gameObject.layer = LayerMask.NameToLayer("ObstacleCar");
        if (carMaterial)
            carMaterial.color = Color.white;
    }

	void Explode(bool isPlayer=false)
	{

		// isDestroyed blocks repeat explosions until ResetState clears it.
		if (!isDestroyed)
		{
		    gameObject.layer = LayerMask.NameToLayer("Obstacle");
			
			isDestroyed = true;			
			CameraEffects.GetInstance.ShakeCamera(0.5f, Vector3.zero);
            ParticleManager.instance.Play("Nuke", transform, transform);
            static_audiomanager.getInstance.PlaySound("AudioSFX/explosion1", transform, true, false);
            ExplosionDamage();
			
			// Points equal score times the multiplier, e.g. 500 × 2 = 1000, both shown and added.
			WorldUI.instance.ShowTextAt(score * UIManager.Instance.scoreMultiplier,  transform.position);
            UIManager.Instance.UpdateScore(score * UIManager.Instance.scoreMultiplier);

        }
    }

    void ExplosionDamage()
    {
        
        // Each collider found counts separately, so a zombie with two colliders in range is hit
        // twice.
        Collider[] enemies = Physics.OverlapSphere(transform.position, 10f, enemyLayerMask);
        Collider co;

        for (int i = 0; i < enemies.Length; ++i)
        {
            co = enemies[i];
            EnemyManager.Instance.HitZombie(co.gameObject, 200, DamageType.Car);
        }
    }
	


}
