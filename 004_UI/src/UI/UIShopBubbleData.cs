/*
 * A UIData payload: a privilege id and a RectTransform.
 */
using UnityEngine;

namespace UI
{
    public class UIShopBubbleData : UIData
    {
        public int privilegeId;

        public RectTransform rectTransform;
    }
}
