/*
 * Shows upper-right tips with one widget per tip ID. OnMainChangedTips reuses the widget already
 * showing that ID, or adds a new one. Each new widget's hide callback removes its own entry from
 * the dictionary. Hiding the whole part clears every entry.
 */
using GARBEZO.UI;
using UnityEngine;
using GameEvent;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Manufacture/UIMainChangeTips.prefab")]
    public class UIMainChangeTips : UIPart
    {
        protected GameObject mGoUIUpperRightTip;
        /// <summary>
        /// Maps each tip ID to its widget, built from the UIUpperRightTip template and placed under
        /// that template's parent.
        /// </summary>
        UIWidgetDictionary<int, UIUpperRightTip> mTips;

        void OnAutoLoad()
        {
            mGoUIUpperRightTip = GameObject.FindByFullPath("UIUpperRightTip");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mTips = WidgetContainer.AddDictionary<int, UIUpperRightTip>(
                mGoUIUpperRightTip, mGoUIUpperRightTip.transform.parent);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<UIUpperRightTipData>(TEventType.OnMainChangedTips, OnMainChangedTips, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mTips.Clear();
        }

        void OnMainChangedTips(UIUpperRightTipData data)
        {
            // A repeated ID re-shows the existing widget with the new data instead of adding a
            // duplicate.
            if (mTips.TryGetValue(data.TipID, out var tip))
            {
                tip.Show(data);
                return;
            }
            tip = mTips.Add(data.TipID);
            // Only new widgets need the callback; reused widgets already carry it from when they
            // were added.
            tip.OnHideAction = OnUIUpperRightTipHide;
            tip.Show(data);
        }

        void OnUIUpperRightTipHide(UIUpperRightTip tip)
        {
            // Removing the entry by TipID lets a later tip with the same ID create a fresh widget.
            mTips.Remove(tip.TipID);
        }
    }
}
