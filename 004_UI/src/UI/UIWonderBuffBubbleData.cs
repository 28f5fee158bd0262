/*
 * Window data for the buff bubble: the source to show, its config id, and where to anchor the
 * bubble.
 */
using Logic;
using UnityEngine;

namespace UI
{
    public class UIWonderBuffBubbleData : UIData
    {
        public enum ShowType
        {
            Invasion,
            Wonder,
            Monument,
        }
        /// <summary>
        /// When not set, the wonder source is used.
        /// </summary>
        public ShowType showType = ShowType.Wonder;
        public int typeId;
        public RectTransform clickRect;
        public ArrowDir arrowDirection;
    }
}
