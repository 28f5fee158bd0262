/*
 * Shows the alliance's weekly MP donation box: this week's total MP against the target, a preview
 * of the box rewards, a countdown, and a claim button. RefreshView pulls everything from
 * UnionMeta, ExpdMeta and BasicMeta plus the season's KVK template and donate config. It runs on
 * show and on the reward-received and week-update events. The reward list is a loop scroll that
 * calls BindItemData for each cell, indexing mEndowItems, which RefreshView fills before setting
 * totalCount.
 */
#pragma warning disable 0108
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Window for Assets/Res/UI/Prefab/Alliance/UIAllianceMpGiftPop.prefab
    /// </summary>
    [GameCommon.Identifier(-785757317)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceMpGiftPop.prefab", "Window", UILabel.Window)]
    public class UIAllianceMpGiftPop : UIBase
    {
        /// <summary>
        /// Reward preview for the current donate config. BindItemData reads it by cell index, so
        /// totalCount must be set from its Count whenever it is replaced.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<alteria.EndowItemData> mEndowItems;

        protected UnityEngine.GameObject            mGoUIItemTemplate;
        protected GARBEZO.UI.GARBEZOText                    mTextTime;
        protected UnityEngine.UI.Slider             mSliderProgress;
        protected GARBEZO.UI.GARBEZOText                    mTextProgress;
        protected UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollReward;
        protected UnityEngine.GameObject            mBtnClose;
        protected UnityEngine.GameObject            mBtnClaim;

        #region Lifecycle

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Binding is set up once; cells are drawn later, when RefreshView sets totalCount and
            // calls RefreshCells.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward,
                mGoUIItemTemplate, BindItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown that RefreshView started, while the window is hidden.
            mTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.ReceiveUnionMpBoxReward,
                OnReceiveUnionMpBoxReward, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.WeekUpdate, OnWeekUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 事件处理

        private void OnReceiveUnionMpBoxReward()
        {
            RefreshView();
        }

        private void OnWeekUpdate()
        {
            RefreshView();
        }

        #endregion

        #region 数据刷新

        private void RefreshView()
        {
            var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();

            // Check can receive
            var err = unionMeta.CheckCanReceiveUnionMpBoxReward(out var boxId);
            // The error code is used as a boolean: the claim button's click stays enabled only
            // when the check passes.
            UIHelper.SetEventEnabled(mBtnClaim, err);

            // Progress
            var kvkCfg = GameCommon.Cfg.CKvkTemplate.I(Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID);
            // If either the season template or its donate config is missing, the progress text,
            // slider and rewards keep whatever they showed before.
            if (kvkCfg != null)
            {
                var donateId = kvkCfg.UnionKVKDonateID;
                var donateCfg = GameCommon.Cfg.CUnionKVKDonate.I(donateId);
                if (donateCfg != null)
                {
                    mTextProgress.text = UIHelper.ThreeDigitsCommaSeparated(unionMeta.WeekTotalMp) + "/" +
                                         UIHelper.ThreeDigitsCommaSeparated(donateCfg.NeedMP);
                    // Capped at 1: 750 of 1000 MP gives 0.75, and 1500 of 1000 gives 1 while the
                    // text still reads the full 1500.
                    mSliderProgress.value = UnityEngine.Mathf.Min(1f, (float)unionMeta.WeekTotalMp / donateCfg.NeedMP);

                    mEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(donateCfg.RewardBox, false);
                    mLoopScrollReward.totalCount = mEndowItems.Count;
                    mLoopScrollReward.RefreshCells();
                }
            }

            // Timer — count to next week or season end, whichever is earlier
            var nextWeekTs = Logic.G.Player.GetMeta<Logic.BasicMeta>().NextWeekUpdateUtcTs;
            var nextSeasonTs = Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdEndTime;
            // Takes the earlier timestamp, so if the season ends before next week's reset, the
            // countdown targets the season end.
            if (nextSeasonTs < nextWeekTs) nextWeekTs = nextSeasonTs;
            // Stopped before starting, so each refresh restarts the countdown against the new
            // target.
            mTextTime.StopTiming();
            mTextTime.StartTiming(nextWeekTs, "Text_Arena_Refresh");
        }

        private void BindItemData(UIItemTemplate model, int index)
        {
            model.Refresh(mEndowItems[index]);
        }

        #endregion

        #region 按钮事件处理

        private void OnBtnClaimTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var errorCode = Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqReceiveUnionMpBoxReward();
            // A failed request shows its error tip; on success nothing is changed here directly.
            if (!errorCode) UIHelper.PopErrCodeTips(errorCode);
        }

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region AutoLoad

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Animation/Content/Reward/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mTextTime = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Time");
            mSliderProgress = this.GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Content/Schedule/Slider");
            mTextProgress = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Schedule/Slider/TextProgress");
            mLoopScrollReward = this.GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Animation/Content/Reward/Loop Horizontal Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/BG/BtnClose", this.OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Content/Btn/UIBtnCommon", this.OnBtnClaimTrigger, out mBtnClaim);
        }

        #endregion
    }
}
