/*
 * Shows a window that lists guilds for an activity and lets the player filter them by typed text.
 * OnShown takes the activity id and config id from Data, clears the input box and asks
 * ActivityMeta for the unfiltered list. The reply comes back through the
 * RefreshActivityUnionMergeUnionList event. RefreshUnionList copies the list, the voted-guild ids
 * and the two counts into fields and resizes the loop scroll. BindItemData then hands each visible
 * row those shared values. The search button sends the same request with the input text, and its
 * reply replaces the list through the same event.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// 类型: full
    /// </summary>
    [GameCommon.Identifier(-890971550)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/ActvGuildMerge/UIGuildMergeList.prefab", "Window", UILabel.UIGuildMergeList)]
    public class UIGuildMergeList : UIBase<UIActivityData>
    {
        //下面成员和接口自动生成，严禁修改
        #region BIND_MEMBER

        protected UnityEngine.GameObject mGoGuildMergeTemplate;
        protected GARBEZO.UI.GARBEZOInputField mGARBEZOInputFieldInput;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextInputTxt;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnBtnSearch;

        /// <summary>
        /// OnAutoLoad has to run first, because it fills the scroll rect and template fields that
        /// Create reads; BindItemData becomes the callback that fills each cell as it comes into
        /// view.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<GuildMergeTemplate>(mLoopVerticalScrollRectScrollView, mGoGuildMergeTemplate,
                BindItemData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoGuildMergeTemplate = GameObject.FindByFullPath("Root/ScrollView/View/Content/GuildMergeTemplate");
            mGARBEZOInputFieldInput = GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Input");
            mLoopVerticalScrollRectScrollView = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/ScrollView");
            mGARBEZOTextInputTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Input/InputTxt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/BG/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/BtnSearch", OnBtnBtnSearchTrigger, out mBtnBtnSearch);
        }

        #endregion BIND_MEMBER

        #region 生命周期

        /// <summary>
        /// Holds the full list from the latest event reply.
        /// </summary>
        private List<alteria.ActivityUnionInfo> mActivityUnionInfos = new List<alteria.ActivityUnionInfo>();
        /// <summary>
        /// Holds the rows the scroll shows. Its Count drives totalCount and BindItemData reads it
        /// by index, so the two must stay in step.
        /// </summary>
        private List<alteria.ActivityUnionInfo> mShowUnionInfos = new List<alteria.ActivityUnionInfo>();
        /// <summary>
        /// Ids of guilds that were voted for, as reported in the latest event reply. The same set
        /// instance is passed to every row.
        /// </summary>
        private HashSet<long> mVoteUnionIdSet = new HashSet<long>();

        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// Both counts come from the event reply and are passed unchanged to every row.
        /// </summary>
        private int mActivityNum;
        private int mMaxNum;

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Looks up the content id in the CActvOnline row for this activity's config id.
            mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;
            // Clears leftover search text so that a reopened window starts unfiltered, matching
            // the request on the next line, which sends no text.
            mGARBEZOInputFieldInput.text = "";
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqActivityUnionListReq(mActivityId);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<List<alteria.ActivityUnionInfo>, int, int, HashSet<long>>(
                GameEvent.TEventType.RefreshActivityUnionMergeUnionList, RefreshUnionList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 界面事件

        /// <summary>
        /// Copies all incoming data into fields this window owns, so later changes to the caller's
        /// collections do not alter the rows. totalCount is set before RefreshCells so that the
        /// scroll knows how many rows to rebuild.
        /// </summary>
        private void RefreshUnionList(List<alteria.ActivityUnionInfo> unionList, int activityNum, int maxNum, HashSet<long> voteUnionIds)
        {
            mActivityUnionInfos.Clear();
            mActivityUnionInfos.AddRange(unionList);

            mShowUnionInfos.Clear();
            mShowUnionInfos.AddRange(mActivityUnionInfos);

            mVoteUnionIdSet.Clear();
            mVoteUnionIdSet.AddRange(voteUnionIds);

            mActivityNum = activityNum;
            mMaxNum = maxNum;
            mLoopVerticalScrollRectScrollView.totalCount = mShowUnionInfos.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells();
        }

        private void BindItemData(GuildMergeTemplate guildMergeTemplate, int index)
        {
            // Skips indexes outside the current list, for example index 3 when the latest reply
            // held 3 guilds.
            if (index < 0 || index >= mShowUnionInfos.Count)
                return;
            guildMergeTemplate.BindData(mActivityId, mShowUnionInfos[index], mActivityNum, mMaxNum, mVoteUnionIdSet);
        }

        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnSearchTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Sends the current input text as a filter. An empty box sends an empty string rather
            // than the no-text form used in OnShown.
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqActivityUnionListReq(mActivityId, mGARBEZOInputFieldInput.text);
        }

        #endregion
    }
}
