using UnityEngine;
using CityObjects;

/// <summary>
/// One side of a city block: eight intersection slots (0..7) that hold a side piece or an exit
/// road. A slot faces slot 7 - i on the facing side of the next block.
/// </summary>
public class BlockExitController : MonoBehaviour
{
    [SerializeField] private InterSectionController[] slots;

    public void FillSides()
    {
        foreach (InterSectionController slot in slots)
        {
            slot.PutRemainingBlocks();
        }
    }

    public void OpenExit(int index)
    {
        slots[index].OpenExit();
    }

    public void CloseEntrance(int index)
    {
        slots[index].CloseExit();
    }

    public void CloseAllExits()
    {
        foreach (InterSectionController slot in slots)
        {
            slot.CloseExit();
        }
    }

    public Transform GetIntersectionTransform(int index)
    {
        return slots[index].transform;
    }

    /// <summary>
    /// Gives the side and exit pieces back to the city pool and drops the waypoints, so the slots
    /// are empty and can be filled again when the block is reused.
    /// </summary>
    public void ResetBlocks()
    {
        foreach (InterSectionController slot in slots)
        {
            CityObjectsPool.instance.PoolObject(slot.prefab, ObjectType.SideBlock);
            CityObjectsPool.instance.PoolObject(slot.exit, ObjectType.Exit);
            slot.Reset();
            foreach (Transform waypoint in slot.transform)
            {
                waypoint.SetParent(null);
                Destroy(waypoint.gameObject);
            }
        }
    }
}
