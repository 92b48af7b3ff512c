using UnityEngine;
using Zombie;

/// <summary>
/// A pooled zombie: its health, its AI and its kill event. A killed zombie keeps the dead state
/// until a spawn point releases it again at full health.
/// </summary>
public class BaseZombie : MonoBehaviour
{
    public bool isQueued;
    public float health;
    public event onEnemyKilled onEnemyKilled;

    private float maxHealth;

    public ZombieAI AI
    {
        get { return GetComponent<ZombieAI>(); }
    }

    public void SetStats(ZombieData data)
    {
        maxHealth = health = data.Health;
        AI.speed = data.Speed;
    }

    /// <summary>
    /// Raises health and speed by the fraction, e.g. 0.3 makes them 30% higher.
    /// </summary>
    public void IncreaseStats(float amount)
    {
        maxHealth *= 1 + amount;
        health *= 1 + amount;
        AI.speed *= 1 + amount;
    }

    /// <summary>
    /// Hides a queued zombie and shows a released one, alive again.
    /// </summary>
    public void ToggleComponents(bool toggle)
    {
        if (toggle)
            AI.lifeState = BreadcrumbAi.Ai.LIFE_STATE.IsAlive;
        gameObject.SetActive(toggle);
    }

    /// <summary>
    /// Returns true when the damage kills it: it turns dead, gets its health back for its next
    /// release and tells the kill listeners.
    /// </summary>
    public bool TakeDamage(float damage)
    {
        health -= damage;
        if (health > 0)
            return false;

        AI.lifeState = BreadcrumbAi.Ai.LIFE_STATE.IsDead;
        health = maxHealth;
        if (onEnemyKilled != null)
            onEnemyKilled(gameObject);
        return true;
    }
}
