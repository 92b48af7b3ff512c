/*
 * Places a pooled center piece at this object's origin with a random quarter-turn around Y and
 * activates it. It then caches that piece's BlockSpawnerController, which CityBlock.FillSideBlocks
 * reads.
 */
using UnityEngine;
using CityObjects;


public class CenterBlockController : MonoBehaviour {

    private const ObjectType type = ObjectType.CenterBlock;
    private GameObject prefab;
    public BlockSpawnerController SpawnerController { get;private set; }

   
    public void GenerateRandomCenter(GameObject centerBlock)
    {
        centerBlock.transform.parent = transform;
        centerBlock.transform.localPosition = Vector3.zero;
        centerBlock.transform.localRotation = GetRandomQuarterYRot();
        centerBlock.SetActive(true);
        SpawnerController = centerBlock.GetComponent<BlockSpawnerController>();
    }
    Quaternion GetRandomQuarterYRot()
    {
        // Index 0 to 3 gives 0, 90, 180 or 270 degrees.
        int index = Random.Range(0, 4);
        return Quaternion.Euler(0, index * 90, 0);
    }


}
