/*
 * Shows one activity's build-up stage: the stage's reward preview, a claim button or a received
 * label, and two hero tasks with their finished marks. OnLoad binds the prefab nodes and child
 * widgets first. OnShown then reads the activity and config ids from Data, resolves the content
 * id, and fills the view through RefreshView and ShowTaskInfos. ShowTaskInfos runs again whenever
 * a sub-activity refresh event arrives for the same activity id. It stores the reward list in
 * mEndowItems, which the looping scroll list reads through ProvideData.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(0x5F19C306)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvBuildup.prefab", "Window", UILabel.Normal)]
    public class UIActvBuildup : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id from the CActvOnline config; it selects the ordered list of CActvBuildup
        /// stage ids in ShowTaskInfos.
        /// </summary>
        private int mContentID;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        private UIPrivilege mUIPrivilege;

        private UIActvBuildUpSlotItem mLeftSlotItem;
        private UIActvBuildUpSlotItem mRightSlotItem;
        /// <summary>
        /// Reward preview of the stage being shown. ProvideData reads it by cell index, and its
        /// count becomes the scroll list's totalCount.
        /// </summary>
        private IReadOnlyList<alteria.EndowItemData> mEndowItems;

        protected GameObject mGoUIPrivilege;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoLineLeft;
        protected GameObject mGoLineRight;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoBtnClaim;
        protected GameObject mGoTxtReveived;
        protected GameObject mGoItemLeft;
        protected GameObject mGoItemRight;
        protected GameObject mGoBgFinish;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected EmojiText mEmojiTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextStage;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        protected GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole2;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnClaim;

        protected override void OnLoad()
        {
            // Must run first, because the AddSingle calls below and the scroll factory use the
            // GameObjects it finds.
            OnAutoLoad();

            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIPrivilege = WidgetContainer.AddSingle<UIPrivilege>(mGoUIPrivilege);

            mLeftSlotItem = WidgetContainer.AddSingle<UIActvBuildUpSlotItem>(mGoItemLeft);
            mRightSlotItem = WidgetContainer.AddSingle<UIActvBuildUpSlotItem>(mGoItemRight);

            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Resolved once per show, so ShowTaskInfos can look up the stage list without reading
            // the config again.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView();
            ShowTaskInfos();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the timer on the time label, which RefreshView hands to SetActivityBaseInfo.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the registrations made with this window as owner, including the one from
            // RegisterEvent.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // The event is broadcast with any activity id; only the activity shown here triggers a
            // refresh. The sub-activity id is ignored.
            if (activityId != mActivityId)
            {
                return;
            }

            ShowTaskInfos();
        }

        private void RefreshView()
        {
            // Hidden up front, so the privilege widget stays hidden when the config is missing or
            // Privilege is not positive. Only a positive privilege id is passed to Refresh below.
            mUIPrivilege.Hide();
            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mEmojiTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime, null,
                mEffectDisplayRole, null, null, null);

            var cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(mActivityId);
            if (cfg == null)
            {
                return;
            }
            // The second prefab key drives the second role display, and only when the list has at
            // least two entries. With fewer entries, mEffectDisplayRole2 keeps whatever key it
            // already had.
            if (cfg.ActvPrefab.Count > 1)
            {
                mEffectDisplayRole2.DisplayKey = cfg.ActvPrefab[1];
            }
            if (cfg.Privilege > 0)
            {
                mUIPrivilege.Refresh(cfg.Privilege);
            }
        }

        private void ShowTaskInfos()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = meta.GetActivityData(mActivityId);

            var slots = CActvBuildup.Instance.ContentIndexIds[mContentID].Vals;
            // Stage is clamped to the last slot. For example, with 3 slots, stage 1 gives index 1,
            // and stage 3 or more gives index 2. Once all stages are past, the last stage's
            // rewards therefore stay visible.
            var index = Math.Min(slots.Count - 1, activityItem.stage);
            var cfg = CActvBuildup.I(slots[index]);
            mEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cfg.Reward, false);
            // The cell count is set before RefreshCells, so ProvideData is asked only for indices
            // of the new list.
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItems.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells();

            mGARBEZOTextStage.text = cfg.Stage.ToString();

            // 可以领取，或已领取
            if (activityItem.stage >= slots.Count)
            {
                mGoTxtReveived.SetActive(true);
                mGoBtnClaim.SetActive(false);
            }
            else
            {
                mGoTxtReveived.SetActive(false);
                mGoBtnClaim.SetActive(true);
                var ret = meta.CheckCanReceiveActivityHeroUpReward(mActivityId);
                UIHelper.SetGray(mGoBtnClaim, ret != ErrCodeCommon.ErrCodeSuccess);
            }

            var taskGroupID = cfg.TaskGroup;
            // The task group must list at least two task ids: index 0 fills the left slot and
            // index 1 the right slot. Any further ids are not shown.
            var taskIDList = CActvTask.Instance.ContentIndexIds[taskGroupID].Vals;
            var taskID = taskIDList[0];
            var finish = meta.CheckSubActivityFinished(mActivityId, taskID);
            var allFinish = finish;
            mLeftSlotItem.Show(mActivityId, taskID, finish);
            taskID = taskIDList[1];
            finish = meta.CheckSubActivityFinished(mActivityId, taskID);
            // allFinish is true only when both the left and the right task report finished.
            allFinish &= finish;
            mRightSlotItem.Show(mActivityId, taskID, finish);

            // 显示全部完成
            mGoBgFinish.SetActive(allFinish);
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            // Indices outside the current reward list return without refreshing the cell.
            if (index < 0 || index >= mEndowItems.Count)
            {
                return;
            }
            model.ItemUnitView.Refresh(mEndowItems[index]);
        }

        //--------------------------------UI交互事件------------------------------
        private void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnClaimTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A failed claim shows the error code as a tip. A successful claim does nothing
            // further here, and the view changes only when ShowTaskInfos runs again.
            var errCode = G.Player.GetMeta<ActivityMeta>().ReceiveActivityHeroUpReward(mActivityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
        }

        private void OnAutoLoad()
        {
            mGoUIPrivilege = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIPrivilege");
            mGoUIBtnGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/DailyGift");
            mGoRole = GameObjectExtensions.FindByFullPath(GameObject, "Root/mask/Role");
            mGoTime = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/Time");
            mGoBtnInfo = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Top/btn_info");
            mGoLineLeft = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/bg/Line_left");
            mGoLineRight = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/bg/Line_right");
            mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/RewardList/View/UIItemTemplate");
            mGoBtnClaim = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/Btn_Claim");
            mGoTxtReveived = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/Txt_Reveived");
            mGoItemLeft = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/ItemLeft");
            mGoItemRight = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/ItemRight");
            mGoBgFinish = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Page/RewardList/bg_finish");
            mEffectDisplayRole = GameObjectExtensions.GetComponent<Utils.EffectDisplay>(GameObject, "Root/mask/Role");
            mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/txt_title");
            mEmojiTextTxtDesc = GameObjectExtensions.GetComponent<EmojiText>(GameObject, "Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Top/Time/txt");
            mGARBEZOTextStage = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Page/Stage/txt");
            mLoopHorizontalScrollRectRewardList = GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(GameObject, "Root/Animation/Page/RewardList");
            mGARBEZOImageBG = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/BG");
            mEffectDisplayRole2 = GameObjectExtensions.GetComponent<Utils.EffectDisplay>(GameObject, "Root/mask/Role2");
            // Click handlers are attached here, and the out parameters keep the button objects.
            // mBtnBtnInfo is later passed to SetActivityBaseInfo.
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Page/Btn_Claim", OnBtnBtnClaimTrigger, out mBtnBtnClaim);
        }

        [UINodeDescribe(typeof(UIActvBuildup), "Root/Animation/Page/ItemLeft")]
        private class UIActvBuildUpSlotItem : UIWidget
        {
            /// <summary>
            /// Stored so the Get button handler can look up the task config again when clicked.
            /// </summary>
            private int mTaskID;
            private int mHeroCfgID;
            private UIHeroCardUnit mUIHeroCardUnit;

            private GameObject mGoUIHeroTemplate;
            private GameObject mGoFinish;
            private GARBEZOText mGARBEZOTextTxt;
            private GameObject mBtnBtnGet;

            public UIActvBuildUpSlotItem()
            {
            }

            /// <summary>
            /// Wraps an existing GameObject directly. The parameterless constructor leaves it to be
            /// set by the container.
            /// </summary>
            public UIActvBuildUpSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIHeroTemplate => mGoUIHeroTemplate;

            public GameObject GoFinish => mGoFinish;

            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            public GameObject BtnBtnGet => mBtnBtnGet;

            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIHeroCardUnit = WidgetContainer.AddSingle<UIHeroCardUnit>(mGoUIHeroTemplate);
            }

            public void Show(long activityID, int taskID, bool finish)
            {
                Show();
                mTaskID = taskID;
                var taskCfg = CActvTask.I(taskID);
                // Parameter1 of the task config is used as the hero config id shown on the card.
                mHeroCfgID = taskCfg.Parameter1;
                mUIHeroCardUnit.Show();
                mUIHeroCardUnit.Refresh(mHeroCfgID);

                mGARBEZOTextTxt.text = UIHelper.GetTaskDesc(taskCfg);
                mGoFinish.SetActive(finish);
                // The Get button appears only for tasks that CheckTaskJump accepts. Clicking it
                // sends the task config to FunctionJump.TaskJump.
                var isJump = UIHelper.CheckTaskJump(taskCfg);
                mBtnBtnGet.SetActive(isJump);
            }

            private void OnBtnBtnGetTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // The config is looked up again by the stored id and skipped when the lookup
                // returns null.
                var cfg = CActvTask.I(mTaskID);
                if (cfg != null)
                {
                    GameApp.I.GetModule<FunctionJump>().TaskJump(cfg);
                }
            }

            private void OnAutoLoad()
            {
                // Paths are relative to this slot's own root, so one class serves both the left
                // and the right slot nodes.
                mGoUIHeroTemplate = GameObjectExtensions.FindByFullPath(mGo, "UIHeroTemplate");
                mGoFinish = GameObjectExtensions.FindByFullPath(mGo, "Finish");
                mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_task");
                mBtnBtnGet = GameObjectExtensions.FindByFullPath(mGo, "Btn_Get");
                UIHelper.AddListener(EventTriggerType.Click, mBtnBtnGet, OnBtnBtnGetTrigger, false);
            }
        }
    }
}
