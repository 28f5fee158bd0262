/*
 * Shows a King Road ranking page built on UIRankBase, with two top tabs. Tab 0 ranks within a
 * stage group and shows stage tabs for picking the group; tab 1 ranks the whole activity and hides
 * them. ShowRank picks the rank type from the group config or the activity config and then reloads
 * the condition text, the player's own rank and the list. Stage tab changes always update the
 * group id but reload only while tab 0 is active, so switching back to tab 0 uses the latest
 * group.
 */
using alteria;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using Tools;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    // 国王之路排行榜
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvKingRoadRank.prefab", "Window", UILabel.Page)]
    [Identifier(535764414)]
    public class UIActvKingRoadRank : UIRankBase<UIActvKingRoadRankData>
    {
        protected GameObject mGoStageTabs;
        protected GameObject mGoUIRankTemplate;
        protected GameObject mGoTxtEmpty;
        protected GameObject mGoMyRank;
        protected GameObject mGoTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected TabGroupController mTabGroupControllerTabs;
        protected GARBEZOText mGARBEZOTextTxtCondition;
        protected GameObject mBtnBtnReward;
        protected GameObject mBtnReturnBtn;

        private long mActivityId;
        private int mActivityCfgId;
        private int mClickTab;
        private int mGroupId;
        private StageTabs mStageTabs;

        private void OnAutoLoad()
        {
            mGoStageTabs = GameObject.FindByFullPath("Root/Animation/Page/Tabs/StageTabs");
            mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/UIRankTemplate");
            mGoTxtEmpty = GameObject.FindByFullPath("Root/Animation/Page/txt_empty");
            mGoMyRank = GameObject.FindByFullPath("Root/Animation/Down/MyRank");
            mGoTabs = GameObject.FindByFullPath("Root/Animation/Page/Tabs");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mGARBEZOTextTxtCondition = GameObject.GetComponent<GARBEZOText>("Root/Bottom/txt_Condition");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnReward", OnBtnBtnRewardTrigger, out mBtnBtnReward);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // Hands the scroll, the row template, the my-rank node and the empty-text node to the
            // base rank logic.
            InitRankInfo(mLoopVerticalScrollRectScrollRect, mGoUIRankTemplate, mGoMyRank, 0, mGoTxtEmpty);
            mStageTabs = new StageTabs(mGoStageTabs);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityID;
            mActivityCfgId = Data.CfgID;
            mGroupId = Data.GroupID;
            var stage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityId);
            // The base rank id is the activity id, while the rank type changes per tab and group
            // in ShowRank.
            mRankId = mActivityId;
            // Removing before adding keeps repeated shows from attaching the handler twice;
            // OnHidden removes it again.
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
            mStageTabs.OnStageTabsChange += OnStageTabsChange;
            // Opens the stage tab when a group id was passed in, otherwise the overall tab.
            mTabGroupControllerTabs.SwitchTab(mGroupId > 0 ? 0 : 1, true);
            mStageTabs.Show(mActivityId, mActivityCfgId, stage, false, false);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mStageTabs.OnStageTabsChange -= OnStageTabsChange;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The group is stored even on tab 1, so the reward window and a later switch to tab 0 use
        /// the newest one.
        /// </summary>
        private void OnStageTabsChange(int groupId, int index)
        {
            mGroupId = groupId;
            if (mClickTab == 0)
            {
                ShowRank();
            }
        }

        /// <summary>
        /// The reward window gets the current group id, which follows the last stage tab change.
        /// </summary>
        private void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIRankReward>(new UIRankRewardData
            {
                KingRoadRankRewardData = new UIActvKingRoadRankRewardData
                {
                    ActivityID = mActivityId,
                    CfgID = mActivityCfgId,
                    GroupID = mGroupId
                }
            });
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Releases any drag in progress before the list is reloaded. The stage tabs are made
        /// visible first, so any index other than 1 leaves them shown.
        /// </summary>
        private void OnClickTab(int tabIndex)
        {
            mScrollHelper.ReleaseDragState();
            mClickTab = tabIndex;
            mGoTabs.SetActive(true);
            switch (tabIndex)
            {
                case 0:
                    mGoTabs.SetActive(true);
                    break;
                case 1:
                    mGoTabs.SetActive(false);
                    break;
            }
            ShowRank();
        }

        /// <summary>
        /// The rank type must be set before the calls that follow, and ShowRankCondition reads it
        /// directly. Tab 1 takes RankID from the activity's online config; any other tab takes it
        /// from the score config of the current group.
        /// </summary>
        private void ShowRank()
        {
            if (mClickTab == 1)
            {
                mRankType = CActvOnline.I(mActivityCfgId).RankID;
            }
            else
            {
                mRankType = CActvScoreMulti.I(mGroupId).RankID;
            }
            UIHelper.ShowRankCondition(mRankType, mGARBEZOTextTxtCondition);
            RefreshShowSelfRank();
            ShowRankInfo();
            PullRankList(0);
        }
    }
}
