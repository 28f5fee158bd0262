using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// Serializable so Unity can save it and show it in the inspector.
    /// </summary>
    [System.Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
        /// <summary>
        /// Gap added after each item along the scroll axis.
        /// </summary>
        public float mPadding;
        public int mInitCreateCount;

        //First Item pos Offset, a positive value will for top offset, down offset for negtive value
        public float mStartPosOffset;
    }
}
