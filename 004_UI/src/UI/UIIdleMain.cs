/*
 * Runs the idle fishing screen as a state machine. In Idle it shows the level strip, the activity
 * buttons, the rank panel and a looping fish animation. A tap on the touch area moves to Fishing,
 * and the bite animation then moves to Catch, where a timed battle subtracts weapon damage from
 * the boss HP until the HP reaches zero or the timer runs out; the victory or defeat animation
 * then opens a result window and returns to Idle. Every transition goes through ChangeStatus,
 * which first stops the battle timer and the reward-progress tween, and every animation goes
 * through PlayAnim, which kills the previous fish sequence, so only one of each runs at a time.
 * Data.MainActivityData.ActivityID picks the mode: above zero, levels, heroes and rank come from
 * ActivityMeta and the scenery is set to night; otherwise FishingMeta drives the screen with day
 * scenery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Entity.Player;
using static Logic.G;

#pragma warning disable IDE0060
#pragma warning disable IDE0051

namespace UI {
/// <summary>
/// Window for the idle fishing screen. Its nested widget classes render list cells and level
/// markers from lists that this window fills, and game events registered in RegisterEvent re-enter
/// the same refresh and status methods.
/// </summary>
[Identifier(1134045020)]
[UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleMain.prefab", "Window")]
public class UIIdleMain : UIBase<UIIdleMainData> {
#region 创建UI代码

        /// <summary>
        /// Every node reference from here to the button fields is filled by OnAutoLoad from the
        /// prefab path in its trailing comment. OnLoad runs OnAutoLoad before anything else, so no
        /// other method may read these fields earlier.
        /// </summary>
        protected GameObject mGoLevel;//Root/Animation/Level
        protected GameObject mGoCommon;//Root/Animation/Common
        protected GameObject mGoLevelUnit;//Root/Animation/Level/LevelGroup/LevelUnit
        protected GameObject mGoBottom;//Root/Animation/Bottom
        protected GameObject mGoBattle;//Root/Animation/Battle
        protected GameObject mGoTimeVernier;//Root/Animation/Battle/Blood/TimeVernier
        protected GameObject mGoStartPos;//Root/Animation/Battle/Blood/StartPos
        protected GameObject mGoEndPos;//Root/Animation/Battle/Blood/EndPos
        protected GameObject mGoAnimation;//Root/Animation
        protected GameObject mGoFishing;//Root/Animation/Fishing
        protected GameObject mGoEffect;//Root/Animation/Fishing/FishAnim/Effect
        protected GameObject mGoFishIconReset;//Root/Animation/Fishing/FishAnim/FishIconReset
        protected GameObject mGoPosCenter;//Root/Animation/Fishing/FishAnim/PosCenter
        protected GameObject mGoPosTop;//Root/Animation/Fishing/FishAnim/PosTop
        protected GameObject mGoTips;//Root/Animation/Tips
        protected GameObject mGoAuto;//Root/Animation/Battle/Auto
        protected GameObject mGoActvBtn;//Root/Animation/ActvBtn
        protected GameObject mGoActvLimit;//Root/Animation/ActvLimit
        protected GameObject mGoActvLevel;//Root/Animation/ActvLevel
        protected GameObject mGoItem;//Root/Animation/ActvBtn/Viewport/Content/Item
        protected GameObject mGoHeroBuff;//Root/Animation/ActvLimit/HeroBuff/Loop Horizontal Scroll Rect/Hero
        protected GameObject mGoHeroNeed;//Root/Animation/ActvLimit/HeroNeed/Loop Horizontal Scroll Rect/Hero
        protected GameObject mGoHeroNeedRoot;//Root/Animation/ActvLimit/HeroNeed
        protected GameObject mGoHeroBuffRoot;//Root/Animation/ActvLimit/HeroBuff
        protected GameObject mGoTips1;//Root/Animation/ActvLimit/Tips
        protected GameObject mGoReward;//Root/Animation/ActvLevel/Reward
        protected GameObject mGoUIPlayerAvatar;//Root/Animation/ActvLevel/Player/UIPlayerAvatar
        protected GameObject mGoRewardItem;//Root/Animation/ActvLevel/Reward/Loop Horizontal Scroll Rect/Viewport/Content/Item
        protected GameObject mGoBtnLvReward;//Root/Animation/Common/Btn/BtnLvReward
        protected GameObject mGoBtnServiceReward;//Root/Animation/ActvLevel/Reward/GameObject
        protected GameObject mGoBattleLv;//Root/Animation/BattleLv
        /// <summary>
        /// Label for the amount of resource 1011, written in ShowIdleView and kept current by
        /// OnResChanged.
        /// </summary>
        protected GARBEZOText mTextFishingCoinNum;//Root/Animation/Common/BtnWeapon/Num
        protected ChildGroupController mChildGroupControllerLevelGroup;//Root/Animation/Level/LevelGroup
        protected GARBEZOImage mImageRwdProgress;//Root/Animation/Common/BtnRewardBox/Progress
        protected GARBEZOImage mImageProgress;//Root/Animation/Common/BtnRewardBox/Img
        protected Slider mSliderBloodBar;//Root/Animation/Battle/Blood/BloodBar
        protected GARBEZOText mTextBloodNum;//Root/Animation/Battle/Blood/BloodNum
        protected Slider mSliderTapBar;//Root/Animation/Battle/Tap/TapBar
        protected GARBEZOText mTextFishName;//Root/Animation/Battle/Blood/FishName
        protected GARBEZOText mTextFishLevel;//Root/Animation/Battle/Blood/FishName/FishLevel
        protected GARBEZOImage mImageFishIcon;//Root/Animation/Fishing/FishAnim/FishIcon
        protected LoopVerticalScrollRect mLoopVerticalScrollRectActvBtn;//Root/Animation/ActvBtn
        protected GARBEZOText mGARBEZOTextHeroNum;//Root/Animation/ActvLimit/Tips/HeroNum
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectHeroBuff;//Root/Animation/ActvLimit/HeroBuff/Loop Horizontal Scroll Rect
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectHeroNeed;//Root/Animation/ActvLimit/HeroNeed/Loop Horizontal Scroll Rect
        protected GARBEZOText mGARBEZOTextBuff;//Root/Animation/ActvLimit/HeroBuff/Title
        protected GARBEZOText mGARBEZOTextMaxPlayer;//Root/Animation/ActvLevel/Player/Name
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectServiceRewardRect;//Root/Animation/ActvLevel/Reward/Loop Horizontal Scroll Rect
        protected GARBEZOText mGARBEZOTextMaxLevel;//Root/Animation/ActvLevel/Player/Level
        protected GARBEZOText mGARBEZOTextServiceRewardTitle;//Root/Animation/ActvLevel/Reward/Title
        protected GARBEZOText mGARBEZOTextLvNum;//Root/Animation/BattleLv/Title/Num
        protected GameObject mBtnWeapon;//Root/Animation/Common/BtnWeapon
        protected GameObject mBtnClose;//Root/Animation/Bottom/BtnClose
        protected GameObject mBtnFishList;//Root/Animation/Common/Btn/BtnFishList
        protected GameObject mBtnRewardBox;//Root/Animation/Common/BtnRewardBox
        protected GameObject mBtnClaim;//Root/Animation/Common/BtnRewardBox/BtnClaim
        protected GameObject mBtnTouch;//Root/Animation/Touch
        protected GameObject mBtnBattleReturn;//Root/Animation/Battle/Blood/BattleReturn
        protected GameObject mBtnRank;//Root/Animation/Common/Btn/BtnRank
        protected GameObject mBtnAutoOn;//Root/Animation/Battle/Auto/BtnAutoOn
        protected GameObject mBtnAutoOff;//Root/Animation/Battle/Auto/BtnAutoOff
        protected GameObject mBtnBtnLvReward;//Root/Animation/Common/Btn/BtnLvReward
        protected GameObject mBtnServiceReward;//Root/Animation/ActvLevel/Reward/GameObject
        protected GameObject mBtnBtnGoalReward;//Root/Animation/Common/Btn/BtnGoalReward
        protected GameObject mBtnBtnHero;//Root/Animation/Common/BtnHero

        /// <summary>
        /// Resolves each node by its full path under the window root, then adds a pointer-click
        /// handler to each button path and returns that button's GameObject through the out
        /// parameter. The lookups come first so that handlers which touch the panels never find
        /// them unbound.
        /// </summary>
        private void OnAutoLoad() {
            mGoLevel = base.GameObject.FindByFullPath("Root/Animation/Level");
            mGoCommon = base.GameObject.FindByFullPath("Root/Animation/Common");
            mGoLevelUnit = base.GameObject.FindByFullPath("Root/Animation/Level/LevelGroup/LevelUnit");
            mGoBottom = base.GameObject.FindByFullPath("Root/Animation/Bottom");
            mGoBattle = base.GameObject.FindByFullPath("Root/Animation/Battle");
            mGoTimeVernier = base.GameObject.FindByFullPath("Root/Animation/Battle/Blood/TimeVernier");
            mGoStartPos = base.GameObject.FindByFullPath("Root/Animation/Battle/Blood/StartPos");
            mGoEndPos = base.GameObject.FindByFullPath("Root/Animation/Battle/Blood/EndPos");
            mGoAnimation = base.GameObject.FindByFullPath("Root/Animation");
            mGoFishing = base.GameObject.FindByFullPath("Root/Animation/Fishing");
            mGoEffect = base.GameObject.FindByFullPath("Root/Animation/Fishing/FishAnim/Effect");
            mGoFishIconReset = base.GameObject.FindByFullPath("Root/Animation/Fishing/FishAnim/FishIconReset");
            mGoPosCenter = base.GameObject.FindByFullPath("Root/Animation/Fishing/FishAnim/PosCenter");
            mGoPosTop = base.GameObject.FindByFullPath("Root/Animation/Fishing/FishAnim/PosTop");
            mGoTips = base.GameObject.FindByFullPath("Root/Animation/Tips");
            mGoAuto = base.GameObject.FindByFullPath("Root/Animation/Battle/Auto");
            mGoActvBtn = base.GameObject.FindByFullPath("Root/Animation/ActvBtn");
            mGoActvLimit = base.GameObject.FindByFullPath("Root/Animation/ActvLimit");
            mGoActvLevel = base.GameObject.FindByFullPath("Root/Animation/ActvLevel");
            mGoItem = base.GameObject.FindByFullPath("Root/Animation/ActvBtn/Viewport/Content/Item");
            mGoHeroBuff = base.GameObject.FindByFullPath("Root/Animation/ActvLimit/HeroBuff/Loop Horizontal Scroll Rect/Hero");
            mGoHeroNeed = base.GameObject.FindByFullPath("Root/Animation/ActvLimit/HeroNeed/Loop Horizontal Scroll Rect/Hero");
            mGoHeroNeedRoot = base.GameObject.FindByFullPath("Root/Animation/ActvLimit/HeroNeed");
            mGoHeroBuffRoot = base.GameObject.FindByFullPath("Root/Animation/ActvLimit/HeroBuff");
            mGoTips1 = base.GameObject.FindByFullPath("Root/Animation/ActvLimit/Tips");
            mGoReward = base.GameObject.FindByFullPath("Root/Animation/ActvLevel/Reward");
            mGoUIPlayerAvatar = base.GameObject.FindByFullPath("Root/Animation/ActvLevel/Player/UIPlayerAvatar");
            mGoRewardItem = base.GameObject.FindByFullPath("Root/Animation/ActvLevel/Reward/Loop Horizontal Scroll Rect/Viewport/Content/Item");
            mGoBtnLvReward = base.GameObject.FindByFullPath("Root/Animation/Common/Btn/BtnLvReward");
            mGoBtnServiceReward = base.GameObject.FindByFullPath("Root/Animation/ActvLevel/Reward/GameObject");
            mGoBattleLv = base.GameObject.FindByFullPath("Root/Animation/BattleLv");
            mTextFishingCoinNum = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Common/BtnWeapon/Num");
            mChildGroupControllerLevelGroup = base.GameObject.GetComponent<ChildGroupController>("Root/Animation/Level/LevelGroup");
            mImageRwdProgress = base.GameObject.GetComponent<GARBEZOImage>("Root/Animation/Common/BtnRewardBox/Progress");
            mImageProgress = base.GameObject.GetComponent<GARBEZOImage>("Root/Animation/Common/BtnRewardBox/Img");
            mSliderBloodBar = base.GameObject.GetComponent<Slider>("Root/Animation/Battle/Blood/BloodBar");
            mTextBloodNum = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Battle/Blood/BloodNum");
            mSliderTapBar = base.GameObject.GetComponent<Slider>("Root/Animation/Battle/Tap/TapBar");
            mTextFishName = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Battle/Blood/FishName");
            mTextFishLevel = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Battle/Blood/FishName/FishLevel");
            mImageFishIcon = base.GameObject.GetComponent<GARBEZOImage>("Root/Animation/Fishing/FishAnim/FishIcon");
            mLoopVerticalScrollRectActvBtn = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ActvBtn");
            mGARBEZOTextHeroNum = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvLimit/Tips/HeroNum");
            mLoopHorizontalScrollRectHeroBuff = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/ActvLimit/HeroBuff/Loop Horizontal Scroll Rect");
            mLoopHorizontalScrollRectHeroNeed = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/ActvLimit/HeroNeed/Loop Horizontal Scroll Rect");
            mGARBEZOTextBuff = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvLimit/HeroBuff/Title");
            mGARBEZOTextMaxPlayer = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvLevel/Player/Name");
            mLoopHorizontalScrollRectServiceRewardRect = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/ActvLevel/Reward/Loop Horizontal Scroll Rect");
            mGARBEZOTextMaxLevel = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvLevel/Player/Level");
            mGARBEZOTextServiceRewardTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvLevel/Reward/Title");
            mGARBEZOTextLvNum = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/BattleLv/Title/Num");

            // Click handlers receive the clicked GameObject and the pointer data; the handlers in
            // this class do not read either argument.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/BtnWeapon", OnBtnWeaponTrigger, out mBtnWeapon);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Bottom/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/Btn/BtnFishList", OnBtnFishListTrigger, out mBtnFishList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/BtnRewardBox", OnBtnRewardBoxTrigger, out mBtnRewardBox);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/BtnRewardBox/BtnClaim", OnBtnClaimTrigger, out mBtnClaim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Touch", OnBtnTouchTrigger, out mBtnTouch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Battle/Blood/BattleReturn", OnBtnBattleReturnTrigger, out mBtnBattleReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/Btn/BtnRank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Battle/Auto/BtnAutoOn", OnBtnAutoOnTrigger, out mBtnAutoOn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Battle/Auto/BtnAutoOff", OnBtnAutoOffTrigger, out mBtnAutoOff);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/Btn/BtnLvReward", OnBtnBtnLvRewardTrigger, out mBtnBtnLvReward);
            // This path is the same node as mGoBtnServiceReward, which RefreshServiceReward shows
            // only while a server reward can be claimed, and the handler also returns early unless
            // mCanReceive is set.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/ActvLevel/Reward/GameObject", OnBtnServiceRewardTrigger, out mBtnServiceReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/Btn/BtnGoalReward", OnBtnBtnGoalRewardTrigger, out mBtnBtnGoalReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Common/BtnHero", OnBtnBtnHeroTrigger, out mBtnBtnHero);
        }
#endregion

        /// <summary>
        /// Cell of the vertical activity list. It shows one open activity, or, for ID 0, the entry
        /// that switches the window back to plain idle fishing, because OnChangeActv with 0 makes
        /// Refresh take its non-activity branch.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleMain), "Root/Animation/ActvBtn/Viewport/Content/Item")]
        private class UIActvItem : UIWidget {

            #region 模板代码
            private GARBEZOImage mGARBEZOImageImg;//Img
            private GARBEZOText mGARBEZOTextTxt;//Txt

            public UIActvItem() {
            }

            public UIActvItem(GameObject go) {
                base.GameObject = go;
            }

            public GARBEZOImage GARBEZOImageImg {
                get { return mGARBEZOImageImg; }
            }
            public GARBEZOText GARBEZOTextTxt {
                get { return mGARBEZOTextTxt; }
            }

            /// <summary>
            /// The click listener sits on the cell root, so a tap anywhere on the cell counts.
            /// </summary>
            private void OnAutoLoad() {
                mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Img");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Txt");

                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnItemTrigger);
            }

            protected override void OnLoad() {
                OnAutoLoad();
            }

            #endregion

            /// <summary>
            /// Owning window and bound activity ID, stored by BindData and read by the click
            /// handler.
            /// </summary>
            private UIIdleMain mUIIdleMain;
            private long mActivityId;

            /// <summary>
            /// ID 0 gets a fixed text key and the IdleFishBtnIcon display key from CConstCfg. Any
            /// other ID reads its name and icon from the activity config, and a missing config
            /// leaves null text and a null icon key. Recycled cells are rebound through this
            /// method, so the click always acts on the last ID bound.
            /// </summary>
            public void BindData(UIIdleMain uiIdleMain, long activityId) {
                if (activityId == 0L) {
                    // The key string is written straight to the label; this method does not pass
                    // it through LocalizationMgr.
                    mGARBEZOTextTxt.text = "TXT_FunctionUnlock_ShowName_1049";
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, CConstCfg.Instance.IdleFishBtnIcon);
                } else {
                    var cfg = Player.GetMeta<ActivityMeta>().GetActivityCfg(activityId);
                    mGARBEZOTextTxt.text = cfg?.ActvName;
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, cfg?.ActvIcon);    
                }

                mActivityId = activityId;
                mUIIdleMain = uiIdleMain;
            }

            /// <summary>
            /// A click on the entry for the mode already shown does nothing. Any other entry hands
            /// its ID to OnChangeActv, which saves the auto-battle flag under the old mode and
            /// refreshes under the new one.
            /// </summary>
            private void OnBtnItemTrigger(GameObject go, PointerEventData data) {
                if (mUIIdleMain.Data.MainActivityData?.ActivityID == mActivityId) {
                    return;
                }
                
                mUIIdleMain.OnChangeActv(mActivityId);
            }
        }

        /// <summary>
        /// One marker in the level strip. It shows either a normal node in passed, current or
        /// future state or a boss node in passed or future state, plus the arrow toward the next
        /// level.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleMain), "Root/Animation/Level/LevelGroup/LevelUnit")]
        private class UIFishingLevelUnit : UIWidget {

            #region 模板代码
            private GameObject mGoNormal;//Normal
            private GameObject mGoBoss;//Boss
            private GameObject mGoArrow;//Arrow
            private GameObject mGoPassed;//Normal/Passed
            private GameObject mGoNow;//Normal/Now
            private GameObject mGoFuture;//Normal/Future
            private GameObject mGoBossPassed;//Boss/Passed
            private GameObject mGoBossFuture;//Boss/Future
            private GARBEZOImage mImagePassedArrow;//Arrow/Passed
            private GARBEZOImage mImageFutureArrow;//Arrow/Future
            private GARBEZOText mTextNowNum;//Normal/Now/Num
            private GARBEZOText mTextPassedNum;//Normal/Passed/Num
            private GARBEZOText mTextFutureNum;//Normal/Future/Num
            private GARBEZOImage mImageBossPassedIcon;//Boss/Passed/Icon
            private GARBEZOImage mImageBossFutureIcon;//Boss/Future/Icon

            public UIFishingLevelUnit() {
            }

            public UIFishingLevelUnit(GameObject go) {
                base.GameObject = go;
            }

            public GameObject GoNormal {
                get { return mGoNormal; }
            }
            public GameObject GoBoss {
                get { return mGoBoss; }
            }
            public GameObject GoArrow {
                get { return mGoArrow; }
            }
            public GameObject GoPassed {
                get { return mGoPassed; }
            }
            public GameObject GoNow {
                get { return mGoNow; }
            }
            public GameObject GoFuture {
                get { return mGoFuture; }
            }
            public GameObject GoBossPassed {
                get { return mGoBossPassed; }
            }
            public GameObject GoBossFuture {
                get { return mGoBossFuture; }
            }
            public GARBEZOImage ImagePassedArrow {
                get { return mImagePassedArrow; }
            }
            public GARBEZOImage ImageFutureArrow {
                get { return mImageFutureArrow; }
            }
            public GARBEZOText TextNowNum {
                get { return mTextNowNum; }
            }
            public GARBEZOText TextPassedNum {
                get { return mTextPassedNum; }
            }
            public GARBEZOText TextFutureNum {
                get { return mTextFutureNum; }
            }
            public GARBEZOImage ImageBossPassedIcon {
                get { return mImageBossPassedIcon; }
            }
            public GARBEZOImage ImageBossFutureIcon {
                get { return mImageBossFutureIcon; }
            }

            private void OnAutoLoad() {
                mGoNormal = mGo.FindByFullPath("Normal");
                mGoBoss = mGo.FindByFullPath("Boss");
                mGoArrow = mGo.FindByFullPath("Arrow");
                mGoPassed = mGo.FindByFullPath("Normal/Passed");
                mGoNow = mGo.FindByFullPath("Normal/Now");
                mGoFuture = mGo.FindByFullPath("Normal/Future");
                mGoBossPassed = mGo.FindByFullPath("Boss/Passed");
                mGoBossFuture = mGo.FindByFullPath("Boss/Future");
                mImagePassedArrow = mGo.GetComponent<GARBEZOImage>("Arrow/Passed");
                mImageFutureArrow = mGo.GetComponent<GARBEZOImage>("Arrow/Future");
                mTextNowNum = mGo.GetComponent<GARBEZOText>("Normal/Now/Num");
                mTextPassedNum = mGo.GetComponent<GARBEZOText>("Normal/Passed/Num");
                mTextFutureNum = mGo.GetComponent<GARBEZOText>("Normal/Future/Num");
                mImageBossPassedIcon = mGo.GetComponent<GARBEZOImage>("Boss/Passed/Icon");
                mImageBossFutureIcon = mGo.GetComponent<GARBEZOImage>("Boss/Future/Icon");
            }

            protected override void OnLoad() {
                OnAutoLoad();
            }

            #endregion

            /// <summary>
            /// Level shown by this marker and the activity it belongs to (0 outside activities),
            /// set by BindData.
            /// </summary>
            private int mLevel;
            private long mActivityId;

            /// <summary>
            /// Called from BindUnitData with one value of mShowLevels; the view is redrawn from
            /// ActivityMeta at once on every bind.
            /// </summary>
            public void BindData(int level, long activityId) {
                mLevel = level;
                mActivityId = activityId;
                RefreshView();
            }

            /// <summary>
            /// Fetches the live level range for the bound activity and draws this marker against
            /// it, so each bind reflects the current finish and current levels rather than the
            /// values from when the strip was built.
            /// </summary>
            private void RefreshView() {
                Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(mActivityId, out var currentLevel, out var finishLevel, out var groupLevel, out var maxLevel, out var minLevel, out var errLevel);
                
                // Levels outside minLevel..maxLevel hide all three parts. ShowIdleView builds the
                // strip as currentLevel minus 3 to plus 3, so its ends can fall outside the range;
                // with currentLevel 2 the first marker gets -1 and stays empty.
                if (mLevel >= minLevel && mLevel <= maxLevel) {
                    // The CIdleLevel key combines the group level with this level through
                    // FishingConst.NewCfgID, so the same level number reads a different row in
                    // another group.
                    var cfg = CIdleLevel.I(FishingConst.NewCfgID(groupLevel, mLevel));
                
                    if (cfg != null) {
                        bool isBoss = cfg.IsElite == 1;
                        mGoNormal.SetActive(!isBoss);
                        mGoBoss.SetActive(isBoss);

                        // A level counts as passed when it is at or below finishLevel; with
                        // finishLevel 5, levels 1 to 5 are passed and 6 onward are not.
                        var isPassed = mLevel <= finishLevel;

                        if (isBoss) {
                            mGoBossPassed.SetActive(isPassed);
                            mGoBossFuture.SetActive(!isPassed);
                        } else {
                            // Normal levels have three states. With finishLevel 5 and currentLevel
                            // 6, level 5 shows Passed, 6 shows Now and 7 shows Future; a level
                            // that is already passed never shows Now, even if it equals
                            // currentLevel.
                            var isNow = mLevel == currentLevel;
                        
                            mGoPassed.SetActive(isPassed);
                            mGoNow.SetActive(!isPassed && isNow);
                            mGoFuture.SetActive(!isPassed && !isNow);

                            // All three number labels get the same text, so whichever state object
                            // is active shows cfg.Number.
                            mTextPassedNum.text = $"{cfg.Number}";
                            mTextNowNum.text = $"{cfg.Number}";
                            mTextFutureNum.text = $"{cfg.Number}";
                        }

                        // The last level (maxLevel) has no outgoing arrow; the arrow's passed or
                        // future image follows the same isPassed flag as the node.
                        mGoArrow.SetActive(mLevel < maxLevel);
                        mImagePassedArrow.gameObject.SetActive(isPassed);
                        mImageFutureArrow.gameObject.SetActive(!isPassed);
                    } else {
                        // On a missing config the marker keeps whatever parts were active from its
                        // previous bind; only an error is logged.
                        D.I?.Error($"CIdleLevel.I({mLevel}) is null");
                    }
                } else {
                    mGoNormal.SetActive(false);
                    mGoBoss.SetActive(false);
                    mGoArrow.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hero cell used by both hero lists: the needed-heroes list binds hero IDs through
        /// BindData, and the buff list binds skin IDs through BindSkinData.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleMain), "Root/Animation/ActvLimit/HeroNeed/Loop Horizontal Scroll Rect/Hero")]
        private class UIHeroItem : UIWidget {

            #region 模板代码
            private GARBEZOText mGARBEZOTextName;//Name
            private GARBEZOImage mGARBEZOImageImgHead;//HeroHeadTemplate/Root/Frame/mask/Img_head

            public UIHeroItem() {
            }

            public UIHeroItem(GameObject go) {
                base.GameObject = go;
            }

            public GARBEZOText GARBEZOTextName {
                get { return mGARBEZOTextName; }
            }
            public GARBEZOImage GARBEZOImageImgHead {
                get { return mGARBEZOImageImgHead; }
            }

            private void OnAutoLoad() {
                mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Name");
                mGARBEZOImageImgHead = mGo.GetComponent<GARBEZOImage>("HeroHeadTemplate/Root/Frame/mask/Img_head");
            }

            protected override void OnLoad() {
                OnAutoLoad();
            }

            #endregion

            /// <summary>
            /// IDs of zero or below are skipped, so the cell keeps whatever it showed before.
            /// </summary>
            public void BindData(int heroId) {
                if (heroId > 0) {
                    UIHelper.SetHeroBasicInfo(heroId, mGARBEZOTextName, false, mGARBEZOImageImgHead);
                }
            }

            /// <summary>
            /// Same rule as BindData, but name and head image come from a skin ID.
            /// </summary>
            public void BindSkinData(int heroSkinId) {
                if (heroSkinId > 0) {
                    UIHelper.SetHeroSkinBasicInfo(heroSkinId, mGARBEZOTextName, false, mGARBEZOImageImgHead);
                }
            }
        }

        /// <summary>
        /// Cell of the server-reward list: one item preview plus a highlight effect.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleMain), "Root/Animation/ActvLevel/Reward/Loop Horizontal Scroll Rect/Viewport/Content/Item")]
        private class UIRewardItem : UIWidget {

            #region 模板代码
            private GameObject mGoUIItemTemplate;//UIItemTemplate
            private GameObject mGoSelectFX9;//Select_FX_9

            public UIRewardItem() {
            }

            public UIRewardItem(GameObject go) {
                base.GameObject = go;
            }

            public GameObject GoUIItemTemplate {
                get { return mGoUIItemTemplate; }
            }
            public GameObject GoSelectFX9 {
                get { return mGoSelectFX9; }
            }

            private void OnAutoLoad() {
                mGoUIItemTemplate = mGo.FindByFullPath("UIItemTemplate");
                mGoSelectFX9 = mGo.FindByFullPath("Select_FX_9");
            }

            /// <summary>
            /// The UIItemTemplate wrapper is built after OnAutoLoad has found its node, so this
            /// order has to stay.
            /// </summary>
            protected override void OnLoad() {
                OnAutoLoad();
                mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
            }

            #endregion

            private UIItemTemplate mUIItemTemplate;

            /// <summary>
            /// The highlight effect follows canReceive, which is the same flag for every cell and
            /// is taken from mCanReceive when the cell is bound.
            /// </summary>
            public void BindData(EndowItemData endowItemData, bool canReceive) {
                mGoSelectFX9.SetActive(canReceive);
                mUIItemTemplate.ItemUnitView.Refresh(endowItemData);
            }
        }

        /// <summary>
        /// Runs once when the window loads. It binds the nodes, wraps the hero templates and
        /// registers the binders for the level strip and the four scroll lists. The binders read
        /// mShowLevels, mHeroNeedDatas, mHeroBuffDatas, mActvDatas and mEndowItemDatas, which are
        /// filled later in ShowIdleView, RefreshActivityInfo and RefreshServiceReward together with
        /// each list's count.
        /// </summary>
        protected override void OnLoad () {
            OnAutoLoad();
            OnLoadBattle();

            // These wrappers use the same template nodes that the two hero scroll lists below take
            // as cell templates.
            mHeroNeedItem = new UIHeroItem(mGoHeroNeed);
            mHeroBuffItem = new UIHeroItem(mGoHeroBuff);
                
            // The ChildGroupController calls BindUnitData with each child's index after
            // ShowIdleView sets the child count through RefreshChildCount.
            mChildGroupControllerLevelGroup.AddRefreshBarEvent<UIFishingLevelUnit>(BindUnitData);
            
            mLoopHorizontalScrollRectHeroNeed.Create<UIHeroItem>(mGoHeroNeed, ProviderHeroNeedData);
            mLoopHorizontalScrollRectHeroBuff.Create<UIHeroItem>(mGoHeroBuff, ProviderHeroBuffData);
            mLoopVerticalScrollRectActvBtn.Create<UIActvItem>(mGoItem, ProviderActvData);
            mLoopHorizontalScrollRectServiceRewardRect.Create<UIRewardItem>(mGoRewardItem, ProvideItemData);

            // The reward-box red point is attached here once for both modes, while the
            // mode-dependent red points are attached in OnShown.
            mBtnRewardBox.AddRedPoint(RedPointType.FishingReward, RedPointMode.Point, true);
        }

        private void OnLoadBattle() {
        }

        /// <summary>
        /// Rebuilds the per-weapon damage colours on every Refresh, before any battle of the new
        /// mode starts.
        /// </summary>
        private void OnShownBattle() {
            InitBattleDamageColor();
        }

        /// <summary>
        /// Attaches the red points for the current mode, then runs Refresh. If MainActivityData is
        /// null, the lifted comparison with 0 is false, so the activity branch runs with activity
        /// ID 0 for the progress red point.
        /// </summary>
        protected override void OnShown() {
            base.OnShown();

            if (Data.MainActivityData?.ActivityID <= 0) {
                mBtnWeapon.AddRedPoint(RedPointType.FishingWeaponList, RedPointMode.Point, true);
                mBtnBtnHero.AddRedPoint(RedPointType.FishingHeroReward, RedPointMode.Point, true);
                mBtnBtnGoalReward.AddRedPoint(RedPointType.FishingGoalReward, RedPointMode.Point, true);
            } else {
                mBtnWeapon.AddRedPoint(RedPointType.ActivityFishingWeaponList, RedPointMode.Point, true);
                mGoBtnLvReward.AddRedPoint(RedPointType.ActivityProgress, Data.MainActivityData?.ActivityID ?? 0, RedPointMode.Point, true);
            }

            Refresh();
        }

        /// <summary>
        /// Sets the screen up for the current mode, then enters Idle. Each mode reads its own saved
        /// auto-battle flag and sets its scenery, and only the non-activity mode shows the fish
        /// list and reward box buttons. OnShown and OnChangeActv both end here.
        /// </summary>
        protected void Refresh() {
            // Clears the top-ranked player so the previous mode's rank panel data is not shown
            // before the new rank reply arrives through OnPullRankList.
            mActvTop1Score = 0;
            mActvTop1PlayerId = 0;
            OnShownBattle();

            if (Data.MainActivityData?.ActivityID > 0) {
                // Each activity has its own per-role key; for activity 7 the format gives
                // "7_AutoBattle".
                mAutoBattle = GamePlayerPrefs.GetBoolByRole(string.Format(AUTO_ACTIVITY_BATTLE, Data.MainActivityData.ActivityID), false);
                
                mBtnFishList.SetActive(false);
                mBtnRewardBox.SetActive(false);

                Data.FishingMgr.SetToNightEnvironment();
            } else {
                mBtnRewardBox.SetActive(true);
                mBtnFishList.SetActive(true);
            
                mAutoBattle = GamePlayerPrefs.GetBoolByRole(AUTO_BATTLE, false);

                Data.FishingMgr.SetToDayEnvironment();
            }
            
            // ChangeStatus does the actual Idle setup (ShowIdleView); assigning mStatus first does
            // not change that, since ChangeStatus sets it again.
            mStatus = FishingStatus.Idle;
            ChangeStatus(mStatus);

            // Weapon heroes are redrawn last, after the mode and scenery have been settled above.
            RefreshWeaponHero();
        }

        /// <summary>
        /// Rebuilds the activity button list, the hero panels and the rank request for the current
        /// mode; refill is passed through to RefreshCells. For the plain fishing mode it only sets
        /// the goal-reward and hero buttons and returns.
        /// </summary>
        protected void RefreshActivityInfo(bool refill = true) {
            mActvDatas.Clear();
            mActvDatas.AddRange(Player.GetMeta<ActivityMeta>().GetOpenActivityFishing());

            mGoActvBtn.SetActive(mActvDatas.Count > 0);

            if (mActvDatas.Count > 0) {
                if (Data.MainActivityData?.ActivityID > 0) {
                    // In activity mode the current activity is swapped for entry 0, the way back
                    // to plain fishing. With open activities [5, 7, 9] and current 7 the list
                    // becomes [0, 5, 9]; if the current ID is not in the list, 0 is still put
                    // first.
                    mActvDatas.Remove(Data.MainActivityData.ActivityID);
                    mActvDatas.Insert(0, 0);
                }

                mLoopVerticalScrollRectActvBtn.totalCount = mActvDatas.Count;
                mLoopVerticalScrollRectActvBtn.RefreshCells(refill);    
            }

            // True only for a positive activity ID; a null MainActivityData also gives false here.
            var actvStatus = Data.MainActivityData?.ActivityID > 0;

            mGoActvLimit.SetActive(actvStatus);
            mGoBtnLvReward.SetActive(actvStatus);
            mBtnBtnGoalReward.SetActive(!actvStatus);
            // The rank panel starts hidden on every refresh; RefreshRankInfo shows it once a top
            // score above zero is known.
            mGoActvLevel.SetActive(false);

            if (actvStatus == false) {
                var fishingMeta = Player.GetMeta<FishingMeta>();

                // Outside activities the hero button stays visible until FishingMeta reports the
                // hero reward as claimed.
                mBtnBtnHero.SetActive(!fishingMeta.CheckHeroRewardClaimed());
                return;
            }

            mBtnBtnHero.SetActive(false);
            
            // The rank type comes from the activity config, or 0 without one; OnPullRankList only
            // accepts replies of this rank type.
            mRankType = Player.GetMeta<ActivityMeta>().GetActivityCfg(Data.MainActivityData.ActivityID)?.RankID ?? 0;
            
            mHeroBuffDatas = Player.GetMeta<ActivityMeta>().GetActivityFishingBuffHeroIDs(Data.MainActivityData.ActivityID);
            
            mGoHeroBuffRoot.SetActive(mHeroBuffDatas.Count > 0);
            // The required-hero tips appear only when the activity asks for at least one hero.
            mGoTips1.SetActive(Player.GetMeta<ActivityMeta>().GetActivityFishingHeroNum(Data.MainActivityData.ActivityID) > 0);
            
            mLoopHorizontalScrollRectHeroBuff.totalCount = mHeroBuffDatas.Count;
            mLoopHorizontalScrollRectHeroBuff.RefreshCells(refill);
            
            mHeroNeedDatas = Player.GetMeta<ActivityMeta>().GetActivityFishingNeedHeroIDs(Data.MainActivityData.ActivityID);
            mGoHeroNeedRoot.SetActive(mHeroNeedDatas.Count > 0);
                
            mLoopHorizontalScrollRectHeroNeed.totalCount = mHeroNeedDatas.Count;
            mLoopHorizontalScrollRectHeroNeed.RefreshCells(refill);
                
            mGARBEZOTextHeroNum.text = LocalizationMgr.Format("Text_Idle_Actv_Hero_Num", Player.GetMeta<ActivityMeta>().GetActivityFishingHeroNum(Data.MainActivityData.ActivityID));
            mGARBEZOTextBuff.text = LocalizationMgr.Format("Text_Idle_Actv_Hero_Gain", Player.GetMeta<ActivityMeta>().GetActivityFishingGainValue(Data.MainActivityData.ActivityID));
                
            // Sends the top-1 rank request; the reply comes back through OnPullRankList, which
            // then fills the rank panel.
            ReqGetTop1Score();
        }

        /// <summary>
        /// Picks which server-wide level reward to show, treating mActvTop1Score as the highest
        /// level reached on the server. Levels at or below it that are not yet received compete for
        /// the lowest claimable level, and levels above it compete for the nearest future level. A
        /// claimable level wins over a future one. With reward levels {10, 20, 30}, top score 25
        /// and level 10 already received, the panel shows level 20 as claimable; with all three
        /// received and score 35 the panel is hidden.
        /// </summary>
        private void RefreshServiceReward() {
            // int.MaxValue marks "none found" for both searches.
            var claimBaseLevel = int.MaxValue;
            var minReachFutureLevel = int.MaxValue;

            var groupLevel = Player.GetMeta<ActivityMeta>().GetActivityGroupLevel(Data.MainActivityData.ActivityID);
            
            foreach (var level in Player.GetMeta<ActivityMeta>().GetActivityFishingServerRewardLevels(Data.MainActivityData.ActivityID)) {
                if (level > mActvTop1Score) {
                    if (level < minReachFutureLevel) {
                        minReachFutureLevel = level;
                    }
                } else {
                    // The received check uses the same NewCfgID(groupLevel, level) key that
                    // OnBtnServiceRewardTrigger sends when claiming.
                    if (level < claimBaseLevel && Player.GetMeta<ActivityMeta>().GetSubActivityReceived(Data.MainActivityData.ActivityID, FishingConst.NewCfgID(groupLevel, level)) == false) {
                        claimBaseLevel = level;
                    }
                }
            }

            if (claimBaseLevel == int.MaxValue && minReachFutureLevel == int.MaxValue) {
                mGoReward.SetActive(false);
                return;
            }

            mGoReward.SetActive(true);

            // mShowLevel and mCanReceive are kept for the claim handler and for ProvideItemData,
            // so they must be set before RefreshCells binds the cells.
            mShowLevel = claimBaseLevel != int.MaxValue ? claimBaseLevel : minReachFutureLevel;
            mCanReceive = !(claimBaseLevel == int.MaxValue);
            mGoBtnServiceReward.SetActive(mCanReceive);
                
            mGARBEZOTextServiceRewardTitle.text = LocalizationMgr.Format("Text_Idle_Actv_Sever_Level", mShowLevel);

            // A missing level config gives endow ID 0 for the preview.
            var endowID = CIdleLevel.I(FishingConst.NewCfgID(groupLevel, mShowLevel))?.SeverReward ?? 0;
            mEndowItemDatas = EndowHelper.GetPreviewEndowItems(endowID);
                
            mLoopHorizontalScrollRectServiceRewardRect.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectServiceRewardRect.RefreshCells(true);
        }
        
        /// <summary>
        /// Shows the top player and the server reward only in activity mode and only while Idle.
        /// Rank replies that arrive during a battle still update the stored top score but leave the
        /// panel alone.
        /// </summary>
        protected void RefreshRankInfo() {
            if (mStatus != FishingStatus.Idle) {
                return;
            }
            
            if (Data.MainActivityData?.ActivityID <= 0) {
                return;
            }

            // A top score of zero or below hides the panel and skips the reward search.
            if (mActvTop1Score <= 0) {
                mGoActvLevel.SetActive(false);
                return;
            }

            mGoActvLevel.SetActive(true);
                
            mGARBEZOTextMaxLevel.text = $"{mActvTop1Score}";
            UIHelper.ShowPlayerBasicCacheInfo(mActvTop1PlayerId, mGARBEZOTextMaxPlayer);

            RefreshServiceReward();
        }


        /// <summary>
        /// Saves the auto-battle flag under the key of the mode being left before the activity ID
        /// changes. Reversing the order would save it under the new mode's key, and the new mode's
        /// own flag is then loaded in Refresh.
        /// </summary>
        protected void OnChangeActv(long activityID) {
            if (Data.MainActivityData?.ActivityID > 0) {
                GamePlayerPrefs.SetByRole(string.Format(AUTO_ACTIVITY_BATTLE, Data.MainActivityData.ActivityID), mAutoBattle);    
            } else {
                GamePlayerPrefs.SetByRole(AUTO_BATTLE, mAutoBattle);     
            }
            
            Data.MainActivityData.ActivityID = activityID;
            
            Refresh();
        }

        /// <summary>
        /// Saves the auto-battle flag under the current mode's key, stops the battle, then kills
        /// the reward-progress tween and the fish sequence so no callback runs on the hidden
        /// window.
        /// </summary>
        protected override void OnHidden() {
            if (Data.MainActivityData?.ActivityID > 0) {
                GamePlayerPrefs.SetByRole(string.Format(AUTO_ACTIVITY_BATTLE, Data.MainActivityData.ActivityID), mAutoBattle);    
            } else {
                GamePlayerPrefs.SetByRole(AUTO_BATTLE, mAutoBattle);     
            }
            
            ResetBattle();

            if (mTweener != null) {
                mTweener.Kill();
                mTweener = null;
            }

            if (mSeqFishing != null) {
                mSeqFishing.Kill();
                mSeqFishing = null;
            }

            base.OnHidden();
        }

        /// <summary>
        /// Each handler is registered with this window as owner, which lets UnregisterEvent drop
        /// them all in one call.
        /// </summary>
        protected override void RegisterEvent() {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent(TEventType.FishingLevelChanged, OnFishingLevelChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.FishingWeaponHeroChanged, OnFishingWeaponHeroChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FishingWeaponHeroUnSet, OnFishingWeaponHeroUnSet, this);
            EventMgr.I.RegisterEvent(TEventType.AutoBattle, OnAutoBattle, this);
            EventMgr.I.RegisterEvent(TEventType.PullHangupReward, RefreshRewardProgress, this);
            EventMgr.I.RegisterEvent(TEventType.GetHangupReward, RefreshRewardProgress, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GetFishingGoalReward, GetFishingGoalReward, this);
            EventMgr.I.RegisterEvent(TEventType.GetFishingHeroReward, GetFishingHeroReward, this);
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Only resource 1011 is shown here, the same ID ShowIdleView reads when entering Idle.
        /// </summary>
        private void OnResChanged(int resID, long resCount, string reason) {
            if (resID == 1011) {
                mTextFishingCoinNum.SetLongText(resCount);
            }
        }

        /// <summary>
        /// A level change moves the screen to Idle from any state, which also stops a running
        /// battle and rebuilds the level strip.
        /// </summary>
        private void OnFishingLevelChanged() {
            ChangeStatus(FishingStatus.Idle);
        }

        private void OnFishingWeaponHeroChanged(int weaponID, int heroID) {
            RefreshWeaponHero();
        }
        
        /// <summary>
        /// Only updates for the activity on screen are handled; the int argument is not read.
        /// refill false is passed on to the lists' RefreshCells.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityID, int a) {
            if (activityID != Data.MainActivityData?.ActivityID) {
                return;
            }

            RefreshActivityInfo(false);
        }

        private void GetFishingGoalReward(int id) {
        }

        /// <summary>
        /// In activity mode the hero button is already hidden by RefreshActivityInfo, so only plain
        /// fishing needs to hide it here.
        /// </summary>
        private void GetFishingHeroReward() {
            if (Data.MainActivityData?.ActivityID > 0) {
                return;
            }
            
            mBtnBtnHero.SetActive(false);
        }
        
        private void OnFishingWeaponHeroUnSet(int weaponID) {
            RefreshWeaponHero();
        }

        /// <summary>
        /// Going through Idle first resets the battle and redraws the idle panels; Fishing then
        /// hides them and starts the bite animation, whose PlayAnim call kills the idle loop that
        /// Idle started.
        /// </summary>
        private void OnAutoBattle() {
            ChangeStatus(FishingStatus.Idle);
            ChangeStatus(FishingStatus.Fishing);
        }
        
        /// <summary>
        /// Accepts only a first-page reply for mRankType with at least one entry, then keeps the
        /// first entry's score and player ID. A first-page reply with an empty list clears a
        /// previously known top score. A first entry whose score is 0 leaves the stored values
        /// unchanged.
        /// </summary>
        private void OnPullRankList(PullRankListAck msg) {
            if (Data.MainActivityData?.ActivityID <= 0) {
                return;
            }
            
            if (msg.key.rankType != mRankType || msg.begin != 0 || msg.totalRanklist?.Count <= 0) {
                if (mActvTop1Score != 0 && msg.begin == 0 && msg.totalRanklist.Count <= 0) {
                    mActvTop1Score = 0;
                    mActvTop1PlayerId = 0;
                    RefreshRankInfo();
                }
                return;
            }
            
            // Index 0 is the top-ranked entry of the first page.
            RankSlotItemData data = msg.totalRanklist[0];
            if (data.score != 0) {
                mActvTop1Score = data.score;
                mActvTop1PlayerId = data.id;
                RefreshRankInfo();
            }
        }
        
        /// <summary>
        /// Asks RankMeta for the rank list of mRankType and the current activity; OnPullRankList
        /// reads only the first entry of the reply.
        /// </summary>
        private void ReqGetTop1Score() {
            Player.GetMeta<RankMeta>().ReqPullRankList(mRankType, Data.MainActivityData?.ActivityID ?? 0, 0, 1, 0, 0);
        }

        /// <summary>
        /// For each auto weapon, looks up the assigned hero in ActivityMeta in activity mode or in
        /// FishingMeta otherwise and tells FishingMgr which appearance to show.
        /// </summary>
        private void RefreshWeaponHero() {
            foreach (var weaponID in FishingConst.AutoWeaponIDs) {
                int heroID = 0;

                if (Data.MainActivityData?.ActivityID > 0) {
                    heroID = Player.GetMeta<ActivityMeta>().GetActivityFishingWeaponHeroID(Data.MainActivityData.ActivityID, weaponID);
                } else {
                    heroID = Player.GetMeta<FishingMeta>().GetWeaponHeroID(weaponID);
                }
                
                // If the player owns the hero, its DressID is used; otherwise the raw hero ID is
                // passed on, so 0 stays 0.
                var dressID = Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroID)?.DressID ?? heroID;
                
                Data.FishingMgr.ShowWeaponHero(weaponID, dressID);

                // Weapon 2 also toggles its animation by whether a hero is set. ResetWeaponAnim
                // skips this weapon, so its state is set only here and in ShowWeaponAnim.
                if (weaponID == 2) {
                    Data.FishingMgr.ShowWeaponAnim(weaponID, heroID != 0);    
                }
            }
        }

        /// <summary>
        /// Single entry point for state changes. It always stops the battle timer and bars and
        /// kills the reward-progress tween before drawing the new state; ShowIdleView starts that
        /// tween again through RefreshRewardProgress.
        /// </summary>
        private void ChangeStatus(FishingStatus status) {
            ResetBattle();
            
            mTweener?.Kill();

            mStatus = status;
            
            switch (mStatus) {
                case FishingStatus.None: {
                    ShowNoneView();
                    break;
                }
                case FishingStatus.Idle: {
                    ShowIdleView();
                    break;
                }
                case FishingStatus.Fishing: {
                    ShowFishingView();
                    break;
                }
                case FishingStatus.Catch: {
                    ShowCatchView();
                    break;
                }
                case FishingStatus.Victory: {
                    ShowResultView(true);
                    break;
                }
                case FishingStatus.Defeat: {
                    ShowResultView(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Per-weapon attack state for the current battle, replaced by InitBattle at each battle
        /// start. AttackTimes and LastAttackTime are written during the fight.
        /// </summary>
        private Dictionary<int, WeaponAttackInfo> mWeaponAttackInfos = new Dictionary<int, WeaponAttackInfo>();
        /// <summary>
        /// Current screen state; OnBtnTouchTrigger and RefreshRankInfo act only while it is Idle.
        /// </summary>
        private FishingStatus mStatus;

        private void ShowNoneView() {
        }

        /// <summary>
        /// Shows the idle panels, refreshes activity data, coin count and reward progress, then
        /// rebuilds the level strip around the current level and starts the idle fish loop.
        /// </summary>
        private void ShowIdleView() {
            D.I?.Info("[UIIdleMain] ShowIdleView");

            mGoTips.SetActive(true);
            mGoLevel.SetActive(true);
            mGoCommon.SetActive(true);
            mGoBottom.SetActive(true);
            mGoBattle.SetActive(false);
            mGoFishing.SetActive(true);
            mGoBattleLv.SetActive(false);

            RefreshActivityInfo();

            mTextFishingCoinNum.SetLongText(Player.GetMeta<ResMeta>().GetRes(1011));

            RefreshRewardProgress();
            
            // Activity ID 0 selects plain fishing data; only currentLevel is used here.
            Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(Data.MainActivityData?.ActivityID ?? 0, out var currentLevel, out var finishLevel, out var groupLevel, out var maxLevel, out var minLevel, out var errLevel);
            
            // OFFSET_NUM is 3, so the strip always has 7 entries; with currentLevel 12 it holds 9
            // to 15.
            var startLevel = currentLevel - OFFSET_NUM;
            var endLevel = currentLevel + OFFSET_NUM;
            
            mShowLevels.Clear();
            
            for (int i = startLevel; i <= endLevel; i++) {
                mShowLevels.Add(i);
            }
            
            // Setting the child count makes the controller rebind every child through BindUnitData
            // with the new mShowLevels.
            mChildGroupControllerLevelGroup.RefreshChildCount(mShowLevels.Count);
            
            ResetWeaponAnim();
            
            PlayAnim(ANIM_IDLE);
        }

        /// <summary>
        /// Reward-progress tween, created by RefreshRewardProgress and killed by ChangeStatus and
        /// OnHidden.
        /// </summary>
        private Tweener mTweener;

        /// <summary>
        /// Fills the reward-box progress from FishingMeta's hangup window. It is empty when
        /// FinishLevel is 0 and full once the current time passes HangupEndTime. Otherwise a tween
        /// runs the elapsed value up to the total over the remaining time, and the fill is elapsed
        /// divided by total on each update.
        /// </summary>
        private void RefreshRewardProgress() {
            var meta = Player.GetMeta<FishingMeta>();

            if (meta.FinishLevel == 0) {
                mImageRwdProgress.fillAmount = 0;
                return;
            }

            var now = GameTime.Time;

            // GameTime.Time is compared directly with the hangup start and end times, so all three
            // share one unit.
            if (now > meta.HangupEndTime) {
                mImageRwdProgress.fillAmount = 1;
                return;
            }

            mTweener?.Kill();

            var total = meta.HangupEndTime - meta.HangupStartTime;
            var val = now - meta.HangupStartTime;
            // Times are in milliseconds. With start 0, end 60000 and now 15000, val is 15000, the
            // tween runs 45 seconds, and the fill moves from 0.25 to 1.
            float time = (total - val) / 1000f;
            
            // The tween drives the captured local val; only OnUpdate copies it into the image, and
            // OnComplete clears the field so it no longer points at a finished tween.
            mTweener = DOTween.To(() => {
                        return val;
                    },  x => val = x, total, time)
                .OnUpdate(() => {
                    mImageRwdProgress.fillAmount = (float)val / total;
                })
                .OnComplete(() => {
                    mTweener = null;
                });
        }

        /// <summary>
        /// Hides everything but the fishing area, loads the target fish icon and plays the bite
        /// animation, whose completion moves the screen to Catch.
        /// </summary>
        private void ShowFishingView() {
            D.I?.Info("[UIIdleMain] ShowFishingView");

            mGoTips.SetActive(false);
            mGoLevel.SetActive(false);
            mGoCommon.SetActive(false);
            mGoBottom.SetActive(false);
            mGoBattle.SetActive(false);
            mGoActvBtn.SetActive(false);
            mGoActvLevel.SetActive(false);
            mGoActvLimit.SetActive(false);
            mGoFishing.SetActive(true);
            mGoBattleLv.SetActive(false);

            mGoEffect.SetActive(false);

            SetFish();

            PlayAnim(ANIM_BITE);
        }

        /// <summary>
        /// Resets the icon pose, then shows the boss fish of the level config found with the
        /// errLevel output; a missing level or fish config keeps the previous icon.
        /// </summary>
        private void SetFish() {
            ResetFishIcon();
            Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(Data.MainActivityData?.ActivityID ?? 0, out var currentLevel, out var finishLevel, out var groupLevel, out var maxLevel, out var minLevel, out var errLevel);
            var cfg = CIdleLevel.I(errLevel);
            if (cfg != null) {
                var fishCfg = CIdleFish.I(cfg.Boss);
                if (fishCfg != null) {
                    UIHelper.SetImageWithDisplayKey(mImageFishIcon, fishCfg.Icon);
                }
            }
        }

        /// <summary>
        /// Tap-speed limits used by Attack: each accepted tap adds 150, and the total is clamped to
        /// 0..1000.
        /// </summary>
        private const float MAX_SPEED = 1000;
        private const float TAP_ADD_SPEED = 150;
        private float mSpeed;
        private int mBossHp;
        private int mMaxBossHp;
        /// <summary>
        /// Damage number colours per weapon ID, filled by InitBattleDamageColor; weapons without an
        /// entry keep the damage data's default colour.
        /// </summary>
        private Dictionary<int, Color> mDamageColors = new Dictionary<int, Color>();
        private List<BattleDamageData> mDamageDatas = new List<BattleDamageData>();

        /// <summary>
        /// Switches to the battle layout (blood bar, level title, fish area) and starts the timed
        /// battle together with the looping fight animation.
        /// </summary>
        private void ShowCatchView() {
            
            D.I?.Info("[UIIdleMain] ShowCatchView");
            
            mGoTips.SetActive(false);
            mGoLevel.SetActive(false);
            mGoCommon.SetActive(false);
            mGoBottom.SetActive(false);

            mGoActvBtn.SetActive(false);
            mGoActvLevel.SetActive(false);
            mGoActvLimit.SetActive(false);

            mGoBattle.SetActive(true);
            mGoFishing.SetActive(true);
            mGoBattleLv.SetActive(true);

            StartBattle();
            PlayAnim(ANIM_FIGHT);
        }

        /// <summary>
        /// Leaving a battle goes straight back to Idle with no result window.
        /// </summary>
        private void OnBtnBattleReturnTrigger(GameObject go, PointerEventData data) {
            CancelCatch();
        }

        /// <summary>
        /// In activity mode the activity rank opens; otherwise the general rank window opens with
        /// rank type 4.
        /// </summary>
        private void OnBtnRankTrigger(GameObject go, PointerEventData data) {
            if (Data.MainActivityData?.ActivityID > 0) {
                UIHelper.ShowActivityRank(Data.MainActivityData.ActivityID);
            } else {
                WndMgr.Show<UIRank>(new UIRankDataEx() {
                    RankType = 4
                });   
            }
            
        }

        /// <summary>
        /// Parses each weapon's DamageColor as an HTML colour, adding a leading '#' when it is
        /// missing, so "FF0000" becomes "#FF0000".
        /// </summary>
        private void InitBattleDamageColor() {
            foreach (var weaponID in FishingConst.WeaponIDs) {
                var weaponCfg =  CIdleWeapon.I(weaponID);
                if (weaponCfg != null) {
                    var color = weaponCfg.DamageColor;
                    if (!weaponCfg.DamageColor.StartsWith("#")) {
                        color = "#" + weaponCfg.DamageColor;
                    }
                    ColorUtility.TryParseHtmlString(color, out var viewColor);
                    mDamageColors[weaponID] = viewColor;
                }
            }
        }
        
        /// <summary>
        /// Opens the victory or defeat window, switches off the weapon animations and returns to
        /// Idle. The victory window gets the auto-battle flag and activity ID.
        /// </summary>
        private void ShowResultView(bool isVictory) {
            D.I?.Info("[UIIdleMain] ShowResultView");

            if (isVictory) {
                WndMgr.Show<UIIdleVictory>(new UIIdleVictoryData() {isAutoBattle = mAutoBattle, ActivityId = Data.MainActivityData?.ActivityID ?? 0});
            } else {
                WndMgr.Show<UIIdleDefeat>();
            }

            ResetWeaponAnim();

            ChangeStatus(FishingStatus.Idle);
        }

        /// <summary>
        /// Copies the local position, rotation and scale of the FishIconReset marker onto the icon,
        /// undoing the moves, punches and zero scale left by earlier animations.
        /// </summary>
        private void ResetFishIcon() {
            var trans = mImageFishIcon.transform;
            trans.localPosition = mGoFishIconReset.transform.localPosition;
            trans.localRotation = mGoFishIconReset.transform.localRotation;
            trans.localScale = mGoFishIconReset.transform.localScale;
        }

        /// <summary>
        /// Turns off the animation of every auto weapon except weapon 2, whose animation follows
        /// hero assignment in RefreshWeaponHero.
        /// </summary>
        private void ResetWeaponAnim() {
            foreach (var weaponID in FishingConst.AutoWeaponIDs) {
                if (weaponID != 2) {
                    Data.FishingMgr.ShowWeaponAnim(weaponID, false);    
                }
            }
        }

        #region Battle        

        /// <summary>
        /// Battle timer: the sequence drives mBattleLeftTime from mBattleTotalTime down to 0, both
        /// in seconds.
        /// </summary>
        private Sequence mTimeVernierSequence;
        private float mBattleTotalTime;
        private float mBattleLeftTime;

        /// <summary>
        /// Reads the current level config, names the fish, prepares weapon attack state and the
        /// auto button, sets boss HP, and starts a linear timer whose updates run OnUpdateBattle
        /// and whose end runs OnTimeVernierComplete.
        /// </summary>
        private void StartBattle() {
            Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(Data.MainActivityData?.ActivityID ?? 0, 
                out var currentLevel, out var finishLevel, out var groupLevel, out var maxLevel, out var minLevel, out var errLevel);
            
            // The level config key is the errLevel output, while the title below shows
            // currentLevel. A missing config leaves the battle layout without a timer.
            var levelCfg = CIdleLevel.I(errLevel);
            if (levelCfg == null) {
                D.I?.Error($"ShowCatchView: levelCfg is null, level:{currentLevel}");
                return;
            }
            
            var enemyCfg = CIdleFish.I(levelCfg.Boss);
            if (enemyCfg != null) {
                mTextFishName.text = enemyCfg.Name;
            }
            
            RefreshAutoBtn();
            InitBattle();
            ShowWeaponAnim();

            mGoEffect.SetActive(false);
            
            mBossHp = levelCfg.BossHp;
            mMaxBossHp = levelCfg.BossHp;
            mTextBloodNum.SetIntText(mBossHp);

            mGARBEZOTextLvNum.text = currentLevel.ToString();
            
            // TimeLimit is in milliseconds; 30000 becomes a 30-second battle.
            mBattleTotalTime = levelCfg.TimeLimit * 0.001f;
            mBattleLeftTime = mBattleTotalTime;
            
            // The time marker starts at StartPos and OnUpdateBattle moves it toward EndPos as time
            // runs out.
            mGoTimeVernier.transform.position = mGoStartPos.transform.position;

            // Any earlier timer is killed so two timers never update the same battle.
            if (mTimeVernierSequence != null) {
                mTimeVernierSequence.Kill();
            }
            mTimeVernierSequence = DOTween.Sequence();
            mTimeVernierSequence.Append(DOTween.To(() => {
                        return mBattleLeftTime;
                    },  x => mBattleLeftTime = x, 0, levelCfg.TimeLimit*0.001f)
                    .OnUpdate(OnUpdateBattle)
                    .SetEase(Ease.Linear))
                .OnComplete(OnTimeVernierComplete);
        }

        /// <summary>
        /// Called on each timer update. It moves the time marker, rebuilds boss HP from full by
        /// counting each weapon's finished attack intervals, queues damage numbers for weapons
        /// whose count changed since the last update, and ends the battle once HP reaches zero.
        /// </summary>
        private void OnUpdateBattle() {
            var progress = Mathf.Clamp01(mBattleLeftTime / mBattleTotalTime);
            
            // progress is 1 at the start (marker on StartPos) and 0 at the end (marker on EndPos).
            mGoTimeVernier.transform.position = Vector3.Lerp(mGoEndPos.transform.position, mGoStartPos.transform.position, progress);
            
            mDamageDatas.Clear();
            var passTime = mBattleTotalTime - mBattleLeftTime;
            // HP is recomputed from full on every update rather than reduced step by step.
            mBossHp = mMaxBossHp;
            
            foreach (var info in mWeaponAttackInfos.Values) {
                if (info.AttackInterval > 0) {
                    // AttackInterval is in milliseconds. With interval 500 and 1.2 seconds passed,
                    // times is floor(1.2 / 0.5) = 2, and a weapon with damage 10 takes 20 off the
                    // HP.
                    var times = (int) Math.Floor(passTime / (info.AttackInterval * 0.001));
                    // A damage number is queued only when the count changes. Weapon key 1 starts
                    // at -1, so its count of 0 on the first update already queues one; the others
                    // start at 0, so their first number comes after one full interval.
                    if (times != info.AttackTimes && info.Damage > 0) {
                        var damageData = new BattleDamageData() {
                            damage = -info.Damage,
                            typ = DamageType.Fishing,
                            isOwn = false
                        };

                        if (mDamageColors.TryGetValue(info.WeaponID, out var color)) {
                            damageData.damageColor = color;
                        }
                        var weaponPos = Data.FishingMgr.GetWeaponAttackPos(info.WeaponID);
                        if (weaponPos != null) {
                            damageData.position = weaponPos.transform.position;
                        }
                        mDamageDatas.Add(damageData);    
                    }
                    // The count is stored even when no number is queued, so the same interval is
                    // never shown twice.
                    info.AttackTimes = times;
                    mBossHp -= info.AttackTimes * info.Damage;
                }
            }

            if (mDamageDatas.Count > 0) {
                 // All numbers from one update go to the HUD monitor in a single call.
                 Singleton<HUDEventMonitor>.Instance.PopDamage<UIIdleMain>(mDamageDatas);
             }
            
            // Zero HP ends the battle early through BattleEnd, which kills the timer.
            if (mBossHp <= 0) {
                mBossHp = 0;
                BattleEnd();
            }
            
            mTextBloodNum.SetIntText(mBossHp);
            // The blood bar shows remaining HP as a fraction of full HP.
            mSliderBloodBar.value = (float)mBossHp / (float)mMaxBossHp;
        }

        /// <summary>
        /// Loads the attack state for the current mode from FishingMeta and resets the interval
        /// counters, weapon key 1 to -1 and all others to 0, so OnUpdateBattle counts from the
        /// start of this battle.
        /// </summary>
        private void InitBattle() {
            var meta = Player.GetMeta<FishingMeta>();
            mWeaponAttackInfos = meta.GetWeaponAttackInfos(Data.MainActivityData?.ActivityID ?? 0);
            foreach (var kv in mWeaponAttackInfos) {
                if (kv.Key == 1) {
                    kv.Value.AttackTimes = -1;
                } else {
                    kv.Value.AttackTimes = 0;
                }
            }
            mSpeed = 0f;
        }

        /// <summary>
        /// The auto group is always shown in activity mode, and in plain fishing only once
        /// FinishLevel reaches IdleAutoBtnShowLevel; exactly one of the on and off buttons is
        /// visible.
        /// </summary>
        private void RefreshAutoBtn() {
            var meta = Player.GetMeta<FishingMeta>();
            mGoAuto.SetActive(Data.MainActivityData?.ActivityID > 0 || !(meta.FinishLevel < CConstCfg.Instance.IdleAutoBtnShowLevel));
            mBtnAutoOn.SetActive(mAutoBattle);
            mBtnAutoOff.SetActive(!mAutoBattle);
        }

        /// <summary>
        /// Turns on each auto weapon's animation when FishingMeta has a hero assigned to it; this
        /// uses FishingMeta in both modes.
        /// </summary>
        private void ShowWeaponAnim() {
            var meta = Player.GetMeta<FishingMeta>();
            var fishingMgr = Data.FishingMgr;

            foreach (var weaponID in FishingConst.AutoWeaponIDs) {
                var heroID = meta.GetWeaponHeroID(weaponID);

                fishingMgr.ShowWeaponAnim(weaponID, heroID != 0);
            }
        }

        /// <summary>
        /// Timer end: the boss still has HP here unless OnUpdateBattle already brought it to zero.
        /// </summary>
        private void OnTimeVernierComplete() {
            BattleEnd();
        }

        /// <summary>
        /// Stops the timer and zeroes both bars and the tap speed. Killing the sequence does not
        /// run its OnComplete, so a stopped battle never reaches OnTimeVernierComplete.
        /// </summary>
        private void ResetBattle() {
            if (mTimeVernierSequence != null) {
                mTimeVernierSequence.Kill();
            }
            mTimeVernierSequence = null;
            mSliderBloodBar.value = 0;
            mSliderTapBar.value = 0;
            mSpeed = 0;
        }

        /// <summary>
        /// isVictory is true when the boss HP reached zero; that case plays the victory
        /// animation.
        /// </summary>
        private void BattleEnd() {
            // The timer is killed before the animation starts, so a BattleEnd reached from
            // OnUpdateBattle is not followed by a second one from OnTimeVernierComplete.
            ResetBattle();
            var isVictory = mBossHp <= 0;
            if (isVictory) {
                PlayAnim(ANIM_VICTORY);
            } else {
                PlayAnim(ANIM_DEFEAT);
            }
        }

        /// <summary>
        /// Maps the boss HP to the outcome state: zero or below is Victory, anything else Defeat.
        /// </summary>
        private FishingStatus Result {
            get {
                if (mBossHp <= 0) {
                    return FishingStatus.Victory;
                }

                return FishingStatus.Defeat;
            }
        }

        /// <summary>
        /// Stops the battle and returns to Idle with no result window.
        /// </summary>
        private void CancelCatch() {
            ResetBattle();
            ChangeStatus(FishingStatus.Idle);
        }
        
        /// <summary>
        /// Tap attack with weapon key 1, accepted only when at least AttackInterval has passed on
        /// the local clock since the last accepted tap. It raises the tap speed, takes the weapon's
        /// damage off the boss HP and ends the battle at zero.
        /// </summary>
        private void Attack() {
            if (mWeaponAttackInfos.TryGetValue(1, out var info) && GameTime.LocalTime - info.LastAttackTime >= info.AttackInterval) {
                mSpeed += TAP_ADD_SPEED;
                mSpeed = Mathf.Clamp(mSpeed, 0, MAX_SPEED);
                
                info.LastAttackTime = GameTime.LocalTime;
                mBossHp -= info.Damage;
                if (mBossHp <= 0) {
                    mBossHp = 0;
                    BattleEnd();
                }
            }
        }
        #endregion
        
        #region  AutoBattle
        /// <summary>
        /// Per-role preference keys for the auto-battle flag: one fixed key for plain fishing and
        /// one formatted with the activity ID for each activity.
        /// </summary>
        private const string AUTO_BATTLE = "AutoBattle";
        private const string AUTO_ACTIVITY_BATTLE = "{0}_AutoBattle";
        /// <summary>
        /// Auto-battle flag for the current mode, loaded in Refresh and saved by OnChangeActv and
        /// OnHidden.
        /// </summary>
        private bool mAutoBattle;

        /// <summary>
        /// The visible "on" button is the one that switches auto battle off.
        /// </summary>
        private void OnBtnAutoOnTrigger(GameObject go, PointerEventData data) {
            mAutoBattle = false;
            RefreshAutoBtn();
        }

        /// <summary>
        /// Turning auto battle on needs IdleAutoUnlockLevel in plain fishing; activity mode has no
        /// level check.
        /// </summary>
        private void OnBtnAutoOffTrigger(GameObject go, PointerEventData data) {
            var meta = Player.GetMeta<FishingMeta>();
            if (Data.MainActivityData?.ActivityID <= 0 && meta.FinishLevel < CConstCfg.Instance.IdleAutoUnlockLevel) {
                UIHelper.PopTips(LocalizationMgr.Format("Text_Idle_Auto_Unlock_Level", CConstCfg.Instance.IdleAutoUnlockLevel));
                return;
            }

            mAutoBattle = true;
            RefreshAutoBtn();
        }
        #endregion       

        /// <summary>
        /// Names accepted by PlayAnim; any other name only kills the running sequence.
        /// </summary>
        private const string ANIM_BITE = "Bite";
        private const string ANIM_FIGHT = "Fight";
        private const string ANIM_VICTORY = "Victory";
        private const string ANIM_DEFEAT = "Defeat";
        private const string ANIM_IDLE = "Idle";

        /// <summary>
        /// Fish icon sequence for the current animation; each PlayAnim call and OnHidden kill the
        /// previous one.
        /// </summary>
        private Sequence mSeqFishing;

        /// <summary>
        /// Kills the running fish sequence and builds the one for animName. The Bite, Victory and
        /// Defeat sequences move the screen to Catch, Victory and Defeat when they complete, Fight
        /// loops until the next call, and Idle restarts itself with a new random fish.
        /// </summary>
        private void PlayAnim(string animName) {
            if (mSeqFishing != null) {
                mSeqFishing.Kill();
                mSeqFishing = null;
            }

            // Bite: two sequences joined to run in parallel, a rise to PosTop and a drop to
            // PosCenter (0.5 + 0.3 s) and a swell to 1.5 and back to 1 (0.5 + 0.3 s), so both end
            // together after 0.8 seconds.
            if (animName == ANIM_BITE) {
                ResetFishIcon();

                mSeqFishing = DOTween.Sequence();

                var seq1 = DOTween.Sequence();
                seq1.Append(mImageFishIcon.transform.DOMoveY(mGoPosTop.transform.position.y, 0.5f));
                seq1.Append(mImageFishIcon.transform.DOMoveY(mGoPosCenter.transform.position.y, 0.3f));
                seq1.SetEase(Ease.InOutQuint);

                var seq2 = DOTween.Sequence();
                seq2.Append(mImageFishIcon.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f));
                seq2.Append(mImageFishIcon.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
                seq2.SetEase(Ease.OutQuad);

                mSeqFishing.Join(seq1);
                mSeqFishing.Join(seq2);
                mSeqFishing.OnComplete(() => {
                    ChangeStatus(FishingStatus.Catch);
                });

                mSeqFishing.Play();
            } else if (animName == ANIM_FIGHT) {
                mSeqFishing = DOTween.Sequence();
                mSeqFishing.Append(mImageFishIcon.transform.DOPunchPosition(new Vector3(100, 20, 0), 1f, 10, 1f));
                mSeqFishing.SetEase(Ease.InOutQuad);
                mSeqFishing.SetLoops(-1);
                mSeqFishing.Play();
            } else if (animName == ANIM_VICTORY) {
                mSeqFishing = DOTween.Sequence();
                mSeqFishing.Append(mImageFishIcon.transform.DOMoveY(mGoPosTop.transform.position.y, 0.2f));
                mSeqFishing.Append(mImageFishIcon.transform.DOScale(new Vector3(0,0,0), 0.2f));
                mSeqFishing.SetEase(Ease.InOutQuad);
                mSeqFishing.OnComplete(() => {
                    ChangeStatus(FishingStatus.Victory);
                });
            } else if (animName == ANIM_DEFEAT) {
                mSeqFishing = DOTween.Sequence();
                mSeqFishing.Join(mImageFishIcon.transform.DOLocalMoveX(500f, 0.3f));
                var seq1 = DOTween.Sequence().AppendInterval(0.25f).Append(mImageFishIcon.transform.DOScale(new Vector3(0,0,0), 0.2f));
                mSeqFishing.Join(seq1);
                mSeqFishing.SetEase(Ease.InOutQuad);
                mSeqFishing.OnComplete(() => {
                    ChangeStatus(FishingStatus.Defeat);
                });
            } else if (animName == ANIM_IDLE) {
                ResetFishIcon();
                var cfg = CIdleFish.I(GetRandomFishID());
                if (cfg != null) {
                    UIHelper.SetImageWithDisplayKey(mImageFishIcon, cfg.Icon);
                }
                mSeqFishing = DOTween.Sequence();

                var seq1 = DOTween.Sequence();
                seq1.Append(mImageFishIcon.transform.DOMoveY(mGoPosTop.transform.position.y, 0.5f));
                seq1.Append(mImageFishIcon.transform.DOMoveY(mGoPosCenter.transform.position.y, 0.3f));
                seq1.SetEase(Ease.InOutQuint);

                var seq2 = DOTween.Sequence();
                seq2.Append(mImageFishIcon.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f));
                seq2.Append(mImageFishIcon.transform.DOScale(new Vector3(1f,1f,1f), 0.2f));
                seq2.Append(mImageFishIcon.transform.DOScale(new Vector3(0f,0f,0f), 0.1f));
                seq2.SetEase(Ease.OutQuad);

                mSeqFishing.Join(seq1);
                mSeqFishing.Join(seq2);
                
                // The pause bounds are in milliseconds; with 2000 and 5000 the pause is a random
                // length from 2 to 5 seconds.
                mSeqFishing.AppendInterval(UnityEngine.Random.Range(CConstCfg.Instance.IdleShowTimeDownLimit / 1000f, CConstCfg.Instance.IdleShowTimeUpLimit / 1000f));
                
                // The loop calls PlayAnim again, which kills this finished sequence and builds a
                // fresh one.
                mSeqFishing.OnComplete(() => {
                    PlayAnim(ANIM_IDLE);
                });            
            }
        }
        
        /// <summary>
        /// Collects every fish ID of every fish type listed under quality key 1 and returns one at
        /// random. It returns 0 when none are found, and then the idle icon stays unchanged if no
        /// fish config exists for 0.
        /// </summary>
        private int GetRandomFishID() {
            List<int> ids = new List<int>();
            if (CIdleFish.Instance.QualityInfos.TryGetValue(1, out var qua)) {
                foreach (var fishTypeId in qua.FishTypes) {
                    if (CIdleFish.Instance.FishTypeInfos.TryGetValue(fishTypeId, out var typ)) {
                        ids.AddRange(typ.IDs);
                    }
                }
            }

            if (ids.Count == 0) {
                return 0;
            }

            // The int overload of Random.Range excludes the upper bound, so the index stays within
            // the list.
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }
        
        /// <summary>
        /// Wrappers around the two hero template nodes, built in OnLoad.
        /// </summary>
        private UIHeroItem mHeroNeedItem;
        private UIHeroItem mHeroBuffItem;
        
        /// <summary>
        /// Rank type of the current activity and the top-ranked score and player; the score is
        /// compared with reward levels in RefreshServiceReward.
        /// </summary>
        private int mRankType;
        private long mActvTop1Score;
        private long mActvTop1PlayerId;
        
        /// <summary>
        /// Hero IDs for the required-heroes list, and below it the skin IDs for the buff list, both
        /// replaced by RefreshActivityInfo in activity mode.
        /// </summary>
        private IReadOnlyList<int> mHeroNeedDatas;
        
        private IReadOnlyList<int> mHeroBuffDatas;

        /// <summary>
        /// Binders run by the scroll lists for each visible cell; out-of-range indexes are ignored
        /// in case a cell is asked for after its list has shrunk.
        /// </summary>
        private void ProviderHeroNeedData(UIHeroItem item, int index) {
            if (index >= mHeroNeedDatas.Count || index < 0) {
                return;
            }
            item.BindData(mHeroNeedDatas[index]);
        }
        
        /// <summary>
        /// Set by RefreshServiceReward: whether the shown server reward can be claimed, which level
        /// it belongs to, and the items it previews.
        /// </summary>
        private bool mCanReceive;
        private int mShowLevel;
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        
        private void ProvideItemData(UIRewardItem model, int index) {
            if (index >= mEndowItemDatas.Count || index < 0) {
                return;
            }
            model.BindData(mEndowItemDatas[index], mCanReceive);
        }
        
        private void ProviderHeroBuffData(UIHeroItem item, int index) {
            if (index >= mHeroBuffDatas.Count || index < 0) {
                return;
            }
            item.BindSkinData(mHeroBuffDatas[index]);
        }

        /// <summary>
        /// Activity IDs in the button list, where 0 means plain fishing; rebuilt by
        /// RefreshActivityInfo.
        /// </summary>
        private List<long> mActvDatas = new List<long>();
        
        private void ProviderActvData(UIActvItem item, int index) {
            if (index >= mActvDatas.Count || index < 0) {
                return;
            }
            item.BindData(this, mActvDatas[index]);
        }

        #region 章节
        /// <summary>
        /// Number of levels shown on each side of the current level in the strip.
        /// </summary>
        private const int OFFSET_NUM = 3;
        private List<int> mShowLevels = new List<int>();

        /// <summary>
        /// Maps a strip child index to its level; the strip has exactly mShowLevels.Count children,
        /// so the index always fits.
        /// </summary>
        private void BindUnitData(int index, UIFishingLevelUnit model) {
            model.BindData(mShowLevels[index], Data.MainActivityData?.ActivityID ?? 0);
        }
        #endregion

        /// <summary>
        /// Taps count only in Idle. In activity mode ActivityMeta returns the name of a weapon hero
        /// that blocks the battle; a non-empty name shows a tip and the fishing round does not
        /// start.
        /// </summary>
        private void OnBtnTouchTrigger(GameObject go, PointerEventData data) {
            switch (mStatus) {
                case FishingStatus.Idle: {
                    if (Data.MainActivityData?.ActivityID > 0) {
                        var name = Player.GetMeta<ActivityMeta>().GetActivityFishingBattleErrorWeaponHero(Data.MainActivityData.ActivityID);

                        if (string.IsNullOrEmpty(name) == false) {
                            UIHelper.PopTips(LocalizationMgr.Format("Text_Idle_Actv_Need_Hero", name));
                            return;
                        }
                    }

                    ChangeStatus(FishingStatus.Fishing);    
                }
                    break;
            }
        }

        /// <summary>
        /// Opens the fish list window; this button is visible only outside activities.
        /// </summary>
        private void OnBtnFishListTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIIdleFishList>();
        }

        /// <summary>
        /// The reward box and its claim button open the same income window.
        /// </summary>
        private void OnBtnRewardBoxTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIIdleIncome>();
        }

        private void OnBtnClaimTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIIdleIncome>();
        }

        /// <summary>
        /// Passes the current activity ID, or 0 for plain fishing, so the weapon list opens for the
        /// same mode.
        /// </summary>
        private void OnBtnWeaponTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIIdleWeaponList>(new UIIdleWeaponActivityData(){ActivityID = Data.MainActivityData?.ActivityID ?? 0});
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data) {
            // Tells FishingMgr which activity the screen was opened from (0 when none) before the
            // window closes itself.
            Data.FishingMgr.Back(Data.MainActivityData?.OpenFromActivityID ?? 0);
            CloseSelf();
        }

        private void OnBtnBtnLvRewardTrigger(GameObject go, PointerEventData data) {
            // Level-reward window for the current activity; this button is shown only in activity
            // mode.
            WndMgr.Show<UIActvIdleReward>(new UIActvIdleRewardData(){ActivityID = Data.MainActivityData.ActivityID});   
        }

        /// <summary>
        /// Claims the shown server reward with the same NewCfgID key that RefreshServiceReward used
        /// to check whether it was received; a non-success code shows the matching error tip.
        /// </summary>
        private void OnBtnServiceRewardTrigger(GameObject go, PointerEventData data) {
            if (mCanReceive == false) {
                return;
            }
            
            var errCode = Player.GetMeta<ActivityMeta>().ReceiveActivityReward(Data.MainActivityData.ActivityID, FishingConst.NewCfgID(Player.GetMeta<ActivityMeta>().GetActivityGroupLevel(Data.MainActivityData.ActivityID), mShowLevel));
            if (errCode != ErrCodeCommon.ErrCodeSuccess) {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Opens the reward window in goal mode, the plain-fishing counterpart of the level-reward
        /// button.
        /// </summary>
        private void OnBtnBtnGoalRewardTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIActvIdleReward>(new UIActvIdleRewardData(){ IsGoalReward = true });   
        }

        /// <summary>
        /// Opens the hero goal window; RefreshActivityInfo and GetFishingHeroReward hide this
        /// button outside plain fishing or after the hero reward is claimed.
        /// </summary>
        private void OnBtnBtnHeroTrigger(GameObject go, PointerEventData data) {
            WndMgr.Show<UIHeroGoal>(); 
        }
    }
}
#pragma warning restore IDE0060
#pragma warning restore IDE0051
