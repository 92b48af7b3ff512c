/*
 * Swaps a set of mesh renderers between their own materials and a shared lock material, hiding
 * extra objects while locked. Initialize records each renderer's first material, Lock replaces the
 * materials and deactivates the objects, and Unlock puts the recorded materials back by index and
 * reactivates the objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockRenderer : MonoBehaviour
{
    [SerializeField]
    private List<MeshRenderer> meshRenderers;

    [SerializeField]
    private List<GameObject> gameObjects;

    /// <summary>
    /// Holds one saved material per entry of meshRenderers, in the same order; Unlock depends on
    /// that index match, so Initialize must run before Lock.
    /// </summary>
    private List<Material> materials = new List<Material>();
    
    public void Initialize()
    {
        foreach (MeshRenderer m in meshRenderers)
        {
            materials.Add(m.materials[0]);
        }
    }

    public void Lock(Material mat)
    {
        foreach (MeshRenderer m in meshRenderers)
        {
            m.material = mat;
        }

        // Unlock shows the hidden objects again.
        DisableObjects();
    }

    public void Unlock()
    {
        for (int i = 0; i < meshRenderers.Count; i++)
        {
            MeshRenderer m = meshRenderers[i];
            m.material = materials[i];
        }

        if (gameObjects != null)
        {
            foreach (GameObject go in gameObjects)
            {
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
        }
    }

    private void DisableObjects()
    {
        // Null entries and objects that are already inactive are skipped.
        if (gameObjects != null && gameObjects.Count > 0)
        {
            foreach (GameObject go in gameObjects)
            {
                if (go != null && go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
