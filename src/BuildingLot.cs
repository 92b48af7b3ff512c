/*
 * Holds at most one building parented at the lot's origin. A second assignment is ignored until
 * RemoveBuildingFromLot destroys the current building and frees the lot.
 */
using UnityEngine;

public class BuildingLot : MonoBehaviour {

    GameObject building;
    public bool hasBuilding = false;

    public void AssignBuildingToLot(GameObject bldg)
    {
        if (!hasBuilding) {
            this.building = bldg;
            bldg.transform.parent = transform;
            bldg.transform.localPosition = Vector3.zero;
            hasBuilding = true;
        }
    }

    public void RemoveBuildingFromLot()
    {
        DestroyImmediate(building);
        hasBuilding = false;
    }
}
