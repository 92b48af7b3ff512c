/*
 * Keeps one object pool per city piece kind (center block, side block, exit), each built from its
 * own prefab array and size limit and parented under this component. OnEnable builds the pools
 * once, keyed by their position in objectType. GetObjectType draws and activates a unit, and
 * PoolObject hands one back. The nested CityPrefabPool prepares each new copy and, when a copy is
 * returned, parks it disabled under its container instead of destroying it.
 */
namespace CityObjects
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CityObjectsPool : MonoBehaviour
    {

        
        # region -- References -----------------------------------------------------
 
        private static CityObjectsPool _instance = null;
        public static CityObjectsPool instance
        {
            get {
                // The scene search repeats on every access until a CityObjectsPool is found; after
                // that the cached one is returned.
                _instance = _instance ?? FindObjectOfType (typeof(CityObjectsPool)) as CityObjectsPool;
                return _instance;
            }
        }
 
        #endregion

        #region -- Unity GameObject Functions  ----------------------------------------
        
        void OnEnable()
        {
            // blockLimits must hold at least as many entries as objectType, since index i reads
            // both arrays.
            for(int i = 0; i < objectType.Length; i++ )
            {
                // Pools made on an earlier enable are kept with their objects.
                if (pools.ContainsKey(i))
                    continue;

                // The pool takes the enum value's name, e.g. "CenterBlock" for index 0.
                CityPrefabPool pool = new CityPrefabPool
                    (DerivePrefab(i),
                     blockLimits[i],
                     transform,
                     objectType[i].ToString());
                
                pools.Add(i, pool);
                
            }
        }
 
        #endregion


        [SerializeField] GameObject[] centerBlockPrefabs = null;
        [SerializeField] GameObject[] sideBlockPrefabs   = null;
        [SerializeField] GameObject[] exitPrefabs        = null;
        [SerializeField] public int[] blockLimits        = { 10, 10, 20 };

        /// <summary>
        /// Keys are positions in objectType (0 center, 1 side, 2 exit), but lookups use (int)type,
        /// so they only match while each enum value equals its position there.
        /// </summary>
        public  Dictionary<int, CityPrefabPool> pools = new Dictionary<int, CityPrefabPool>();
        private ObjectType[] objectType = { ObjectType.CenterBlock, 
                                            ObjectType.SideBlock, 
                                            ObjectType.Exit };


        public bool isCollected = true;
        
        /// <summary>
        /// Throws KeyNotFoundException when no pool exists for the type yet, e.g. before OnEnable
        /// has run.
        /// </summary>
        public GameObject GetObjectType(ObjectType type)
       {
            var obj = pools[(int)type].GetRandomUnit(false);

            obj.gameObject.SetActive(true);
				if(isCollected)
				{
                    isCollected = false;
				}
				


            return obj.gameObject;
            
        }
        
        public void PoolObject(GameObject g, ObjectType type)
        {
            if (g == null) return;

            // Center blocks must carry a BlockSpawnerController; its OnPool listeners run before
            // the object is parked.
            if (type == ObjectType.CenterBlock)
				g.GetComponent<BlockSpawnerController>().OnPool.Invoke();

            pools[(int)type].PoolObject(g);
        }

        

        
        GameObject[] DerivePrefab(int index)
        {
            switch(index)
            {
                case 0: return centerBlockPrefabs;
                case 1: return sideBlockPrefabs;
                case 2: return exitPrefabs;
                // Any index outside 0 to 2 falls back to the exit prefabs.
                default: return exitPrefabs;
            }
        }
        
        public class CityPrefabPool : AbstractPool<Transform>
        {
            /// <summary>
            /// Parking spot for returned units, 500 units below the origin.
            /// </summary>
            Vector3 objPos = new Vector3(0, -500, 0);
            
            /// <summary>
            /// Constructor for a CityPrefabPool
            /// </summary>
            /// <param name="prefabs">an array of prefabs</param>
            /// <param name="buffer">an int count</param>
            /// <param name="parent">a parent transform</param>
            /// <param name="name">pool name</param>
            public CityPrefabPool(GameObject[] prefabs, int buffer, Transform parent, string name)
            {
                this.prefabs        = prefabs;
                defaultBuffer       = buffer;
                manualInitialize    = true;
                
                // Initialize
                base.Initialize(parent, name);
            }
            
            protected override GameObject Spawned(GameObject prefab)
            {
                // Each newly created copy caches its block elements and destroyable objects once,
                // for whichever of the two components it carries.
                var obj = base.Spawned(prefab);
                var bsc = obj.GetComponent<BlockSpawnerController>();
                if (bsc != null)
                    bsc.GetBlockElements();

                var cbs = obj.GetComponent<CityBlockSettings>();
                if (cbs != null)
                    cbs.FindDestroyableObjects();

                return obj;
            }

            public override void PoolObject(GameObject g)
            {
                // Returned objects are not passed to the base class; they are disabled, moved
                // under the container and reset to the parking pose.
                if (g == null) return;
                
                g.SetActive(false);
                g.transform.SetParent(container.transform);
                g.transform.position = objPos;
                g.transform.rotation = Quaternion.identity;
            }
        }
    }
}
