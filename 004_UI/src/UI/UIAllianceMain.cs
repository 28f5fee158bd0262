/*
 * Drives the alliance main window. On load it finds the prefab's child objects by path, binds
 * click handlers, and builds the symbol widget, the soldier queue and the chat sub-panel. On each
 * show it attaches red points and opens union chat. It then either requests union data, when
 * UnionMeta has no UnionInfo cached, or draws the cached data at once. All drawing goes through
 * RefreshView, which reads the player's UnionMeta and runs again whenever the registered
 * union-info or member-update events fire. Most button handlers check membership, permission or
 * unlock state before opening another window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using UI;
using Logic;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Window whose node fields are filled only by OnAutoLoad, so every field read in OnShown, the
    /// refresh methods and the handlers is null until OnLoad has run.
    /// </summary>
    [GameCommon.Identifier(-925463704)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceMainPanel.prefab", "Window", UILabel.Alliance)]
    public class UIAllianceMainPanel : UIBase
    {
        /// <summary>
        /// Symbol widget created in OnLoad over mGoUIAllianceSymbolUnit; RefreshView redraws it
        /// from UnionMeta.UnionFlag.
        /// </summary>
        UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Soldier queue set to Union type in OnLoad, then shown and hidden together with the panel
        /// in OnShown and OnHidden.
        /// </summary>
        private UIQueueSoldier mUIQueue;

        protected GameObject mGoUIChatSimplyPanel;
        protected GameObject mGoUIAllianceSymbolUnit;
        protected GameObject mGoQueue;
        protected GARBEZOText mTextLeaderName;
        protected GARBEZOText mTextMemberNum;
        protected GARBEZOText mTextCombatPower;
        protected GARBEZOText mTextLanguage;
        protected GARBEZOText mTextNoticeContent;
        protected GARBEZOText mTextAllianceName;
        protected GARBEZOImage mImageIconNationFlag;
        protected GARBEZOText mPirateName;
        /// <summary>
        /// Button nodes come back as out parameters from UIHelper.AddListener in OnAutoLoad;
        /// besides taking clicks, the war, invite-transfer, impeach and alliance-skill nodes are
        /// switched by SetActive in the refresh methods.
        /// </summary>
        protected GameObject mBtnModifyNotice;
        protected GameObject mBtnMember;
        protected GameObject mBtnSetting;
        protected GameObject mBtnWar;
        protected GameObject mBtnGift;
        protected GameObject mBtnReturn;
        protected GameObject mBtnTerritory;
        protected GameObject mBtnHelp;
        protected GameObject mBtnRankBtn;
        protected GameObject mBtnShop;
        protected GameObject mBtnEngineering;
        protected GameObject mBtnTrap;
        protected GameObject mBtnImpeach;
        protected GameObject mBtnWarehouse;
        protected GameObject mBtnShipBtn;
        protected GameObject mBtnLog;
        protected GameObject mBtnPirate;
        protected GameObject mBtnInviteTransferBtn;
        protected GameObject mBtnMailBtn;
        protected GameObject mBtnAllianceSkill;
        
        /// <summary>
        /// OnAutoLoad runs first because every later step here uses the nodes it looks up; the
        /// pirate red point is attached once here, while the other red points are attached in
        /// OnShown.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = (UIAllianceSymbolUnit) WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            // QueueType is set in the initializer, before the first Show call in OnShown.
            mUIQueue = new UIQueueSoldier(mGoQueue) { QueueType = UIQueueSoldier.UIQueueType.Union }; 
            RedPointComponentHelper.AddRedPoint(mBtnPirate, global::Red.RedPointType.Pirate,global::Red.RedPointMode.Point,true);
            // The chat part is attached here but only given its room data by ShowPart in OnShown.
            AddPartImmediately<UIChatSimplyPanel>(mGoUIChatSimplyPanel);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The queue is shown after base.OnShown; OnHidden reverses this order and hides it
            // before base.OnHidden.
            mUIQueue.Show();

            // These red points are attached on every show, unlike the pirate one from OnLoad.
            RedPointComponentHelper.AddRedPoint(mBtnWarehouse, global::Red.RedPointType.UnionWarehouse);
            RedPointComponentHelper.AddRedPoint(mBtnMember, global::Red.RedPointType.UnionApplyMember);
            RedPointComponentHelper.AddRedPoint(mBtnHelp, global::Red.RedPointType.UnionHelp);
            RedPointComponentHelper.AddRedPoint(mBtnGift, global::Red.RedPointType.UnionTotalGift);
            RedPointComponentHelper.AddRedPoint(mBtnTrap, global::Red.RedPointType.UnionTrap);
            RedPointComponentHelper.AddRedPoint(mBtnEngineering, global::Red.RedPointType.UnionDonate);
            RedPointComponentHelper.AddRedPoint(mBtnImpeach, global::Red.RedPointType.UnionImpeach);
            RedPointComponentHelper.AddRedPoint(mBtnShipBtn, global::Red.RedPointType.UnionShip);
            // Opens the embedded chat on the union room with its room switch hidden.
            ShowPart<UIChatSimplyPanel>(new UIChatSimplyPanelData()
            {
                chatRoomType = ChatRoomType.UnionRoom,
                showSwitch = false
            });
            
            var meta = G.Player.GetMeta<UnionMeta>();
            // With no cached UnionInfo, nothing is drawn now: union info and ship infos are
            // requested, and RefreshView runs from OnUpdateUnionInfo when that event fires. With
            // cached info the view is drawn immediately.
            if (null == meta.UnionInfo)
            {
                meta.PullUnionInfo();
                meta.ReqPullUnionShipInfos();
            }
            else RefreshView();
        }

        protected override void OnHidden()
        {
            mUIQueue.Hide();
            base.OnHidden();
        }
        
        /// <summary>
        /// Each handler is registered with this panel as its owner, which is what lets
        /// UnregisterEvent remove them with one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<alteria.UnionInfo>(GameEvent.TEventType.OnUpdateUnionInfo,
                OnUpdateUnionInfo, this);
            GameEvent.EventMgr.I.RegisterEvent<long, Dictionary<long, alteria.UnionPlayer>, int>(
                GameEvent.TEventType.OnUpdateUnionMembers, OnUpdateUnionMembers, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, OnExitUnion, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionImpeachInfo, OnUpdateUnionImpeachInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters by owner, matching the this argument passed to every registration in
            // RegisterEvent.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        void OnUpdateUnionInfo(alteria.UnionInfo unionInfo)
        {
            RefreshView();
        }

        /// <summary>
        /// Member updates can name any union, so ones for another union are ignored. Example: an
        /// event for union 7 while UnionMeta.UnionID is 9 returns before any redraw.
        /// </summary>
        private void OnUpdateUnionMembers(long unionID, Dictionary<long, alteria.UnionPlayer> members, int maxNum)
        {
            if (G.Player.GetMeta<UnionMeta>().UnionID != unionID)
                return;
            
            RefreshView();

            RefreshImpeachBtn();
        }
        
        /// <summary>
        /// Leaving the union closes this panel and opens the alliance list window in its place.
        /// </summary>
        void OnExitUnion()
        {
            CloseSelf();
            WndMgr.Show<UIAllianceList>();
        }
        
        private void OnUpdateUnionImpeachInfo()
        {
            RefreshImpeachBtn();
        }

        /// <summary>
        /// Impeach, skill, war and invite-transfer buttons depend only on player state, so they are
        /// set before the null check and update even while UnionInfo is missing. Everything after
        /// the check needs UnionInfo and is skipped when it is null.
        /// </summary>
        void RefreshView()
        {
            RefreshImpeachBtn();
            RefreshSkillBtn();
            // The war button is visible only when UIHelper.IsUnlock reports the Rally function
            // unlocked.
            mBtnWar.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.Rally,false));
            var meta = G.Player.GetMeta<UnionMeta>();
            // Visibility follows ClassID: 3 or below hides the invite-transfer button, and 4 or
            // above shows it.
            mBtnInviteTransferBtn.SetActive(meta.ClassID >= 4);
            var unionInfo = meta.UnionInfo;
            if (null == unionInfo) return;
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(G.Player.GetMeta<UnionMeta>().UnionFlag));
            mTextAllianceName.text = UIHelper.GetUnionFullName(unionInfo.nickName,unionInfo.name);
            // A null or empty description shows the fixed text Text_union_manifesto_desc in place
            // of the union's own text.
            mTextNoticeContent.text = string.IsNullOrEmpty(unionInfo.desc) ? "Text_union_manifesto_desc" : unionInfo.desc;
            // Shown as current over capacity, so num 23 and maxNum 50 display as 23/50.
            mTextMemberNum.text = $"{unionInfo.num}/{unionInfo.maxNum}";
            mTextCombatPower.text = UIHelper.ThreeDigitsCommaSeparated(unionInfo.power);

            // A stored nation flag ID of 0 is replaced by 141000 before the table lookup, so the
            // lookup never uses 0.
            int flagID = meta.UnionNationFlag;
            if (flagID == 0)
            {
                flagID = 141000;
            }
            var cfg = GameCommon.Cfg.CNationFlagCfg.I(flagID);
            // When CNationFlagCfg has no entry for the ID, the flag icon and language text keep
            // whatever they showed before.
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageIconNationFlag, cfg.DisplayKey);
                mTextLanguage.text = cfg.Name;
            }

            // The leader name is filled from the leader ID through
            // UIHelper.ShowPlayerBasicCacheInfo, not from a field of UnionInfo.
            UIHelper.ShowPlayerBasicCacheInfo(unionInfo.leaderID, mTextLeaderName);
        }

        /// <summary>
        /// Called from RefreshView, member updates and impeach-info updates; the button is visible
        /// only while UnionMeta.IsImpeaching is true.
        /// </summary>
        void RefreshImpeachBtn()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            mBtnImpeach.SetActive(unionMeta.IsImpeaching);
        }
        
        /// <summary>
        /// The alliance skill button appears only for a positive ExpdMeta season config ID; 0 or a
        /// negative ID hides it.
        /// </summary>
        void RefreshSkillBtn()
        {
            var seaonID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            mBtnAllianceSkill.SetActive(seaonID > 0);
        }
        
        /// <summary>
        /// 修改宣言
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnModifyNoticeTrigger(GameObject go, PointerEventData data)
        {
            //判断自己有无修改权限
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Without the UpdateDesc permission a tip is shown and the announcement window is not
            // opened.
            if (!unionMeta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UpdateDesc))
            {
                UIHelper.PopTips("Text_Alliance_Bulletin_Tips");
                return;
            }
            WndMgr.Show<UIAllianceAnnouncement>();
        }

        /// <summary>
        /// 部落成员
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnMemberTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The member red point is marked read before the window opens. The current UnionInfo
            // is then passed on, and it is null if union data has not arrived yet.
            unionMeta.ReadMemberRedPoint();
            WndMgr.Show<UIAllianceMember>(new UIAllianceMemberData() { UnionInfo = unionMeta.UnionInfo });
        }
        
        /// <summary>
        /// 联盟仓库
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnWarehouseTrigger(GameObject go, PointerEventData data)
        {
            // Opens the warehouse with fresh, empty window data.
            WndMgr.Show<UIAllianceWarehouse>(new UIAllianceWarehouseData());
        }

        /// <summary>
        /// 联盟船只
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnShipBtnTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Two gates apply: without a union the click returns silently, and with union effect 5
            // still locked the ErrCodeUnionTechEffectNotUnlock tip is shown instead of the ship
            // window.
            if(!unionMeta.HaveUnion)
            {
                return;
            }
            if (!unionMeta.IsUnlockUnionEffect(5))
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeUnionTechEffectNotUnlock);
                return;
            }
            WndMgr.Show<UIAllianceShip>();
        }

        /// <summary>
        /// 联盟水匪
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnPirateTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Returns without any feedback when the player has no union.
            if (!unionMeta.HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIAlliancePirate>();
        }
        
        /// <summary>
        /// 弹劾 = 投票
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnImpeachTrigger(GameObject go, PointerEventData data)
        {
            // Opens with no checks of its own; the button can only be clicked while
            // RefreshImpeachBtn keeps it visible, that is while impeaching.
            WndMgr.Show<UIAllianceImpeach>();
        }
        
        /// <summary>
        /// 联盟设置
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnSettingTrigger(GameObject go, PointerEventData data)
        {
            // Opens the settings window with UnionSettingType 2.
            WndMgr.Show<UIAllianceSetting>(new UIAllianceSettingData(){UnionSettingType = 2});
        }

        /// <summary>
        /// 联盟日志
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnLogTrigger(GameObject go, PointerEventData data)
        {
            // Opens the log window set to the union log type.
            WndMgr.Show<UIAllianceLog>(new UIAllianceLogData() { logType = LogType.UnionLog });
        }
        
        /// <summary>
        /// 联盟战争集结
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnWarTrigger(GameObject go, PointerEventData data)
        {
            // No check here; the button is visible only when RefreshView found Rally unlocked.
            WndMgr.Show<UIAllianceRally>();
        }

        /// <summary>
        /// 联盟礼物
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnGiftTrigger(GameObject go, PointerEventData data)
        {
            FunctionUnlockMeta funcMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            // The gift window opens only when GuildGift is unlocked in FunctionUnlockMeta;
            // otherwise the click does nothing.
            if (!funcMeta.IsUnlock(GameCommon.Const.FunctionType.GuildGift))
            {
                return;
            }
            WndMgr.Show<UIAllianceGift>();
        }

        void OnBtnReturnTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        void OnBtnInviteTransferBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Sends the teleport invite through UIHelper; the button is visible only for ClassID 4
            // or above.
            UIHelper.ReqInviteUnionTeleport();
        }

        /// <summary>
        /// 打开联盟邮件
        /// </summary>
        /// <param name="arg0"></param>
        /// <param name="arg1"></param>
        void OnBtnMailBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens the mail editor in union mail mode.
            WndMgr.Show<UIMailEdit>(new UIMailEditData(){mailEditType = MailEditType.Union});
        }

        /// <summary>
        /// 领地战
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnTerritoryTrigger(GameObject go, PointerEventData data)
        {
            // Without a union the click does nothing; otherwise the wonder list window opens.
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIActvWonderList>();
        }

        private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            // Help content comes from UIHelper.ShowUnionHelp, not from a window opened here.
            UIHelper.ShowUnionHelp();
        }

        /// <summary>
        /// 联盟商店
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            // Opens the shop window with shop ID 102 preselected.
            WndMgr.Show<UIShop>(new UIShopData(){SelectedShopID = 102});
        }

        /// <summary>
        /// 联盟排行
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnRankBtnTrigger(GameObject go, PointerEventData data)
        {
            // Without a union the click does nothing; otherwise the rank window opens.
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIAllianceRank>();
        }
        
        /// <summary>
        /// 联盟工程
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnEngineeringTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // Without a union the click does nothing; otherwise the tech window opens.
            if (!meta.HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIAllianceTech>();
        }

        /// <summary>
        /// 联盟陷阱
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnTrapTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // Without a union the click does nothing; otherwise the trap window opens.
            if (!meta.HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIAllianceTrap>();
        }
        
        void OnBtnAllianceSkillTrigger(GameObject go, PointerEventData data)
        {
            // Opens with no checks; RefreshSkillBtn keeps the button hidden unless the season
            // config ID is positive.
            WndMgr.Show<UIAllianceSkillPop>();
        }

        /// <summary>
        /// Each node is found by its full path under the panel root, so these paths must match the
        /// prefab hierarchy exactly. A moved or renamed node leaves the matching field unbound.
        /// </summary>
        private void OnAutoLoad()
        {
            var root = GameObject;

            mGoUIChatSimplyPanel = GARBEZO.GameObjectExtensions.FindByFullPath(root, "animation/UIChatSimplyPanel");
            mGoUIAllianceSymbolUnit = GARBEZO.GameObjectExtensions.FindByFullPath(root, "animation/Content/UIAllianceSymbolUnit");
            mGoQueue = GARBEZO.GameObjectExtensions.FindByFullPath(root, "animation/UIQueueSoldier");

            mTextLeaderName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/Alliance/LeaderName/Value");
            mTextMemberNum = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/Alliance/Member/Value");
            mTextCombatPower = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/Alliance/CombatPower/Value");
            mTextLanguage = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/Alliance/Language/Value");
            mTextNoticeContent = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/NoticePanel/AnnouncementBG/View/Content/Text");
            mTextAllianceName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Content/AllianceBtnPanel/BG/AllianceName");
            mImageIconNationFlag = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(root, "animation/Content/Alliance/Language/Icon");
            mPirateName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(root, "animation/Function/ButtonGrid/Pirate/Text");

            // Each AddListener call binds a click handler to the node at the path and hands that
            // node back through out, so one call fills both the handler and the button field.
            var click = GARBEZO.EventTriggerType.Click;
            UIHelper.AddListener(click, root, "animation/Content/NoticePanel/ModifyBtn", OnBtnModifyNoticeTrigger, out mBtnModifyNotice);
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/MemberBtn", OnBtnMemberTrigger, out mBtnMember);
            UIHelper.AddListener(click, root, "animation/Content/Btn/SettingBtn", OnBtnSettingTrigger, out mBtnSetting);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/WarBtn", OnBtnWarTrigger, out mBtnWar);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/GiftBtn", OnBtnGiftTrigger, out mBtnGift);
            UIHelper.AddListener(click, root, "animation/BG/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/TerritoryBtn", OnBtnTerritoryTrigger, out mBtnTerritory);
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/HelpBtn", OnBtnHelpTrigger, out mBtnHelp);
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/RankBtn", OnBtnRankBtnTrigger, out mBtnRankBtn);
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/BtnShop", OnBtnShopTrigger, out mBtnShop);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/EngineeringBtn", OnBtnEngineeringTrigger, out mBtnEngineering);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/TrapBtn", OnBtnTrapTrigger, out mBtnTrap);
            // The impeach node sits under the member button in the hierarchy, so its visibility
            // also depends on that parent being active.
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/MemberBtn/Impeach", OnBtnImpeachTrigger, out mBtnImpeach);
            UIHelper.AddListener(click, root, "animation/BG/ButtonGrid_Normal/WarehouseBtn", OnBtnWarehouseTrigger, out mBtnWarehouse);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/ShipBtn", OnBtnShipBtnTrigger, out mBtnShipBtn);
            UIHelper.AddListener(click, root, "animation/Content/Btn/LogBtn", OnBtnLogTrigger, out mBtnLog);
            UIHelper.AddListener(click, root, "animation/Function/ButtonGrid/Pirate", OnBtnPirateTrigger, out mBtnPirate);
            UIHelper.AddListener(click, root, "animation/Content/Btn/InviteTransferBtn", OnBtnInviteTransferBtnTrigger, out mBtnInviteTransferBtn);
            UIHelper.AddListener(click, root, "animation/Content/Btn/MailBtn", OnBtnMailBtnTrigger, out mBtnMailBtn);
            UIHelper.AddListener(click, root, "animation/AllianceSkill", OnBtnAllianceSkillTrigger, out mBtnAllianceSkill);
        }
    }

    /// <summary>
    /// Window data for UIAllianceMember; the member handler in this panel sets only UnionInfo, so
    /// serverID and UnionID stay 0 from that path.
    /// </summary>
    public class UIAllianceMemberData : UIData
    {
        public alteria.UnionInfo UnionInfo;
        public int serverID;
        public long UnionID;
    }
}
