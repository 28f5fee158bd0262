/*
 * Projects a screen position onto a horizontal plane in world space by casting a ray from the main
 * camera and following it down to a chosen height. The height comes from the first raycast hit or
 * from the caller, and both paths end in GetViewPosition.
 */
using UnityEngine;

namespace Utils.Camera
{
    public static class CameraHelper
    {
        public static Vector3 GetTouchWorldPoint(Vector2 inputPos)
        {
            var ray = Logic.G.MainCamera.ScreenPointToRay(inputPos);

            float height = 0f;
            // Only the first buffer entry is read, and it is that collider's transform y, not the
            // hit point's y, that sets the plane height; with no hit the height stays 0.
            if (Physics.RaycastNonAlloc(ray, Global.PhysicsConst.RaycastHits, 1000f) > 0)
            {
                height = Global.PhysicsConst.RaycastHits[0].collider.transform.position.y;
            }

            return GetViewPosition(ray.origin, ray.direction, height);
        }

        public static Vector3 GetTouchWorldPoint(Vector2 inputPos, float touchY)
        {
            var ray = Logic.G.MainCamera.ScreenPointToRay(inputPos);
            return GetViewPosition(ray.origin, ray.direction, touchY);
        }

        public static Vector3 GetViewPosition(Transform viewTrans, float h = 0f)
        {
            var t = Mathf.Abs(viewTrans.position.y - h) / Mathf.Abs(viewTrans.forward.y);
            var viewPos = viewTrans.forward * t + viewTrans.position;
            return viewPos;
        }

        public static Vector3 GetViewPosition(Vector3 oriPos, Vector3 dir, float h = 0f)
        {
            // t is the distance along dir needed to cover the vertical gap; e.g. origin y 20, h 0
            // and dir.y -0.5 give t 40, so the point lies 40 units along dir.
            var t = Mathf.Abs(oriPos.y - h) / Mathf.Abs(dir.y);
            var viewPos = dir * t + oriPos;
            return viewPos;
        }
    }
}
