/*
 * Each LateUpdate, moves this object to followTrans plus offsetUI and, with lookCamera set, points
 * its forward axis away from the main camera; nothing happens while followTrans is null.
 */
using UnityEngine;

namespace UI
{
    public class FollowPosition : MonoBehaviour
    {
        public Vector3 offsetUI = Vector3.zero;
        public Transform followTrans;

        public bool lookCamera;

        [ContextMenu("Update")]
        void LateUpdate() {
            if (followTrans == null)
            {
                return;
            }

            transform.position = followTrans.position + offsetUI;
            if (lookCamera)
            {
                Vector3 pos = Logic.G.MainCamera.transform.position;
                transform.forward = (transform.position - pos);
            }

        }
    }
}
