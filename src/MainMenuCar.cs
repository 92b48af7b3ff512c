/*
 * Describes a car shown in the main menu: on Awake, when isActive is set, it collects the weapon
 * objects under its CarWeapons, SideWeapons and WheelWeapons children into three arrays, and it
 * exposes its weapon mount points and body renderer through read-only properties.
 */
using UnityEngine;

public class MainMenuCar : MonoBehaviour 
{
    public CarWeaponsSlotType slotType;

    [SerializeField]
    public Transform mainWeaponParent;

    [SerializeField]
    public Transform sideWeaponParent;

    [SerializeField]
    public MeshRenderer meshRen;

    /// <summary>
    /// Read only in Awake; clearing it in the inspector leaves all three weapon lists null, and
    /// setting it later has no effect.
    /// </summary>
    public bool isActive = true;

    /// <summary>
    /// Each list stays null when its child container is missing.
    /// </summary>
    public GameObject[] MainWeaponList { get; private set; }
    public GameObject[] SideWeaponList { get; private set; }
    public GameObject[] WheelWeaponList { get; private set; }

    private void Awake()
    {
        if (isActive)
        {
            InitializeLists();
        }
    }

    private void InitializeLists()
    {
        // FindChild looks only at direct children with these exact names.
        Transform mainList = transform.FindChild("CarWeapons");
        Transform sideList = transform.FindChild("SideWeapons");
        Transform wheelList = transform.FindChild("WheelWeapons");

        if (mainList != null)
        {
            // Gathers MainMenuWeapon components anywhere below the container, active ones only by
            // default, and keeps their GameObjects in the order found.
            MainMenuWeapon[] weapons = mainList.GetComponentsInChildren<MainMenuWeapon>();
            GameObject[] weaponGameObjects = new GameObject[weapons.Length];
            for (int i = 0; i < weapons.Length; i++)
            {
                weaponGameObjects[i] = weapons[i].gameObject;
            }
            MainWeaponList = weaponGameObjects;
        }

        if (sideList != null)
        {
            MainMenuWeapon[] weapons = sideList.GetComponentsInChildren<MainMenuWeapon>();
            GameObject[] weaponGameObjects = new GameObject[weapons.Length];
            for (int i = 0; i < weapons.Length; i++)
            {
                weaponGameObjects[i] = weapons[i].gameObject;
            }
            SideWeaponList = weaponGameObjects;
        }

        if (wheelList != null)
        {
            MainMenuWeapon[] weapons = wheelList.GetComponentsInChildren<MainMenuWeapon>();
            GameObject[] weaponGameObjects = new GameObject[weapons.Length];
            for (int i = 0; i < weapons.Length; i++)
            {
                weaponGameObjects[i] = weapons[i].gameObject;
            }
            WheelWeaponList = weaponGameObjects;
        }       
    }

    public Transform MainWeaponParent
    {
        get
        {
            return mainWeaponParent;
        }
    }

    public Transform SideWeaponParent
    {
        get
        {
            return sideWeaponParent;
        }
    }

    public MeshRenderer VehicleRenderer
    {
        get
        {
            return meshRen;
        }
    }
}
