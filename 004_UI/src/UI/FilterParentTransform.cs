/*
 * Keeps the object's world rotation fixed at a stored value, undoing in every Update any rotation
 * that parents or other code apply.
 */
using UnityEngine;

namespace UI
{
    public class FilterParentTransform : MonoBehaviour
    {
        private Quaternion mGlobalRotation = Quaternion.identity;
        private bool mIsGlobalRotation;
        
        private void Awake()
        {
            mIsGlobalRotation = true;
            mGlobalRotation = transform.rotation;
        }

        private void Update()
        {
            if (!mIsGlobalRotation) { return; }

            if (transform.rotation != mGlobalRotation)
            {
                transform.rotation = mGlobalRotation;
            }
        }

        /// <summary>
        /// The new rotation is applied on the next Update, not immediately.
        /// </summary>
        public void SetGlobalRotation(Quaternion rotation)
        {
            mIsGlobalRotation = true;
            mGlobalRotation = rotation;
        }
    }
}
