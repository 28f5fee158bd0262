/*
 * Builds the idle fishing weapon window: one row per configured weapon ID showing level, attack,
 * upgrade cost and assigned hero, plus a hero picker overlay for filling a weapon's hero slot.
 * When the window's data has a positive ActivityID, hero bindings, red points, sort hints and
 * power gains come from ActivityMeta rather than the plain FishingMeta. The window redraws its
 * rows and total DPS on show and on fishing weapon events. Clicking a row's hero grid opens the
 * picker for that weapon, and picking a hero sends the assignment and closes the picker.
 * RefreshView fills the activity buff and need sets that the picker sorts by, so it must run
 * before the picker refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Entity.Player;
using Game;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using Sirenix.Utilities;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Const = GameCommon.Const;

namespace UI
{
    /// <summary>
    /// Main window. Its data's ActivityID picks plain mode (zero or less) or activity mode
    /// (positive). Every nested row and cell reads that choice through the back-reference it keeps
    /// to this window.
    /// </summary>
    [Identifier(296457277)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleWeaponList.prefab", "Window", UILabel.None)]
    public class UIIdleWeaponList : UIBase<UIIdleWeaponActivityData>
    {
        protected GameObject mGoWeapon;
        protected GameObject mGoSelectHero;
        protected GameObject mGoHeroUnit;
        
        /// <summary>
        /// Label for the rounded total DPS across all weapons.
        /// </summary>
        protected GARBEZOText mTextDPS;

        protected ChildGroupController mGroupWeapon;
        protected LoopVerticalScrollRect mLoopScrollHero;
        
        protected GameObject mBtnReturn;
        protected GameObject mBtnCloseSelectHero;

        // ==========================活动额外数据==========================
        private HashSet<int> mActvBuffHeroIDs = new HashSet<int>();
        /// <summary>
        /// Hero config IDs the current activity needs. Like mActvBuffHeroIDs it is rebuilt on every
        /// RefreshView and stays empty outside activity mode, so the picker's sort then gets no
        /// activity hints.
        /// </summary>
        private HashSet<int> mActvNeedHeroIDs = new HashSet<int>();

        /// <summary>
        /// Resolves child nodes by fixed prefab paths, so renaming a node in the prefab breaks the
        /// lookup here. OnLoad runs it once, before anything else touches these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoWeapon = GameObject.FindByFullPath("Root/Weapon");
            mGoSelectHero = GameObject.FindByFullPath("SelectHero");
            mGoHeroUnit = GameObject.FindByFullPath("SelectHero/HeroPage/Viewport/Content/Hero");
            
            mTextDPS = GameObject.GetComponent<GARBEZOText>("Root/BG/Info/Text");
            
            mGroupWeapon = GameObject.GetComponent<ChildGroupController>("Root/WeaponRoot");
            mLoopScrollHero = GameObject.GetComponent<LoopVerticalScrollRect>("SelectHero/HeroPage");
            
            // AddListener attaches the click handler at the given path and hands back the node it
            // bound to through the out parameter.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "SelectHero/Top/btn_close", OnBtnCloseSelectHeroTrigger, out mBtnCloseSelectHero);
        }

        /// <summary>
        /// Order matters: the node references must exist before the hero loop scroll is created
        /// with mGoHeroUnit as its template, and before the weapon group gets its per-index binder.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            OnSelectHeroLoad();
            mGroupWeapon.AddRefreshBarEvent<UIIdleWeaponUnit>(BindUnitData);
        }

        /// <summary>
        /// Marks the weapon upgrade red point as read and makes sure the picker starts closed. It
        /// then rebuilds the weapon rows and the DPS total.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            Singleton<RedPointManager>.Instance.Read(RedPointType.FishingWeaponUpgrade, null);
            HideSelectHeroView();
            RefreshView();
        }

        /// <summary>
        /// Shrinks the weapon group to zero children, so the next OnShown rebuilds every row from
        /// current data.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mGroupWeapon.RefreshChildCount(0);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, int>(TEventType.FishingWeaponHeroChanged, OnFishingWeaponHeroChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FishingWeaponHeroUnSet, OnFishingWeaponHeroUnSet, this);
            EventMgr.I.RegisterEvent<int, int, int>(TEventType.FishingWeaponLevelChanged, OnFishingWeaponLevelChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ScrollToTarget, OnJumpToTarget, this); // 指定物品列表跳转对应位置
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call drops every handler this window registered, whatever its type.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Assignment, removal and level changes all take the same full RefreshView path; the event
        /// arguments are not used.
        /// </summary>
        private void OnFishingWeaponHeroChanged(int weaponID, int heroID)
        {
            RefreshView();
        }
        
        private void OnFishingWeaponHeroUnSet(int weaponID)
        {
            RefreshView();
        }
        
        private void OnFishingWeaponLevelChanged(int weaponID, int newLevel, int oldLevel)
        {
            RefreshView();
        }
        
        private void RefreshView()
        {
            // One child per entry of WeaponIDs. The binder registered in OnLoad gives child index
            // i the weapon ID WeaponIDs[i].
            mGroupWeapon.RefreshChildCount(Const.FishingConst.WeaponIDs.Count);

            mActvBuffHeroIDs.Clear();
            mActvNeedHeroIDs.Clear();
            // In plain mode both sets were just cleared and stay empty.
            if (Data.ActivityID > 0)
            {
                mActvBuffHeroIDs
                    .AddRange(G.Player.GetMeta<ActivityMeta>().GetActivityFishingBuffHeroIDs(Data.ActivityID));
                mActvNeedHeroIDs
                    .AddRange(G.Player.GetMeta<ActivityMeta>().GetActivityFishingNeedHeroIDs(Data.ActivityID));
            }
            
            var fishingMeta = G.Player.GetMeta<FishingMeta>();
            // ActivityID is passed through even when it is zero. Each returned entry maps a weapon
            // ID to its damage and attack interval.
            var weaponAttackInfos = fishingMeta.GetWeaponAttackInfos(Data.ActivityID);
            
            var weaponDpsDict = new Dictionary<int, float>();
            
            foreach (var weaponAttackInfo in weaponAttackInfos)
            {
                // Damage per attack times 1000 over the interval: damage 50 with an interval of
                // 500 gives 50 * 1000 / 500 = 100.
                weaponDpsDict[weaponAttackInfo.Key] = weaponAttackInfo.Value.Damage * 1000f / weaponAttackInfo.Value.AttackInterval;
            }
            
            float totalDps = weaponDpsDict.Values.Sum();
            // The sum is rounded before formatting: entries of 100 and 33.3 total 133.3 and show
            // as 133.
            totalDps = Mathf.Round(totalDps);
            
            mTextDPS.text = LocalizationMgr.Format("Text_Fish_Weapon_Dps", totalDps);
        }

        /// <summary>
        /// The index comes from the weapon group. It stays below WeaponIDs.Count because
        /// RefreshView sizes the group to exactly that count.
        /// </summary>
        private void BindUnitData(int index, UIIdleWeaponUnit model)
        {
            model.BindData(Const.FishingConst.WeaponIDs[index], this);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Sets up the recycled hero list: mGoHeroUnit is the cell template and BindHeroUnitData
        /// fills each cell by index.
        /// </summary>
        private void OnSelectHeroLoad()
        {
            LoopScrollFactory.Create<UIIdleSelectHeroUnit>(mLoopScrollHero, mGoHeroUnit, BindHeroUnitData);
        }

        /// <summary>
        /// Stores the hero config ID to scroll to, then reopens the picker for the last selected
        /// weapon (0 before any selection). RefreshSelectHeroView uses the target and resets it.
        /// </summary>
        private void OnJumpToTarget(int cfgID)
        {
            mJumpToTargetCfgID = cfgID;
            ShowSelectHeroView(mSelectWeaponID);
        }
        
        /// <summary>
        /// The weapon whose hero slot the picker is filling. ShowSelectHeroView sets it and every
        /// hero cell receives it.
        /// </summary>
        private int mSelectWeaponID;
        
        /// <summary>
        /// A row's hero grid click calls this. The weapon ID must be stored before
        /// RefreshSelectHeroView so the cells bind against the right weapon.
        /// </summary>
        private void ShowSelectHeroView(int weaponID)
        {
            mGoSelectHero.SetActive(true);
            
            mSelectWeaponID = weaponID;
            
            RefreshSelectHeroView();
        }

        private void HideSelectHeroView()
        {
            mGoSelectHero.SetActive(false);
        }
        
        /// <summary>
        /// Hero config IDs in display order; cell index i shows mShowHeroIDs[i].
        /// </summary>
        private List<int> mShowHeroIDs = new List<int>();
        /// <summary>
        /// One-shot scroll target; 0 means start at the top.
        /// </summary>
        private int mJumpToTargetCfgID = 0;
        
        /// <summary>
        /// Collects every hero the player owns, sorts the list using the activity buff and need
        /// sets, and points the loop scroll at the result.
        /// </summary>
        private void RefreshSelectHeroView()
        {
            mShowHeroIDs.Clear();
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            foreach (var heroID in heroMeta.EnumerateHeroIDs())
            {
                var heroData = heroMeta.GetHeroWithID(heroID);
                if (heroData == null)
                {
                    continue;
                }
                
                // Stores the config ID. Weapon rows look assigned heroes up by config ID through
                // GetHeroWithCfgID.
                mShowHeroIDs.Add(heroData.cfgID);
            }

            // The sets are whatever the last RefreshView left, so in plain mode the comparer gets
            // empty sets.
            mShowHeroIDs.Sort((h1, h2) => UIHelper.CompareHeroForActvIdle(h1, h2, mActvBuffHeroIDs, mActvNeedHeroIDs));
            
            mLoopScrollHero.totalCount = mShowHeroIDs.Count;
            // A pending target scrolls to that hero's position in the sorted list and is then
            // cleared, so the next open starts at index 0.
            if (mJumpToTargetCfgID > 0)
            {
                int index = mShowHeroIDs.IndexOf(mJumpToTargetCfgID);
                mLoopScrollHero.RefreshCells(index);
                mJumpToTargetCfgID = 0;
            }
            else
                mLoopScrollHero.RefreshCells(0);
        }
        
        /// <summary>
        /// The cell receives ActivityID as a nullable and turns null into 0, which means plain
        /// mode.
        /// </summary>
        private void BindHeroUnitData(UIIdleSelectHeroUnit model, int index)
        {
            model.BindData(mShowHeroIDs[index], mSelectWeaponID, this, Data?.ActivityID);
        }

        private void OnBtnCloseSelectHeroTrigger(GameObject go, PointerEventData data)
        {
            HideSelectHeroView();
        }
        
        /// <summary>
        /// One hero cell in the picker. It builds a bit state from the activity need and buff lists
        /// and the hero's current weapon binding. That state drives the card's suggest marker and
        /// the equipped-weapon icon. A click asks to assign the hero to the selected weapon.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleWeaponList), "SelectHero/HeroPage/Viewport/Content/Hero")]
        private class UIIdleSelectHeroUnit : UIWidget
        {
            /// <summary>
            /// Flags are combined with | into one state. Each is a distinct power of two, so a mask
            /// can test each one alone.
            /// </summary>
            private const int StateEffective = 1;
            private const int StateSuggest = 2;
            private const int StateEquip = 4;

            private GameObject mGoUIHeroTemplate;
            public GameObject GoUIHeroTemplate => mGoUIHeroTemplate;
            private GameObject mGoWeaponState;
            public GameObject GoWeaponState => mGoWeaponState;
            private GameObject mGoImgSuggest;
            public GameObject GoImgSuggest => mGoImgSuggest;
            private GameObject mGoMust;
            public GameObject GoMust => mGoMust;
            private GARBEZOImage mImageWeaponStateIcon;
            public GARBEZOImage ImageWeaponStateIcon => mImageWeaponStateIcon;

            private int mHeroID;
            private int mSelectWeaponID;
            /// <summary>
            /// 0 means plain mode; a positive value means activity mode.
            /// </summary>
            private long mActivityID;
            
            private UIHeroCardUnit mUIHeroCardUnit;
            
            private UIIdleWeaponList mUIIdleWeaponList;

            public UIIdleSelectHeroUnit()
            {
            }
            
            public UIIdleSelectHeroUnit(GameObject go)
            {
                GameObject = go;
            }
            
            
            private void OnAutoLoad()
            {
                mGoUIHeroTemplate = mGo.FindByFullPath("UIHeroTemplate");
                mGoWeaponState = mGo.FindByFullPath("UIHeroTemplate/Root/WeaponState");
                mGoImgSuggest = mGo.FindByFullPath("UIHeroTemplate/Root/ImgSuggest");
                mGoMust = mGo.FindByFullPath("UIHeroTemplate/Root/Must");
                mImageWeaponStateIcon = mGo.GetComponent<GARBEZOImage>("UIHeroTemplate/Root/WeaponState/bg/Icon");
            }

            /// <summary>
            /// The hero card is built over the template node that OnAutoLoad finds, so OnAutoLoad
            /// must run first.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIHeroCardUnit = new UIHeroCardUnit(mGoUIHeroTemplate);
            }

            protected override void OnShow()
            {
                mUIHeroCardUnit.Show();
            }

            protected override void OnHide()
            {
                mUIHeroCardUnit.Hide();
            }

            /// <summary>
            /// Renames the node after the hero, stores the context and redraws. It runs for each
            /// cell the loop scroll binds, and every field is overwritten each time.
            /// </summary>
            public void BindData(int showHeroID, int selectWeaponID, UIIdleWeaponList uiIdleWeaponList, long? activityID)
            {
                mGo.name = $"Hero_{showHeroID}";
                mHeroID = showHeroID;
                mSelectWeaponID = selectWeaponID;
                mUIIdleWeaponList = uiIdleWeaponList;
                mActivityID = activityID ?? 0;
                RefreshView();
            }

            private void RefreshView()
            {
                // 获取英雄绑定的武器ID
                var fishMeta = G.Player.GetMeta<FishingMeta>();

                // A result of 0 means the hero is on no weapon. In activity mode the activity's
                // binding replaces the plain one.
                int heroBindWeaponID = fishMeta.FindHeroInWeapon(mHeroID);
                if (mActivityID > 0)
                {
                    heroBindWeaponID = G.Player.GetMeta<ActivityMeta>().FindActivityFishingHeroInWeapon(mActivityID, mHeroID);
                }
                
                // Need wins over buff because of the else-if: a hero in both lists gets only
                // StateSuggest.
                int state = 0;
                
                if (mActivityID > 0)
                {
                    if (G.Player.GetMeta<ActivityMeta>().CheckActivityFishingNeedHeroIDs(mActivityID, mHeroID))
                    {
                        state |= StateSuggest;
                    }
                    else if (G.Player.GetMeta<ActivityMeta>().CheckActivityFishingBuffHeroIDs(mActivityID, mHeroID))
                    {
                        state |= StateEffective;
                    }
                }
                
                // Equip follows the binding from whichever mode applies.
                if (heroBindWeaponID != 0)
                {
                    state |= StateEquip;
                }
                
                // 设置武器状态
                mGoWeaponState.SetActive((state & StateEquip) == StateEquip);
                
                // 获取武器配置
                var weaponCfg = CIdleWeapon.I(heroBindWeaponID);
                // With no binding, ID 0 is looked up. If no config comes back the icon keeps its
                // old sprite, but its parent stays hidden because the equip bit is not set.
                if (weaponCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageWeaponStateIcon, weaponCfg.Icon);
                }

                // The suggest marker shows only for a needed hero not yet equipped: state 2 gives
                // 2 & 6 = 2 (shown), state 6 gives 6 & 6 = 6 (hidden).
                mUIHeroCardUnit.Refresh(mHeroID,
                    showSuggest: (state & (StateSuggest | StateEquip)) == StateSuggest
                );

                // The click handler is set again on every refresh, always to the same method.
                mUIHeroCardUnit.onClick = OnClickUnit;
            }
            
            private void OnClickUnit(UIHeroCardUnit model)
            {
                SelectHero();
            }

            /// <summary>
            /// Sends the assignment through FishingMeta in plain mode or ActivityMeta in activity
            /// mode. Any non-success code pops a tip, and the picker closes whether or not the
            /// request succeeded.
            /// </summary>
            private void SelectHero()
            {
                var heroMeta = G.Player.GetMeta<FishingMeta>();
                ErrorCode err;
                if (mActivityID <= 0)
                {
                    err = heroMeta.SetWeaponHero(mSelectWeaponID, mHeroID);
                }
                else
                {
                    err = G.Player.GetMeta<ActivityMeta>().ReqSetActivityFishingWeaponHero(mActivityID, mSelectWeaponID, mHeroID);
                }

                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
                
                mUIIdleWeaponList.HideSelectHeroView();
            }
        }

        /// <summary>
        /// One weapon row. It shows lock state, name, icon, level, attack, upgrade cost and the
        /// assigned hero with its power. Its buttons upgrade the weapon, open the picker or clear
        /// the hero slot, each routed by the parent window's mode.
        /// </summary>
        [UINodeDescribe(typeof(UIIdleWeaponList), "Root/Weapon")]
        private class UIIdleWeaponUnit : UIWidget
        {
            /// <summary>
            /// Resource ID charged for upgrades. A ResChanged event for this ID recolors the cost.
            /// </summary>
            private const int CostResID = 1011;

            private GameObject mGoAdd;
            public GameObject GoAdd => mGoAdd;
            private GameObject mGoHeroStarRoot;
            public GameObject GoHeroStarRoot => mGoHeroStarRoot;
            private GameObject mGoHero;
            public GameObject GoHero => mGoHero;
            private GameObject mGoWeaponInfo;
            public GameObject GoWeaponInfo => mGoWeaponInfo;
            private GameObject mGoLevelMax;
            public GameObject GoLevelMax => mGoLevelMax;
            private GameObject mGoLock;
            public GameObject GoLock => mGoLock;
            private GameObject mGoWinFX1;
            public GameObject GoWinFX1 => mGoWinFX1;
            private GARBEZOImage mImageWeaponIcon;
            public GARBEZOImage ImageWeaponIcon => mImageWeaponIcon;
            private GARBEZOText mTextUnlockTips;
            public GARBEZOText TextUnlockTips => mTextUnlockTips;
            private GARBEZOText mTextName;
            public GARBEZOText TextName => mTextName;
            private GARBEZOText mTextLv;
            public GARBEZOText TextLv => mTextLv;

            private GARBEZOText mTextWeaponNum;
            public GARBEZOText TextWeaponNum => mTextWeaponNum;

            private GARBEZOText mTextPlus;
            public GARBEZOText TextPlus => mTextPlus;

            private GARBEZOText mTextHeroNum;
            public GARBEZOText TextHeroNum => mTextHeroNum;
            private GARBEZOImage mImageHead;
            public GARBEZOImage ImageHead => mImageHead;
            private GARBEZOText mTextHeroLevel;
            public GARBEZOText TextHeroLevel => mTextHeroLevel;
            private GARBEZOText mTextUpNum;
            public GARBEZOText TextUpNum => mTextUpNum;
            private GameObject mBtnHeroGrid;
            public GameObject BtnHeroGrid => mBtnHeroGrid;
            private GameObject mBtnUp;
            public GameObject BtnUp => mBtnUp;
            private GameObject mBtnLock;
            public GameObject BtnLock => mBtnLock;
            private GameObject mBtnUnSet;
            public GameObject BtnUnSet => mBtnUnSet;

            private int mWeaponID;
            
            private UIIdleWeaponList mUIIdleWeaponList;
            
            private UIHeroStarUnit mUIHeroStarUnit;

            public UIIdleWeaponUnit()
            {
            }
            
            public UIIdleWeaponUnit(GameObject go)
            {
                GameObject = go;
            }


            private void OnAutoLoad()
            {
                // Paths are relative to the row root. Listeners are attached once here, so the
                // handlers read mWeaponID when clicked rather than capturing it at load.
                mGoAdd = mGo.FindByFullPath("WeaponInfo/HeroGrid/Add");
                mGoHeroStarRoot = mGo.FindByFullPath("WeaponInfo/HeroGrid/Hero/HeroStarRoot");
                mGoHero = mGo.FindByFullPath("WeaponInfo/HeroGrid/Hero");
                mGoWeaponInfo = mGo.FindByFullPath("WeaponInfo");
                mGoLevelMax = mGo.FindByFullPath("WeaponInfo/LevelMax");
                mGoLock = mGo.FindByFullPath("WeaponInfo/HeroGrid/Lock");
                mGoWinFX1 = mGo.FindByFullPath("WeaponInfo/HeroGrid/Win_FX_1");
                mImageWeaponIcon = mGo.GetComponent<GARBEZOImage>("WeaponInfo/WeaponIcon");
                mTextUnlockTips = mGo.GetComponent<GARBEZOText>("UnlockTips");
                mTextName = mGo.GetComponent<GARBEZOText>("WeaponInfo/Info/TxtName");
                mTextLv = mGo.GetComponent<GARBEZOText>("WeaponInfo/Info/TextLv");
                mTextWeaponNum = mGo.GetComponent<GARBEZOText>("WeaponInfo/DPS/WeaponNum");
                mTextPlus = mGo.GetComponent<GARBEZOText>("WeaponInfo/DPS/Plus");
                mTextHeroNum = mGo.GetComponent<GARBEZOText>("WeaponInfo/DPS/HeroNum");
                mImageHead = mGo.GetComponent<GARBEZOImage>("WeaponInfo/HeroGrid/Hero/mask/Img_head");
                mTextHeroLevel = mGo.GetComponent<GARBEZOText>("WeaponInfo/HeroGrid/Hero/level/HeroLevel");
                mTextUpNum = mGo.GetComponent<GARBEZOText>("WeaponInfo/BtnUp/Num");
                mBtnHeroGrid = mGo.FindByFullPath("WeaponInfo/HeroGrid");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnHeroGrid, OnBtnHeroGridTrigger);
                mBtnUp = mGo.FindByFullPath("WeaponInfo/BtnUp");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUp, OnBtnUpTrigger);
                // Resolves the same node as mGoLock, so the lock visual and its click target are
                // one object.
                mBtnLock = mGo.FindByFullPath("WeaponInfo/HeroGrid/Lock");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLock, OnBtnLockTrigger);
                mBtnUnSet = mGo.FindByFullPath("WeaponInfo/HeroGrid/Close");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUnSet, OnBtnUnSetTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIHeroStarUnit = new UIHeroStarUnit(mGoHeroStarRoot);
            }

            /// <summary>
            /// Only ResChanged is registered here, and BindData calls this after each bind.
            /// </summary>
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            }
            
            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// Other resources are ignored, so only changes to the upgrade resource redraw the row.
            /// </summary>
            private void OnResChanged(int resID, long count, string reason)
            {
                if (resID == CostResID)
                {
                    RefreshView();
                }
            }
            
            private void OnFishingWeaponLevelChanged(int weaponID, int newLevel, int oldLevel)
            {
                if (weaponID == mWeaponID)
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Weapon and back-reference are stored before RefreshView because RefreshView reads
            /// the window's Data to pick the mode.
            /// </summary>
            public void BindData(int weaponID, UIIdleWeaponList uiIdleWeaponList)
            {
                mWeaponID = weaponID;
                mUIIdleWeaponList = uiIdleWeaponList;
                RefreshView();

                RegisterEvent();
            }

            /// <summary>
            /// Draws the row in stages and returns early at each stage that hides the rest: missing
            /// config, locked weapon, and an activity whose hero slots are full.
            /// </summary>
            private void RefreshView()
            {
                var weaponCfg = CIdleWeapon.I(mWeaponID);
                // A missing config is logged and the row keeps whatever it showed before.
                if (weaponCfg == null)
                {
                    D.I?.Error($"weaponCfg is null, weaponID: {mWeaponID}");
                    return;
                }

                var fishMeta = G.Player.GetMeta<FishingMeta>();
                bool isUnlocked = fishMeta.IsWeaponUnlocked(mWeaponID);
                
                // 解锁状态
                mGoWeaponInfo.SetActive(isUnlocked);
                mTextUnlockTips.gameObject.SetActive(!isUnlocked);
                // A locked weapon shows unlock text with the configured UnlockNum in plain mode
                // and empty text in activity mode.
                if (!isUnlocked)
                {
                    if (mUIIdleWeaponList.Data.ActivityID <= 0)
                    {
                        mTextUnlockTips.text = LocalizationMgr.Format("Text_Idle_Weapon_Unlock", weaponCfg.UnlockNum);
                    }
                    else
                    {
                        mTextUnlockTips.text = "";
                    }
                    
                    return;
                }
                
                // 英雄红点
                if (mWeaponID == 1) // 默认武器不需要
                {
                    // Weapon 1 never shows the hero grid, so no hero can be assigned to it from
                    // this row.
                    mBtnHeroGrid.gameObject.SetActive(false);
                }
                else
                {
                    mBtnHeroGrid.gameObject.SetActive(true);
                }

                // The red point key depends on the mode: the weapon ID alone in plain mode, the
                // activity ID plus weapon ID in activity mode.
                if (mUIIdleWeaponList.Data.ActivityID <= 0)
                {
                    mBtnHeroGrid.gameObject.AddRedPoint(RedPointType.FishingWeapon, mWeaponID, redPointMode: RedPointMode.Point); // 注册紅點
                }
                else
                {
                    mBtnHeroGrid.gameObject.AddRedPoint(RedPointType.ActivityFishingWeapon, mUIIdleWeaponList.Data.ActivityID, mWeaponID, redPointMode: RedPointMode.Point); // 注册紅點
                }
                
                // 武器详细信息
                mTextName.text = weaponCfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageWeaponIcon, weaponCfg.Icon);
                int curLevel = fishMeta.GetWeaponLevel(mWeaponID);
                mTextLv.text = LocalizationMgr.Format("Text_Title_Level", curLevel);
                // 当前武器伤害
                if (fishMeta.GetCurWeaponLevelCfg(mWeaponID, out var curLevelCfg))
                {
                    mTextWeaponNum.SetIntText(curLevelCfg.Attack);
                }
                else
                {
                    // When the current level config is missing, the attack text keeps its previous
                    // value.
                    D.I?.Error($"curLevelCfg is null, weaponID: {mWeaponID}, level: {curLevel}");
                }
                
                // 是否满级
                bool isMaxLevel = fishMeta.IsWeaponMaxLevel(mWeaponID);
                
                // 升级按钮
                mBtnUp.SetActive(!isMaxLevel);
                // 满级
                mGoLevelMax.SetActive(isMaxLevel);
                // The cost shows only below max level. IsResEnough's result is cast to bool, which
                // picks white when affordable and red otherwise.
                if (!isMaxLevel)
                {
                    if (fishMeta.GetNextWeaponLevelCfg(mWeaponID, out var nextLevelCfg))
                    {
                        mTextUpNum.SetIntText(nextLevelCfg.Cost);
                        var err = G.Player.GetMeta<ResMeta>().IsResEnough(CostResID, nextLevelCfg.Cost);
                        mTextUpNum.SetColorToWhiteOrRed((bool)err);
                    }
                    else
                    {
                        D.I?.Error($"nextLevelCfg is null, weaponID: {mWeaponID}, level: {curLevel}");
                    }
                }

                // Config ID of the assigned hero, 0 when there is none. Activity mode replaces it
                // with the activity's own assignment.
                var heroID = fishMeta.GetWeaponHeroID(mWeaponID);

                if (mUIIdleWeaponList.Data.ActivityID > 0)
                {
                    heroID = G.Player.GetMeta<ActivityMeta>().GetActivityFishingWeaponHeroID(mUIIdleWeaponList.Data.ActivityID, mWeaponID);
                    // When the activity's hero slots are full and this weapon has none, the grid
                    // shows the lock and drawing stops here. The level and cost parts are already
                    // drawn at that point.
                    if (G.Player.GetMeta<ActivityMeta>().CheckActivityFishingWeaponHeroIsFull(mUIIdleWeaponList.Data.ActivityID) && heroID <= 0)
                    {
                        mGoLock.SetActive(true);
                        mGoAdd.SetActive(false);
                        mGoHero.SetActive(false);
                        mBtnUnSet.SetActive(false);
                        mTextPlus.gameObject.SetActive(false);
                        mTextHeroNum.gameObject.SetActive(false);
                        return;
                    }
                }
                
                // Clears a lock left by an earlier refresh of this row.
                mGoLock.SetActive(false);
                
                // 英雄信息
                mGoWinFX1.SetActive(false);
                D.I?.Info($"heroID {heroID}");
                // heroID 0 shows the add slot; any other value shows the hero part.
                if (heroID == 0)
                {
                    mGoAdd.SetActive(true);
                    mGoHero.SetActive(false);
                    mBtnUnSet.SetActive(false);
                    mTextPlus.gameObject.SetActive(false);
                    mTextHeroNum.gameObject.SetActive(false);
                }
                else
                {
                    mGoAdd.SetActive(false);
                    mGoHero.SetActive(true);
                    mBtnUnSet.SetActive(true);
                    mTextPlus.gameObject.SetActive(true);
                    mTextHeroNum.gameObject.SetActive(true);
                    
                    var heroMeta = G.Player.GetMeta<HeroMeta>();
                    var heroData = heroMeta.GetHeroWithCfgID(heroID);
                    if (heroData != null)
                    {
                        // Shown power is the hero's power cap times IdleHeroAtkFactor, then times
                        // the activity gain value over 10000. A full power of 500 with gain 12000
                        // gives round(500 * 12000 / 10000) = 600. The gain lookup is called even
                        // when ActivityID is 0.
                        var fullPower = heroMeta.GetHeroPowerCapByCfgID(heroID) * CConstCfg.Instance.IdleHeroAtkFactor;
                        long power = (long)Mathf.Round(fullPower * G.Player.GetMeta<ActivityMeta>().GetActivityGainValue(mUIIdleWeaponList.Data.ActivityID, heroID) / 10000f);
                        
                        // The win effect marks heroes in the activity buff list. It was switched
                        // off above, so a hero not in that list never keeps it.
                        mGoWinFX1.SetActive(G.Player.GetMeta<ActivityMeta>().CheckActivityFishingBuffHeroIDs(mUIIdleWeaponList.Data.ActivityID, heroID));
                        mTextHeroNum.SetLongText(power);
                        
                        mTextHeroLevel.text = LocalizationMgr.Format("Text_Title_Level", heroData.level);
                        mUIHeroStarUnit.Refresh(heroData.starLevel, heroData.starStep);
                        
                        // The head icon comes from the hero's current dress config; without one
                        // the previous image stays.
                        var heroSkinCfg = CHeroSkin.I(heroData.DressID);
                        if (heroSkinCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageHead, heroSkinCfg.DKHeadIcon);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Opens the shared picker for this row's weapon.
            /// </summary>
            private void OnBtnHeroGridTrigger(GameObject go, PointerEventData data)
            {
                mUIIdleWeaponList.ShowSelectHeroView(mWeaponID);
            }
            
            /// <summary>
            /// Only reports errors. The redraw comes from the window's FishingWeaponLevelChanged
            /// handler and, for the cost color, from ResChanged.
            /// </summary>
            private void OnBtnUpTrigger(GameObject go, PointerEventData data)
            {
                var err = G.Player.GetMeta<FishingMeta>().UpgradeWeapon(mWeaponID);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }

            /// <summary>
            /// Clears the hero slot through the current mode's meta and pops a tip for any
            /// non-success code.
            /// </summary>
            private void OnBtnUnSetTrigger(GameObject go, PointerEventData data)
            {
                ErrorCode err;
                if (mUIIdleWeaponList.Data.ActivityID <= 0)
                {
                    err = G.Player.GetMeta<FishingMeta>().UnSetWeaponHero(mWeaponID);
                }
                else
                {
                    err = G.Player.GetMeta<ActivityMeta>().ReqUnSetActivityFishingWeaponHero(mUIIdleWeaponList.Data.ActivityID, mWeaponID);
                }

                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }

            private void OnBtnLockTrigger(GameObject go, PointerEventData data)
            {
            }
        }
    }
}
