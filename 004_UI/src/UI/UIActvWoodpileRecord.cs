/*
 * A window of battle records for each unlocked monster entry of the activity. RefreshTab builds
 * one tab per configured entry up to the player's current index. SwitchCurStage then selects a
 * tab, and a tab click loads that monster's sub data and sizes the looping list to its totalNum.
 * Each row shows its 1-based number, and only the row equal to finishNum is marked as a success.
 * The replay action decodes the stored replay data and opens the replay window. OnShown must build
 * the tabs before selecting one.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [GameCommon.Identifier(2084559757)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWoodpileRecord.prefab", nameof(UILayer.Window))]
    public class UIActvWoodpileRecord : UIBase<UIActivityData>
    {
        
        /// <summary>
        /// Tab button. The monster name goes to both the selected and unselected labels so that it
        /// shows in either state. An unknown monster id leaves the labels unchanged.
        /// </summary>
        class UIActvWoodpileRecordBtn : UIWidget
        {
            public UIActvWoodpileRecordBtn()
            {
            }

            public UIActvWoodpileRecordBtn(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int monsterId)
            {
                var monsterCfg = CUnitConfigMonster.I(monsterId);
                if (monsterCfg == null)
                {
                    return;
                }

                mGARBEZOTextSelectTxt.text = monsterCfg.Name;
                mGARBEZOTextUncheckedTxt.text = monsterCfg.Name;
            }

            void OnAutoLoad()
            {
                mGARBEZOTextUncheckedTxt = mGo.GetComponent<GARBEZOText>("Unchecked/UncheckedTxt");
                mGARBEZOTextSelectTxt = mGo.GetComponent<GARBEZOText>("Select/SelectTxt");
            }
            private GARBEZOText mGARBEZOTextUncheckedTxt;
            private GARBEZOText mGARBEZOTextSelectTxt;
            public GARBEZOText GARBEZOTextUncheckedTxt => mGARBEZOTextUncheckedTxt;
            public GARBEZOText GARBEZOTextSelectTxt => mGARBEZOTextSelectTxt;

        }
        
        /// <summary>
        /// Config ids of the unlocked entries, sorted. A tab index maps directly into this list.
        /// </summary>
        private List<int> mMonsterIds = new List<int>();

        /// <summary>
        /// Sub data for the active tab. The row and replay callbacks read it, and it stays null
        /// until RefreshRecord runs.
        /// </summary>
        private SubShipEquipExerciseData mCurSubData;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupController.AddRefreshBarEvent<UIActvWoodpileRecordBtn>(OnRefreshTab);
            mTabGroupController.AddAnyButtonClickEvent(OnClickTab);
            
            LoopScrollFactory.Create<UIWoodpileRecordItem>(mLoopVerticalScrollRectScrollRect,
                mGoUIWoodpileRecordItem, OnRefreshRecordItem, WidgetContainer);
        }
        
        /// <summary>
        /// Marks the row whose number equals finishNum. For example, finishNum 3 marks the row at
        /// index 2, and finishNum 0 marks none. The replay callback is reassigned on every refresh.
        /// </summary>
        void OnRefreshRecordItem(UIWoodpileRecordItem unit, int index)
        {
            if (mCurSubData == null)
            {
                return;
            }
            unit.Refresh(index + 1, index + 1 == mCurSubData.finishNum && mCurSubData.finishNum > 0, Data.ActivityId);
            unit.onClickReplay = OnClickReplay;
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshTab();
            SwitchCurStage();

        }

        /// <summary>
        /// Keeps the entries whose position i is at most the current index from the meta. For
        /// example, index 2 keeps the first three. Sorting afterwards orders them by config id.
        /// </summary>
        void RefreshTab()
        {
            var monsterIds = ActivityUtils.GetShipEquipSellMonsterIds(Data.CfgId);
            G.Player.GetMeta<ActivityMeta>().GetShipEquipSellMonsterCfgId(Data.ActivityId, out var curMonsterId);
            mMonsterIds.Clear();
            for (int i = 0; i < monsterIds.Count; i++)
            {
                if (i <= curMonsterId)
                {
                    mMonsterIds.Add(monsterIds[i]);
                }
            }
            mMonsterIds.Sort();
            mTabGroupController.RefreshChildCount(mMonsterIds.Count);
        }

        /// <summary>
        /// Asks the tab controller to switch to a clamped index. OnClickTab then loads the records.
        /// </summary>
        void SwitchCurStage()
        {
            G.Player.GetMeta<ActivityMeta>().GetShipEquipSellMonsterCfgId(Data.ActivityId, out var curMonsterId);
            mTabGroupController.SwitchTab(Mathf.Clamp(0, mMonsterIds.Count - 1, curMonsterId), true);

        }
        
        void OnRefreshTab(int index, UIActvWoodpileRecordBtn unit)
        {
            var monsterCfg = CActvShipEquipSellMonster.I(mMonsterIds[index]);
            unit.Refresh(monsterCfg?.MonsterId ?? 0);
        }
        
        /// <summary>
        /// Any tab click reloads the records of the tab that is now active.
        /// </summary>
        void OnClickTab(int obj)
        {
            RefreshRecord();
        }
        
        /// <summary>
        /// With no sub data or a zero total, the list is emptied and the empty tip is shown.
        /// Otherwise the list count is set to totalNum and the list scrolls to the last record.
        /// </summary>
        void RefreshRecord()
        {
            var curIndex = mTabGroupController.ActivaIndexGet();
            var monsterId = mMonsterIds[curIndex];
            mCurSubData = G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseSubData(Data.ActivityId, monsterId);
            if (mCurSubData == null || mCurSubData.totalNum <= 0)
            {
                mLoopVerticalScrollRectScrollRect.totalCount = 0;
                mLoopVerticalScrollRectScrollRect.RefreshCells(true);
                mGoEmptyTips.SetActive(true);
                return;
            }

            mGoEmptyTips.SetActive(false);
            mLoopVerticalScrollRectScrollRect.totalCount = mCurSubData.totalNum;
            mLoopVerticalScrollRectScrollRect.RefreshCells(mCurSubData.totalNum - 1);
        }
        
        void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        
        /// <summary>
        /// The stored string is Base64 text turned into bytes and then into a proto message. If the
        /// string is empty or the result is not a ReplayInfos, no window opens.
        /// </summary>
        void OnClickReplay()
        {
            ReplayInfos replayInfos = null;
            if (!string.IsNullOrEmpty(mCurSubData.replayInfos))
            {
                replayInfos = ProtoUtility.BytesToMsg(Convert.FromBase64String(mCurSubData.replayInfos)) as ReplayInfos;
            }
            if (replayInfos == null)
            {
                return;
            }
            WndMgr.Show<UIExerciseBattleReplay>(new UIExerciseBattleReplayData()
            {
                replayInfos = replayInfos,
                showTotalDamage = false,
                isShipEquipBattle = true
            });
        }

        /// <summary>
        /// The paths are relative to the window root and must match the prefab hierarchy.
        /// </summary>
        void OnAutoLoad()
        {
            mGoUIActvWoodpileRecordBtn = GameObject.FindByFullPath("Animation/Content/TitleBtn/UIActvWoodpileRecordBtn");
            mGoUIWoodpileRecordItem = GameObject.FindByFullPath("Animation/Content/ScrollRect/Viewport/Content/UIWoodpileRecordItem");
            mGoEmptyTips = GameObject.FindByFullPath("Animation/EmptyTips");
            mTabGroupController = GameObject.GetComponent<TabGroupController>("Animation/Content/TitleBtn");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Content/ScrollRect");
            UIHelper.AddListener(EventTriggerType.Click,GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out  mBtnBtnClose);
        }
        protected GameObject mGoUIActvWoodpileRecordBtn;
        protected GameObject mGoUIWoodpileRecordItem;
        protected GameObject mGoEmptyTips;
        protected TabGroupController mTabGroupController;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnBtnClose;
    }
}
