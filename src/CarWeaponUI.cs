/*
 * Lets the player pick a primary weapon and a side weapon. Each one is a GameObject in a
 * serialized list: the chosen one is activated and the rest are hidden. The chosen name is saved
 * in PlayerPrefs under "CarWeapon" or "SideWeapon". Start restores only the saved primary,
 * defaulting to "Gatling", so secondaryWeaponIndex stays 0 until SwitchSide or a cycle call sets
 * it. The name-based methods set the index from the match they find. The cycling methods step the
 * index with wraparound and then redraw the list from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarWeaponUI : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> weapons;
    [SerializeField]
    private List<GameObject> sideWeapons;
    /// <summary>
    /// Position in weapons of the shown primary. SwitchWeapon keeps it in step, so later cycling
    /// starts from the item actually on screen.
    /// </summary>
    private int primaryWeaponIndex;
    private int secondaryWeaponIndex;


    void Start()
    {
        string prefWeapon = PlayerPrefs.GetString("CarWeapon");
        if (prefWeapon == string.Empty || prefWeapon == null)
        {
            SwitchWeapon("Gatling");
        }
        else
        {
            SwitchWeapon(prefWeapon);
        }
    }


    public void SwitchWeapon(string weaponName)
    {
        // Matching is by exact GameObject name. An unknown name hides every weapon and leaves
        // primaryWeaponIndex unchanged, but the name is still saved as the preference.
        foreach (var weapon in weapons)
        {
            if (weapon.name == weaponName)
            {
                weapon.SetActive(true);
                // With duplicate names, every match is activated, but IndexOf returns the first
                // one, so the index points at the earliest match.
                primaryWeaponIndex = weapons.IndexOf(weapon);
            }
            else
            {
                weapon.SetActive(false);
            }
        }
        PlayerPrefs.SetString("CarWeapon", weaponName);
        PlayerPrefs.Save();
    }


    public void SwitchSide(string weaponName)
    {
        foreach (var weapon in sideWeapons)
        {
            if (weapon.name == weaponName)
            {
                weapon.SetActive(true);
                secondaryWeaponIndex = sideWeapons.IndexOf(weapon);
            }
            else
            {
                weapon.SetActive(false);
            }
        }

        PlayerPrefs.SetString("SideWeapon", weaponName);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Steps the index with wraparound. With three weapons, left from 0 gives 2, and right from 2
    /// gives 0.
    /// </summary>
    public void ChangePrimaryWeapon(bool isLeft)
    {
        if (isLeft)
        {
            if (primaryWeaponIndex - 1 < 0)
            {
                primaryWeaponIndex = weapons.Count - 1;
            }
            else
            {
                primaryWeaponIndex--;
            }
        }
        else
        {
            if (primaryWeaponIndex + 1 >= weapons.Count)
            {
                primaryWeaponIndex = 0;
            }
            else
            {
                primaryWeaponIndex++;
            }
        }

        ChangePrimaryWeapon();
    }

    void ChangePrimaryWeapon()
    {
        foreach (var weapon in weapons)
        {
            weapon.SetActive(false);
        }

        weapons[primaryWeaponIndex].SetActive(true);

        // Only the indexed weapon is active after the loop above, so the first active one found is
        // the one saved.
        foreach (var weapon in weapons)
        {
            if (weapon.activeSelf)
            {
                PlayerPrefs.SetString("CarWeapon", weapon.name);
                PlayerPrefs.Save();
                break;
            }
        }
    }

    public void ChangeSecondaryWeapon(bool isLeft)
    {
        if (isLeft)
        {
            // Same wraparound as the primary list, but bounded by sideWeapons.Count.
            if (secondaryWeaponIndex - 1 < 0)
            {
                secondaryWeaponIndex = sideWeapons.Count - 1;
            }
            else
            {
                secondaryWeaponIndex--;
            }
        }
        else
        {
            if (secondaryWeaponIndex + 1 >= sideWeapons.Count)
            {
                secondaryWeaponIndex = 0;
            }
            else
            {
                secondaryWeaponIndex++;
            }
        }

        ChangeSecondaryWeapon();
    }

    void ChangeSecondaryWeapon()
    {
        foreach (var weapon in sideWeapons)
        {
            weapon.SetActive(false);
        }

        sideWeapons[secondaryWeaponIndex].SetActive(true);

        foreach (var weapon in sideWeapons)
        {
            if (weapon.activeSelf)
            {
                PlayerPrefs.SetString("SideWeapon", weapon.name);
                PlayerPrefs.Save();
                break;
            }
        }
    }

    public void Back()
    {
        Application.LoadLevel("MainMenu");
    }

}
