/*
 * Shows the victory window after a fishing level, either normal idle fishing (Data.ActivityId <=
 * 0, handled through FishingMeta) or an activity fishing level (handled through ActivityMeta).
 * Each time the window is shown, RefreshView reads the level state, fills the reward scroll list,
 * shows the boss fish, and may start an auto countdown. A claim comes from the button or from the
 * countdown ending. It sends the completion request and, if that succeeds, flies each reward. The
 * window closes on the level-complete events, and it then fires AutoBattle only when the countdown
 * started the claim.
 */
using System.Collections.Generic;
using Coffee.UIExtensions;
using alteria;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Entity.Player;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    /// <summary>
    /// Bound to its prefab as a normal window; UIIdleVictoryData supplies ActivityId and
    /// isAutoBattle.
    /// </summary>
    [Identifier(-256179825)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleVictory.prefab", "Window", UILabel.UINORMAL)]
    public class UIIdleVictory : UIBase<UIIdleVictoryData>
    {
        protected GameObject mGoUIItemTemplate;
        protected LoopVerticalScrollRect mLoopScrollRwd;
        protected UIParticle mUIParticleVictory;
        protected GARBEZOImage mImageFishrPortrait;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextName;
        protected GARBEZOText mTextSize;
        protected GARBEZOImage mImageQuality;
        protected GARBEZOText mTextAuto;
        protected GameObject mBtnClaim;
        /// <summary>
        /// Rewards shown in the scroll list and flown on a successful claim; replaced on every
        /// refresh and left empty when there is nothing to preview.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        /// <summary>
        /// True only while a claim started by the countdown is pending; RefreshView and the button
        /// clear it.
        /// </summary>
        private bool mIsAutoBattle;
        private void OnAutoLoad()
        {
            mGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Rewards/LoopVer/Viewport/Content/UIItemTemplate");
            mLoopScrollRwd = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Rewards/LoopVer");
            mUIParticleVictory = this.GameObject.GetComponent<UIParticle>("Root/FX_Hero_Upgrade");
            mImageFishrPortrait = this.GameObject.GetComponent<GARBEZOImage>("Root/Fish/FishrPortrait");
            mTextDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Fish/Info/BG/desc");
            mTextName = this.GameObject.GetComponent<GARBEZOText>("Root/Fish/Name/txt_name");
            mTextSize = this.GameObject.GetComponent<GARBEZOText>("Root/Fish/Size/TextSize");
            mImageQuality = this.GameObject.GetComponent<GARBEZOImage>("Root/Fish/Quality");
            mTextAuto = this.GameObject.GetComponent<GARBEZOText>("Root/Auto");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Bottom/BtnClaim", OnBtnClaimTrigger, out mBtnClaim);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // ProvideData indexes mEndowItemDatas, so totalCount must never exceed that list's
            // size.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRwd, mGoUIItemTemplate, ProvideData, WidgetContainer);
        }
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Stops the countdown so DoAutoBattle cannot fire after the window is hidden.
            UIHelper.StopTiming(mTextAuto);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.CompleteLevel, OnCompleteLevel, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityFishingCompleteLevel, OnActivityFishingCompleteLevel, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        private void OnActivityFishingCompleteLevel(long activityId)
        {
            // Completion events for other activities are ignored.
            if (Data.ActivityId != activityId)
            {
                return;
            }
            OnCompleteLevel();
        }

        private void OnCompleteLevel()
        {
            CloseSelf();
            if (mIsAutoBattle)
            {
                EventMgr.I.FireEvent(TEventType.AutoBattle);
            }
        }

        private void RefreshView()
        {
            mIsAutoBattle = false;
            UIHelper.SetEventEnabled(mBtnClaim, true);
            UIHelper.StopTiming(mTextAuto);
            G.Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(Data.ActivityId, out var fishingMaxLevel, out var fishingCurLevel, out _, out var finishLevel, out _, out var activityFishingCurLevel);
            var levelCfg = CIdleLevel.I(activityFishingCurLevel);
            if (levelCfg == null)
            {
                D.I?.Error($"UIIdleVictory: levelCfg is null, level:{activityFishingCurLevel}");
                // With no level config, the list is emptied so later cells and claims see no
                // items; the fish texts keep their old values and no countdown starts.
                mEndowItemDatas = new List<EndowItemData>();
                return;
            }

            // Rewards are previewed only while the current level differs from the finished level;
            // for example, current 5 and finished 5 gives an empty list, so the claim flies
            // nothing.
            mEndowItemDatas = fishingCurLevel != finishLevel
                ? EndowHelper.GetPreviewEndowItems(levelCfg.CompleteReward)
                : new List<EndowItemData>();
            // The count is set before RefreshCells so that the cells are rebuilt against the new
            // list.
            mLoopScrollRwd.totalCount = mEndowItemDatas.Count;
            mLoopScrollRwd.RefreshCells();
            var fishCfg = CIdleFish.I(levelCfg.Boss);
            if (fishCfg != null)
            {
                mTextName.text = fishCfg.Name;
                mTextDesc.text = fishCfg.Desc;
                mTextSize.text = LocalizationMgr.Format("Text_Fish_Size_NewRecord", fishCfg.Size);
                UIHelper.SetImageWithDisplayKey(mImageFishrPortrait, fishCfg.Icon);
                // The quality image changes only when the quality has a mapped icon; otherwise it
                // keeps its previous sprite.
                if (ClientText.ClientTextConst.QualityIcons.TryGetValue((FishQuality)fishCfg.Quality, out var qualityIcon))
                {
                    UIHelper.SetImageWithDisplayKey(mImageQuality, qualityIcon);
                }
            }
            mTextAuto.gameObject.SetActive(false);

            // For normal fishing, no countdown is shown below IdleAutoBtnShowLevel or when the max
            // level equals the finished level; activity windows skip this check.
            if (Data.ActivityId <= 0 && (fishingCurLevel < CConstCfg.Instance.IdleAutoBtnShowLevel || fishingMaxLevel == finishLevel))
            {
                return;
            }
            
            if (!Data.isAutoBattle)
            {
                return;
            }
            mTextAuto.gameObject.SetActive(true);
            // The deadline is now plus IdleAutoNextLevelCD. StartTiming formats the remaining time
            // into the auto tip text and calls DoAutoBattle when the time runs out.
            var autoTime = GameTime.Time + CConstCfg.Instance.IdleAutoNextLevelCD;
            UIHelper.StartTiming(mTextAuto, autoTime, null, string.Empty, true, DoAutoBattle, deltaTime => LocalizationMgr.Format("Text_Idle_Auto_Tips", UIHelper.FormatOnePostfixTimeStr(deltaTime)));
        }

        private void DoAutoBattle()
        {
            // For normal fishing, the level limits are checked again using FishingMeta's values at
            // the moment the countdown ends.
            if (Data.ActivityId <= 0)
            {
                var fishingMeta = G.Player.GetMeta<FishingMeta>();
                if (fishingMeta.FinishLevel < CConstCfg.Instance.IdleAutoBtnShowLevel ||
                    fishingMeta.CurLevel == FishingConst.MaxLevel)
                {
                    return;
                }
            }
            // Set before DoClaim so that, once CompleteLevel arrives, OnCompleteLevel fires
            // AutoBattle.
            mIsAutoBattle = true;
            DoClaim();
        }
        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void OnBtnClaimTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A manual claim closes the window right after DoClaim, whether or not the request
            // succeeded.
            mIsAutoBattle = false;
            DoClaim();
            CloseSelf();
        }

        private void DoClaim()
        {
            // The button stays disabled while the request is pending; it is enabled again only on
            // an error code.
            UIHelper.SetEventEnabled(mBtnClaim, false);
            ErrorCode errorCode = Data.ActivityId <= 0
                ? G.Player.GetMeta<FishingMeta>().CompleteLevel()
                : G.Player.GetMeta<ActivityMeta>().ReqCompleteActivityFishingLevel(Data.ActivityId);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.SetEventEnabled(mBtnClaim, true);
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
            // Only reached on success: each reward's item id and count are sent to the fly effect.
            foreach (var itemData in mEndowItemDatas)
            {
                UIResourceFly.Fly(itemData.itemID, itemData.num);
            }
        }
    }
}
