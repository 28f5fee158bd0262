/*
 * Turns the object by a fixed Euler step each time fixedTime seconds have accumulated, so it moves
 * in discrete ticks rather than smoothly.
 */
using UnityEngine;

namespace Render.Feedback
{
    public class FixedTimeRotater : MonoBehaviour
    {
        [SerializeField] private float fixedTime;
        [SerializeField] private Vector3 stepEuler;

        private Transform mTransform;
        private Vector3 mLastEuler;

        private float mElapsedTime;

        private void Start()
        {
            mTransform = transform;
            mLastEuler = mTransform.eulerAngles;
        }

        private void Update()
        {
            mElapsedTime += Time.deltaTime;

            if (mElapsedTime >= fixedTime)
            {
                // Resetting to zero drops any overshoot, so at most one step happens per frame; a
                // fixedTime of zero or less steps every frame.
                mElapsedTime = 0;
                mTransform.eulerAngles = mLastEuler + stepEuler;
                mLastEuler = mTransform.eulerAngles;
            }
        }
    }
}
