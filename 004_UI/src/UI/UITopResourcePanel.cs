/*
 * Builds and keeps current a top bar made of a resource strip, a player block (avatar, level, star
 * count, power, VIP), a UTC clock, a horizontal list of active buffs and a soldier count. OnLoad
 * binds the prefab nodes, attaches the avatar widget, red points, the buff loop-scroll and the
 * resource part. OnShown then fills each section from G.Player metas according to the window's
 * Data. Events registered in RegisterEvent later call the matching Refresh method. RefreshBuffList
 * fills mBuffInfos, which each BuffItem cell reads by index when the scroll rect refreshes its
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Red;
using UnityEngine;
using alteria;
using Logic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EasyBuildSystem.Features;
using GARBEZO.Localization;
using Utils;
using Const = GameCommon.Const;
using GameCommon.Const;

namespace UI
{
    ///<summary>
    /// 顶部资源栏
    ///</summary>
    [Identifier(-1663065285)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UITopResource.prefab", "Window", default(UILabel))]
    public class UITopResourcePanel : UIBase<UITopResourcePanelData>
    {
        protected GameObject mGoTopResources; // 资源部分

        protected GameObject mGoUIPlayerAvatar; // 头像组件

        protected GameObject mGoPower; // 战力部分

        protected GameObject mGoAvatarRoot; // 头像父节点
        
        protected GameObject mGoRed; // 红点

        protected GameObject mGoVip; // VIP
        
        protected GameObject mGoTime; // UTC Time
        
        protected GameObject mGoBuffItem; // buff item
        
        protected GameObject mGoSoldier; // 女仆兵
        
        protected GameObject mGoStar; // 米其林星
        
        protected GARBEZOText mPowerText; // 战力文本

        protected GARBEZOText mTextLevel; // 等级文本
        
        protected GARBEZOImage mImageVipIcon; // vip等级外框图标

        protected GARBEZOText mTextVipLevel; // vip等级文本

        protected GARBEZOText mTextUICTime; // UTC显示的时间

        protected UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollBuff; // Buff横排列表

        protected UIBubbleTipsBind mBubbleTipsBindSoldier;
        
        protected GARBEZOText mTextSoldierCount; // 女仆兵数量
        
        protected GARBEZOText mGARBEZOTextStarTxt; // 米其林星文本

        protected GameObject mBtnVip;

        protected GameObject mBtnMenu;

        private UIPlayerAvatar mPlayerAvatar;

        /// <summary>
        /// Entry count from the last buff list build; OnShown sets it to -1 so the first refresh
        /// after each show always counts as a change.
        /// </summary>
        private int mOldBuffCount;

        /// <summary>
        /// One entry per buff cell, pairing a bubble kind with an ID whose meaning depends on the
        /// kind: skill ID for Skill, activity ID for Buff and ActivityInvade, buff ID for
        /// LimitBuff. RefreshBuffList rebuilds it from scratch and BindBuffItemData indexes into
        /// it.
        /// </summary>
        private List<(BubbleType, long)> mBuffInfos = new();

        /// <summary>
        /// Resolves each child node by its path under the panel root, so the paths must match the
        /// prefab named in UIDescribe. It also wires click listeners on the VIP node and the menu
        /// button and keeps those nodes in mBtnVip and mBtnMenu. OnLoad calls it before any of
        /// these fields are used.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTopResources = GameObject.FindByFullPath("content/TopContent/TopResources");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("content/AvatarRoot/UIPlayerAvatar");
            mGoPower = GameObject.FindByFullPath("content/AvatarRoot/Power");
            mGoAvatarRoot = GameObject.FindByFullPath("content/AvatarRoot");
            mGoRed = GameObject.FindByFullPath("content/AvatarRoot/Red");
            mGoVip = GameObject.FindByFullPath("content/AvatarRoot/Vip");
            mGoTime = GameObject.FindByFullPath("content/AvatarRoot/Time");
            mGoBuffItem = GameObject.FindByFullPath("content/AvatarRoot/LoopScrollBuff/Viewport/Content/BuffItem");
            mGoSoldier = GameObject.FindByFullPath("content/Soldier");
            mGoStar = GameObject.FindByFullPath("content/AvatarRoot/Star");
            mPowerText = GameObject.GetComponent<GARBEZOText>("content/AvatarRoot/Power/Text");
            mTextLevel = GameObject.GetComponent<GARBEZOText>("content/AvatarRoot/Level/TextLevel");
            mImageVipIcon = GameObject.GetComponent<GARBEZOImage>("content/AvatarRoot/Vip/VipIcon");
            mTextVipLevel = GameObject.GetComponent<GARBEZOText>("content/AvatarRoot/Vip/VipLevel");
            mTextUICTime = GameObject.GetComponent<GARBEZOText>("content/AvatarRoot/Time/Text");
            mLoopScrollBuff = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("content/AvatarRoot/LoopScrollBuff");
            mBubbleTipsBindSoldier = GameObject.GetComponent<UIBubbleTipsBind>("content/Soldier");
            mTextSoldierCount = GameObject.GetComponent<GARBEZOText>("content/Soldier/SoldierCount");
            mGARBEZOTextStarTxt = GameObject.GetComponent<GARBEZOText>("content/AvatarRoot/Star/Txt");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "content/AvatarRoot/Vip",
                OnBtnVipTrigger, out mBtnVip);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "content/TopContent/MenuBtn",
                OnBtnMenuTrigger, out mBtnMenu);
        }

        protected internal override bool IgnoreAsTop => true;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar widget must exist before RefreshAvatar runs in OnShown; its click opens
            // the local player's own info through OnClickAvatar.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mPlayerAvatar.OnClick += OnClickAvatar;
            
            mGoAvatarRoot.AddRedPoint(RedPointType.VisitedThumbsUp, RedPointMode.Point, true);
            
            // 玩家头像红点
            mGoUIPlayerAvatar.AddRedPoint(RedPointType.PlayerSkin, RedPointMode.Point, true);
            
            mGoVip.AddRedPoint(RedPointType.Vip, RedPointMode.Point, true);
            mBtnMenu.AddRedPoint(RedPointType.Menu, RedPointMode.Point, true);
            
            // Each visible cell is bound through BindBuffItemData, so mBuffInfos must hold at
            // least totalCount entries whenever the cells refresh.
            LoopScrollFactory.Create<BuffItem>(mLoopScrollBuff, mGoBuffItem, BindBuffItemData);
            AddPartImmediately<UITopResource>(mGoTopResources);
        }

        /// <summary>
        /// Refuses to show while no player is loaded, because every refresh method reads metas from
        /// G.Player.
        /// </summary>
        protected override bool ShowCheck(UITopResourcePanelData data)
        {
            if (G.Player == null)
            {
                return false;
            }

            return true;
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The resource part is shown again on each show, taking the resource IDs from this
            // show's Data.
            ShowPart<UITopResource>(new UITopResourceData()
            {
                ShowResIDs = Data.ShowResIDs,
            });
            
            mGoRed.SetActive(Data.ShowRedPoint);
            
            // The clock appears only when the host window is UIMain and the game is in, or about
            // to enter, the home state, or when the debug switch asks for it.
            bool showUTCTime = Data.HostUIType == typeof(UIMain) &&
                               GameApp.I.GetModule<GameStateModule>().IsAlreadyOrWillEnterState(global::GameState.GSID.GS_HOME);
            showUTCTime |= Utils.M.DebugShowUTCTime();
            mGoTime.SetActive(showUTCTime);
            if (showUTCTime)
            {
                // Calling once right away fills the text, so the clock is not blank for its first
                // second; the registration then repeats the call each second until OnHidden.
                PerSecondUpdate(0);
                FrameUpdateRegistry.RegisterPerSecondUpdate(this, PerSecondUpdate);
            }

            if (Data.ShowPlayerHead)
            {
                mGoAvatarRoot.SetActive(true);
                RefreshAvatar();
                RefreshPlayerPower();
            }
            else
            {
                mGoAvatarRoot.SetActive(false);
            }

            // With the count reset, RefreshBuffList always takes the RefreshCells(true) path on
            // this show, even if the count matches the previous show.
            mOldBuffCount = -1;
            RefreshVipInfo();
            // This runs after the ShowPlayerHead branch, so a head that was not asked for, and
            // so not refreshed, stays hidden.
            RefreshMenuBtn();
            RefreshBuffList();
            RefreshSoldierInfo();
        }
        /// <summary>
        /// Refreshes the avatar widget, the level text and the star node. It runs from OnShown and
        /// from the head, frame, level and hero events. The star node is visible only when
        /// GetBuildingLevel for the ID passed returns above zero, but the star text is written
        /// either way.
        /// </summary>
        private void RefreshAvatar()
        {
            mPlayerAvatar.Show(G.PlayerID);
            
            var basic = G.Player.GetMeta<BasicMeta>();
            mTextLevel.text = $"{basic.Level}";
            
            // 米其林星
            mGoStar.SetActive(G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(1429001) > 0);
            mGARBEZOTextStarTxt.text = $"{G.Player.GetMeta<MichelinMeta>().GetStar()}";
        }
        /// <summary>
        /// Hides the power node while the PlayerPower function is locked. The text is written only
        /// when unlocked, so a locked panel keeps its old, hidden value.
        /// </summary>
        private void RefreshPlayerPower()
        {
            var isUnlock = G.Player.GetMeta<FunctionUnlockMeta>()
                .IsUnlock(FunctionType.PlayerPower);
            mGoPower.SetActive(isUnlock);
            if(isUnlock)
                mPowerText.text = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap.ThreeDigitsCommaSeparated();
        }
        /// <summary>
        /// Hides the VIP node while VIP is locked. When unlocked, it reads the config for the
        /// current VIP level to set the frame icon, writes the localized level text, and greys the
        /// node through its GraphicGreyModifier when VIP is not activated.
        /// </summary>
        private void RefreshVipInfo()
        {
            var isUnlock = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Vip);
            mGoVip.SetActive(isUnlock);
            if(isUnlock)
            {
                var vip = G.Player.GetMeta<VipMeta>();
                var cfg = vip.GetConfig(vip.Level);
                mTextVipLevel.text = LocalizationMgr.Format("Text_Vip_lv", vip.Level.ToString());
                mImageVipIcon.SetImageWithDisplayKey(cfg.LvImg);

                var vipGotoneChild = mGoVip.GetComponent<GraphicGreyModifier>();
                if (vip.Activated)
                    vipGotoneChild.SetToNormal();
                else
                    vipGotoneChild.SetToGrey();
            }
        }
        
        private void RefreshMenuBtn()
        {
            // The menu button and the avatar root are shown only when no build mode is active,
            // the host is UIMain, and Menu is unlocked; the avatar root also needs ShowPlayerHead.
            bool show = BuildManager.CurMode == BuildMode.None && Data.HostUIType == typeof(UIMain) &&
                        G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Menu);
            mBtnMenu.gameObject.SetActive(show);
            // This SetActive runs after the one in OnShown, so it decides the avatar root's final
            // state. Build-mode and Menu unlock events reach only this method.
            mGoAvatarRoot.SetActive(show && Data.ShowPlayerHead);
        }

        /// <summary>
        /// Collects buff entries in three passes, in this order: hero sweetheart skills, activity
        /// buffs, then limit buffs. Cells show in that same order. Each call starts from an empty
        /// list.
        /// </summary>
        private void RefreshBuffList()
        {
            mBuffInfos.Clear();

            var curTime = GameTime.Time;

            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // Only active skills that the hero meta marks as sweetheart skills, that have trigger
            // data and that have a config at the player's skill level can be listed.
            foreach (var skillID in CHeroSkill.Instance.ActiveSkillIDs)
            {
                if (!heroMeta.IsSweetheartSkill(skillID))
                    continue;

                var trigger = heroMeta.GetSkillTriggerData(skillID);
                if (trigger == null) continue;

                var skillLevel = heroMeta.GetSkillLevel(skillID);
                // The config ID is built from the skill ID and the player's current skill level; a
                // missing config skips the skill.
                var cfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, skillLevel));
                if (cfg == null) continue;

                // A skill whose duration has not ended is listed at once. Otherwise it is listed
                // only if its trigger effect maps through CountEffects to a numeric type whose
                // player value is above zero. For example, after the duration ends, a value of 3
                // keeps the skill listed and its cell shows 3, while 0 drops it.
                if (trigger.durationEndTime > curTime)
                {
                    mBuffInfos.Add((BubbleType.Skill, skillID));
                    continue;
                }

                if (!Const.SkillConst.CountEffects.TryGetValue(cfg.TriggerEffects, out var numricType)) continue;
                
                if (G.Player.GetMeta<NumericMeta>().NumericData.GetAsLong(numricType) <= 0)
                {
                    continue;
                }

                mBuffInfos.Add((BubbleType.Skill, skillID));
            }

            // One activity can add two entries, both keyed by its activity ID: a Buff entry when
            // its config has any affixes, and an ActivityInvade entry when it is a remote-invade
            // activity with a debuff level above zero.
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            foreach (var actv in actvMeta.EnumerateActivityInfos())
            {
                var actvCfg = actvMeta.GetActivityCfg(actv.activityId);
                if (actvCfg != null)
                {
                    if (actvCfg.AffixInfos.Count > 0)
                    {
                        mBuffInfos.Add((BubbleType.Buff, actv.activityId));
                    }
                    
                    // 实时入侵
                    if (actvCfg.ActvType == (int)ActivityType.RemoteInvade)
                    {
                        // The null-conditional chain yields a nullable int. The comparison with 0
                        // is false when it is null, so missing invade data adds no entry.
                        var debuffLevel = actv?.invadeData?.debuffLevel;
                        if (debuffLevel > 0)
                        {
                            mBuffInfos.Add((BubbleType.ActivityInvade, actv.activityId));                            
                        }
                    }
                }
            }

            // Every buff that BuffMeta enumerates is listed, with no time or type filter here; the
            // cell itself decides whether a countdown shows.
            var buffMeta = G.Player.GetMeta<BuffMeta>();
            foreach (var buff in buffMeta.EnumerateBuffInfos())
            {
                mBuffInfos.Add((BubbleType.LimitBuff, buff.buffId));
            }

            // totalCount must be set before the cells refresh. A changed count records the new
            // count and calls RefreshCells(true); an equal count calls plain RefreshCells. Either
            // way the cells rebind against the new entries.
            mLoopScrollBuff.totalCount = mBuffInfos.Count;
            if (mOldBuffCount != mBuffInfos.Count)
            {
                mOldBuffCount = mBuffInfos.Count;
                mLoopScrollBuff.RefreshCells(true);
            }
            else
            {
                mLoopScrollBuff.RefreshCells();
            }
        }
        
        /// <summary>
        /// Hides the soldier node when Data does not ask for it and returns before reading the
        /// soldier meta. Otherwise it builds the tooltip as a heading, a blank line, then one line
        /// each for fighter, shooter and hunter. The label shows their sum, for example 5 + 3 + 2 =
        /// 10, formatted by ExchangeValue.
        /// </summary>
        private void RefreshSoldierInfo()
        {
            mGoSoldier.SetActive(Data.ShowSoldierCount);
            if (!Data.ShowSoldierCount)
            {
                return;
            }
            
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();

            var fighter = soldierMeta.GetSoldierCountByType(SoldierConst.SoldierType.Fighter);
            var shooter = soldierMeta.GetSoldierCountByType(SoldierConst.SoldierType.Shooter);
            var hunter = soldierMeta.GetSoldierCountByType(SoldierConst.SoldierType.Hunter);

            var sb = new StringBuilder();
            sb.Append(LocalizationMgr.Get("Text_Towm_Toop_Desc"));
            sb.Append("\n\n");
            sb.Append(LocalizationMgr.Format("Text_Towm_Toop_Desc_Fighter", fighter));
            sb.Append("\n");
            sb.Append(LocalizationMgr.Format("Text_Towm_Toop_Desc_Shooter", shooter));
            sb.Append("\n");
            sb.Append(LocalizationMgr.Format("Text_Towm_Toop_Desc_Hunter", hunter));

            mBubbleTipsBindSoldier.dkDesc = sb.ToString();
            mTextSoldierCount.text = UIHelper.ExchangeValue(fighter + shooter + hunter, 1, false);
        }
        
        /// <summary>
        /// The scroll rect calls this once per visible cell, with an index below totalCount, which
        /// equals mBuffInfos.Count from the last rebuild.
        /// </summary>
        private void BindBuffItemData(BuffItem model, int index)
        {
            var info = mBuffInfos[index];
            model.BindData(info.Item1, info.Item2);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // Unregisters the clock update on every hide, whether or not OnShown registered it.
            FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
        }

        private void OnPlayerLevelChanged(int arg1, int arg2)
        {
            RefreshAvatar();
        }

        /// <summary>
        /// The per-second argument is ignored; the text is rebuilt from GameTime.Time on each tick.
        /// </summary>
        private void PerSecondUpdate(float obj)
        {
            mTextUICTime.text = LocalizationMgr.Format("Text_UTC_Time", UIHelper.FormatTimestamp(GameTime.Time));
        }

        /// <summary>
        /// Every handler is registered with this panel as owner, which lets UnregisterEvent drop
        /// them all with one call. The lambdas discard their payloads and simply rerun the full
        /// refresh for their section.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent(TEventType.PlayerHeadChanged, RefreshAvatar, this);
            EventMgr.I.RegisterEvent(TEventType.PlayerHeadFrameChanged, RefreshAvatar, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.PowerCapChanged, (_, _) => { RefreshPlayerPower(); }, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, (_, _, _) => { RefreshAvatar(); }, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroLevelUp,
                (_, _, _, _) => { RefreshAvatar(); }, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroBreak, (_, _, _, _) => { RefreshAvatar(); },
                this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp,
                (_, _, _, _) => { RefreshAvatar(); }, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.VipLevelChanged, (_, _) => { RefreshVipInfo(); }, this);
            EventMgr.I.RegisterEvent(TEventType.VipActivatedStateChanged, RefreshVipInfo, this);
            EventMgr.I.RegisterEvent<BuildMode, BuildMode>(TEventType.OnBuildModeChanged, OnBuildModeChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UseActiveSkill, OnUseActiveSkill, this);
            EventMgr.I.RegisterEvent<int>(TEventType.HeroSkillDurationTimeEnd, OnHeroSkillDurationTimeEnd, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityBuffTimeEnd, OnActivityBuffTimeEnd, this);
            EventMgr.I.RegisterEvent(TEventType.RefreshLimitBuff, OnRefreshLimitBuff, this);
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnNumericChanged, OnNumericChanged, this);
            EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.SoldierCountChanged, (_) => { RefreshSoldierInfo(); }, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Handles only the PlayerPower, Vip and Menu function types and ignores all others. The
        /// new state is not used, because each Refresh method reads the unlock state itself.
        /// </summary>
        private void OnFunctionStateChanged(int funcType, bool state)
        {
            if (funcType == (int)FunctionType.PlayerPower)
            {
                RefreshPlayerPower();
            }
            else if (funcType == (int)FunctionType.Vip)
            {
                RefreshVipInfo();
            } 
            else if (funcType == (int)FunctionType.Menu)
            {
                RefreshMenuBtn();
            }
        }
        
        private void OnClickAvatar() => UIHelper.ShowPlayerInfo(G.PlayerID, false);
        private void OnBtnVipTrigger(GameObject arg0, PointerEventData arg1) => WndMgr.Show<UIVipMain>();
        private void OnBtnMenuTrigger(GameObject arg0, PointerEventData arg1) => WndMgr.Show<UIMainFunctionPanel>();
        
        /// <summary>
        /// Gives callers the world position of the power text.
        /// </summary>
        public Vector3 GetPowerItemPosition()
        {
            return mPowerText.transform.position;
        }

        private void OnBuildModeChanged(BuildMode old, BuildMode cur)
        {
            RefreshMenuBtn();
        }

        private void OnUseActiveSkill(int cfgID)
        {
            RefreshBuffList();
        }

        private void OnHeroSkillDurationTimeEnd(int skillID)
        {
            RefreshBuffList();
        }

        private void OnActivityBuffTimeEnd(long activityID)
        {
            RefreshBuffList();
        }
        
        private void OnRefreshLimitBuff()
        {
            RefreshBuffList();
        }

        /// <summary>
        /// Rebuilds the buff list only for numeric types in ActiveSkillNumericTypes, because a
        /// skill with an ended duration stays listed only while its counted numeric value is above
        /// zero.
        /// </summary>
        private void OnNumericChanged(long numericType, long oldValue, long newValue)
        {
            if (Const.SkillConst.ActiveSkillNumericTypes.Contains(numericType))
            {
                RefreshBuffList();
            }
        }

        /// <summary>
        /// One reusable cell of the buff list. BindData records the kind and ID and chooses a
        /// refresh path, and a click opens the bubble that matches the same kind. Because cells are
        /// reused, every refresh path stops any running countdown first.
        /// </summary>
        [UINodeDescribe(typeof(UITopResourcePanel), "content/AvatarRoot/LoopScrollBuff/Viewport/Content/BuffItem")]
        private class BuffItem : UIWidget
        {
            private GARBEZOText mTextEffect;
            private GARBEZOImage mImageBuffIcon;
            private GameObject mBtnContent;

            public BuffItem() { }
            public BuffItem(GameObject go) => this.GameObject = go;

            public GARBEZOText TextEffect => mTextEffect; // buff剩余时间

            public GARBEZOImage ImageBuffIcon => mImageBuffIcon; // buff 图标
            
            public GameObject BtnContent => mBtnContent; // 点击按钮

            #region 参数、回调
            
            /// <summary>
            /// Set by BindData and the refresh methods. A reused cell keeps values from earlier
            /// binds in fields the new kind does not set; only the fields for the current kind are
            /// read on click.
            /// </summary>
            private BubbleType mBubbleType;
            private long mActivityID;
            private int mSkillID;
            private int mSkillCfgID;
            private int mInvadeDebuffLevel;
            private long mBuffID;
            
            #endregion
            
            private void OnAutoLoad()
            {
                mTextEffect = mGo.GetComponent<GARBEZOText>("Effect");
                mImageBuffIcon = mGo.GetComponent<GARBEZOImage>("Content/Common/Mask/Icon");
                mBtnContent = mGo.FindByFullPath("Content");

                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnContent,
                    OnBtnContentTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Stops the countdown so a hidden cell does not keep timing.
            /// </summary>
            protected override void OnHide()
            {
                mTextEffect.StopTiming();
            
                base.OnHide();
            }

            public void BindData(BubbleType bType, long bID)
            {
                mBubbleType = bType;
                // Reset on every bind, so a cell last used for an invade entry does not pass its
                // old debuff level to a later bubble.
                mInvadeDebuffLevel = 0;
                switch (bType)
                {
                    case BubbleType.Skill:
                        mSkillID = (int)bID;
                        RefreshSkill();
                        break;
                    case BubbleType.Buff:
                        mActivityID = bID;
                        RefreshBuff();
                        break;
                    case BubbleType.ActivityInvade:
                        mActivityID = bID;
                        RefreshActivityInvadeBuff();
                        break;
                    case BubbleType.LimitBuff:
                        mBuffID = bID;
                        RefreshLimitBuff();
                        break;
                    default:
                        D.I?.Error("BuffItem BindData error, bubbleType is not support");
                        break;
                }
            }
            
            /// <summary>
            /// Sets the icon from the main skill of the hero found through the skill's hero group
            /// ID. While the skill's duration runs, it shows a countdown that, on expiry, fires
            /// HeroSkillDurationTimeEnd; the panel answers that event by rebuilding the list. After
            /// the duration it shows the counted numeric value when above zero. A missing trigger
            /// or hero returns without touching the icon or text.
            /// </summary>
            private void RefreshSkill()
            {
                mTextEffect.StopTiming();

                var curTime = GameTime.Time;
                var heroMeta = G.Player.GetMeta<HeroMeta>();
                var trigger = heroMeta.GetSkillTriggerData(mSkillID);
                var heroGroupID = HeroUtils.GetHeroGroupIDBySkillID(mSkillID);
                if (trigger != null)
                {
                    var hero = heroMeta.GetHeroWithCfgID(heroGroupID);
                    if(hero is null)
                        return;
                    var heroCfg = CHero.I(hero.cfgID);
                    if (heroCfg != null)
                    {
                        var heroMainSkill = HeroUtils.GetHeroMainSkillID(hero.cfgID);
                        UIHelper.SetHeroSkillIcon(heroMainSkill, mImageBuffIcon);
                    }
                    
                    var skillLevel = HeroUtils.GetHeroSkillLevelBySkillID(mSkillID, hero);
                    // Stored for OnBtnContentTrigger, which opens the bubble from this config ID.
                    mSkillCfgID = HeroUtils.GenHeroSkillID(mSkillID, skillLevel);
                    var skillCfg = CHeroSkill.I(mSkillCfgID);
                    if (skillCfg != null)
                    {
                        if (trigger.durationEndTime > curTime)
                        {
                            var leftDurationTime = trigger.durationEndTime - curTime;
                            if (leftDurationTime > 0)
                            {
                                mTextEffect.StartTiming(trigger.durationEndTime, null, "", true,
                                    () =>
                                    {
                                        mTextEffect.StopTiming();
                                        EventMgr.I.FireEvent(TEventType.HeroSkillDurationTimeEnd, mSkillID);
                                    }, UIHelper.FormatOnePostfixTimeStr);
                            }
                        }
                        else if (Const.SkillConst.CountEffects.TryGetValue(skillCfg.TriggerEffects, out var numricType))
                        {
                            var num = G.Player.GetMeta<NumericMeta>().NumericData.GetAsLong(numricType);
                            if (num > 0)
                            {
                                mTextEffect.text = string.Format("{0}", num);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Clears the text first, then returns early if the config is not remote-invade, the
            /// activity data is missing, the debuff level is not above zero or its debuff config is
            /// missing. Only after all these checks does it store the level for the click bubble
            /// and start a countdown to the invade end time with the debuff icon.
            /// </summary>
            private void RefreshActivityInvadeBuff()
            {
                mTextEffect.StopTiming();

                var actvMeta = G.Player.GetMeta<ActivityMeta>();
                var cfg = actvMeta.GetActivityCfg(mActivityID);
                mTextEffect.text = "";
                
                if (cfg == null || cfg.ActvType != (int)ActivityType.RemoteInvade) return;

                var actv = actvMeta.GetActivityData(mActivityID);
                
                if (actv == null) return;
   
                // The ?? 0 turns missing invade data into level 0, which the next check rejects.
                var debuffLevel = actv?.invadeData?.debuffLevel ?? 0;
                if (debuffLevel <= 0)
                    return;
                
                var debuffCfg = CActvInvasionDebuff.I(debuffLevel);
                if (debuffCfg == null)
                    return;

                mInvadeDebuffLevel = debuffLevel;
                RefreshBuff(actv.invadeData.invadeEndTime, debuffCfg.BuffIcon);
            }

            /// <summary>
            /// Shows the icon for the buff's first affix key and counts down to the buff's end
            /// time; FirstOrDefault gives the key type's default when the buff has no entries.
            /// </summary>
            private void RefreshLimitBuff()
            {
                mTextEffect.StopTiming();

                var buffMeta = G.Player.GetMeta<BuffMeta>();
                var buff = buffMeta.GetBuff(mBuffID);
                if (buff == null) return;
                var affix = buff.buffs.Keys.FirstOrDefault();
                RefreshBuff(buff.endTime, UIHelper.GetAffixIconDisplayKey(affix));
            }
            
            /// <summary>
            /// Activity-wide buff: counts down to the activity's end time, with the icon of the
            /// first affix key in its config.
            /// </summary>
            private void RefreshBuff()
            {
                mTextEffect.StopTiming();
                
                mTextEffect.text = "";
                
                var actvMeta = G.Player.GetMeta<ActivityMeta>();
                var cfg = actvMeta.GetActivityCfg(mActivityID);
                if (cfg == null)
                {
                    return;
                }
                
                var actv = actvMeta.GetActivityData(mActivityID);
                if (actv == null)
                {
                    return;
                }
                
                var endTime = actv.endTime;
                var affix = cfg.AffixInfos.Keys.FirstOrDefault();
                RefreshBuff(endTime, UIHelper.GetAffixIconDisplayKey(affix));
            }

            /// <summary>
            /// Shared tail of the buff paths: sets the icon, then either blanks the text when the
            /// end time is not positive or equals the constant compared here, or starts a
            /// countdown. On expiry it fires ActivityBuffTimeEnd with mActivityID, which makes the
            /// panel rebuild the list.
            /// </summary>
            private void RefreshBuff(long endTime, string dkIcon)
            {
                mTextEffect.StopTiming();
                
                mImageBuffIcon.SetImageWithDisplayKey(dkIcon);

                if (endTime <= 0 || endTime == 253402300799999)
                {
                    mTextEffect.text = "";
                    return;
                }
                
                mTextEffect.StartTiming(endTime, null, "", true,
                    () =>
                    {
                        mTextEffect.StopTiming();
                        EventMgr.I.FireEvent(TEventType.ActivityBuffTimeEnd, mActivityID);
                    }, UIHelper.FormatOnePostfixTimeStr);
            }
            
            /// <summary>
            /// Opens a bubble anchored to this cell with the arrow set to Top, choosing the bubble
            /// by the kind stored in BindData. For skills it uses the config ID saved in
            /// RefreshSkill and opens nothing if that config is missing. Invade bubbles also
            /// receive the debuff level, which is 0 unless RefreshActivityInvadeBuff passed every
            /// check.
            /// </summary>
            private void OnBtnContentTrigger(GameObject go, PointerEventData data)
            {
                switch (mBubbleType)
                {
                    case BubbleType.Skill:
                        var skillCfg = CHeroSkill.I(mSkillCfgID);
                        if (skillCfg != null)
                        {
                            UIHelper.ShowUIHeroSkillBubble(skillCfg.Id, ArrowDir.Top, mGo.transform as RectTransform,
                                BubbleType.Skill);
                        }

                        break;
                    case BubbleType.Buff:
                        UIHelper.ShowUIActivityBuffBubble(mActivityID, ArrowDir.Top, mGo.transform as RectTransform,
                            BubbleType.Buff);
                        break;
                    case BubbleType.ActivityInvade:
                        UIHelper.ShowUIActivityBuffBubble(mActivityID, ArrowDir.Top, mGo.transform as RectTransform,
                            BubbleType.ActivityInvade, mInvadeDebuffLevel);
                        break;
                    case BubbleType.LimitBuff:
                        UIHelper.ShowUILimitBuffBubble(mBuffID, ArrowDir.Top, mGo.transform as RectTransform);
                        break;
                    default:
                        D.I?.Error("BuffItem OnBtnContentTrigger error, bubbleType is not support");
                        break;
                }
            }
        }
    }
}
