using UnityEngine;

/// <summary>
/// Logs a debug message whenever any camera starts to render this object.
/// </summary>
public class TrySee : MonoBehaviour {

    void OnBecameVisible()
    {
        Debug.Log("hey");
    }
}
