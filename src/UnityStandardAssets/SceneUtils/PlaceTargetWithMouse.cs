/*
 * On a left-click, moves this object to where a ray from the main camera through the cursor hits a
 * collider, offset along the surface normal. It then sends its transform to setTargetOn's
 * SetTarget handler, if setTargetOn is set.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        // Update is called once per frame
        void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }

            // For example, a floor normal of (0,1,0) with offset 1.5 puts it 1.5 units above the
            // hit point.
            transform.position = hit.point + hit.normal * surfaceOffset;

            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
