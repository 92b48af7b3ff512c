/*
 * Applies an unlock state to the LockRenderers under this object: Initialize saves each renderer's
 * materials and locks those whose object name LockManager does not list as unlocked for type, and
 * Unlock restores one renderer by name.
 */
using System;
using UnityEngine;

public class Lock : MonoBehaviour 
{
    [SerializeField]
    private Material lockMaterial;
    private LockRenderer[] renderers;
    public UnlockablesType type;

	public void Initialize ()
    {
        // Initialize must run before Unlock, which reads this array.
        renderers = GetComponentsInChildren<LockRenderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            LockRenderer m = renderers[i];
            string name = m.gameObject.name;
            m.Initialize();

            if (!LockManager.IsUnlocked(name, type))
            {
                m.Lock(lockMaterial);
            }
        }
	}

    public void Unlock(string name)
    {
        foreach (LockRenderer r in renderers)
        {
            string rName = r.gameObject.name.Trim();
            // Names are compared after trimming both sides; only the first match is unlocked.
            if (rName == name.Trim())
            {
                r.Unlock();
                break;
            }
        }
    }
}
