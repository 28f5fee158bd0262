/*
 * A window that lists the sub-activities, or tasks, of one activity in a recycled scroll list. On
 * show it stores the activity and config ids from UIActivityData and rebuilds the list.
 * OnRefreshSubActivityUI rebuilds it again when the event names this activity. RefreshView refills
 * the list from ActivityMeta and sorts it with UIHelper.CompareSubActivityData before setting the
 * row count. ProvideData binds each row to the sub-activity at its index.
 */
using alteria;
using GameCommon;
using GARBEZO;
using GameEvent;
using Logic;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    [Identifier(1022880642)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkTask.prefab")]
    public class UIActvKvkTask : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private UIActivityData mUIActivityData;
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        protected GameObject mGoActvTaskTemplate = null;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList = null;
        protected GameObject mBtnReturn = null;

        #region IdentifierGen

        /// <summary>
        /// 自动查找控件
        /// </summary>
        private void OnAutoLoad()
        {
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Page/List/View/ActvTaskTemplate");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Page/List");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        #endregion

        #region 生命周期

        /// <summary>
        /// 资源加载完成
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The list is created once at load; each visible row is bound through ProvideData.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate, ProvideData, WidgetContainer);
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mUIActivityData = Data;
            mActivityId = mUIActivityData.ActivityId;
            mActivityCfgId = mUIActivityData.CfgId;

            RefreshView();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 关注事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Any sub-activity change of this activity rebuilds the whole list; the sub-activity
            // id itself is not used.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }

        private void RefreshView()
        {
            // The list is emptied first so each rebuild starts from nothing before ActivityMeta
            // fills it by reference.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            
            // Sorting happens before the count and refresh, so row i in ProvideData is the i-th
            // entry in sorted order.
            mSubActivityDatas.Sort(UIHelper.CompareSubActivityData);
            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells();
        }

        private void ProvideData(ActvTaskTemplate unit, int index)
        {
            // Rows beyond the current list, for example after a rebuild shrank it, are left
            // unbound.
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
    }
}
