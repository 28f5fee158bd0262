/*
 * Sums the stored time items per sub type and lists the totals in a recycled vertical scroll, one
 * row for each of sub types 1 to 5. Day, hour and minute toggles choose how each total is written.
 * RefreshUI(true) recomputes the totals from storage group 5, on show and whenever a changed
 * config is of MakeTime type. A mode change only redraws the rows with the kept totals. Each row
 * takes its label key and icon key from a static table keyed by sub type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using alteria;
using GameCommon;
using GARBEZO.Localization;
using TMPro;
using UnityEngine.Events;
using Application = UnityEngine.Application;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;
using GameEvent;
using GameCommon.Cfg;

namespace UI
{
    // @Describe 总览窗口
    [Identifier(2048699418)]
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIItemOverall.prefab", "Window", UILabel.Main)]
    public class UIItemOverall : UIBase
    {

        /// <summary>
        /// Chooses which units GetTimeStr writes for each row.
        /// </summary>
        public enum ItemOverallMode
        {
            Day,//天
            Hour,//小时
            Minute,//分钟
        }

        protected GameObject mGoOverallItemTemplate;
        protected ExtensionsToggleGroup mToggleGroupMode;
        protected LoopVerticalScrollRect mLoopScrollOverallItem;
        protected ExtensionsToggle mToggleDay;
        protected ExtensionsToggle mToggleHour;
        protected ExtensionsToggle mToggleMinute;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoOverallItemTemplate = GameObject.FindByFullPath("Root/Animation/ItemList/ScrollRect/Viewport/UIOverallItemTemplate");
            mToggleGroupMode = GameObject.GetComponent<ExtensionsToggleGroup>("Root/Animation/Down");
            mLoopScrollOverallItem = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ItemList/ScrollRect");
            mToggleDay = GameObject.GetComponent<ExtensionsToggle>("Root/Animation/Down/ToggleDay");
            mToggleHour = GameObject.GetComponent<ExtensionsToggle>("Root/Animation/Down/ToggleHour");
            mToggleMinute = GameObject.GetComponent<ExtensionsToggle>("Root/Animation/Down/ToggleMinute");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are bound on demand through ProvideData by index into mAllSubTypes.
            LoopScrollFactory.Create<UIOverallItemTemplate>(mLoopScrollOverallItem, mGoOverallItemTemplate, ProvideData, WidgetContainer);
            // This list fixes the row count and order at five. Each value must be a key of
            // sSubTypeInfo, or Refresh throws on the lookup.
            mAllSubTypes.Add(1);
            mAllSubTypes.Add(2);
            mAllSubTypes.Add(3);
            mAllSubTypes.Add(4);
            mAllSubTypes.Add(5);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Added on show and removed in OnHidden, so the handler is attached only while the
            // window is visible.
            mToggleGroupMode.onToggleGroupChanged.AddListener(OnToggleGroupChanged);
            // mMode is not read from the toggles here; it keeps the last chosen mode, which is Day
            // before any change.
            RefreshUI(true);
        }

        protected override void OnHidden()
        {
            mToggleGroupMode.onToggleGroupChanged.RemoveListener(OnToggleGroupChanged);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            foreach (int updateItemCfgID in updateItemCfgIDs)
            {
                // One MakeTime item in the set is enough for a full recount; the break stops more
                // recounts for the same event.
                if (CItem.I(updateItemCfgID).Type == (int)ItemConfigTypeDefine.MakeTime)
                {
                    RefreshUI(true);
                    break;
                }
            }
        }
        
        private void OnToggleGroupChanged(bool arg0)
        {
            ItemOverallMode mode = GetMode();
            // Redraws only on a real mode change, so repeated group events with the same selection
            // cost nothing.
            if (mode != mMode)
            {
                mMode = mode;
                RefreshUI(false);
            }
        }
        
        private List<int> mAllSubTypes = new List<int>();
        /// <summary>
        /// Milliseconds per sub type; a sub type with no stored items has no entry and reads as 0.
        /// </summary>
        private Dictionary<int, long> mAllSubTypeTime = new Dictionary<int, long>();
        private ItemOverallMode mMode;

        private void RefreshUI(bool refreshData)
        {
            if (refreshData)
            {
                // Cleared first so sub types whose items are gone drop back to 0.
                mAllSubTypeTime.Clear();
                foreach (ItemData itemData in G.Player.GetMeta<StorageMeta>().GetStorageItems(5).Values)
                {
                    CItemCfg cfg = CItem.I(itemData.cfgID);
                    int subType = cfg.SubType;
                    // UseParameter[0] is taken as seconds per item and scaled to milliseconds for
                    // the whole stack. For example, 300 and 4 items give 300 × 1000 × 4 =
                    // 1,200,000 ms, which is added to that sub type's total.
                    long time = cfg.UseParameter[0] * 1000L * itemData.itemNum;
                    mAllSubTypeTime[subType] = mAllSubTypeTime.GetValueOrDefault(subType) + time;
                }
            }

            mLoopScrollOverallItem.totalCount = mAllSubTypes.Count;
            // Passing refreshData lets the scroll rebuild cells after a recount, while a mode
            // change only re-renders them.
            mLoopScrollOverallItem.RefreshCells(refreshData);
        }

        private void ProvideData(UIOverallItemTemplate item, int idx)
        {
            int subType = mAllSubTypes[idx];
            item.Refresh(subType, mAllSubTypeTime.GetValueOrDefault(subType), mMode);
        }

        /// <summary>
        /// Day wins when several toggles are on, and Day is also used when none is on.
        /// </summary>
        private ItemOverallMode GetMode()
        {
            if (mToggleDay.IsOn) return ItemOverallMode.Day;
            if (mToggleHour.IsOn) return ItemOverallMode.Hour;
            if (mToggleMinute.IsOn) return ItemOverallMode.Minute;
            return ItemOverallMode.Day;
        }

        private class UIOverallItemTemplate : UIWidget
        {
            public UIOverallItemTemplate() { }
            
            public UIOverallItemTemplate(GameObject go)
            {
                this.GameObject = go;
            }

            private GARBEZOText mTextName;
            private GARBEZOText mTextNum;
            private GARBEZOImage mImageIcon;
            public GARBEZOText TextName { get { return this.mTextName; } }
            public GARBEZOText TextNum { get { return this.mTextNum; } }
            public GARBEZOImage ImageIcon { get { return this.mImageIcon; } }

            /// <summary>
            /// Maps each sub type to a pair: Item1 is the label key written to the name text, and
            /// Item2 is the display key passed to SetImageWithDisplayKey for the icon.
            /// </summary>
            static Dictionary<int, (string, string)> sSubTypeInfo = new Dictionary<int, (string, string)>()
            {
                { 1, ("Text_Speedup_itemtype_1", "DK_Icon_speedup_normal")},
                { 2, ("Text_Speedup_itemtype_2", "DK_Icon_speedup_jz")},
                { 3, ("Text_Speedup_itemtype_3", "DK_Icon_speedup_xl")},
                { 4, ("Text_Speedup_itemtype_4", "DK_Icon_speedup_kj")},
                { 5, ("Text_Speedup_itemtype_5", "DK_Icon_speedup_zl")}
            };


            private void OnAutoLoad()
            {
                mTextName = mGo.GetComponent<GARBEZOText>("txtName");
                mTextNum = mGo.GetComponent<GARBEZOText>("text_num");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Img_icon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int subType, long time, ItemOverallMode mode)
            {
                UIHelper.SetImageWithDisplayKey(mImageIcon, sSubTypeInfo[subType].Item2);
                mTextName.text = sSubTypeInfo[subType].Item1;
                mTextNum.text = GetTimeStr(time, mode);
            }

            /// <summary>
            /// times is whole minutes, hours is whole hours and day is whole days of the total. Day
            /// mode writes the day, then hour and min as the parts left below a day and below an
            /// hour. Hour mode writes the full hours plus the leftover minutes, and Minute mode
            /// writes all minutes. N0 adds digit grouping without decimals.
            /// </summary>
            private string GetTimeStr(long time, ItemOverallMode mode)
            {
                long times = time / G.NUMBER_1000 / G.NUMBER_60;
                long day = times / G.NUMBER_24 / G.NUMBER_60;
                long hours = times / G.NUMBER_60;
                long hour = hours % G.NUMBER_24;
                long min = times % G.NUMBER_60;
                switch (mode)
                {
                    case ItemOverallMode.Day:
                        return $"{day:N0}{LocalizationMgr.Get("Text_Time_Day_Tips")}{hour:N0}{LocalizationMgr.Get("Text_Time_Hour_Tips")}{min:N0}{LocalizationMgr.Get("Text_Time_Minute_Tips")}";
                    case ItemOverallMode.Hour:
                        return $"{hours:N0}{LocalizationMgr.Get("Text_Time_Hour_Tips")}{min:N0}{LocalizationMgr.Get("Text_Time_Minute_Tips")}";
                    case ItemOverallMode.Minute:
                        return $"{times:N0}{LocalizationMgr.Get("Text_Time_Minute_Tips")}";
                    default:
                        return string.Empty;
                }
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
