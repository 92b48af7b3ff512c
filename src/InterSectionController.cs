/*
 * Controls what fills one intersection slot: a side block kept in prefab, or an exit kept in exit.
 * Both come from BlockFactory and are attached to this transform at zero local offset, and the
 * methods hide them with SetActive(false) instead of detaching them.
 */
using UnityEngine;
using CityObjects;

public class InterSectionController : MonoBehaviour 
{

    public GameObject prefab;
    public GameObject exit;
    const ObjectType sideType = ObjectType.SideBlock;
    const ObjectType exitType = ObjectType.Exit;


    #region InterSections

    /// <summary>
    /// Hides the side block when this intersection holds one, then parents a new exit from
    /// BlockFactory here.
    /// </summary>
    public void OpenExit()
    {
       
        if(prefab != null)
        {
            prefab.gameObject.SetActive(false);
        }

            exit = SetObject(BlockFactory.Instance.CreateExit());
       
    }

    public void CloseExit()
    {
        // Nothing happens while this transform has no children, even if exit is set.
        if (transform.childCount > 0)
        {
            if(exit != null)
            exit.gameObject.SetActive(false);
        }
    }

    public void DestroyPrevious()
    {
        if (transform.childCount > 0)
        {
            if(exit != null)
                exit.gameObject.SetActive(false);

            // The new side block replaces the prefab reference, and any earlier side block stays
            // under this transform unchanged.
            prefab = SetObject(BlockFactory.Instance.CreateSideBlock());
        }
    }
	
    public void PutRemainingBlocks()
    {
		// Only an empty slot, with no children and no side block, gets a side block.
		if(transform.childCount>0||prefab != null)
		{
			return;
		}

        prefab = SetObject(BlockFactory.Instance.CreateSideBlock());
    }

    public void Reset()
    {
        if (prefab != null)
            prefab.SetActive(false);
        if (exit != null)
            exit.SetActive(false);

        // Both objects stay parented here; only the references are dropped.
        prefab = exit = null;
    }

    #endregion

    #region Helpers

    GameObject SetObject(GameObject g)
    {

		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localRotation = Quaternion.identity;

		return g;
    }

    #endregion
}
