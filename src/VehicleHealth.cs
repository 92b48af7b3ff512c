using UnityEngine;
using System.Collections;

/// <summary>
/// Health of the player's car. Each zombie touching it (its EnemyDetector) costs enemyDamage and
/// shows the HUD's blood; at 0 the car stops, its HUD ends and the stage is over.
/// </summary>
public class VehicleHealth : MonoBehaviour
{
    public static VehicleHealth Instance { get; private set; }

    [SerializeField] private int maxHealth = 100;
    [SerializeField] private int enemyDamage = 5;

    public bool isAlive = true;
    private int health;

    public Car Car
    {
        get { return GetComponent<Car>(); }
    }

    void Awake()
    {
        Instance = this;
        health = maxHealth;
    }

    void Start()
    {
        foreach (EnemyDetector detector in GetComponentsInChildren<EnemyDetector>())
        {
            detector.OnEnemyCollided += OnEnemyCollided;
        }
    }

    void OnEnemyCollided()
    {
        DecreaseHealth(enemyDamage);
    }

    public void DecreaseHealth(int damage)
    {
        if (!isAlive)
            return;

        health -= damage;
        UIManager.Instance.ShowBlood(0.5f);
        if (health <= 0)
        {
            isAlive = false;
            Stop();
            if (GameEventManager.Instance.OnCarEnd != null)
                GameEventManager.Instance.OnCarEnd();
            // A wrecked car (the airstrike too) ends the stage as failed.
            UIManager.Instance.ShowGameOver(false);
        }
    }

    public void ResetHealth()
    {
        health = maxHealth;
    }

    public void Stop()
    {
        Car.isStarted = false;
    }

    /// <summary>
    /// Stops (stop true) or starts the car for duration seconds, then puts it back as it was.
    /// </summary>
    public IEnumerator ForceStopMovement(bool stop, float duration)
    {
        bool wasStarted = Car.isStarted;
        Car.isStarted = !stop;
        yield return Yielders.Get(duration);
        Car.isStarted = wasStarted;
    }
}
