using UnityEngine;

/// <summary>
/// Settings of a pooled city piece (center, side or exit).
/// </summary>
public class CityBlockSettings : MonoBehaviour
{
    public Rigidbody[] destroyableObjects;

    /// <summary>
    /// Caches the piece's physics objects, inactive ones too, once when the piece is spawned.
    /// </summary>
    public void FindDestroyableObjects()
    {
        destroyableObjects = GetComponentsInChildren<Rigidbody>(true);
    }
}
