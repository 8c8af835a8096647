/*
 * On each left click, casts a ray from the main camera through the mouse. If it hits, this object
 * moves to the hit point, raised surfaceOffset along the surface normal, and setTargetOn, if
 * assigned, is sent SetTarget with this transform.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
        public GameObject setTargetOn;

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
                return;

            RaycastHit hitInfo;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo))
                return;

            transform.position = hitInfo.point + hitInfo.normal * surfaceOffset;

            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
