/*
 * Window listing the items that can be used on a target, each row pairing an item icon and count
 * with a buy-and-use button. The top area either runs a countdown on a slider that closes the
 * window when time runs out, or shows a tips line or a plain countdown text. Game events keep it
 * current. Using a listed item can close the window, and a recall or battle-state change of the
 * target troop closes it. Target movement, the city's protect end time or a storage change redraws
 * it.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    [Identifier(455750479)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIItemGroupUsePanel.prefab", "Window", default(UILabel))]
    public partial class UIItemGroupUsePanel : UIBase<UIItemGroupUsePanelData>
    {
        private void OnAutoLoad()
        {
            mGoUIItemUseUnit = mGo.FindByFullPath("Root/Animation/Content/UIItemUseUnit");
            mtimeText = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/TimeSlider/txt");
            mTimeSlider = mGo.GetComponent<Slider>("Root/Animation/Top/TimeSlider");
            mControllerContent = mGo.GetComponent<ChildGroupController>("Root/Animation/Content");
            mTextTopTips = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/TextTopTips");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The content group fills each row through OnRefreshBar, using the config ID at that
            // row's index.
            mControllerContent.AddRefreshBarEvent<UIItemUseUnit>(OnRefreshBar);
        }

        protected override void OnShown()
        {
            Refresh();
            base.OnShown();
        }

        protected override void OnHidden()
        {
            // Stops both countdowns that RefreshTime may have started.
            UIHelper.StopTiming<GARBEZOText>(mtimeText);
            UIHelper.StopTiming<GARBEZOText>(mTextTopTips);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<UseItemTargetType, long, long, int>(TEventType.OnUseItem,OnUseItem, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRecallTroop,OnRecallTroop, this);
            EventMgr.I.RegisterEvent<long, TroopState, TroopState>(TEventType.OnTroopBattleStateChange,OnTroopBattleStateChange, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnitMovementUpdate,OnUnitMovementUpdate, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.ProtectStageEndTimeChanged,OnProtectStageEndTimeChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged,OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passes this, the same owner given at every registration above.
            EventMgr.I.UnregisterEvent(this);
        }

        private void Refresh()
        {
            // Tips show only when there is no end time function, or it returns zero or less, and
            // the tips string is non-empty. With a pending end time, RefreshTime may reuse the
            // tips line for a countdown instead.
            var show = (Data.endTimeFunc?.Invoke() ?? 0) <= 0 && !string.IsNullOrEmpty(Data.tips);
            mTextTopTips.gameObject.SetActive(show);
            if(show)
                mTextTopTips.text = Data.tips;
            RefreshTime();
            RefreshItemList();
        }

        private void RefreshTime()
        {
            // Stops any running countdowns first, so each refresh starts with none running.
            UIHelper.StopTiming<GARBEZOText>(mtimeText);
            UIHelper.StopTiming<GARBEZOText>(mTextTopTips);
            mTimeSlider.gameObject.SetActive(false);
            if (Data.endTimeFunc == null)
            {
                return;
            }
            
            // A positive duration selects the slider countdown, which calls CloseSelf when it
            // ends; otherwise the countdown runs in the tips text.
            if(Data.duration > 0)
            {
                mTimeSlider.gameObject.SetActive(true);
                var endTime = Data.endTimeFunc();
                if (endTime > 0)
                {
                    UIHelper.StartTiming(mtimeText, endTime, null, null, true, CloseSelf, null, true,
                        slider: mTimeSlider,
                        sliderDuration: Data.duration);
                }
            }
            else
            {
                var endtTime = Data.endTimeFunc();
                if (endtTime > 0)
                {
                    mTextTopTips.gameObject.SetActive(true);
                    UIHelper.StartTiming(mTextTopTips, endtTime, "Text_Shielder_remaining_time_title");
                }
            }
        }

        private void RefreshItemList()
        {
            // The row count follows the item list; the group then calls OnRefreshBar for each row.
            mControllerContent.RefreshChildCount(Data.canUseItemCfgIDs.Count);
        }

        private void OnRefreshBar(int index, UIItemUseUnit unit)
        {
            unit.Refresh(Data.canUseItemCfgIDs[index], Data.useInfo);
        }

        private void OnUseItem(UseItemTargetType arg1, long targetID, long itemID, int itemNum)
        {
            // Closes only when a listed item was used and the data asks for it; other item uses
            // are ignored.
            if (Data.canUseItemCfgIDs.Contains((int)itemID))
            {
                if (Data.needClosePanel)
                {
                    CloseSelf();
                    return;
                }
            }
        }

        private void OnRecallTroop(long troopID)
        {
            if (Data.useInfo != null && Data.useInfo.targetID == troopID)
            {
                CloseSelf();
            }
        }
        
        private void OnTroopBattleStateChange(long arg1, TroopState arg2, TroopState arg3)
        {
            // Any battle state change of the target troop closes the window, whichever states it
            // moves between.
            if (Data.useInfo != null && Data.useInfo.targetID == arg1)
            {
                CloseSelf();
            }
        }
        private void OnUnitMovementUpdate(long troopId)
        {
          if (Data.useInfo != null && Data.useInfo.targetID == troopId)
          {
            Refresh();
          }  
        }

        private void OnProtectStageEndTimeChanged(long unitID, long endTime)
        {
            // Only the player's own city's protect time matters.
            if (G.CityID == unitID)
            {
                Refresh();
            }
        }
        
        private void OnStorageChanged(HashSet<int> obj)
        {
            Refresh();
        }
        
        /// <summary>
        /// One row: an item view with the stored count, plus a buy-and-use button that reports
        /// clicks through OnUseClick.
        /// </summary>
        private class UIItemUseUnit : UIWidget
        {
            private GameObject mGoUIShopBuyAndUseBtn;
            private ItemUnitView mItemUnitView;
            private UIShopBuyAndUseBtn mUIShopBuyAndUseBtn;
            
            public UIItemUseUnit(){}

            public UIItemUseUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIShopBuyAndUseBtn => mGoUIShopBuyAndUseBtn;

            public ItemUnitView ItemUnitView => mItemUnitView;

            private void OnAutoLoad()
            {
                mGoUIShopBuyAndUseBtn = mGo.FindByFullPath("UIShopBuyAndUseBtn");
                mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIShopBuyAndUseBtn = new UIShopBuyAndUseBtn(mGoUIShopBuyAndUseBtn);
            }

            protected override void OnShow()
            {
                base.OnShow();
                // Removing before adding keeps exactly one subscription, however often the row is
                // shown.
                mUIShopBuyAndUseBtn.OnUseClick -= OnUseClick;
                mUIShopBuyAndUseBtn.OnUseClick += OnUseClick;
            }
            
            public void Refresh(int cfgID, ShopItemUseInfo shopItemUseInfo)
            {
                mUIShopBuyAndUseBtn.Refresh(cfgID, shopItemUseInfo);
                // The count is read fresh from storage on each refresh.
                var num = G.Player.GetMeta<StorageMeta>().GetItemNum(cfgID, ItemQualityType.White, true);
                mItemUnitView.Refresh(cfgID, num, 0);
            }
            
            protected override void OnHide()
            {
                mUIShopBuyAndUseBtn.OnUseClick -= OnUseClick;
                mUIShopBuyAndUseBtn?.Hide();
            }
            
            private void OnUseClick(int itemCfgID)
            {
                // Only items of config type 15 act on this click: the panel is hidden before the
                // city teleport starts.
                if (GameCommon.Cfg.CItem.I(itemCfgID).Type == 15)
                {
                    WndMgr.Hide<UIItemGroupUsePanel>();
                    UIHelper.TeleportCityByItem(itemCfgID);
                }
            }
        }
    }

}
