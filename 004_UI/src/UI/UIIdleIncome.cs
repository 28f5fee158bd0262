/*
 * Full-screen idle-income window for the fishing mode. It lists the fixed reward items and their
 * rates for the player's FinishLevel. It also shows a scroll of pending rewards computed by
 * FishingMeta.CalcHangupReward, recalculated on show, on the PullHangupReward event and on every
 * countdown tick. A slider and a timer text track progress between HangupStartTime and
 * HangupEndTime, with a DOTween tween moving the slider to full. The claim button asks FishingMeta
 * to grant the reward and closes the window only on success.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using Entity.Player;
using GameCommon.Cfg;
using alteria;
using GameCommon.Pool;

namespace UI
{
    [Identifier(-1207114100)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleIncome.prefab", "Window", UILabel.FullScreen)]
    public class UIIdleIncome : UIBase
    {
        /// <summary>
        /// Row for one fixed reward: an item icon plus a localized line built from the rate.
        /// </summary>
        private class UIIdleConstRwdUnit : UIWidget
        {
            private GARBEZOImage mImageConstRwdIcon;
            private GARBEZOText mTextConstRwdFactor;
            private int mRwdID;
            private long mRwdRate;

            public UIIdleConstRwdUnit(){}
            public UIIdleConstRwdUnit(GameObject go){ GameObject = go; }
            public GARBEZOImage ImageConstRwdIcon => mImageConstRwdIcon;
            public GARBEZOText TextConstRwdFactor => mTextConstRwdFactor;

            private void OnAutoLoad()
            {
                mImageConstRwdIcon = mGo.GetComponent<GARBEZOImage>("Icon");
                mTextConstRwdFactor = mGo.GetComponent<GARBEZOText>("txt");
            }

            protected override void OnLoad() { OnAutoLoad(); }

            public void BindData((int rwdID, long rwdRate) valueTuple)
            {
                mRwdID = valueTuple.rwdID;
                mRwdRate = valueTuple.rwdRate;
                RefreshView();
            }

            private void RefreshView()
            {
                var itemCfg = CItem.I(mRwdID);
                if (itemCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageConstRwdIcon, itemCfg.DKIcon);
                }

                // Integer division truncates: a rate of 1000 gives 3600, and a rate of 7 gives
                // 514285. The result is then shown with comma-grouped thousands.
                var rwdRate = 3600000L / mRwdRate;
                mTextConstRwdFactor.text = LocalizationMgr.Format("Text_Idle_Income_Reward_Tips", rwdRate.ThreeDigitsCommaSeparated());
            }
        }

        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUITitle;
        protected GameObject mGoConstRwdUnit;
        protected LoopVerticalScrollRect mLoopScrollRwd;
        protected Slider mSliderTime;
        protected GARBEZOText mTextTime;
        protected ChildGroupController mChildGroupCtrConstRwd;
        protected GameObject mBtnClaim;
        /// <summary>
        /// Pairs of item ID and rate copied from FishingMeta, indexed by the ChildGroupController
        /// binder.
        /// </summary>
        private List<(int, long)> mFixedRwds = new();
        /// <summary>
        /// Pending rewards as item ID plus the value computed for it, indexed by the reward scroll
        /// cells.
        /// </summary>
        private List<(int rewardCfgID, long rewardRate)> mRwds = new();
        private UITitle mUITitle;
        private bool mDoUpdate;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Rewards/LoopVer/Viewport/Content/UIItemTemplate");
            mGoUITitle = GameObject.FindByFullPath("Root/UITitle");
            mGoConstRwdUnit = GameObject.FindByFullPath("Root/ConstRwd/ConstRwdUnit");
            mLoopScrollRwd = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Rewards/LoopVer");
            mSliderTime = GameObject.GetComponent<Slider>("Root/Timer/SliderTime");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Timer/TextTime");
            mChildGroupCtrConstRwd = GameObject.GetComponent<ChildGroupController>("Root/ConstRwd");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnClaim", OnBtnClaimTrigger, out mBtnClaim);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUITitle = new UITitle(mGoUITitle);
            mChildGroupCtrConstRwd.AddRefreshBarEvent<UIIdleConstRwdUnit>(BindUnitData);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRwd, mGoUIItemTemplate, BindItemData);
        }

        /// <summary>
        /// Reward count at the last full cell rebuild. Setting it to -1 forces the first
        /// RefreshContent after showing to rebuild the cells.
        /// </summary>
        private int mOldCount;

        protected override void OnShown()
        {
            base.OnShown();
            mOldCount = -1;
            // The calculation result in this pooled dictionary is discarded here. Its only effect
            // is that CheckUpdate may call PullHangupReward. The using declaration returns the
            // dictionary to the pool when the method ends.
            using var dicObj = DictionaryPool<int, long>.Get(out var rewards);
            CheckUpdate(rewards);
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Stops the timing that HandleProgress started on this text, so the tick callbacks
            // stop while the window is hidden.
            UIHelper.StopTiming(mTextTime);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.PullHangupReward, OnPullHangupReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            // Kills the slider tween so it does not keep driving the slider after teardown.
            ReleaseTween();
            mUITitle.Destroy();
            mUITitle = null;
            base.OnDestroyed();
        }

        private void OnPullHangupReward()
        {
            RefreshContent();
        }

        private void RefreshView()
        {
            // Any tween from a previous show is killed before the slider is set again.
            ReleaseTween();
            mUITitle.SetData(new UITitleData(), CloseSelf);
            var player = Logic.G.Player;
            var fishingMeta = player.GetMeta<FishingMeta>();
            using var dicObj = DictionaryPool<int, long>.Get(out var fixedRwds);
            // Fixed rewards depend only on FinishLevel, so they are gathered once per show instead
            // of on every tick.
            fishingMeta.GetLevelFixedRewards(fishingMeta.FinishLevel, fixedRwds);
            mFixedRwds.Clear();
            foreach (var pair in fixedRwds)
            {
                mFixedRwds.Add((pair.Key, pair.Value));
            }
            
            mChildGroupCtrConstRwd.RefreshChildCount(mFixedRwds.Count);
            RefreshContent();
            // When FinishLevel is 0, the text shows zero time and the slider is empty, and no
            // timer or tween is started.
            if (fishingMeta.FinishLevel == 0)
            {
                mTextTime.text = UIHelper.GetFormatTime(0);
                mSliderTime.value = 0;
            }
            else
            {
                var startTime = fishingMeta.HangupStartTime;
                var endTime = fishingMeta.HangupEndTime;
                HandleProgress(startTime, endTime);
            }
        }

        private void CheckUpdate(Dictionary<int, long> rewards)
        {
            var fishingMeta = Logic.G.Player.GetMeta<FishingMeta>();
            // CalcHangupReward fills rewards and returns a flag. PullHangupReward is called only
            // when that flag is true.
            var ret = fishingMeta.CalcHangupReward(rewards);
            if (ret)
            {
                fishingMeta.PullHangupReward();
            }
        }

        private void RefreshContent()
        {
            // The pooled dictionary goes back to the pool when this block ends, so its pairs are
            // copied into mRwds for the scroll to bind later.
            using (var dicObj = DictionaryPool<int, long>.Get(out var rewards))
            {
                CheckUpdate(rewards);
                mRwds.Clear();
                foreach (var pair in rewards)
                {
                    mRwds.Add((pair.Key, pair.Value));
                }
                mLoopScrollRwd.totalCount = mRwds.Count;
                // Cells are rebuilt only when the reward count changes. Otherwise they are
                // refreshed in place, which happens on each timer tick.
                if (mOldCount != mRwds.Count)
                {
                    mOldCount = mRwds.Count;
                    mLoopScrollRwd.RefreshCells(true);
                }
                else
                {
                    mLoopScrollRwd.RefreshCells();
                }
            }
        }

        private void HandleProgress(long startTime, long endTime)
        {
            ReleaseTween();
            // Times are in milliseconds, as the division by 1000 for the tween duration shows.
            var deltaTime = endTime - GameTime.Time;
            // The text counts toward endTime. OnUpdateFormat builds the text on each tick, and
            // OnTimeEnd sets the final text to the idle time limit.
            UIHelper.StartTiming(mTextTime, endTime, null, UIHelper.GetFormatTime(CConstCfg.Instance.IdleTimeUpLimit), true, OnTimeEnd, OnUpdateFormat);
            if (deltaTime > 0)
            {
                // Example: with start 0, end 10000 and now 4000, the slider starts at 0.4 and
                // moves linearly to 1 over the remaining 6 seconds.
                mSliderTime.value = (float)(GameTime.Time - startTime) / (float)(endTime - startTime);
                var targetValue = deltaTime / 1000f;
                mSliderTimeTween = mSliderTime.DOValue(1.0f, targetValue).SetEase(Ease.Linear);
            }
            else
            {
                // At or past endTime the bar is full and no tween is created.
                mSliderTime.value = 1;
            }
        }

        private string OnUpdateFormat(long deltaTime)
        {
            // Each tick also recomputes the pending rewards, so the list updates while the window
            // stays open.
            RefreshContent();
            // The text is the limit minus the deltaTime given by the timer. For example, a limit
            // of 10000 and a deltaTime of 4000 format 6000.
            return UIHelper.GetFormatTime(CConstCfg.Instance.IdleTimeUpLimit - deltaTime);
        }

        private void OnTimeEnd()
        {
            mTextTime.text = UIHelper.GetFormatTime(CConstCfg.Instance.IdleTimeUpLimit);
        }


        // UI绑定
        private void BindUnitData(int index, UIIdleConstRwdUnit model)
        {
            model.BindData(mFixedRwds[index]);
        }

        private void BindItemData(UIItemTemplate model, int index)
        {
            // The item view gets the reward's item ID and its computed value.
            model.ItemUnitView.Refresh(mRwds[index].rewardCfgID, mRwds[index].rewardRate);
        }

        private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            // GetHangupReward returns an error code. On failure a tip is shown and the window
            // stays open.
            var result = Logic.G.Player.GetMeta<FishingMeta>().GetHangupReward();
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(result);
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Tween created in HandleProgress. It is null before one is created and after
        /// ReleaseTween.
        /// </summary>
        private Tweener mSliderTimeTween;

        public void ReleaseTween()
        {
            // The null check makes repeated calls harmless.
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }
    }
}
