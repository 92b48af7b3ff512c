using UnityEngine;

/// <summary>
/// What a weapon hit and how hard: the data of the 'CarHit' notification.
/// </summary>
public class EnemyHitNotification
{
    public GameObject enemyHitGO;
    public float weaponDamage;
    public DamageType damageType;
}
