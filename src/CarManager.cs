using UnityEngine;

/// <summary>
/// Sets the player's car up for the stage and keeps the renderers of its equipped weapons.
/// </summary>
public class CarManager : MonoBehaviour
{
    private static CarManager _instance;

    public static CarManager Instance
    {
        get
        {
            // Made on first use when the scene has none (the garage needs none).
            if (_instance == null)
            {
                _instance = FindObjectOfType<CarManager>() ?? new GameObject("CarManager").AddComponent<CarManager>();
            }
            return _instance;
        }
    }

    public Renderer mainWeaponRenderer;
    public Renderer sideWeaponRenderer;

    /// <summary>
    /// Puts the car on the city's first block with full health and starts it.
    /// </summary>
    public void SetUpCar()
    {
        VehicleHealth car = VehicleHealth.Instance;
        car.transform.position = CityManager.Instance.currentBlock.transform.position;
        car.ResetHealth();
        car.Car.isStarted = true;
        if (GameEventManager.Instance.OnCarStart != null)
            GameEventManager.Instance.OnCarStart();
    }

    /// <summary>
    /// Clears the drawn path to the mission.
    /// </summary>
    public void ResetPathLines()
    {
        GameManager.Instance.StopPathDrawing();
    }
}
