/*
 * Power window that shows the player's total power cap with its rating, score, level and slider
 * thresholds, above a vertical loop list of per-source power rows. OnShown reads the progress id
 * and per-source data from NumericMeta into mPowerDatas, then draws the level, the total and the
 * list. After that, registered events redraw only the affected part. ShowDetails decides which
 * source types go into mSourceTypeIds and records locked functions in mUnlockIds, so an unlock
 * event can rebuild the list. Each row is a nested UIPowerUpSlotItem that reads its own config and
 * current value in BindData.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(59044790)]
    [UIDescribe("Assets/Res/UI/Prefab/PowerUp/UIPowerUpMain.prefab", "Window")]
    public class UIPowerUpMain : UIBase<UIPowerUpMainData>
    {
        protected UnityEngine.GameObject mGoPoint1;
        protected UnityEngine.GameObject mGoPoint2;
        protected UnityEngine.GameObject mGoPoint3;
        protected UnityEngine.GameObject mGoPoint4;
        protected UnityEngine.GameObject mGoContent;
        protected UnityEngine.GameObject mGoPowerDetails;
        protected UnityEngine.GameObject mGoPoint;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextLevel;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
        protected UnityEngine.UI.Slider mSliderSlider;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectPowerUpList;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImagePlayerTavernIcon;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnTips;
        /// <summary>
        /// Handle returned by LoopScrollFactory; used to refresh a single row by its index.
        /// </summary>
        private LoopScrollHelper mLoopScrollHelper;
        /// <summary>
        /// Progress id read in OnShown; passed with a source type to UIHelper.GetPowerUpCfg and
        /// GetPowerUpLevelDesc, both for the total and for every row.
        /// </summary>
        private int mProgressID;

        private void OnAutoLoad()
        {
            mGoPoint1 = GameObject.FindByFullPath("Animation/TavernLevel/RankBox/Slider/Point/Point1");
            mGoPoint2 = GameObject.FindByFullPath("Animation/TavernLevel/RankBox/Slider/Point/Point2");
            mGoPoint3 = GameObject.FindByFullPath("Animation/TavernLevel/RankBox/Slider/Point/Point3");
            mGoPoint4 = GameObject.FindByFullPath("Animation/TavernLevel/RankBox/Slider/Point/Point4");
            mGoContent = GameObject.FindByFullPath("Animation/Power/BG/PowerUpList/View/Content");
            mGoPowerDetails = GameObject.FindByFullPath("Animation/Power/BG/PowerUpList/View/PowerDetails");
            mGoPoint = GameObject.FindByFullPath("Animation/TavernLevel/RankBox/Slider/Point");
            mGARBEZOTextLevel = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/TavernLevel/TavernLevel/Level");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/TavernLevel/PlayerPowerAll/Num");
            mSliderSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Animation/TavernLevel/RankBox/Slider");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/TavernLevel/RankBox/Score/txt_score");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/TavernLevel/Rating/Txt");
            mLoopVerticalScrollRectPowerUpList = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Animation/Power/BG/PowerUpList");
            mGARBEZOImagePlayerTavernIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Animation/TavernLevel/PlayerTavernIcon");
            UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Animation/BG/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Animation/TavernLevel/Tips", OnBtnTipsTrigger, out mBtnTips);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are created from the PowerDetails template and filled by ProviderData, so
            // OnAutoLoad must run first to find both objects.
            mLoopScrollHelper = LoopScrollFactory.Create<UIPowerUpSlotItem>(mLoopVerticalScrollRectPowerUpList, mGoPowerDetails, ProviderData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            var numericMeta = G.Player.GetMeta<NumericMeta>();
            mProgressID = numericMeta.PowerProgressID;
            // mPowerDatas is rebuilt on every show and keyed by source id, so a duplicate id keeps
            // the last entry. Only ShowTotalPowerCap and ProviderData read it.
            mPowerDatas.Clear();
            foreach (var data in numericMeta.PowerCapSourceTypeData)
            {
                mPowerDatas[data.id] = data;
            }
            // mProgressID and mPowerDatas must be set before ShowTotalPowerCap and ShowDetails
            // run, because those two and the rows read them.
            ShowLevelInfo();
            ShowTotalPowerCap();
            ShowDetails();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
        }
        
        protected override void RegisterEvent() {
            base.RegisterEvent();
            // Each handler is registered with this window as owner, so the single
            // UnregisterEvent(this) call drops them together.
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(GameEvent.TEventType.OnNumericChanged, OnNumericChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long>(GameEvent.TEventType.UpdateSourcePowerCapNumeric, OnUpdateSourcePowerCapNumeric, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }
    
        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnPlayerLevelChanged(int last, int now)
        {
            ShowLevelInfo();
        }

        private void OnFunctionStateChange(int functionID, bool unlock)
        {
            // The list is rebuilt only when a function that ShowDetails last saw as locked becomes
            // unlocked; all other state changes are ignored.
            if (!unlock || !mUnlockIds.Contains(functionID))
            {
                return;
            }
            ShowDetails();
        }

        private void OnNumericChanged(long numericType, long oldValue, long newValue)
        {
            // Changes to any other numeric type leave the total untouched.
            if (numericType == GameCommon.Numeric.NumericType.PowerCap)
            {
                ShowTotalPowerCap();
            }
        }
        
        

        private void ShowLevelInfo()
        {
            mGARBEZOTextLevel.text = G.Player.GetMeta<BasicMeta>().Level.ToString();
        }

        private void ShowTotalPowerCap()
        {
            // Reads the current PowerCap from NumericMeta each time instead of the value carried
            // by the event.
            var totalPowerCap = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap;
            mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(totalPowerCap);
            mGARBEZOTextTxt.text = UIHelper.GetPowerUpLevelDesc(totalPowerCap, (int)POWER_SOURCE.TOTAL, mProgressID);
            var powerUpCfg = UIHelper.GetPowerUpCfg((int)POWER_SOURCE.TOTAL, mProgressID);
            // The slider fills as a fraction of Power1; for example, a total of 30,000 against a
            // Power1 of 60,000 gives 0.5.
            mSliderSlider.value = (float)totalPowerCap / powerUpCfg.Power1;
            // Marker objects Point1 to Point4 are paired in order with Power5, Power4, Power3 and
            // Power2, and Power1 is passed as the full scale, the same scale the slider uses.
            UIHelper.UpdateChildrenPosX(mGoPoint.transform, powerUpCfg.Power1,
                new List<long> { powerUpCfg.Power5, powerUpCfg.Power4, powerUpCfg.Power3, powerUpCfg.Power2 },
                new List<GameObject> { mGoPoint1, mGoPoint2, mGoPoint3, mGoPoint4 });
            
            // GetValueOrDefault yields the default value when the total's entry is missing, and
            // the score description receives that value.
            var data = mPowerDatas.GetValueOrDefault((int)POWER_SOURCE.TOTAL);
            mGARBEZOTextTxtScore.text = UIHelper.GetPowerUpScoreDesc(totalPowerCap, data);

            var skinId = G.Player.GetMeta<SkinMeta>().UsedSkinCfgId(1);
            // The head icon is set only when the skin id in use is above zero; otherwise the image
            // keeps whatever it showed before.
            if (skinId > 0)
            {
                var sknCfg = CSkin.I(skinId);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImagePlayerTavernIcon, sknCfg.DKHead);
            }
        }

        private void ShowDetails()
        {
            // Both collections are rebuilt from scratch on each call, so a source that unlocks
            // later appears the next time this runs.
            mUnlockIds.Clear();
            var functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            mSourceTypeIds.Clear();
            // Walks source ids from 2 up to but not including BATTLEFORTRESS; ids outside that
            // range are never listed.
            for (var i = 2; i < (int)(POWER_SOURCE.BATTLEFORTRESS); i++)
            {
                var cfg = CPowerUpMain.I(i);
                var functionUnlockId = cfg.FunctionUnlockID;
                // A source behind a locked function is left out and its unlock id is recorded; an
                // unlock id of 0 or below means there is no lock.
                if (functionUnlockId > 0 && !functionUnlockMeta.IsUnlock(functionUnlockId))
                {
                    mUnlockIds.Add(functionUnlockId);
                }
                else if (Data.ShowType == 0 || cfg.ShowType.Contains(Data.ShowType))
                {
                    // Reached only for unlocked sources. A window ShowType of 0 keeps every one of
                    // them; any other value keeps only the sources whose config ShowType list
                    // contains it.
                    mSourceTypeIds.Add(i);
                }
            }
            // The count is set to match mSourceTypeIds so that the indexes ProviderData receives
            // stay in range.
            mLoopVerticalScrollRectPowerUpList.totalCount = mSourceTypeIds.Count;
            mLoopVerticalScrollRectPowerUpList.RefreshCells();
        }

        private void OnUpdateSourcePowerCapNumeric(int sourceType, long nowValue)
        {
            // The POWER_SOURCE_MIN value rebuilds the whole list instead of a single row, and
            // nowValue is not used.
            if (sourceType == (int)POWER_SOURCE.POWER_SOURCE_MIN)
            {
                //刷新解锁功能状态
                ShowDetails();
                return;
            }
            // Other sources update only their own row, found by position in mSourceTypeIds;
            // sources that are not listed are ignored. The row rebinds with the mPowerDatas entry
            // captured in OnShown.
            var index = mSourceTypeIds.IndexOf(sourceType);
            if (index < 0)
            {
                return;
            }
            mLoopScrollHelper.Refresh(index);
        }

        private void ProviderData(UIPowerUpSlotItem item, int index)
        {
            // Out-of-range indexes leave the row unbound.
            if (index >= mSourceTypeIds.Count || index < 0)
            {
                return;
            }
            // A source with no entry in mPowerDatas passes the default value to the row.
            var data = mPowerDatas.GetValueOrDefault(mSourceTypeIds[index]);
            item.BindData(mSourceTypeIds[index], mProgressID, data);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnTipsTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowRuleTips(27001);
        }
        
        /// <summary>
        /// One row of the power list. BindData looks up the source's CPowerUpMain config. It either
        /// shows graded progress (slider, level text and score) or, when the config hides the
        /// grade, only the plain number. The Go button jumps through the config's ItemObtainID.
        /// </summary>
        [UINodeDescribe(type: typeof(UIPowerUpMain), path: "Animation/Power/BG/PowerUpList/View/PowerDetails")]
        private class UIPowerUpSlotItem : UIWidget
        {
            private GameObject mGoTxtPoint;
            private GameObject mGoTxtScore;
            private GameObject mGoSliderPower;
            private GameObject mGoOtherPower;
            private GARBEZOText mGARBEZOTextTxtTitle;
            private GARBEZOText mGARBEZOTextTxtPoint;
            private GARBEZOText mGARBEZOTextTxtScore;
            private Slider mSliderSliderPower;
            private GARBEZOText mGARBEZOTextTextCount;
            private GARBEZOText mGARBEZOTextTextNum;
            private GameObject mBtnBtnGoto;
            /// <summary>
            /// ItemObtainID of the bound config; a value of 0 or below hides the Go button, and
            /// clicks then do nothing.
            /// </summary>
            private int mJumpType;
            /// <summary>
            /// Passed by ref to ItemObtainJump on every click and kept between clicks.
            /// </summary>
            private ItemObtainSourceData mSourceData;

            public UIPowerUpSlotItem() {}
            public UIPowerUpSlotItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoTxtPoint => mGoTxtPoint;
            public GameObject GoTxtScore => mGoTxtScore;
            public GameObject GoSliderPower => mGoSliderPower;
            public GameObject GoOtherPower => mGoOtherPower;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public GARBEZOText GARBEZOTextTxtPoint => mGARBEZOTextTxtPoint;
            public GARBEZOText GARBEZOTextTxtScore => mGARBEZOTextTxtScore;
            public Slider SliderSliderPower => mSliderSliderPower;
            public GARBEZOText GARBEZOTextTextCount => mGARBEZOTextTextCount;
            public GARBEZOText GARBEZOTextTextNum => mGARBEZOTextTextNum;
            public GameObject BtnBtnGoto => mBtnBtnGoto;

            private void OnAutoLoad()
            {
                mGoTxtPoint = mGo.FindByFullPath("txt_Point");
                mGoTxtScore = mGo.FindByFullPath("txt_score");
                mGoSliderPower = mGo.FindByFullPath("Slider_Power");
                mGoOtherPower = mGo.FindByFullPath("OtherPower");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                mGARBEZOTextTxtPoint = mGo.GetComponent<GARBEZOText>("txt_Point");
                mGARBEZOTextTxtScore = mGo.GetComponent<GARBEZOText>("txt_score");
                mSliderSliderPower = mGo.GetComponent<Slider>("Slider_Power");
                mGARBEZOTextTextCount = mGo.GetComponent<GARBEZOText>("Slider_Power/text_count");
                mGARBEZOTextTextNum = mGo.GetComponent<GARBEZOText>("OtherPower/text_Num");
                mBtnBtnGoto = mGo.FindByFullPath("btn_Goto");
                UIHelper.AddListener(EventTriggerType.PointerDown, mBtnBtnGoto, OnBtnBtnGotoTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void BindData(int sourceType, int progressId, PowerCapSourceTypeData info)
            {
                var cfg = CPowerUpMain.I(sourceType);
                // An unknown source logs an error and returns, so the row keeps showing its
                // previous binding.
                if (cfg == null)
                {
                    D.I?.ErrorFormat("UIPowerUpSlotItem BindData error: sourceType = {0}", sourceType);
                    return;
                }

                mGARBEZOTextTxtTitle.text = cfg.Name;
                mBtnBtnGoto.SetActive(cfg.ItemObtainID > 0);
                mJumpType = cfg.ItemObtainID;
                var curValue = G.Player.GetMeta<NumericMeta>().GetPowerCapByType(sourceType);
                // IsHideGrade switches between the graded group (score, slider, level point) and
                // the OtherPower number, and exactly one of the two groups is visible.
                mGoTxtScore.SetActive(!cfg.IsHideGrade);
                mGoSliderPower.SetActive(!cfg.IsHideGrade);
                mGoTxtPoint.SetActive(!cfg.IsHideGrade);
                mGoOtherPower.SetActive(cfg.IsHideGrade);
                if (!cfg.IsHideGrade)
                {
                    var powerUpCfg = UIHelper.GetPowerUpCfg(sourceType, progressId);
                    // Below the lowest threshold, Power5, the slider stays empty and a localized
                    // text is used. For example, 800 against a Power5 of 1,000 gives 0, with 800
                    // and the formatted Power1 put into Text_Power_Up_Num.
                    if (curValue < powerUpCfg.Power5)
                    {
                        mSliderSliderPower.value = 0;
                        mGARBEZOTextTextCount.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Power_Up_Num", UIHelper.ThreeDigitsCommaSeparated(curValue), UIHelper.ThreeDigitsCommaSeparated(powerUpCfg.Power1));
                    }
                    else
                    {
                        // From Power5 upward the slider shows the fraction of Power1; for example,
                        // 1,500 of 3,000 gives 0.5. The text joins the two formatted values with a
                        // slash.
                        mSliderSliderPower.value = (float)curValue / powerUpCfg.Power1;
                        mGARBEZOTextTextCount.text = $"{UIHelper.ThreeDigitsCommaSeparated(curValue)}/{UIHelper.ThreeDigitsCommaSeparated(powerUpCfg.Power1)}";
                    }

                    mGARBEZOTextTxtPoint.text = UIHelper.GetPowerUpLevelDesc(curValue, sourceType, progressId);

                    // info may be the default value when the source had no entry in mPowerDatas.
                    mGARBEZOTextTxtScore.text = UIHelper.GetPowerUpScoreDesc(curValue, info);
                }
                else
                {
                    mGARBEZOTextTextNum.text = UIHelper.ThreeDigitsCommaSeparated(curValue);
                }
            }
            private void OnBtnBtnGotoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // Clicks do nothing when the config has no obtain id, which matches the hidden
                // button.
                if (mJumpType > 0)
                {
                    UIHelper.ItemObtainJump(ref mSourceData, mJumpType);
                }
            }
        }

        /// <summary>
        /// Source ids currently listed, in row order; row i shows mSourceTypeIds[i].
        /// </summary>
        private List<int> mSourceTypeIds = new();
        /// <summary>
        /// Function unlock ids that were locked at the last ShowDetails call; checked by
        /// OnFunctionStateChange.
        /// </summary>
        private HashSet<int> mUnlockIds = new();
        /// <summary>
        /// Per-source power data from NumericMeta, keyed by source id and filled in OnShown.
        /// </summary>
        private Dictionary<int, PowerCapSourceTypeData> mPowerDatas = new();
    }
}
