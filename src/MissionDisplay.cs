using UnityEngine;

/// <summary>
/// The HUD mission list: the main mission's sign, and a sign prefab copied under this object for
/// each sub mission.
/// </summary>
public class MissionDisplay : MonoBehaviour
{
    public MissionSign mainSign;
    public GameObject subSignPrefab;
}
