/*
 * UIData payload holding an IIDVal, a RectTransform and a share flag.
 */
using Logic;
using UnityEngine;


namespace UI
{
    public class UIHeroEquipPreviewData : UIData
    {
        public IIDVal idVal;
        public RectTransform rect;
        public bool isShare = false; //是否是分享出去的界面
    }
}
