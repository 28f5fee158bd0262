/*
 * Runs a window that lists the gift items a hero can receive and shows the hero's favor level and
 * progress toward the next level. Items are bound to a loop scroll through ProvideItemData, which
 * also records each bound cell's instance ID so that clicks inside a cell are not treated as
 * deselection. Selecting a gift through the HeroGiftGiveSelect event previews, on a second slider,
 * the experience the hero would have after that gift, and a click anywhere else fires the event
 * with zero to clear the preview. When a give result arrives, RefreshView rebuilds the list and
 * tweens the main slider from the last settled level and experience to the hero's stored values,
 * rolling over level boundaries along the way.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using alteria;
using DG.Tweening;

namespace UI
{
    [Identifier(-732300856)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroGiftGive.prefab", "Window", UILabel.Normal)]
    public class UIHeroGiftGive : UIBase<UIHeroGiftGiveData>
    {
        protected GameObject mGoUIHeroGiftGiveItem;
        protected GameObject mGoEmptyTips;
        protected LoopVerticalScrollRect mLoopScroll;
        protected Slider mSliderFavor;
        protected GARBEZOText mTextSliderFavor;
        protected GARBEZOText mTextFavorLevel;
        protected Slider mSliderAnim;
        protected GameObject mBtnClose;
        protected GameObject mBtnBook;
        /// <summary>
        /// Filled by HeroMeta in RefreshView; entry i is the item shown by loop-scroll cell i.
        /// </summary>
        private List<long> mItemIDs = new List<long>();
        /// <summary>
        /// Instance IDs of cell GameObjects bound since the last refresh or hide; OnClickAny
        /// ignores clicks on these.
        /// </summary>
        private HashSet<int> mGiveItemGoIDs = new HashSet<int>();
        /// <summary>
        /// Level and experience the main slider last settled on. It is (-1, -1) until OnShown finds
        /// the hero, and it advances only when a tween completes.
        /// </summary>
        private (int, int) mFavorLevelExpCur = (-1, -1);
        /// <summary>
        /// Target of the running or last tween; RefreshFavorSlider compares it with new values to
        /// skip a redundant animation.
        /// </summary>
        private (int, int) mFavorLevelExpExpect = (-1, -1);
        /// <summary>
        /// Taken from a UIHeroinfoConfig on this window's object, or default settings when that
        /// component is absent; GetTweenDuration reads it.
        /// </summary>
        private UIHeroinfoConfig.ValueTweenSettings mValueTweenSettings;
        private Tweener mTweener;
        private const int UNSET_VALUE = -1;

        /// <summary>
        /// Resolves children by fixed hierarchy paths, so it must run before anything touches these
        /// fields; both buttons fire on pointer-up.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIHeroGiftGiveItem = GameObject.FindByFullPath("Root/Content/Pages/View/Content/UIHeroGiftGiveItem");
            mGoEmptyTips = GameObject.FindByFullPath("Root/Content/Txt_NoneGiftsTips");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Pages");
            mSliderFavor = GameObject.GetComponent<Slider>("Root/Content/Top/FavorBar/Slider_Count");
            mTextSliderFavor = GameObject.GetComponent<GARBEZOText>("Root/Content/Top/FavorBar/Slider_Count/text_count");
            mTextFavorLevel = GameObject.GetComponent<GARBEZOText>("Root/Content/Top/FavorBar/FavorNum/FavorLevel");
            mSliderAnim = GameObject.GetComponent<Slider>("Root/Content/Top/FavorBar/Slider_Count/SliderAnim");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/Content/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/Content/Btn", OnBtnBookTrigger, out mBtnBook);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // ProvideItemData is called with each cell's index whenever the loop scroll binds a
            // cell.
            LoopScrollFactory.Create<UIHeroGiftGiveItem>(mLoopScroll, mGoUIHeroGiftGiveItem, ProvideItemData, WidgetContainer);

            var uiHeroinfoConfig = GameObject.GetComponent<UIHeroinfoConfig>();
            mValueTweenSettings = uiHeroinfoConfig != null ? uiHeroinfoConfig.valueTweenSettings : new UIHeroinfoConfig.ValueTweenSettings();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Both the settled and the expected values start at the hero's stored values, so the
            // RefreshFavorSlider call made from RefreshView finds nothing to animate and draws
            // directly. If the hero is missing, both keep their previous values.
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.HeroCfgID);
            if (heroData != null)
            {
                mFavorLevelExpCur = (heroData.favorLevel, heroData.favorExp);
                mFavorLevelExpExpect = (heroData.favorLevel, heroData.favorExp);
            }

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // Kill does not run OnComplete, so mFavorLevelExpCur keeps its pre-tween value;
            // OnShown resets it from the hero data on the next show.
            mTweener?.Kill();
            mTweener = null;

            mGiveItemGoIDs.Clear();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Hooks every click in the UI so that a click outside the gift cells can clear the
            // selection.
            EventTriggerListener.onClickAny.AddListener(OnClickAny);

            // Every give result triggers a full refresh, whether it succeeded or failed.
            EventMgr.I.RegisterEvent<GameCommon.ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
            EventMgr.I.RegisterEvent<long>(TEventType.HeroGiftGiveSelect, OnHeroGiftGiveSelect, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);

            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        { }

        private void OnHeroGiftGive(GameCommon.ErrorCode errorCode, long heroID, long itemID)
        {
            // The error code and IDs are ignored; the list and the bars are rebuilt from HeroMeta
            // state.
            RefreshView();
        }

        private void OnHeroGiftGiveSelect(long selectID)
        {
            RefreshSliderAnim(selectID);
        }

        /// <summary>
        /// The index is within mItemIDs because RefreshView sets totalCount to its Count before
        /// RefreshCells.
        /// </summary>
        private void ProvideItemData(UIHeroGiftGiveItem model, int index)
        {
            model.Show(Data.HeroCfgID, mItemIDs[index]);

            mGiveItemGoIDs.Add(model.GameObject.GetInstanceID());
        }

        private void RefreshView()
        {
            // Cleared before RefreshCells so that the set holds only the cells bound in this pass.
            mGiveItemGoIDs.Clear();

            G.Player.GetMeta<HeroMeta>().GetAllHaveAndCanGiveGiftItemIDs(Data.HeroCfgID, mItemIDs);
            mLoopScroll.totalCount = mItemIDs.Count;
            mLoopScroll.RefreshCells();

            mGoEmptyTips.SetActive(mItemIDs.Count == 0);

            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.HeroCfgID);
            if (heroData != null)
            {
                // Passing zero hides the preview bar and writes the level and count texts from
                // mFavorLevelExpCur; RefreshFavorSlider then overwrites those texts, either
                // directly or through tween updates.
                RefreshSliderAnim(0);
                RefreshFavorSlider((heroData.favorLevel, heroData.favorExp));
            }
        }

        /// <summary>
        /// Previews the favor after giving selectID by adding that item's favor gain to the settled
        /// experience without carrying it into later levels. For example, 80 of 100 plus a 50-point
        /// gift writes 130/100 to the label and sets the slider value to 1.3. An ID of zero hides
        /// the preview bar.
        /// </summary>
        private void RefreshSliderAnim(long selectID)
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            var collectVaule = 0;
            if (selectID == 0)
            {
                mSliderAnim.gameObject.SetActive(false);
            }
            else
            {
                mSliderAnim.gameObject.SetActive(true);
                
                var itemCfgID = ItemUtils.GetItemCfgID(selectID);
                var itemQualityType = (int)ItemUtils.GetItemQualityType(selectID);
                var giftHeroData = heroMeta.GetHeroWithCfgID(Data.HeroCfgID);
                // A quality recorded on the hero for this item config replaces the item's own
                // quality when the gain is computed.
                if (giftHeroData != null && giftHeroData.giftItemIDs!.TryGetValue(itemCfgID, out var recordedQuality))
                    itemQualityType = recordedQuality;
                collectVaule = ItemUtils.GetItemFavorAddExp(selectID, itemQualityType);
            }
            
            int levelNum = mFavorLevelExpCur.Item1, expNum = mFavorLevelExpCur.Item2 + collectVaule;
            var maxPlotRecord = HeroUtils.GetMaxFavorLevel(Data.HeroCfgID);

            // The level text always shows the settled level, not the previewed one.
            mTextFavorLevel.text = $"{levelNum}";

            // At or above the maximum level, the bar is full and the label gets the literal key.
            if (levelNum >= maxPlotRecord)
            {
                mTextSliderFavor.text = "Text_Max";
                mSliderAnim.value = 1;
            }
            else
            {
                // The config for the next level holds the experience needed to reach it; if that
                // config is missing, the bar and label keep their old values.
                var cfgFavor = CHeroFavorLevel.I(HeroUtils.GetHeroFavorLevelCfgID(Data.HeroCfgID, levelNum + 1));
                if (cfgFavor != null)
                {
                    mSliderAnim.value = (float)expNum / cfgFavor.Exp;
                    mTextSliderFavor.text = $"{expNum}/{cfgFavor.Exp}";
                }
            }
        }

        /// <summary>
        /// Draws the main bar at the given level and experience with no animation, using the same
        /// maximum-level and next-level rules as the preview.
        /// </summary>
        private void ShowFavorSlider((int level, int exp) levelExp)
        {
            var maxPlotRecord = HeroUtils.GetMaxFavorLevel(Data.HeroCfgID);

            mTextFavorLevel.text = $"{levelExp.level}";

            if (levelExp.level >= maxPlotRecord)
            {
                mTextSliderFavor.text = "Text_Max";
                mSliderFavor.value = 1;
            }
            else
            {
                var cfgFavor = CHeroFavorLevel.I(HeroUtils.GetHeroFavorLevelCfgID(Data.HeroCfgID, levelExp.level + 1));
                if (cfgFavor != null)
                {
                    mSliderFavor.value = (float)levelExp.exp / cfgFavor.Exp;
                    mTextSliderFavor.text = $"{levelExp.exp}/{cfgFavor.Exp}";
                }
            }
        }

        /// <summary>
        /// Animates the main bar from mFavorLevelExpCur to levelExp. The loop totals the experience
        /// gained: what was left in the start level, the full requirement of each middle level, and
        /// the experience already held in the target level. It also records each requirement under
        /// the level it leads to. Example: from (2,30) to (4,10), with 100 needed for level 3 and
        /// 120 for level 4, the total is 70+120+10=200, so the tween runs from 30 to 230.
        /// </summary>
        private void RefreshFavorSlider((int level, int exp) levelExp)
        {
            // The old tween is killed without completing, so the new animation restarts from the
            // last settled values rather than from mid-tween.
            mTweener?.Kill();

            var maxFavorLevel = HeroUtils.GetMaxFavorLevel(Data.HeroCfgID);
            var addNum = 0;

            var maxExpDict = new Dictionary<int, int>();
            for (var i = mFavorLevelExpCur.Item1; i <= levelExp.level; i++)
            {
                var cfgFavor = CHeroFavorLevel.I(HeroUtils.GetHeroFavorLevelCfgID(Data.HeroCfgID, i + 1));
                if (cfgFavor != null)
                {
                    if (i == mFavorLevelExpCur.Item1)
                    {
                        if (i == levelExp.level)
                        {
                            addNum += (levelExp.exp - mFavorLevelExpCur.Item2);
                        }
                        else
                        {
                            addNum += (cfgFavor.Exp - mFavorLevelExpCur.Item2);
                        }
                    }
                    else
                    {
                        if (i == levelExp.level)
                        {
                            addNum += levelExp.exp;
                        }
                        else
                        {
                            addNum += cfgFavor.Exp;
                        }
                    }

                    maxExpDict[i + 1] = cfgFavor.Exp;
                }
            }

            // Draws directly when nothing has settled yet, or when the new values already equal
            // both the settled and the expected ones.
            if ((mFavorLevelExpCur.Item1 == -1 && mFavorLevelExpCur.Item2 == -1) ||
                (mFavorLevelExpCur == levelExp &&
                mFavorLevelExpExpect == levelExp))
            {
                ShowFavorSlider(levelExp);
                return;
            }
            
            // Recorded before the tween starts, so a repeat call with the same target while this
            // tween is running is not taken as "nothing changed".
            mFavorLevelExpExpect = levelExp;

            var duration = GetTweenDuration(mFavorLevelExpCur.Item2, mFavorLevelExpCur.Item2 + addNum);
            var expNum = (float)mFavorLevelExpCur.Item2;
            // The tween drives the local expNum; each update converts that running total back into
            // a level and the experience within it.
            mTweener = DOTween.To(() => { return expNum; }, (x) => { expNum = x; },
                mFavorLevelExpCur.Item2 + addNum, duration)
                .OnUpdate(() => {
                    var remaingExp = expNum;
                    // Starts from the settled level on every frame, because mFavorLevelExpCur
                    // changes only on completion. With the example above, expNum 150 gives
                    // 150-100=50, which is not above 120, so the frame shows level 3 at 50/120.
                    var levelNum = mFavorLevelExpCur.Item1;
                    while (true)
                    {
                        // The comparison is strict, so an exact fill stays on the lower level and
                        // shows as full (100/100 rather than 0 on the next level).
                        if (maxExpDict.TryGetValue(levelNum + 1, out var expMax) &&
                            remaingExp > expMax)
                        {
                            remaingExp -= expMax;
                            levelNum++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    
                    if (levelNum >= maxFavorLevel)
                    {
                        mTextSliderFavor.text = "Text_Max";
                        mSliderFavor.value = 1;
                    }
                    else if (maxExpDict.TryGetValue(levelNum + 1, out var expNext))
                    {
                        mSliderFavor.value = remaingExp / expNext;
                        mTextSliderFavor.text = $"{(int)remaingExp}/{expNext}";
                    }

                    mTextFavorLevel.text = $"{levelNum}";
                })
                .OnComplete(() =>
                {
                    // This is the only place the settled value advances; the exact redraw then
                    // replaces the rounded values of the last animated frame.
                    mFavorLevelExpCur = levelExp;
                    ShowFavorSlider(levelExp);
                    mTweener = null;
                });
        }

        /// <summary>
        /// Duration is distance divided by valueChangeSpeed, clamped to [durationMin, durationMax];
        /// for example, 200 experience at speed 400 gives 0.5 before clamping.
        /// </summary>
        private float GetTweenDuration(long from, long to)
        {
            return Mathf.Clamp(Mathf.Abs(to - from) / mValueTweenSettings.valueChangeSpeed, mValueTweenSettings.durationMin, mValueTweenSettings.durationMax);
        }
        
        /// <summary>
        /// Clicks on bound gift cells are left to the cell itself. Any other click broadcasts zero,
        /// which hides the preview and puts every cell back in its normal state.
        /// </summary>
        private void OnClickAny(GameObject go, PointerEventData data)
        {
            if (mGiveItemGoIDs.Contains(go.GetInstanceID()))
            {
                return;
            }
            
            EventMgr.I.FireEvent(TEventType.HeroGiftGiveSelect, (long)0);
        }
        
        private void OnBtnBookTrigger(GameObject go, PointerEventData data)
        {
            // Opens the gift list for the same hero.
            WndMgr.Show<UIHeroGiftList>(new UIHeroGiftListData() { HeroCfgID = Data.HeroCfgID });
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
