/*
 * Carries activity ids, an island index and a RectTransform into a UI.
 */
using UnityEngine;

namespace UI
{
    public class UIActvGridBubbleData : UIData
    {
        public long ActivityId;
        public int ActivityCfgId;
        public int IslandIndex;
        public RectTransform rectTransform;
    }
}
