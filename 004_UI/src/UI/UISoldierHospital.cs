/*
 * Runs the hospital window, where the player picks how many injured soldiers of each kind to cure,
 * starts the cure with resources or gems, and follows its progress. OnLoad binds the prefab nodes
 * and makes a recycling list whose rows are SolderItem widgets. RefreshUI rebuilds
 * mSoldierDataList from SoldierMeta and shows one of three layouts: cost (nothing curing),
 * progress (a cure running), or empty. A row edit calls back to set mSelectedCountDirty, and
 * Update then recomputes the costs at most once per frame. Meta and storage events trigger further
 * rebuilds, and mSpeedUpItemTotalTime caches the speed-up item time until it is cleared.
 */
using alteria;
using DataModel;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Const = GameCommon.Const;

namespace UI
{
    [Identifier(1807203643)]
    [UIDescribe("Assets/Res/UI/Prefab/Soldier/UISoldierHospital.prefab", "Window", UILabel.EXITBTN)]
    public class UISoldierHospital : UIBase, IUpdate
    {
        protected GameObject mGoSolderItemTemplate;
        protected GameObject mGoCureCost;
        protected GameObject mGoNoSolderTips;
        protected GameObject mGoCureProgress;
        protected GameObject mGoResCostRoot;
        protected GameObject mGoCureEffect;
        protected GameObject mGoBtnDiamond;
        protected GameObject mGoBtnCure;
        protected GameObject mGoBtnHelp;
        protected GameObject mGoBtnSpeedup;
        protected GameObject mGoHeroPortraitRoot;
        protected GameObject mGoPack;
        protected GameObject mGoHero;
        protected GameObject mGoDialogue;
        protected GARBEZOText mTextNumCap;
        protected LoopVerticalScrollRect mLoopScrollSoldier;
        protected Slider mSliderProgress;
        protected GARBEZOText mTextTimeLeft;
        protected GARBEZOText mTextCureTimeCost;
        protected GARBEZOText mTextTimeCap;
        protected GARBEZOText mTextTimeRemaining;
        protected GARBEZOText mTextCuringTips;
        protected ExtensionsToggle mToggleUseItem;
        protected GameObject mBtnClose;
        protected GameObject mBtnCure;
        protected GameObject mBtnRuleDesc;
        protected GameObject mBtnHelp;
        protected GameObject mBtnSpeedup;
        protected GameObject mBtnPack;
        protected GameObject mBtnFinishAll;
        /// <summary>
        /// Row models sorted by soldier ID; RefreshUI rebuilds it, and it is the source for the
        /// cost totals, the quota checks and the cure request.
        /// </summary>
        private List<SoldierItemData> mSoldierDataList = new();
        /// <summary>
        /// Set by row edits and cleared in Update, so several edits in one frame cause a single
        /// RefreshCostInfo.
        /// </summary>
        private bool mSelectedCountDirty;
        private UIBtnGemUnlock mBtnDiamond;
        /// <summary>
        /// Lazily filled cache of the player's total speed-up item time; null means it must be read
        /// again from SoldierMeta.
        /// </summary>
        private long? mSpeedUpItemTotalTime;
        /// <summary>
        /// Slider tween used in curing mode; ReleaseTween kills it before a new one starts so two
        /// tweens never drive the slider at once.
        /// </summary>
        private Tweener mSliderProgressTween;
        private const int RULE_ID = 2001;

        /// <summary>
        /// Binds every node by its path under the prefab root and hooks the click handlers; it must
        /// run before InitAfterLoad, which uses the scroll list, the row template and the gem
        /// button found here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSolderItemTemplate = GameObject.FindByFullPath("Root/Animation/SoldierGroup/SoldierList/ViewPort/SolderItemTemplate");
            mGoCureCost = GameObject.FindByFullPath("Root/Animation/CureCost");
            mGoNoSolderTips = GameObject.FindByFullPath("Root/Animation/HeroPortraitRoot/Bubble/NoSolderTips");
            mGoCureProgress = GameObject.FindByFullPath("Root/Animation/CureProgress");
            mGoResCostRoot = GameObject.FindByFullPath("Root/Animation/CureCost/ResCostRoot");
            mGoCureEffect = GameObject.FindByFullPath("Root/Animation/CureProgress/CureEffect");
            mGoBtnDiamond = GameObject.FindByFullPath("Root/Animation/Btns/BtnDiamond");
            mGoBtnCure = GameObject.FindByFullPath("Root/Animation/Btns/BtnCure");
            mGoBtnHelp = GameObject.FindByFullPath("Root/Animation/Btns/BtnHelp");
            mGoBtnSpeedup = GameObject.FindByFullPath("Root/Animation/Btns/BtnSpeedup");
            mGoHeroPortraitRoot = GameObject.FindByFullPath("Root/Animation/HeroPortraitRoot");
            mGoPack = GameObject.FindByFullPath("Root/Animation/Top/Pack");
            mGoHero = GameObject.FindByFullPath("Root/Animation/Top/Hero");
            mGoDialogue = GameObject.FindByFullPath("Root/Animation/Top/Hero/Dialogue");
            mTextNumCap = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/TextNumCap");
            mLoopScrollSoldier = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/SoldierGroup/SoldierList");
            mSliderProgress = GameObject.GetComponent<Slider>("Root/Animation/CureProgress/Slider");
            mTextTimeLeft = GameObject.GetComponent<GARBEZOText>("Root/Animation/CureProgress/time/TimeLeft");
            mTextCureTimeCost = GameObject.GetComponent<GARBEZOText>("Root/Animation/Btns/BtnCure/CureTimeCost");
            mTextTimeCap = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/TextTimeCap");
            mTextTimeRemaining = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/TextTimeRemaining");
            mTextCuringTips = GameObject.GetComponent<GARBEZOText>("Root/Animation/CureProgress/time/CuringTips");
            mToggleUseItem = GameObject.GetComponent<ExtensionsToggle>("Root/Animation/Btns/BtnDiamond/ToggleUseItem");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnCure", OnBtnCureTrigger, out mBtnCure);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnRuleDesc", OnBtnRuleDescTrigger, out mBtnRuleDesc);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnHelp", OnBtnHelpTrigger, out mBtnHelp);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnSpeedup", OnBtnSpeedupTrigger, out mBtnSpeedup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Pack", OnBtnPackTrigger, out mBtnPack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnFinishAll", OnBtnFinishAllTrigger, out mBtnFinishAll);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            InitAfterLoad();
        }

        private void InitAfterLoad()
        {
            // Each visible row is bound through RefreshSoldierItem, which uses the row index to
            // read mSoldierDataList.
            LoopScrollFactory.Create<SolderItem>(mLoopScrollSoldier, mGoSolderItemTemplate, RefreshSoldierItem);
            mBtnDiamond = new UIBtnGemUnlock(mGoBtnDiamond);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // true makes RefreshUI pick starting counts with AutoSelect instead of reusing the
            // previous selection.
            RefreshUI(true);
        }

        protected override void OnHidden()
        {
            // Stops the countdown, hides the gem button and clears the speed-up cache and tween,
            // so the next show starts from fresh data.
            mTextTimeLeft.StopTiming();
            mBtnDiamond.Hide();
            mSpeedUpItemTotalTime = null;
            ReleaseTween();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            mToggleUseItem.onToggleChanged.AddListener(OnToggleUseItemChanged);
            // All meta registrations use this window as owner, so the single UnregisterEvent(this)
            // call removes them together.
            EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.HospitalSoldierCountChanged, OnHospitalSoldierCountChanged, this);
            EventMgr.I.RegisterEvent(TEventType.SoldierCureInfoChanged, OnSoldierCureInfoChanged, this);
            EventMgr.I.RegisterEvent<Dictionary<int, int>>(TEventType.SoldierCureFinished, OnSoldierCureFinished, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            mToggleUseItem.onToggleChanged.RemoveListener(OnToggleUseItemChanged);
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Consumes the dirty flag from row edits; costs are recomputed only in cost mode, meaning
        /// nothing is curing and the hospital holds soldiers, but the flag is always cleared.
        /// </summary>
        void IUpdate.Update(float deltaTime)
        {
            if (mSelectedCountDirty)
            {
                var meta = G.Player.GetMeta<SoldierMeta>();
                var curingInfo = meta.GetHospitalCuringSoldierInfo();
                var hospitalInfo = meta.GetHospitalSoldierInfo();
                if (curingInfo.Count <= 0 && hospitalInfo.Count > 0)
                {
                    RefreshCostInfo();
                }
                mSelectedCountDirty = false;
            }
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        /// <summary>
        /// Gives the row its model plus two callbacks: one to report a changed count, and one to
        /// ask how many of a soldier type still fit under the cure-time cap.
        /// </summary>
        private void RefreshSoldierItem(SolderItem item, int index)
        {
            item.SetData(
                mSoldierDataList[index],
                OnSelectedSoldierCountChanged,
                GetQuota);
        }

        /// <summary>
        /// Reads the total from SoldierMeta only when the cache is empty; OnHidden and
        /// OnStorageChanged clear it so a new value is read on next use.
        /// </summary>
        private long GetSpeedUpItemTotalTime()
        {
            if (!mSpeedUpItemTotalTime.HasValue)
            {
                mSpeedUpItemTotalTime = G.Player.GetMeta<SoldierMeta>().GetSpeedUpItemTotalTime();
            }
            return mSpeedUpItemTotalTime.Value;
        }

        /// <summary>
        /// Rebuilds the whole window. With autoSelect the counts come from AutoSelect; otherwise
        /// the current selections are kept by soldier ID and capped at the new injured count, so a
        /// refresh never selects more soldiers than the hospital holds.
        /// </summary>
        private void RefreshUI(bool autoSelect = false)
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var count = soldierMeta.GetHospitalSoldierTotalCount();
            var capacity = soldierMeta.GetHospitalCapacity();
            mTextNumCap.text = LocalizationMgr.Format("Text_hospital_injured_count", UIHelper.ThreeDigitsCommaSeparated(count) + "/" + UIHelper.ThreeDigitsCommaSeparated(capacity));
            mTextTimeCap.text = LocalizationMgr.Format("Text_Hospital_Attribute_1", UIHelper.FormatTimeStr(soldierMeta.GetCureTimeCap()));
            mTextTimeRemaining.text = LocalizationMgr.Format("Text_Hospital_Attribute_2", UIHelper.FormatTimeStr(GetSpeedUpItemTotalTime()));
            // The pack entry shows only when the SoldierPack feature is unlocked; the hint bubble
            // and the pack animation also need that.
            var isPackUnlocked = UIHelper.IsUnlock(Const.FunctionType.SoldierPack, false);
            mGoPack.SetActive(isPackUnlocked);
            // Fill ratio in basis points: 800 injured out of 1000 capacity gives 10000*800/1000 =
            // 8000, and the hint shows when that reaches CConstCfg.TreatPackHintPer.
            var needHintPack = (10000 * count) / capacity >= CConstCfg.Instance.TreatPackHintPer && isPackUnlocked;
            mGoDialogue.SetActive(needHintPack);
            if (needHintPack)
            {
                mGoPack.RestartAllTweenAnims(true);
            }
            else
            {
                mGoPack.RewindAllTweenAnims();
            }
            // The hero portrait is shown only when the hospital is empty.
            mGoHeroPortraitRoot.SetActive(count == 0);
            var hospitalSoldierInfo = soldierMeta.GetHospitalSoldierInfo();
            var curingSoldierInfo = soldierMeta.GetHospitalCuringSoldierInfo();
            var counts = new Dictionary<int, int>();
            // While a cure is running, counts stays empty because the selections come from the
            // curing info below.
            if (curingSoldierInfo.Count <= 0)
            {
                if (autoSelect)
                {
                    AutoSelect(hospitalSoldierInfo, counts);
                }
                else
                {
                    foreach (var data in mSoldierDataList)
                    {
                        counts[data.soldierID] = data.selectedCount;
                    }
                }
            }
            mSoldierDataList.Clear();
            foreach (var (id, c) in hospitalSoldierInfo)
            {
                // curingCount is -1 when nothing is curing; a value of 0 or more makes the row
                // locked and read-only. In curing mode selectedCount mirrors the curing count so
                // the rows show what is being cured.
                var data = new SoldierItemData
                {
                    soldierID = id,
                    count = c,
                    curingCount = curingSoldierInfo.Count > 0 ? curingSoldierInfo.GetValueOrDefault(id) : -1,
                    selectedCount = curingSoldierInfo.Count > 0 ? curingSoldierInfo.GetValueOrDefault(id) : Math.Min(c, counts.GetValueOrDefault(id)),
                };
                mSoldierDataList.Add(data);
            }
            // Sorted with the same comparer AutoSelect uses, so auto-selection fills types in the
            // order the list shows them.
            mSoldierDataList.Sort((a, b) => Const.SoldierConst.SoldierIDComparer(a.soldierID, b.soldierID));
            mLoopScrollSoldier.totalCount = mSoldierDataList.Count;
            mLoopScrollSoldier.RefreshCells(true);
            mGoNoSolderTips.SetActive(mSoldierDataList.Count == 0);
            // Hidden by default; only the cost branch below can show it, and only when curing
            // every injured soldier would take longer than the cure-time cap.
            mBtnFinishAll.SetActive(false);
            if (curingSoldierInfo.Count > 0)
            {
                RefreshCuringInfo();
            }
            else if (hospitalSoldierInfo.Count > 0)
            {
                RefreshCostInfo();
                mBtnFinishAll.SetActive(soldierMeta.GetCureTimeCost(hospitalSoldierInfo) > soldierMeta.GetCureTimeCap());
            }
            else
            {
                mGoCureCost.SetActive(false);
                mGoBtnCure.SetActive(false);
                mGoCureProgress.SetActive(false);
                mGoBtnDiamond.SetActive(false);
                mGoBtnSpeedup.SetActive(false);
                mGoBtnHelp.SetActive(false);
                mGoCureProgress.SetActive(false);
                mGoCureCost.SetActive(false);
            }
        }

        /// <summary>
        /// Fills counts by walking soldier types in sorted order and giving each as many soldiers
        /// as the remaining resources and remaining cure-time cap allow. It stops at the first type
        /// that gets zero, so later types get nothing even if they would fit.
        /// </summary>
        private void AutoSelect(IReadOnlyDictionary<int, int> hospitalSoldierInfo, in Dictionary<int, int> counts)
        {
            // 按照兵种ID排序之后的兵种和数量，数量为初始值
            var soldiers = new List<(int, int)>();
            hospitalSoldierInfo.ForEach(kv => soldiers.Add((kv.Key, kv.Value)));
            soldiers.Sort((a, b) => Const.SoldierConst.SoldierIDComparer(a.Item1, b.Item1));
            counts.Clear();
            var resCosts = new Dictionary<int, long>();
            long totalCureTime = 0;
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var cureTimeCap = soldierMeta.GetCureTimeCap();
            var resMeta = G.Player.GetMeta<ResMeta>();
            // resCosts and totalCureTime collect what earlier types have used, so each later type
            // is limited by what is left.
            foreach (var (soldierID, c) in soldiers)
            {
                var cfg = CSoldier.I(soldierID);
                var count = (long)c;
                for (var i = 0; i < cfg.CureItem.Count; i++)
                {
                    var resID = cfg.CureItem[i];
                    var resCost = i < cfg.CureItemCount.Count ? cfg.CureItemCount[i] : 0;
                    if (resCost > 0)
                    {
                        // Affordable count for this resource after earlier allocations: with 1000
                        // owned, 200 already used and a cost of 10 each, (1000-200)/10 = 80. The
                        // division is integer, so fractions drop.
                        var max = (resMeta.GetRes(resID) - resCosts.GetValueOrDefault(resID)) / resCost;
                        count = Math.Min(count, max);
                    }
                }
                // Time limit, for example a cap of 3600000 with 3000000 already used and a cure
                // time of 60000 each allows (3600000-3000000)/60000 = 10 more.
                if (count > 0)
                {
                    count = Math.Min(count, (cureTimeCap - totalCureTime) / soldierMeta.GetCureTime(cfg));
                }
                // Returning here leaves counts with only the types allocated so far.
                if (count <= 0)
                {
                    return;
                }
                counts[soldierID] = (int)count;
                // The same resource walk as above, now adding this type's real use so the next
                // type sees less left.
                for (var i = 0; i < cfg.CureItem.Count; i++)
                {
                    var resID = cfg.CureItem[i];
                    var resCost = i < cfg.CureItemCount.Count ? cfg.CureItemCount[i] : 0;
                    if (resCost > 0)
                    {
                        resCosts[resID] = resCosts.GetValueOrDefault(resID) + (resCost * count);
                    }
                }
                totalCureTime += soldierMeta.GetCureTime(cfg) * count;
            }
        }

        /// <summary>
        /// Switches to progress mode. It shows the slider, the gem-finish button, and either the
        /// union-help or the speed-up button, then starts a countdown that keeps the gem price
        /// current.
        /// </summary>
        private void RefreshCuringInfo()
        {
            ReleaseTween();
            mGoCureCost.SetActive(false);
            mGoBtnCure.SetActive(false);
            mGoBtnDiamond.SetActive(true);
            mGoCureProgress.SetActive(true);
            mGoCureCost.SetActive(false);
            mGoCureEffect.SetActive(true);
            var ec = G.Player.GetMeta<UnionMeta>().CheckCanSeekUnionHelp(UnionHelpType.SoldierCure, 0, 0, 0L);
            // Help is shown when union help can be sought now, or when the player has no union and
            // has never pressed the help button; OnBtnHelpTrigger sets that login flag.
            var showHelpBtn = ec == ErrCodeCommon.ErrCodeSuccess || (ec == ErrCode.ErrCodePlayerHasNotJoinedUnion && !FlagUtils.HasLoginFlag("BTN_UNION_HELP_CURE_SOLDIER"));
            mGoBtnHelp.SetActive(showHelpBtn);
            mGoBtnSpeedup.SetActive(!showHelpBtn);
            var hospitalInfo = G.Player.GetMeta<SoldierMeta>().GetHospitalInfo();
            mTextCuringTips.text = LocalizationMgr.Format("Text_Hospital_Recure_tips", hospitalInfo.GetTotalCuringSoldierCount());
            var percent = hospitalInfo.GetPercent();
            var leftTime = hospitalInfo.GetLeftTime();
            // If the cure has already reached full progress, jump to the finished state and start
            // no tween or timer.
            if (percent >= 1)
            {
                OnTimeEnd();
                return;
            }
            mSliderProgress.value = percent;
            // leftTime is in milliseconds, so 45000 gives a 45-second linear tween from the
            // current fill up to 1.
            var time = leftTime / 1000f;
            mSliderProgressTween = mSliderProgress.DOValue(1, time).SetEase(Ease.Linear);
            mTextTimeLeft.text = UIHelper.GetFormatTime(leftTime, true, true);
            // With the item toggle on, the speed-up item time is subtracted first and the result
            // is floored at 0, so the gems pay only for what the items can't cover.
            if (mToggleUseItem.IsOn)
            {
                leftTime = Math.Max(0, leftTime - GetSpeedUpItemTotalTime());
            }
            // Gem price: milliseconds to minutes, times the per-minute rate, rounded up. For 90000
            // ms at 2 per minute that is 1.5 * 2 = 3 gems, and 100000 ms gives ceil(3.33) = 4.
            var gemNeed = (long)Math.Ceiling(leftTime / 1000f / 60 * CConstCfg.Instance.RecoveryDiamondPerMinute);
            mBtnDiamond.ShowGem(gemNeed, OnGemSpeedupCure);
            // The countdown targets the end time after speed-up; OnTimeEnd runs when it ends, and
            // OnUpdateFormat builds the displayed text.
            UIHelper.StartTiming(mTextTimeLeft, hospitalInfo.GetEndTimeAfterSpeedUp(), null, "Text_CountDown_Finish", true, OnTimeEnd, OnUpdateFormat);
        }

        /// <summary>
        /// Puts the display into the finished state: the tween and timer stop, the slider is full
        /// and the finish text is shown.
        /// </summary>
        private void OnTimeEnd()
        {
            ReleaseTween();
            mTextTimeLeft.StopTiming();
            mTextTimeLeft.text = "Text_CountDown_Finish";
            mSliderProgress.value = 1;
        }

        /// <summary>
        /// Format callback for the countdown. It ignores its argument and reads the left time from
        /// the hospital info again, recomputing the gem price with the same toggle and rounding
        /// rule as RefreshCuringInfo.
        /// </summary>
        private string OnUpdateFormat(long a)
        {
            var leftTime = G.Player.GetMeta<SoldierMeta>().GetHospitalInfo().GetLeftTime();
            var speedUpLeftTime = leftTime;
            if (mToggleUseItem.IsOn)
            {
                speedUpLeftTime = Math.Max(0, speedUpLeftTime - GetSpeedUpItemTotalTime());
            }
            var gemNeed = (long)Math.Ceiling(speedUpLeftTime / 1000f / 60 * CConstCfg.Instance.RecoveryDiamondPerMinute);
            mBtnDiamond.ShowGem(gemNeed, OnGemSpeedupCure, null, false, null, 0, false, false, false);
            return UIHelper.GetFormatTime(leftTime, true, true);
        }
        private void ReleaseTween()
        {
            if (mSliderProgressTween != null)
            {
                mSliderProgressTween.Kill();
                mSliderProgressTween = null;
            }
        }

        /// <summary>
        /// Shows cost mode for the current selections: it adds the resource totals and cure time
        /// over all selected counts, fills the resource slots, prices the gem option and greys both
        /// buttons when nothing is selected.
        /// </summary>
        private void RefreshCostInfo()
        {
            mGoCureCost.SetActive(true);
            mGoBtnCure.SetActive(true);
            mGoBtnDiamond.SetActive(true);
            mGoBtnSpeedup.SetActive(false);
            mGoBtnHelp.SetActive(false);
            mGoCureProgress.SetActive(false);
            mGoCureCost.SetActive(true);
            var resCost = new Dictionary<int, int>();
            long totalTime = 0;
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            foreach (var data in mSoldierDataList)
            {
                var cfg = CSoldier.I(data.soldierID);
                for (var i = 0; i < cfg.CureItem.Count; i++)
                {
                    var resID = cfg.CureItem[i];
                    var rs = i < cfg.CureItemCount.Count ? cfg.CureItemCount[i] : 0;
                    // Every cure item gets a total even at a cost of 0, so such resources still
                    // take a slot showing 0 needed.
                    resCost[resID] = resCost.GetValueOrDefault(resID) + (rs * data.selectedCount);
                }
                totalTime += soldierMeta.GetCureTime(cfg) * data.selectedCount;
            }
            // Sorted by resource ID so each resource keeps the same slot from one refresh to the
            // next.
            var resList = resCost.Select(kv => new { resId = kv.Key, resCount = kv.Value }).ToList();
            resList.Sort((a, b) => a.resId.CompareTo(b.resId));
            var resMeta = G.Player.GetMeta<ResMeta>();
            // Slots are the existing children of the resource root; extra children are hidden, and
            // resources beyond the child count get no slot.
            var childCount = mGoResCostRoot.transform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                var child = mGoResCostRoot.transform.GetChild(i);
                if (i >= resList.Count)
                {
                    child.gameObject.SetActive(false);
                    continue;
                }
                child.gameObject.SetActive(true);
                var needResID = resList[i].resId;
                var needResNum = resList[i].resCount;
                var ic = child.Find("Icon").GetComponent<GARBEZOImage>();
                var itemCfg = CItem.I(needResID);
                UIHelper.SetImageWithDisplayKey(ic, itemCfg.DKIcon);
                var ownRes = resMeta.GetRes(needResID);
                // Shows owned/needed plainly when affordable; otherwise both numbers go through
                // the red-text localization format.
                var resStr = ownRes >= needResNum ? $"{UIHelper.ExchangeValue(ownRes, 1)}/{UIHelper.ExchangeValue(needResNum, 1)}" : LocalizationMgr.Format("Text_Actv_Wonder_Task_Red", UIHelper.ExchangeValue(ownRes, 1), UIHelper.ExchangeValue(needResNum, 1));
                child.Find("Value").GetComponent<GARBEZOText>().text = resStr;
            }
            // The button shows the full cure time, before any item deduction.
            mTextCureTimeCost.text = UIHelper.GetFormatTime(totalTime, true, true);
            if (mToggleUseItem.IsOn)
            {
                totalTime = Math.Max(0, totalTime - GetSpeedUpItemTotalTime());
            }
            // Same rounding as the curing gem price, except clicking pays for a new cure through
            // OnGemCureTrigger.
            var gemNeed = (long)Math.Ceiling(totalTime / 1000f / 60 * CConstCfg.Instance.RecoveryDiamondPerMinute);
            mBtnDiamond.ShowGem(gemNeed, OnGemCureTrigger);
            var selectedCount = mSoldierDataList.Sum(data => data.selectedCount);
            // With zero selected, the cure button is greyed and its ButtonScale disabled, and the
            // gem button is greyed too.
            mBtnCure.GetComponent<ButtonScale>().SetGrey(selectedCount <= 0);
            mBtnCure.GetComponent<ButtonScale>().enabled = selectedCount > 0;
            mBtnDiamond.SetGrey(selectedCount <= 0, selectedCount <= 0);
        }

        private void OnSelectedSoldierCountChanged()
        {
            mSelectedCountDirty = true;
        }

        /// <summary>
        /// Largest count of this soldier type that still fits the cure-time cap once other types'
        /// selections are counted; the type's own current selection is left out so it can be
        /// re-chosen freely. Example: cap 3600000, others use 3000000, cure time 60000 each gives
        /// 10. A full or overfull cap returns 0.
        /// </summary>
        private long GetQuota(int soldierID)
        {
            var cap = G.Player.GetMeta<SoldierMeta>().GetCureTimeCap();
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            foreach (var data in mSoldierDataList)
            {
                if (data.soldierID == soldierID)
                {
                    continue;
                }
                if (data.selectedCount > 0)
                {
                    var cfg = CSoldier.I(data.soldierID);
                    cap -= soldierMeta.GetCureTime(cfg) * data.selectedCount;
                }
            }

            if (cap <= 0)
            {
                return 0;
            }

            var soldierCfg = CSoldier.I(soldierID);
            return cap / soldierMeta.GetCureTime(soldierCfg);
        }

        private void OnSoldierCureInfoChanged()
        {
            RefreshUI();
        }

        /// <summary>
        /// A finished cure rebuilds with auto-selection, then stops the old countdown.
        /// </summary>
        private void OnSoldierCureFinished(Dictionary<int, int> obj)
        {
            RefreshUI(true);
            mTextTimeLeft.StopTiming();
        }

        private void OnRefreshUnionHelpList()
        {
            RefreshUI();
        }

        /// <summary>
        /// Reacts only to speed-up items. The cache is cleared only for subtypes that add time, and
        /// the window refreshes once for the first speed-up item found, however many changed.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            foreach (var cfgID in updateItemCfgIDs)
            {
                var cfg = CItem.I(cfgID);
                if (cfg.Type != (int)ItemType.SpeedUpItem)
                {
                    continue;
                }
                if (cfg.SubType == (int)ItemSpeedUpTypeEnum.SpeedUpTime || cfg.SubType == (int)ItemSpeedUpTypeEnum.Both)
                {
                    mSpeedUpItemTotalTime = null;
                }
                RefreshUI();
                break;
            }
        }

        /// <summary>
        /// The toggle changes the gem prices, so the whole window is rebuilt.
        /// </summary>
        private void OnToggleUseItemChanged(ExtensionsToggle arg0)
        {
            RefreshUI();
        }

        #region Event

        private void OnHospitalSoldierCountChanged(IDictionary<int, int> changed)
        {
            RefreshUI(true);
        }
        /// <summary>
        /// Gem-paid cure of the current selection; items are used only if the toggle is on.
        /// </summary>
        private void OnGemCureTrigger()
        {
            RequestStartCureSoldier(true, mToggleUseItem.IsOn);
        }

        /// <summary>
        /// Plain cure uses neither gems nor items; resources and time are checked by SoldierMeta,
        /// whose error code is shown if it fails.
        /// </summary>
        private void OnBtnCureTrigger(GameObject go, PointerEventData data)
        {
            RequestStartCureSoldier(false, false);
        }

        /// <summary>
        /// Asks the union for help toward the end time after speed-up. The flag is set whatever the
        /// result, so once a player without a union has clicked, RefreshCuringInfo shows the
        /// speed-up button instead.
        /// </summary>
        private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            var curingInfo = G.Player.GetMeta<SoldierMeta>().GetHospitalInfo();
            var ec = G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(UnionHelpType.SoldierCure, 0, 0, curingInfo.GetEndTimeAfterSpeedUp());
            FlagUtils.SetFlag("BTN_UNION_HELP_CURE_SOLDIER");
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                if (ec == ErrCode.ErrCodePlayerHasNotJoinedUnion)
                {
                    RefreshCuringInfo();
                }
            }
        }

        /// <summary>
        /// Opens the generic speed-up popup with the total cure time and the per-minute gem rate.
        /// </summary>
        private void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            WndMgr.Show<UISpeedupPopup>(new UISpeedupData
            {
                SpeedUpType = (int)ItemSpeedUpTypeEnum.SpeedUp,
                TotalTime = soldierMeta.GetHospitalInfo().GetTotalTime(),
                GemCostPerMinute = CConstCfg.Instance.RecoveryDiamondPerMinute,
            });
        }

        /// <summary>
        /// Sends only types with a positive selection; SoldierMeta.TryStartCureSoldier validates
        /// the request, and a failing error code is shown as tips.
        /// </summary>
        private void RequestStartCureSoldier(bool useGem, bool useSpeedUpItem)
        {
            var curInfo = new Dictionary<int, int>();
            foreach (var sd in mSoldierDataList)
            {
                if (sd.selectedCount > 0)
                {
                    curInfo[sd.soldierID] = sd.selectedCount;
                }
            }
            var ec = G.Player.GetMeta<SoldierMeta>().TryStartCureSoldier(curInfo, useGem, useSpeedUpItem);
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
            }
        }

        /// <summary>
        /// The countdown is stopped before asking to finish with gems, so it can't call OnTimeEnd
        /// while that request runs.
        /// </summary>
        private void OnGemSpeedupCure()
        {
            mTextTimeLeft.StopTiming();
            RequestSpeedUpCureSoldier();
        }

        private void RequestSpeedUpCureSoldier()
        {
            var ec = G.Player.GetMeta<SoldierMeta>().TryFinishCureSoldierByGem(mToggleUseItem.IsOn);
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
            }
        }

        private void OnBtnRuleDescTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(RULE_ID);
        }

        private void OnBtnPackTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIRecharge>(new UIRechargeData
            { mallType = Const.MallType.Treat });
        }

        /// <summary>
        /// Cures every injured soldier at once after a confirmation box listing the resources, gem
        /// price and item minutes. On confirm it always uses both gems and items, whatever the
        /// toggle is set to.
        /// </summary>
        private void OnBtnFinishAllTrigger(GameObject go, PointerEventData data)
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var soldierInfo = soldierMeta.GetHospitalSoldierInfo();
            var cureCost = soldierMeta.GetCureTimeCost(soldierInfo);
            var resCost = soldierMeta.GetCureResCost(soldierInfo);
            var resList = resCost.Select(kv => new { resId = kv.Key, resCount = kv.Value }).ToList();
            resList.Sort((a, b) => a.resId.CompareTo(b.resId));

            var sb = new StringBuilder();
            for (var i = 0; i < resList.Count; i++)
            {
                var resId = resList[i].resId;
                var resNum = resList[i].resCount;
                var itemCfg = CItem.I(resId);
                sb.Append($"{LocalizationMgr.Get(itemCfg.Name)} x{resNum}");
                if (i < resList.Count - 1)
                {
                    // Items in the list are joined with the ideographic comma.
                    sb.Append("、");
                }
            }
            var speedUpTime = GetSpeedUpItemTotalTime();
            // Gems cover only the time the items don't: 600000 ms of cure with 240000 ms of items
            // leaves 6 minutes times the rate, and the result is floored at 0.
            var gemCost = (long)Math.Ceiling((cureCost - speedUpTime) / 1000f / 60 * CConstCfg.Instance.RecoveryDiamondPerMinute);
            gemCost = Math.Max(0, gemCost);
            // Minutes of items actually used, capped at the cure time and rounded up: 240000 ms
            // gives 4.
            var speedUpTimeMinute = (long)Math.Ceiling(Math.Min(speedUpTime, cureCost) / 1000f / 60);
            var tips = LocalizationMgr.Format("Text_Hospital_Btn_Recure_All_tips", sb.ToString(), UIHelper.ThreeDigitsCommaSeparated(gemCost), UIHelper.ThreeDigitsCommaSeparated(speedUpTimeMinute));
            UIHelper.ShowMsgBoxOptions(null, tips, () =>
            {
                var ec = soldierMeta.TryStartCureSoldier(soldierInfo, true, true);
                if (!ec)
                {
                    UIHelper.PopErrCodeTips(ec);
                }
            });
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        /// <summary>
        /// Row widget for one soldier type, with a head, a type icon, a name-and-count label and a
        /// counter for how many to cure. While nothing is curing, counter edits are clamped to the
        /// window's quota and written to the row's selectedCount, then reported back; while curing,
        /// the counter shows the curing count and the row is locked. The window passes callbacks
        /// through SetData, and OnHide clears them.
        /// </summary>
        [UINodeDescribe(typeof(UISoldierHospital), "Root/Animation/SoldierGroup/SoldierList/ViewPort/SolderItemTemplate")]
        private class SolderItem : UIWidget
        {
            private GameObject mGoUseCount;
            private GameObject mGoSoldierHead;
            private GameObject mGoLock;
            private GARBEZOText mTextCount;
            private GARBEZOImage mImageTypeIcon;
            public GameObject GoUseCount => mGoUseCount;
            public GameObject GoSoldierHead => mGoSoldierHead;
            public GameObject GoLock => mGoLock;
            public GARBEZOText TextCount => mTextCount;
            public GARBEZOImage ImageTypeIcon => mImageTypeIcon;
            private SoldierItemData mSoldierData;
            private SoldierHeadTemplate mSoldierHead;
            private UICommonUseCount mUseCount;
            private bool mUseCountInitializing;
            private long mLastQuotaTipsTime;

            public SolderItem() { }

            public SolderItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGoUseCount = mGo.FindByFullPath("UseCount");
                mGoSoldierHead = mGo.FindByFullPath("SoldierHeadTemplate");
                mGoLock = mGo.FindByFullPath("Lock");
                mTextCount = mGo.GetComponent<GARBEZOText>("TextCount");
                mImageTypeIcon = mGo.GetComponent<GARBEZOImage>("TypeIcon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                InitAfterLoad();
            }

            private void InitAfterLoad()
            {
                mSoldierHead = new SoldierHeadTemplate(mGoSoldierHead);
                mUseCount = new UICommonUseCount(mGoUseCount)
                {
                    OnValueCheck = OnCheckUseCount,
                    OnValueChange = OnUseCountValueChanged,
                };
            }

            /// <summary>
            /// Counter validation hook. Curing rows accept any value, and other rows clamp the
            /// value to the quota. The limit tip is shown only when the last tip is more than 1000
            /// GameTime.Time units old, so dragging the counter doesn't flood the screen with tips.
            /// </summary>
            private int OnCheckUseCount(int newValue)
            {
                if (mSoldierData.curingCount >= 0)
                {
                    return newValue;
                }
                // With no quota callback set, the quota is 0, so nothing can be selected.
                var quota = GetQuota?.Invoke(mSoldierData.soldierID) ?? 0;
                if (newValue > quota)
                {
                    var cur = GameTime.Time;
                    if (cur - mLastQuotaTipsTime > 1000)
                    {
                        mLastQuotaTipsTime = cur;
                        UIHelper.PopTips("Text_Hospital_MaxLimit_tips");
                    }
                    return (int)quota;
                }
                return newValue;
            }

            /// <summary>
            /// A destroyed row has its counter reset to zero. Every hidden row drops the callbacks,
            /// so a recycled or hidden row can't reach the window until SetData binds it again.
            /// </summary>
            protected override void OnHide()
            {
                if (base.GetState() == State.Destroyed)
                {
                    mUseCount.SetMinMaxWithCur(0, mSoldierData.count, 0, 1, false);
                }
                OnSelectedCountChanged = null;
                GetQuota = null;
            }

            /// <summary>
            /// Ignores changes made while SetData fills the counter, and changes on curing rows, so
            /// only real user edits change selectedCount and mark the window dirty.
            /// </summary>
            private void OnUseCountValueChanged(int last, int cur)
            {
                if (mUseCountInitializing || mSoldierData.curingCount >= 0)
                {
                    return;
                }
                mSoldierData.selectedCount = cur;
                OnSelectedCountChanged?.Invoke();
            }

            /// <summary>
            /// Binds the row to a model. The counter range is 0 to the injured count, and
            /// mUseCountInitializing stays set while Cur is assigned, so that assignment is not
            /// reported as a user edit.
            /// </summary>
            public void SetData(SoldierItemData soldierData, Action selectedCountChangedCallback, Func<int, long> getQuota)
            {
                OnSelectedCountChanged = selectedCountChangedCallback;
                GetQuota = getQuota;
                mSoldierData = soldierData;
                mUseCountInitializing = true;
                mSoldierHead.Refresh(mSoldierData.soldierID);
                // The first part of the parsed soldier ID picks the type icon.
                var type = Const.SoldierConst.ParseSoldierID(mSoldierData.soldierID).Item1;
                UIHelper.SetImageWithDisplayKey(mImageTypeIcon, Const.SoldierConst.GetSoldierTypeIconDk(type));
                var cfg = CSoldier.I(mSoldierData.soldierID);
                mTextCount.text = LocalizationMgr.Format("Text_Recovery_Soldier_Name", LocalizationMgr.Get(cfg.Name), mSoldierData.count);
                mUseCount.SetMinMaxWithCur(0, mSoldierData.count, 0, 1, false);
                // A curingCount of 0 or more means a cure is running, so the counter shows that
                // amount and the lock overlay blocks edits.
                if (mSoldierData.curingCount >= 0)
                {
                    mUseCount.Cur = mSoldierData.curingCount;
                    mGoLock.SetActive(true);
                }
                else
                {
                    mUseCount.Cur = mSoldierData.selectedCount;
                    mGoLock.SetActive(false);
                }
                mUseCountInitializing = false;
            }

            /// <summary>
            /// Set by SetData and cleared in OnHide; it is raised only for user edits on rows that
            /// are not curing.
            /// </summary>
            private event Action OnSelectedCountChanged;

            /// <summary>
            /// Quota callback from the window, used by OnCheckUseCount to clamp new values.
            /// </summary>
            private event Func<int, long> GetQuota;
        }
    }
}
