/*
 * Equips one child object per slot by matching GameObject names to enum value names, activating
 * the match and deactivating the rest. Main and side selections also publish the chosen Weapon's
 * weaponMesh to CarManager.Instance; wheel selections only toggle objects.
 */
using UnityEngine;

using System.Collections.Generic;

public class CarWeapon : MonoBehaviour
{
    // Weapon types so we get to know what's been equipped
    [SerializeField]
    private List<GameObject> weapons;
    [SerializeField]
    private List<GameObject> sideWeapons;
    [SerializeField]
    private List<GameObject> wheelWeapons;

    // Changes the weapon to the specified type
    public void ChangeWeapon(DamageType type)
    {
        // Goes through weapons and checks which one is equal to the type
        foreach(GameObject go in weapons)
        {
            // If no name matches, every weapon is deactivated and the stored renderer keeps its
            // old value; with duplicate names each match is activated and the last one's mesh is
            // kept.
            if(go.name.Equals(type.ToString()))
            {
                go.SetActive(true);
                // A matching object without a Weapon component makes this line fail.
                CarManager.Instance.mainWeaponRenderer = go.GetComponent<Weapon>().weaponMesh;
                Debug.Log(CarManager.Instance.mainWeaponRenderer);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    public void ChangeSideArm(SideWeaponType type)
    {
        foreach(GameObject go in sideWeapons)
        {
            if(go.name.Equals(type.ToString()))
            {
                CarManager.Instance.sideWeaponRenderer = go.GetComponent<Weapon>().weaponMesh;
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    public void ChangeWheelWeapon(WheelWeaponType type)
    {
        if (wheelWeapons.Count > 0)
        {
            foreach (GameObject go in wheelWeapons)
            {
                if (go.name.Equals(type.ToString()))
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
