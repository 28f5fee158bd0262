/*
 * A record row for the wishing pool that shows a numbered label and a single reward in a
 * horizontal scroll list. BindData formats the index into the localized record text and hands a
 * one-element reward list to the shared loop reward helper.
 */
using System.Collections.Generic;
using GameCommon;
using Framework;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Activity/UIRewardRocard.prefab")]
    public class UIRewardRocard : UIWidget
    {
        private GARBEZOText mGARBEZOTextTxt;
        private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// UI触发函数注册
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        public void BindData(int index, alteria.EndowItemData endowItemData)
        {
            // The index is passed unchanged as the format argument of the localized text.
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Actv_WishingPool_Record", index);
            // The helper receives the scroll rect's object and a new list holding only this one
            // reward.
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject, new List<alteria.EndowItemData>() { endowItemData });
        }

        public UIRewardRocard()
        {
        }

        public UIRewardRocard(UnityEngine.GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Number/Txt");
            // Both paths are relative to the row root.
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Number/Reward/Loop Horizontal Scroll Rect");
        }
    }
}
