using UnityEngine;

/// <summary>
/// Has no members; it marks a weapon model on the menu car.
/// </summary>
public class MainMenuWeapon : MonoBehaviour
{

}
