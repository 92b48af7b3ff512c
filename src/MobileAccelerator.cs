/*
 * Holds a reference to an RCCUIController for gas; Update does nothing.
 */
using UnityEngine;

public class MobileAccelerator : MonoBehaviour
{

    public RCCUIController gas;

    void Update()
    {
    }
}
