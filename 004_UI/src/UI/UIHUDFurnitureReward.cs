/*
 * Collection reward bubble on the map HUD. It shows an item with its count and a fill bar, and
 * forwards the item view's click to onClick. Callers fill in progress and item through the refresh
 * methods after load.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GameCommon.Cfg;
using System;

namespace UI
{
    /// <summary>
    /// 收集奖励
    /// </summary>
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDFurnitureReward")]
    public class UIHUDFurnitureReward : HUDUIElement
    {
        private ItemUnitView mItemUnitViewBubble;
        private GARBEZOImage mGARBEZOImageProgressBar;

        public Action onClick;

        public UIHUDFurnitureReward() { }

        public UIHUDFurnitureReward(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mItemUnitViewBubble = mGo.GetComponent<ItemUnitView>("Root/Bubble");
            mGARBEZOImageProgressBar = mGo.GetComponent<GARBEZOImage>("Root/Bubble/ProgressBar");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The item view's click argument is ignored, and the callback only relays to onClick.
            mItemUnitViewBubble.onClick = (p) => { OnBtnBubble0Trigger(); };
        }

        public void RefreshProgress(float progress)
        {
            // The value goes straight to fillAmount, which Unity clamps to 0..1, so 0.5 fills half
            // the bar.
            mGARBEZOImageProgressBar.fillAmount = progress;
        }

        public void RefreshItem(int itemId, long count)
        {
            mItemUnitViewBubble.Refresh(itemId, count);   
        }

        private void OnBtnBubble0Trigger()
        {
            onClick?.Invoke();
        }
    }
}
