/*
 * Window listing the sub-activity tasks of one activity in a recycled scroll list. On show it
 * stores the activity and config ids, asks the server for union tasks when the activity's type is
 * a union type, and draws the list from the activity data already held. The list is redrawn
 * whenever a sub-activity refresh event names this activity or a monument update event fires. Each
 * redraw re-sorts the entries and, for activity type 36, shows a countdown to the next daily
 * update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using GARBEZO;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvInvasion/UIActvInvasionTask.prefab", "Window", UILabel.Window)]
    [GameCommon.Identifier(-1072590579)]
    public class UIActvInvasionTask : UIBase<UIActivityData>
    {
        #region
        List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

        private long mActivityId;
        private int mActivityCfgId;
        #endregion
        #region
        public UIActvInvasionTask()
        {

        }
        #endregion
        #region  UI
        protected GameObject mGoActvTaskTemplate;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZO.UI.GARBEZOText mTextTime;
        protected GameObject mBtnReturn;
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are filled by ProvideData from mSubActivityDatas and owned by the window's
            // widget container.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList
                , mGoActvTaskTemplate
                , ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            bool isUnionActv = GameCommon.Const.ActivityConst.UnionActivityTypes.Contains(
                GameCommon.Cfg.CActvOnline.I(this.mActivityCfgId).ActvType);
            if (isUnionActv)
            {
                // The reply is not awaited; RefreshView below draws the data held now.
                Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                    .ReqGetUnionTaskReq(this.mActivityId);
            }

            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.KvkMonumentUpdate, OnKvkMonumentUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // Refresh events for other activities are ignored; the subActivityId is not used.
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }

        private void OnKvkMonumentUpdate()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // Cleared before GetSubActivityData so entries from the last redraw are not kept. The
            // list is then sorted with UIHelper.CompareSubActivityData before the row count is
            // set.
            mSubActivityDatas.Clear();
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            mSubActivityDatas.Sort(UIHelper.CompareSubActivityData);

            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells();

            //每日挑战刷新
            mTextTime.gameObject.SetActive(false);
            mTextTime.StopTiming();

            var actvCfg = GameCommon.Cfg.CActvOnline.I(mActivityCfgId);
            // The countdown is hidden and stopped on every redraw and restarted only for this
            // activity type. It runs to NextDayUpdateUtcTs and hides itself when it finishes.
            if (actvCfg != null && actvCfg.ActvType == 36)
            {
                mTextTime.gameObject.SetActive(true);

                var endTime = Logic.G.Player.GetMeta<Logic.BasicMeta>()
                    .NextDayUpdateUtcTs;

                mTextTime.StartTiming(endTime
                    , "Text_Actv_DailyTask_CD", null, true
                    , () =>
                    {
                        mTextTime.gameObject.SetActive(false);

                    }
                    , null, false);
            }
        }

        private void ProvideData(ActvTaskTemplate unit, int index)
        {
            // Out-of-range indices leave the row unbound.
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            unit.BindData(mSubActivityDatas[index]);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoActvTaskTemplate = mGo.FindByFullPath("Root/Page/List/View/ActvTaskTemplate");
            mLoopVerticalScrollRectList = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Page/List");
            mTextTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/txt_time");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/BG/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
}
