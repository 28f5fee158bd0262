/*
 * Guide bubble on the map HUD that removes its own map unit when tapped, but only after the guide
 * flow has made it clickable. Refresh stores the guide data and resets clickability, so each
 * refreshed bubble ignores taps until SetBubbleClickable(true) is called.
 */
using UnityEngine;
using GARBEZO;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using alteria;
using GameCommon;
using GARBEZO.UI;
using GARBEZO.Localization;
using UI.Guide;

namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDGuideBubble")]
    public class UIHUDGuideBubble : HUDUIElement
    {
        private GameObject mBtnBubble;
        private GuideBubbleData mData;
        
        private bool mIsBubbleClickable = false;

        public UIHUDGuideBubble() { }

        public UIHUDGuideBubble(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mBtnBubble = mGo.FindByFullPath("Root/Bubble");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBubble, OnBtnBubbleTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(GuideBubbleData data)
        {
            mData = data;
            mIsBubbleClickable = false;
        }

        private void OnBtnBubbleTrigger(GameObject go, PointerEventData data)
        {
            // Taps are ignored until the guide flow enables clicks.
            if (!mIsBubbleClickable) return;
            UIGuideMgr.GuideLog($"[Guide] Hide GuideBubble id: {mData.ID} GuideTargetID: {mData.GuideCfgID}");
            // The bubble's unit is removed by its guide id, and clicks are disabled so a repeated
            // tap does nothing.
            UIHUDMapWidgets.HideUnit(mData.ID);
            SetBubbleClickable(false);
        }

        public void SetBubbleClickable(bool clickable)
        { 
            mIsBubbleClickable = clickable;
        }
    }
}
