/*
 * Shows one union technology, picked by Data.ResearchID, and lets the player donate to it, start
 * its research, speed it up or mark it as the suggested tech. OnLoad resolves the prefab nodes and
 * wraps the button widgets. OnShown resets the donation amounts and calls RefreshView, which reads
 * UnionMeta and the research config rows and shows exactly one of three sections: max level,
 * researching, or the bottom area with donating or research. The registered events call
 * RefreshView again when an update concerns the shown tech. The button handlers only call
 * UnionMeta and pop an error tip, so every redraw comes through those events. Requirement rows can
 * switch the popup to another tech through RefreshData.
 */
using alteria;
using DG.Tweening;
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GameEvent;
using GameCommon;
using Const = GameCommon.Const;
using System.Collections.Generic;
using Logic;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Red;
using GameCommon.Cfg;

namespace UI
{
    /// <summary>
    /// Ties the class to its prefab and window layer. Every path in OnAutoLoad is relative to this
    /// prefab's root, so renaming a node there breaks the lookups.
    /// </summary>
    [Identifier(782120787)]
    [UIDescribe(
        "Assets/Res/UI/Prefab/Alliance/UIAllianceTechPopup.prefab",
        "Window",
        UILabel.Window)]
    public class UIAllianceTechPopup : UIBase<UIAllianceTechPopupData>
    {
        /// <summary>
        /// Header widget built on mGoResearchTemplate in OnLoad. RefreshView fills it and OnHidden
        /// hides it.
        /// </summary>
        private ResearchTemplate mResearchTemplate;
        /// <summary>
        /// The positions of both donate buttons also serve as the start point of the resource fly
        /// in OnUnionTechDonateEffect.
        /// </summary>
        private UIBtnGemUnlock mBtnGemDonate;
        private UIBtnGoldUnlock mBtnGoldDonate;
        /// <summary>
        /// Fast-finish button in the Researching section. HandleProgress and OnUpdateFormat refresh
        /// its cost, and OnTimeEnd hides it.
        /// </summary>
        private UIBtnGemUnlock mBtnDiamond;
        /// <summary>
        /// Partial speed-up button. HandleProgress shows it only while more than one speed-up step
        /// of research time is left.
        /// </summary>
        private UIBtnGemUnlock mBtnDiamondTechSpeedUp;
        /// <summary>
        /// Linear tween that moves mSliderResearch up to 1 over the time left. ReleaseTween kills
        /// it before a new one starts, so two tweens never drive the slider at once.
        /// </summary>
        private Tweener mSliderTimeTween;
        private Tweener mRecoverTimeTween;
        /// <summary>
        /// Gem cost shown on the gem donate button. OnShown and RefreshData reset it to 0, and
        /// RefreshView reads it from UnionMeta only while donating is still open.
        /// </summary>
        private int mGemDonateNum;
        /// <summary>
        /// Gold cost per donation, taken from the current level's PerGoldValue in RefreshView.
        /// </summary>
        private int mGoldDonateNum;
        /// <summary>
        /// Combined requirement IDs of the next level, which back the requirement scroll list.
        /// ProvideRequireItemData reads it by cell index, so it must be refilled before totalCount
        /// is set and the cells are refreshed.
        /// </summary>
        private List<int> mRequireIDs = new List<int>();

        /// <summary>
        /// One row of the requirement list. It shows a required tech and whether the union already
        /// has it at the needed level. Its go button hands the required research ID to a callback.
        /// </summary>
        private class RequireItem : UIWidget
        {
            private int mRequireID;
            private System.Action<int> mActionGo;
            private ResearchTemplate mResearchTemplate;
            private GameObject mGoRequireResearchTemplate;
            private GameObject mGoFinish;
            private GARBEZOText mTextNeedLevel;
            private GameObject mBtnGo;

            public RequireItem()
            {
            }

            /// <summary>
            /// Wraps an existing row object. OnLoad then resolves the children of that object.
            /// </summary>
            public RequireItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoRequireResearchTemplate => mGoRequireResearchTemplate;
            public GameObject GoFinish => mGoFinish;
            public GARBEZOText TextNeedLevel => mTextNeedLevel;
            public GameObject BtnGo => mBtnGo;

            /// <summary>
            /// OnAutoLoad must run first because the nested ResearchTemplate is built on the object
            /// that it looks up.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mResearchTemplate = new ResearchTemplate(mGoRequireResearchTemplate);
            }

            protected override void OnHide()
            {
                mResearchTemplate.Hide();
            }

            /// <summary>
            /// Called each time the loop scroll binds a cell. Rows are reused, so the ID and
            /// callback are replaced and the view is redrawn every time.
            /// </summary>
            public void BindData(int requireID, System.Action<int> actionGo)
            {
                mRequireID = requireID;
                mActionGo = actionGo;
                RefreshView();
            }

            private void RefreshView()
            {
                // Splits the combined requirement ID into the tech and the level it needs.
                // UnionUtils.GenTechID builds IDs of the same combined form from those two parts.
                var (researchID, researchLevel) = UnionUtils.ParseID(mRequireID);
                mResearchTemplate.Show(researchID, false, true);
                // The requirement counts as met when the union's current level is at least the
                // needed level. For example, needed 3 and current 3 is met: the green text shows
                // and the go button is hidden. Current 2 shows the red text and the go button.
                bool finish = Logic.G.Player.GetMeta<UnionMeta>().GetTechLevel(researchID) >= researchLevel;
                mGoFinish.SetActive(finish);
                mBtnGo.SetActive(!finish);
                string textFormat = finish ? "Text_Tech_Require_Level_Green" : "Text_Tech_Require_Level_Red";
                mTextNeedLevel.text = GARBEZO.Localization.LocalizationMgr.Format(textFormat, researchLevel);
            }

            /// <summary>
            /// Only the research ID is passed on and the level is dropped. The popup that receives
            /// it then shows that tech in its current state.
            /// </summary>
            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                var (researchID, _) = UnionUtils.ParseID(mRequireID);
                mActionGo?.Invoke(researchID);
            }

            /// <summary>
            /// Paths are relative to the row object. The click listener is added once here, not in
            /// BindData, so reused rows do not stack listeners.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoRequireResearchTemplate = mGo.FindByFullPath("ResearchTemplate");
                mGoFinish = mGo.FindByFullPath("ImgFinish");
                mTextNeedLevel = mGo.GetComponent<GARBEZOText>("txt_level");
                mBtnGo = mGo.FindByFullPath("Btn_Go");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger, false);
            }
        }

        /// <summary>
        /// OnAutoLoad must come before everything else because each wrapper below needs the objects
        /// it finds. The factory clones mGoRequireItem for each visible cell and fills each one
        /// through ProvideRequireItemData.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create(mLoopScrollRequire, mGoRequireItem,
                (RequireItem model, int index) => ProvideRequireItemData(model, index), WidgetContainer);
            mResearchTemplate = new ResearchTemplate(mGoResearchTemplate);
            mBtnGemDonate = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
            mBtnGoldDonate = new UIBtnGoldUnlock(mGoUIBtnGoldUnlock);
            mBtnDiamond = new UIBtnGemUnlock(mGoBtnDiamond);
            mBtnDiamondTechSpeedUp = new UIBtnGemUnlock(mGoUIBtnSpeedup);
        }

        /// <summary>
        /// Both Researching buttons are shown again here because OnTimeEnd and OnHidden hide them.
        /// The donation amounts are cleared before RefreshView sets them again.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mGemDonateNum = 0;
            mGoldDonateNum = 0;
            mBtnDiamond.Show();
            mBtnDiamondTechSpeedUp.Show();
            RefreshView();
        }

        /// <summary>
        /// The timers are stopped so their callbacks cannot run after the window closes. The
        /// recover countdown's end callback would otherwise call DealUnionDonateRecover and
        /// RefreshView on a hidden window.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mTextRecoverDesc.StopTiming();
            mTextTimeResearching.StopTiming();
            ReleaseTween();
            mResearchTemplate.Hide();
            mBtnGemDonate.Hide();
            mBtnGoldDonate.Hide();
            mBtnDiamond.Hide();
            mBtnDiamondTechSpeedUp.Hide();
        }

        /// <summary>
        /// Four of these handlers filter on Data.ResearchID. The donate effect handler and the free
        /// speed-up count handler react to any tech.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, int>(TEventType.OnUpdateUnionTechRecommend, OnUpdateUnionTechRecommend, this);
            EventMgr.I.RegisterEvent<UnionTechResearchingInfo>(TEventType.OnUpdateUnionTechResearching, OnUpdateUnionTechResearching, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnUpdateUnionTechSingle, OnUpdateUnionTechSingle, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnDonateUnionTech, OnDonateUnionTech, this);
            EventMgr.I.RegisterEvent<int, int, int, UnionDonateType>(TEventType.OnUnionTechDonateEffect, OnUnionTechDonateEffect, this);
            EventMgr.I.RegisterEvent(TEventType.UnionFreeSpeedUpCountChanged, OnUnionFreeSpeedUpCountChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // A single call removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Both IDs are checked so the view updates when this tech gains the suggested mark and
        /// also when it loses it. The suggestion changes the toggle and the reward amounts.
        /// </summary>
        private void OnUpdateUnionTechRecommend(int recommendIDNew, int recommendIDOld)
        {
            if (Data.ResearchID == recommendIDNew || Data.ResearchID == recommendIDOld)
                RefreshView();
        }

        private void OnUpdateUnionTechResearching(UnionTechResearchingInfo info)
        {
            if (info.researchID == Data.ResearchID)
                RefreshView();
        }

        private void OnUpdateUnionTechSingle(int researchID)
        {
            if (Data.ResearchID == researchID)
                RefreshView();
        }

        private void OnDonateUnionTech(int researchID)
        {
            if (Data.ResearchID == researchID)
                RefreshView();
        }

        /// <summary>
        /// The fly starts at the button matching the donation type. Experience flies to the
        /// progress icon, and silver uses the overload without a target. The crit tip appears only
        /// for a multiplier above 1, so a crit of 1 counts as a normal donation.
        /// </summary>
        private void OnUnionTechDonateEffect(int addExp, int addSilver, int crit, UnionDonateType donateType)
        {
            UIResourceFly.FlyPositionData flySourcePos = new UIResourceFly.FlyPositionData
            {
                pos = donateType == UnionDonateType.Gem ? mBtnGemDonate.GameObject.transform.position : mBtnGoldDonate.GameObject.transform.position
            };

            if (addExp > 0)
            {
                var flyTargetPos = new UIResourceFly.FlyPositionData
                {
                    pos = mImageExpProgressIcon.transform.position
                };
                UIResourceFly.Fly(1012, 5, flySourcePos, flyTargetPos);
            }

            if (addSilver > 0)
            {
                UIResourceFly.Fly(1009, 5, flySourcePos);
            }

            if (crit > 1)
            {
                UIHelper.PopCritTips(crit);
            }
        }

        /// <summary>
        /// The free speed-up count changes the cost on the speed-up button, so the whole view is
        /// redrawn even without a tech ID.
        /// </summary>
        private void OnUnionFreeSpeedUpCountChanged()
        {
            RefreshView();
        }

        /// <summary>
        /// Switches the open popup to another tech without reopening it. The donation amounts are
        /// cleared so values from the old tech are not shown while the new one loads.
        /// </summary>
        private void RefreshData(int researchID)
        {
            Data.ResearchID = researchID;
            mGemDonateNum = 0;
            mGoldDonateNum = 0;

            RefreshView();
        }

        /// <summary>
        /// If UnionMeta has no entry for this tech, the method returns and leaves the earlier view
        /// in place. Otherwise the max, researching and bottom sections are set so that only one is
        /// active. At max level the next-level arrows and values are hidden because no next row
        /// exists.
        /// </summary>
        private void RefreshView()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var techInfo = unionMeta.GetUnionTechnology(Data.ResearchID);
            if (techInfo == null)
                return;

            mResearchTemplate.Show(Data.ResearchID, false, true);
            var isLevelMax = unionMeta.IsTechLevelMax(Data.ResearchID);
            var isResearching = unionMeta.ResearchID == Data.ResearchID;
            mGoLvMax.SetActive(isLevelMax);
            mGoResearching.SetActive(!isLevelMax && isResearching);
            mGoBottom.SetActive(!isLevelMax && !isResearching);
            mGoLvArrow.SetActive(!isLevelMax);
            mTextLvAfter.gameObject.SetActive(!isLevelMax);
            mGoBuffArrow.SetActive(!isLevelMax);
            mTextBuffAfter.gameObject.SetActive(!isLevelMax);
            mBtnInfo.SetActive(false);

            // No config row exists for level 0, so an unresearched tech reads its level-1 row for
            // the name and effect. Its current buff is forced to 0 further down. For example,
            // level 0 shows the level-1 name but a buff of 0.
            var cfgCur = CUnionResearchCfg.I(UnionUtils.GenTechID(Data.ResearchID,
                techInfo.level == 0 ? 1 : techInfo.level));
            if (cfgCur == null)
                return;

            // A ResearchEffect of 0 marks a normal tech, which shows before and after buff values
            // and an enabled info button. Any other value switches to the final layout with a
            // description only.
            mBtnInfo.SetActive(cfgCur.ResearchEffect == 0);
            mTextTitle.text = cfgCur.ResearchName;
            if (cfgCur.ResearchEffect != 0)
            {
                mGoTopFinal.SetActive(true);
                mGoTopNormal.SetActive(false);
                mTextFinalLevel.text = LocalizationMgr.Format("Text_building_attribute_info_1", techInfo.level);
                mTextFinalDesc.text = cfgCur.ResearchDesc;
            }
            else
            {
                mGoTopFinal.SetActive(false);
                mGoTopNormal.SetActive(true);
                mTextLvBefore.text = LocalizationMgr.Format("Text_building_attribute_info_1", techInfo.level);
                int rewardTypeCur = 0, rewardValueCur = 0;
                // ResearchParameter is read as [0] affix type and [1] value. With fewer than two
                // entries, type 0 and value 0 are shown.
                if (cfgCur.ResearchParameter.Count > 1)
                {
                    rewardTypeCur = cfgCur.ResearchParameter[0];
                    rewardValueCur = techInfo.level > 0 ? cfgCur.ResearchParameter[1] : 0;
                }

                mTextBuffName.text = UIHelper.GetAffixName(rewardTypeCur);
                mTextBuffBefore.text = UIHelper.GetAffixShowVal(rewardTypeCur, rewardValueCur, true);
            }

            if (!isLevelMax)
            {
                // Any running slider tween is killed before HandleProgress can start a new one,
                // and also when this tech is no longer researching.
                ReleaseTween();
                if (isResearching)
                {
                    HandleProgress(unionMeta.ResearchStartTime, unionMeta.ResearchEndTime, unionMeta.ResearchUpTime);
                }

                // If no row exists for the next level, the method returns early and the bottom
                // texts keep their previous content.
                var cfgNext = CUnionResearchCfg.I(UnionUtils.GenTechID(Data.ResearchID, techInfo.level + 1));
                if (cfgNext == null)
                    return;

                mTextLvAfter.text = LocalizationMgr.Format("Text_building_attribute_info_1", techInfo.level + 1);
                if (cfgNext.ResearchParameter.Count > 1)
                {
                    mTextBuffAfter.text = UIHelper.GetAffixShowVal(cfgNext.ResearchParameter[0],
                        cfgNext.ResearchParameter[1], true);
                }

                mRequireIDs.Clear();
                mRequireIDs.AddRange(cfgNext.Requirement);
                // The cast to float prevents integer division. For example, exp 450 with MaxExp
                // 1000 gives a slider value of 0.45.
                mSliderExp.value = (float)techInfo.exp / cfgNext.MaxExp;
                // Once exp reaches MaxExp, donating ends and the Research section replaces the
                // Donate section. That section holds the requirement list and the research time.
                var completeDonate = techInfo.exp >= cfgNext.MaxExp;
                mGoResearch.SetActive(completeDonate);
                mGoDonate.SetActive(!completeDonate);
                mTextExp.text = cfgCur.ResearchEffect == 1 ? "Text_infinity" :
                    LocalizationMgr.Format("Text_Guild_Tech_level", UIHelper.ThreeDigitsCommaSeparated(techInfo.exp), UIHelper.ThreeDigitsCommaSeparated(cfgNext.MaxExp));
                if (completeDonate)
                {
                    var isUnlock = unionMeta.IsUnlockTech(Data.ResearchID);
                    // The research button takes input only when UnionMeta reports the tech as
                    // unlocked. The list below shows each requirement so the player can see which
                    // one is missing.
                    UIHelper.SetEventEnabled(mBtnResearch, isUnlock);
                    mLoopScrollRequire.totalCount = mRequireIDs.Count;
                    mLoopScrollRequire.RefreshCells();
                    mTextResearchTime.text = LocalizationMgr.Format("Text_Tech_Research_Time",
                        UIHelper.GetFormatTime(cfgNext.UpgradeTime, true, true, true));
                }
                else
                {
                    // For the suggested tech, both rewards are scaled by
                    // GuildTechSuggestAwardRatio and truncated. For example, PerExp 101 with ratio
                    // 1.5 gives 151.5, shown as 151.
                    var isSuggest = unionMeta.RecommendResearchID == Data.ResearchID;
                    mGoSuggestOn.SetActive(isSuggest);
                    mGoSuggestOff.SetActive(!isSuggest);
                    int expPerDonate = cfgCur.PerExp;
                    int coinPerDonate = cfgCur.BasicUnionAward;
                    if (isSuggest)
                    {
                        expPerDonate = (int)(cfgCur.PerExp * CConstCfg.Instance.GuildTechSuggestAwardRatio);
                        coinPerDonate = (int)(cfgCur.BasicUnionAward * CConstCfg.Instance.GuildTechSuggestAwardRatio);
                    }

                    mTextRwdExpNum.text = LocalizationMgr.Format("Text_Count", expPerDonate);
                    mTextRwdCoinNum.text = LocalizationMgr.Format("Text_Count", coinPerDonate);
                    // The gem cost comes from UnionMeta per tech, while the gold cost is fixed by
                    // the current config row.
                    mGemDonateNum = unionMeta.GetGemDonateNum(Data.ResearchID);
                    mGoldDonateNum = cfgCur.PerGoldValue;
                    RefreshBottomButtons();
                    // The text is cleared first so nothing stale remains when the donation count
                    // is already full and no countdown starts.
                    mTextRecoverDesc.text = string.Empty;
                    // While donations are below the cap, a countdown runs to the last donation
                    // time plus the recover time. When it ends, UnionMeta processes the recovery
                    // and RefreshView runs again. That restarts the countdown if the count is
                    // still below the cap.
                    if (!unionMeta.IsUnionDonateCountMax)
                    {
                        long targetTime = unionMeta.UnionDonateTime +
                                          CConstCfg.Instance.GuildGoldDonateRecoverTime;
                        mTextRecoverDesc.StartTiming(targetTime, null, string.Empty, true,
                            () =>
                            {
                                unionMeta.DealUnionDonateRecover();
                                RefreshView();
                            }, deltaTime =>
                                LocalizationMgr.Format("Text_Btn_Donate_Recover_Tips", UIHelper.FormatTimeStr(deltaTime)));
                    }
                }
            }
        }

        /// <summary>
        /// The row's go callback is RefreshData, so pressing go loads the required tech into this
        /// same popup.
        /// </summary>
        private void ProvideRequireItemData(RequireItem model, int index)
        {
            model.BindData(mRequireIDs[index], RefreshData);
        }

        /// <summary>
        /// Times are in milliseconds and speedupTime shortens the end. For example, start 0, end
        /// 600000, speedup 120000 and now 180000 leave 300000 ms. The slider starts at
        /// (180000+120000)/600000 = 0.5 and tweens to 1 over 300 s.
        /// </summary>
        private void HandleProgress(long startTime, long endTime, long speedupTime)
        {
            ReleaseTween();
            var meta = Logic.G.Player.GetMeta<UnionMeta>();
            var time = GameTime.Time;
            var leftTime = endTime - time - speedupTime;
            var showEndTime = endTime - speedupTime;
            // GuildResearchPerTime is in minutes and becomes milliseconds through *1000*60. The
            // speed-up button is set up only while more than that much time is left, and its cost
            // is 0 when a free speed-up is available.
            if (leftTime > CConstCfg.Instance.GuildResearchPerTime * 1000 * 60)
            {
                var cost = meta.CheckCanFreeSpeedUp() ? 0 : meta.GetTechSpeedUpGemCost();
                var tips = LocalizationMgr.Format("Text_Btn_Member_Speedup",
                    CConstCfg.Instance.GuildResearchPerTime);
                mGoUIBtnSpeedup.AddRedPoint(RedPointType.UnionFreeSpeedUp, RedPointMode.Point, true);
                mBtnDiamondTechSpeedUp.ShowGem(cost, OnGemSpeedUpTech, title: tips);
            }

            // The text counts down to the shortened end time. OnUpdateFormat runs on each update
            // and also refreshes the buttons, and OnTimeEnd hides them.
            mTextTimeResearching.StartTiming(showEndTime, onEnd: OnTimeEnd,
                onUpdateFormat: OnUpdateFormat);

            // If no time is left, the research is already due: the slider is filled and no tween
            // or fast-finish cost is set up.
            if (leftTime > 0)
            {
                mBtnDiamond.ShowGem(meta.GetTechFastFinishGemCost(), OnGemSpeedUpTechFinish);
                mSliderResearch.value = 1f * (time + speedupTime - startTime) / (endTime - startTime);
                var seconds = leftTime / 1000f;
                mSliderTimeTween = mSliderResearch.DOValue(1.0f, seconds).SetEase(Ease.Linear);
            }
            else
            {
                mSliderResearch.value = 1.0f;
            }
        }

        /// <summary>
        /// OnShown shows these buttons again the next time the popup opens.
        /// </summary>
        private void OnTimeEnd()
        {
            mBtnDiamond.Hide();
            mBtnDiamondTechSpeedUp.Hide();
        }

        /// <summary>
        /// Called on each timer update. It shows the speed-up button only while the time left
        /// exceeds one speed-up step, reads the fast-finish cost again and returns the formatted
        /// time left.
        /// </summary>
        private string OnUpdateFormat(long deltaTime)
        {
            var meta = Logic.G.Player.GetMeta<UnionMeta>();
            var time = meta.GetResearchLeftTime();
            mGoUIBtnSpeedup.SetActive(time > CConstCfg.Instance.GuildResearchPerTime * 1000 * 60);
            var cost = meta.GetTechFastFinishGemCost();
            mBtnDiamond.ShowGem(cost, OnGemSpeedUpTechFinish, null, false);
            return UIHelper.FormatTimeStr(deltaTime);
        }

        /// <summary>
        /// Each tween is killed and nulled, so repeated calls, as in RefreshView, HandleProgress
        /// and OnHidden, do no harm.
        /// </summary>
        public void ReleaseTween()
        {
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }

            if (mRecoverTimeTween != null)
            {
                mRecoverTimeTween.Kill();
                mRecoverTimeTween = null;
            }
        }

        /// <summary>
        /// Puts the current gem and gold costs on the donate buttons and shows the union donation
        /// count from UnionMeta.
        /// </summary>
        private void RefreshBottomButtons()
        {
            mBtnGemDonate.ShowGem(mGemDonateNum, GemDonate);
            mBtnGoldDonate.Refresh(mGoldDonateNum, GoldDonate, 0);
            var donateCount = Logic.G.Player.GetMeta<UnionMeta>().UnionDonateCount;
            mTextGoldDonateCount.text = GARBEZO.Localization.LocalizationMgr.Format(
                "Text_Btn_Donate_Times_1",
                donateCount);
        }

        /// <summary>
        /// A second argument of false finishes the research outright. OnGemSpeedUpTech passes true
        /// for a single speed-up step. A failed result pops its error tip.
        /// </summary>
        private void OnGemSpeedUpTechFinish()
        {
            var result = G.Player.GetMeta<UnionMeta>().GemSpeedUpResearch(Data.ResearchID, false);
            if (!result) UIHelper.PopErrCodeTips(result);
        }

        private void OnGemSpeedUpTech()
        {
            var result = G.Player.GetMeta<UnionMeta>().GemSpeedUpResearch(Data.ResearchID, true);
            if (!result) UIHelper.PopErrCodeTips(result);
        }

        /// <summary>
        /// Only failures are handled here. The fly effect and the redraw come from the
        /// OnUnionTechDonateEffect and OnDonateUnionTech handlers.
        /// </summary>
        private void GemDonate()
        {
            var result = G.Player.GetMeta<UnionMeta>().DonateUnionTech(Data.ResearchID, UnionDonateType.Gem);
            if (result != ErrCodeCommon.ErrCodeSuccess) UIHelper.PopErrCodeTips(result);
        }

        private void GoldDonate()
        {
            var result = G.Player.GetMeta<UnionMeta>().DonateUnionTech(Data.ResearchID, UnionDonateType.Gold);
            if (result != ErrCodeCommon.ErrCodeSuccess) UIHelper.PopErrCodeTips(result);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Opens the level preview for this tech, marked as an alliance tech type.
            WndMgr.Show<UITechUpgradePreview>(new UITechUpgradePreviewData
            {
                TechType = Const.TechType.Alliance,
                ResearchID = Data.ResearchID
            });
        }

        private void OnBtnResearchTrigger(GameObject go, PointerEventData data)
        {
            var result = G.Player.GetMeta<UnionMeta>().ResearchUnionTech(Data.ResearchID);
            if (result != ErrCodeCommon.ErrCodeSuccess) UIHelper.PopErrCodeTips(result);
        }

        private void OnBtnSuggestTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // Toggles the suggestion. If this tech is already suggested, 0 is sent to clear it;
            // otherwise this tech's ID becomes the new suggestion.
            var newRecommendID = meta.RecommendResearchID == Data.ResearchID ? 0 : Data.ResearchID;
            var result = meta.RecommendUnionTech(newRecommendID);
            if (result != ErrCodeCommon.ErrCodeSuccess) UIHelper.PopErrCodeTips(result);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// These nodes are set in OnAutoLoad. mGoRequireItem is the row template that the loop
        /// scroll clones.
        /// </summary>
        protected GameObject mGoResearchTemplate;
        protected GameObject mGoLvArrow;
        protected GameObject mGoBuffArrow;
        protected GameObject mGoResearch;
        protected GameObject mGoTxtMaxLv;
        protected GameObject mGoResearching;
        protected GameObject mGoLvMax;
        protected GameObject mGoDonate;
        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoUIBtnGoldUnlock;
        protected GameObject mGoSuggestOff;
        protected GameObject mGoSuggestOn;
        protected GameObject mGoBottom;
        protected GameObject mGoTopNormal;
        protected GameObject mGoTopFinal;
        protected GameObject mGoRequireItem;
        protected GameObject mGoBtnDiamond;
        protected GameObject mGoUIBtnSpeedup;
        protected Slider mSliderExp;
        protected GARBEZOText mTextLvAfter;
        protected GARBEZOText mTextLvBefore;
        protected GARBEZOText mTextBuffName;
        protected GARBEZOText mTextBuffBefore;
        protected GARBEZOText mTextBuffAfter;
        protected GARBEZOText mTextRecoverDesc;
        protected Slider mSliderResearch;
        protected GARBEZOText mTextTimeResearching;
        protected GARBEZOText mTextExp;
        protected GARBEZOText mTextResearchTime;
        protected GARBEZOText mTextRwdCoinNum;
        protected GARBEZOText mTextRwdExpNum;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextFinalLevel;
        protected GARBEZOText mTextFinalDesc;
        protected GARBEZOText mTextGoldDonateCount;
        protected GARBEZOImage mImageExpProgressIcon;
        protected LoopVerticalScrollRect mLoopScrollRequire;

        /// <summary>
        /// These button objects are returned by UIHelper.AddListener in OnAutoLoad.
        /// </summary>
        protected GameObject mBtnInfo;
        protected GameObject mBtnResearch;
        protected GameObject mBtnSuggest;
        protected GameObject mBtnClose;

        /// <summary>
        /// Every path is relative to the popup root. The four clickable nodes get their listeners
        /// here, once per load.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoResearchTemplate = GameObject.FindByFullPath("Root/Animation/Top/ResearchTemplate");
            mGoLvArrow = GameObject.FindByFullPath("Root/Animation/Top/Normal/Level/arrow");
            mGoBuffArrow = GameObject.FindByFullPath("Root/Animation/Top/Normal/Buff/Value/arrow");
            mGoResearch = GameObject.FindByFullPath("Root/Animation/Bottom/Research");
            mGoTxtMaxLv = GameObject.FindByFullPath("Root/Animation/LvMax/TxtMaxLv");
            mGoResearching = GameObject.FindByFullPath("Root/Animation/Researching");
            mGoLvMax = GameObject.FindByFullPath("Root/Animation/LvMax");
            mGoDonate = GameObject.FindByFullPath("Root/Animation/Bottom/Donate");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Animation/Bottom/Donate/BtnsRes/UIBtnGemUnlock");
            mGoUIBtnGoldUnlock = GameObject.FindByFullPath("Root/Animation/Bottom/Donate/BtnsRes/UIBtnGoldUnlock");
            mGoSuggestOff = GameObject.FindByFullPath("Root/Animation/Bottom/Donate/Reward/BtnSuggest/Off");
            mGoSuggestOn = GameObject.FindByFullPath("Root/Animation/Bottom/Donate/Reward/BtnSuggest/On");
            mGoBottom = GameObject.FindByFullPath("Root/Animation/Bottom");
            mGoTopNormal = GameObject.FindByFullPath("Root/Animation/Top/Normal");
            mGoTopFinal = GameObject.FindByFullPath("Root/Animation/Top/Final");
            mGoRequireItem = GameObject.FindByFullPath("Root/Animation/Bottom/Research/ScrollList/Root/Viewpoint/RequireItem");
            mGoBtnDiamond = GameObject.FindByFullPath("Root/Animation/Researching/Btn/BtnDiamond");
            mGoUIBtnSpeedup = GameObject.FindByFullPath("Root/Animation/Researching/Btn/UIBtnSpeedup");
            mSliderExp = GameObject.GetComponent<Slider>("Root/Animation/Bottom/Progress/ExpSlider");
            mTextLvAfter = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Normal/Level/ValueAfter");
            mTextLvBefore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Normal/Level/ValueBefore");
            mTextBuffName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Normal/Buff/Name");
            mTextBuffBefore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Normal/Buff/Value/ValueBefore");
            mTextBuffAfter = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Normal/Buff/Value/ValueAfter");
            mTextRecoverDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Donate/TxtRecoverDesc");
            mSliderResearch = GameObject.GetComponent<Slider>("Root/Animation/Researching/Progress/ResearchSlider");
            mTextTimeResearching = GameObject.GetComponent<GARBEZOText>("Root/Animation/Researching/Progress/ResearchSlider/Txt");
            mTextExp = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Progress/ExpSlider/Txt");
            mTextResearchTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Research/BtnResearch/TxtTime");
            mTextRwdCoinNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Donate/Reward/Contibution/TxtNum");
            mTextRwdExpNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Donate/Reward/Exp/TxtNum");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/txttitle");
            mTextFinalLevel = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Final/FinalLevel");
            mTextFinalDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Final/FinalDesc");
            mTextGoldDonateCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/Donate/BtnsRes/UIBtnGoldUnlock/time");
            mImageExpProgressIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Bottom/Progress/Img");
            mLoopScrollRequire = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Bottom/Research/ScrollList/Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Normal/BtnInfo",
                OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/Research/BtnResearch",
                OnBtnResearchTrigger, out mBtnResearch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/Donate/Reward/BtnSuggest",
                OnBtnSuggestTrigger, out mBtnSuggest);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose",
                OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
