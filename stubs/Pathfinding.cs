// Stand-in for the A* Pathfinding Project's Seeker and Path (namespace Pathfinding). There is no
// navigation graph: the path found is the straight line from start to end, returned at once.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            Path p = new Path();
            p.vectorPath.Add(start);
            p.vectorPath.Add(end);
            if (callback != null)
            {
                callback(p);
            }
            return p;
        }
    }
}
