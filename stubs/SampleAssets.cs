// Stand-ins for two sample-package components the game names: the Standard Assets PauseMenu and the
// car controller's RCCUIController (a plain component: no member is used).
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    /// <summary>Closes the pause menu: game time runs again.</summary>
    public void MenuOff()
    {
        Time.timeScale = 1f;
    }
}

public class RCCUIController : MonoBehaviour { }
