/*
 * Holds four relief objects, one per side of a pillar. They can be shown or hidden all together,
 * or one side at a time by PillarManager.PositionDirection.
 */
using EasyBuildSystem.Features.Scripts.Extensions;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class ReliefBindData : BuildBehaviour
    {
        [Tooltip("use transform forward (0,0,1)")]
        [SerializeField]
        private GameObject mFront;

        [Tooltip("use transform forward (0,0,1)")]
        [SerializeField]
        private GameObject mBack;
        
        [Tooltip("use transform forward (0,0,1)")]
        [SerializeField]
        private GameObject mLeft;
        
        [Tooltip("use transform forward (0,0,1)")]
        [SerializeField]
        private GameObject mRight;

        /// <summary>
        /// All four references must be assigned; each one is set active or inactive to match
        /// visible.
        /// </summary>
        public void ResetRelief(bool visible)
        {
            mFront.SetActive(visible);
            mBack.SetActive(visible);
            mLeft.SetActive(visible);
            mRight.SetActive(visible);
        }
        
        public void SetReliefVisible(bool visible, PillarManager.PositionDirection direction)
        {
            // A direction other than the four listed here is ignored.
            switch (direction)
            {
                case PillarManager.PositionDirection.Front:
                    mFront.SetActive(visible);
                    break;
                case PillarManager.PositionDirection.Back:
                    mBack.SetActive(visible);
                    break;
                case PillarManager.PositionDirection.Left:
                    mLeft.SetActive(visible);
                    break;
                case PillarManager.PositionDirection.Right:
                    mRight.SetActive(visible);
                    break;
            }
        }
    }
}
