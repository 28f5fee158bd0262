/*
 * Lists the arena battle report mails of the current season, newest first, in a looping vertical
 * scroll, next to the player's arena combat power. Reports come from TgsHelper mail briefs of
 * ArenaMailType, filtered by ArenaMeta.SeasonNum into mShowMailBriefs, which ProvideItemData
 * indexes to bind each cell. A cell reads its mail's arenaInfo to show the opponent, the score
 * obtained and the time, and offers revenge, replay, opponent info and, where allowed, a mail
 * detail view. Binding a cell can mark its mail read, and so does a successful revenge challenge.
 * New mail notifications rebuild the list, while combat power updates redraw only the power text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GARBEZO;
using GameEvent;
using Logic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TGS;
using Framework;
using UI;
using UnityEngine;
using UnityEngine.Events;


#pragma warning disable 0414
#pragma warning disable 0649
#pragma warning disable 0169
namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Arena/UIArenaRecord.prefab", "Window", UILabel.label_Window)]
	[Identifier(-1117869604)]
	public class UIArenaRecord : UIBase
	{
		#region 私有UI数据
		/// <summary>
		/// 竞技场邮件类型
		/// </summary>
		private const int ArenaMailType = 8;

		/// <summary>
		/// 数据列表
		/// </summary>
		private List<MailBriefEx> mShowMailBriefs = new List<MailBriefEx>();
		
		#endregion
		
		#region  UI数据（这个数据是UI管理器自动生成，禁止手动编辑）
		
		/// <summary>
		/// 战报
		/// </summary>
		[UINodeDescribe(typeof(UIArenaRecord), "Root/Loop Vertical Scroll Rect/Viewport/Player")]
		private class UIArenaRecordSlotItem : UIWidget
		{
		    
			/// <summary>
			/// 玩家头像
			/// </summary>
		    private UnityEngine.GameObject mGoPlayerHead = null;
			
		    public UnityEngine.GameObject GoPlayerHead { get => mGoPlayerHead; }
		    
			/// <summary>
			/// 时间
			/// </summary>
		    private UnityEngine.GameObject mGoTime = null;
			
		    public UnityEngine.GameObject GoTime { get => mGoTime; }
		    
			/// <summary>
			/// 名字
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName = null;
			
		    public GARBEZO.UI.GARBEZOText GARBEZOTextTxtName { get => mGARBEZOTextTxtName; }
		    
			/// <summary>
			/// 战五
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mGARBEZOTextScore = null;
			
		    public GARBEZO.UI.GARBEZOText GARBEZOTextScore { get => mGARBEZOTextScore; }
		    
			/// <summary>
			/// 战力
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mGARBEZOTextRank = null;
			
		    public GARBEZO.UI.GARBEZOText GARBEZOTextRank { get => mGARBEZOTextRank; }
		    
			/// <summary>
			/// 时间
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mTimeTxt = null;
			
		    public GARBEZO.UI.GARBEZOText TimeTxt { get => mTimeTxt; }
		    
			/// <summary>
			/// 服
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtServer = null;
			
		    public GARBEZO.UI.GARBEZOText GARBEZOTextTxtServer { get => mGARBEZOTextTxtServer; }
		    
		    private UnityEngine.GameObject mBtnUIBtnCommon = null;
			
		    public UnityEngine.GameObject BtnUIBtnCommon { get => mBtnUIBtnCommon; }
		    
			/// <summary>
			/// 回放
			/// </summary>
		    private UnityEngine.GameObject mBtnReplay = null;
			
		    public UnityEngine.GameObject BtnReplay { get => mBtnReplay; }
		    
			/// <summary>
			/// InfoBtn
			/// </summary>
		    private UnityEngine.GameObject mBtnInfoBtn = null;
			
		    public UnityEngine.GameObject BtnInfoBtn { get => mBtnInfoBtn; }
		    
		    /// <summary>
		    /// Avatar widget attached to mGoPlayerHead in OnLoad and passed to
		    /// SetArenaPlayerInfoAsync on each bind.
		    /// </summary>
		    private UIPlayerAvatar mAvatar;
		    
		    private MailBriefEx mBriefEx;
		    
		    /// <summary>
		    /// Copied from arenaInfo.showMail on bind; a click on the cell opens the mail detail
		    /// only when it is true.
		    /// </summary>
		    private bool mShowMail;
		    /// <summary>
		    /// Report data from the bound mail's TitleExtraInfo, holding the opponent target, the
		    /// score obtained, the replay info and the display flags.
		    /// </summary>
		    private alteria.MailArenaReportExtraInfo mArenaReportExtraInfo;

		    #region 构造函数

		    /// <summary>
		    /// 无GameObject的构造函数
		    /// </summary>
		    public UIArenaRecordSlotItem()
		    {
		    }

		    /// <summary>
		    /// 有GameObject的构造函数
		    /// </summary>
		    public UIArenaRecordSlotItem(UnityEngine.GameObject go)
		    {
		        GameObject = go;
		    }

		    #endregion

		    #region 节点加载与卸载

		    protected override void OnLoad()
		    {
		        this.OnAutoLoad();
		        // Follows OnAutoLoad because mGoPlayerHead is set there.
		        mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
		    }
		    #endregion

		    #region 自动适配节点（禁止手动修改）

		    /// <summary>
		    /// 自动适配节点展开
		    /// </summary>
		    private void OnAutoLoad()
		    {
		        mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
		        mGoTime = mGo.FindByFullPath("Time");
		        mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
		        mGARBEZOTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score");
		        mGARBEZOTextRank = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Rank");
		        mTimeTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Time/Txt");
		        mGARBEZOTextTxtServer = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_server");
		        // The row's own object also gets a click listener, so a click anywhere on the cell
		        // reaches OnBtnPlayerTrigger.
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnPlayerTrigger, false);
		        mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
		        mBtnReplay = mGo.FindByFullPath("Replay");
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnReplay, OnBtnReplayTrigger, false);
		        mBtnInfoBtn = mGo.FindByFullPath("Score/InfoBtn");
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnInfoBtn, OnBtnInfoBtnTrigger, false);
		    }

		    #endregion

		    #region 自动生成事件回调函数（禁止手动修改）
		    private void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		    {
		        // Revenge challenges the report's target; on failure the tip is shown and the mail
		        // stays unread, so the next bind still shows the revenge button.
		        ErrorCode errorCode = G.Player.GetMeta<ArenaMeta>().ReqArenaChallenge(mArenaReportExtraInfo.target);
		        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
		        {
		            UIHelper.PopErrCodeTips(errorCode);
		            return;
		        }
		        // Only a successful challenge marks the mail read here, which hides the revenge
		        // button on later binds.
		        GARBEZO.TgsHelper.Instance.SetReadFlag(mBriefEx.MailId);
		    }
		    private void OnBtnPlayerTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		    {
		        if (mShowMail)
		        {
                    // The detail window receives a one-item list holding this mail at index 0.
                    WndMgr.Show<UILedgerDetail>(new UILedgerDetailData()
                    {
                        MailBriefs = new List<MailBriefEx>() { mBriefEx },
                        Index = 0,
                        IsShowUtc = true
                    });
		        }
		    }
		    private void OnBtnReplayTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		    {
		        // With no replay info the click does nothing; BindData also hides this button
		        // unless CanReplay is true.
		        if(mArenaReportExtraInfo?.replayInfo == null)
		            return; 
		        WndMgr.Show<UIBattleReplay>(new UIBattleReplayData()
		        {
		            replayInfos = mArenaReportExtraInfo.replayInfo,
                    isArena = true
		        });
		    }
		    private void OnBtnInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		    {
				// Passes the report's target, or null when no report data is bound.
				UIHelper.ShowArenaTeamInfo(mArenaReportExtraInfo?.target);
		    }
		    #endregion

		    /// <summary>
		    /// Fills the cell from one mail and sets which buttons are visible. The revenge button
		    /// shows only when showRevenge is set and the mail is unread: true and unread shows it,
		    /// true and read hides it, and false hides it and marks an unread mail read at once, so
		    /// reports without revenge become read just by being displayed.
		    /// </summary>
		    public void BindData(MailBriefEx brief)
		    {
		        mBriefEx = brief;
		        mArenaReportExtraInfo = brief.TitleExtraInfo.arenaInfo;
		        mShowMail = mArenaReportExtraInfo.showMail;
		        UIHelper.SetArenaPlayerInfoAsync(mArenaReportExtraInfo.target, mGARBEZOTextTxtName, mAvatar, mGARBEZOTextRank, mGARBEZOTextScore, mGARBEZOTextTxtServer).Forget();
		        // The Rank text is used here for obtainScore as formatted by FormatColorNum.
		        mGARBEZOTextRank.text = UIHelper.FormatColorNum(mArenaReportExtraInfo.obtainScore);
		        // A null replayInfo counts as not replayable through ?? false.
		        bool canReplay = mArenaReportExtraInfo.replayInfo?.CanReplay ?? false;
		        mBtnReplay.SetActive(canReplay);
		        bool haveToRevenge = mArenaReportExtraInfo.showRevenge;
		        if (haveToRevenge)
		        {
		            haveToRevenge = !mBriefEx.IsRead();
		        }
		        else if(!mBriefEx.IsRead())
		        {
		            GARBEZO.TgsHelper.Instance.SetReadFlag(mBriefEx.MailId);
		        }
		        mBtnUIBtnCommon.SetActive(haveToRevenge);
		        // CreateTime is cast to long before FormatTimestamp.
		        mTimeTxt.text = UIHelper.FormatTimestamp((long)brief.CreateTime, "-", 3, false, false);
		    }

		}
		/// <summary>
		/// Player
		/// </summary>
		protected UnityEngine.GameObject mGoPlayer = null;
		
		/// <summary>
		/// 战斗力
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextPower = null;
		
		/// <summary>
		/// 战报列表
		/// </summary>
		protected LoopVerticalScrollRect mLoopVerticalScrollRect = null;
		
		/// <summary>
		/// 返回
		/// </summary>
		protected UnityEngine.GameObject mBtnBtnClose = null;
		
		/// <summary>
		/// 我的部队
		/// </summary>
		protected UnityEngine.GameObject mBtnTroop = null;
		
		/// <summary>
		/// OwnInfoBtn
		/// </summary>
		protected UnityEngine.GameObject mBtnOwnInfoBtn = null;

		#endregion
		#region 节点加载与卸载

		/// <summary>
		/// 节点加载
		/// </summary>
		protected override void OnLoad()
		{
		    OnAutoLoad();
		    // Must follow OnAutoLoad; the factory gets the scroll rect, the Player template and
		    // ProvideItemData, which takes the cell first and the index second.
		    LoopScrollFactory.Create<UIArenaRecordSlotItem>(mLoopVerticalScrollRect, mGoPlayer, ProvideItemData);
		}

		#endregion
		#region 界面显示与隐藏逻辑

		protected override void OnShown()
		{
		    base.OnShown();
		    // Emptying the cache makes the saved old count zero, so the first build after showing
		    // redraws the scroll whenever this season has at least one report.
		    mShowMailBriefs.Clear();
		    RefreshUI();
		}
		protected override void OnHidden()
		{
		    base.OnHidden();
		}

		#endregion
		#region 事件监听

		protected override void RegisterEvent()
		{
		    base.RegisterEvent();
		    
		    // Both registrations pass this as owner, matching the UnregisterEvent call below.
		    EventMgr.I.RegisterEvent(TEventType.OnRefreshArenaCombatPower, OnRefreshArenaCombatPower, this);
		    EventMgr.I.RegisterEvent(TEventType.NewMailNtf, OnNewMailNtf, this);
		}

		protected override void UnregisterEvent()
		{
		    base.UnregisterEvent();
		    EventMgr.I.UnregisterEvent(this);
		}

		#endregion
		#region 功能函数

		private void RefreshUI()
		{
		    ShowArenaCombatPower();
		    ShowArenaReports();
		}

		private void ShowArenaReports()
		{
		    // Reads briefs of ArenaMailType and keeps those whose arenaInfo.seasonNum equals
		    // ArenaMeta.SeasonNum; the Where is lazy and runs when AddRange copies it.
		    IReadOnlyDictionary<long, MailBriefEx> mailBriefs = GARBEZO.TgsHelper.Instance.GetMailBriefs(ArenaMailType);
		    int seasonNum = G.Player.GetMeta<ArenaMeta>().SeasonNum;
		    var showMailBriefs = mailBriefs.Values.Where(b => b.TitleExtraInfo.arenaInfo.seasonNum == seasonNum);
		    // The old count must be read before Clear resets it to zero.
		    int oldShowMailCount = mShowMailBriefs.Count;
		    mShowMailBriefs.Clear();
		    mShowMailBriefs.AddRange(showMailBriefs);
		    // Descending by CreateTime so the newest report is row 0: of two mails with CreateTime
		    // 100 and 200, the 200 one sorts first.
		    mShowMailBriefs.Sort((a, b) =>
		    {
		        return b.CreateTime.CompareTo(a.CreateTime);
		    });
		    // The redraw happens only when the count changes. A new mail that arrives in the same
		    // call as one leaving keeps the count the same, and the visible cells then stay stale.
		    if (oldShowMailCount == mShowMailBriefs.Count)
		        return;
            // totalCount is set before RefreshCells so the scroll builds the new number of rows.
            mLoopVerticalScrollRect.totalCount = mShowMailBriefs.Count;
            mLoopVerticalScrollRect.RefreshCells();
		}
		#endregion
		#region 自动生成事件回调函数（禁止手动修改）
		private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		    CloseSelf();
		}
		private void OnBtnTroopTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		    UIHelper.ShowUIMapCreateTroopByArena();
		}
	    private void OnRefreshArenaCombatPower()
	    {
	        ShowArenaCombatPower();
	    }
	    
	    private void OnNewMailNtf()
	    {
	        // A new mail notification rebuilds the list; the count check inside decides whether
	        // the cells redraw.
	        ShowArenaReports();
	    }
	    
	    private void ShowArenaCombatPower()
	    {
	        mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<ArenaMeta>().CombatPower);
	    }
	    
	    private void ProvideItemData(UIArenaRecordSlotItem model, int index)
	    { 
	        // An index outside mShowMailBriefs leaves the cell with its previous data.
	        if (index < 0 || index >= mShowMailBriefs.Count)
	        {
	            return;
	        }
	        MailBriefEx mail = mShowMailBriefs[index];
	        model.BindData(mail);
	    }
        private void OnBtnOwnInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
			UIHelper.ShowArenaTeamInfo(G.PlayerID);
        }
        #endregion
        #region 自动适配节点（禁止手动修改）
	    
		/// <summary>
		/// OnAutoLoad
		/// </summary>
		private void OnAutoLoad()
		{
		    mGoPlayer = GameObject.FindByFullPath("Root/Loop Vertical Scroll Rect/Viewport/Player");
		    mGARBEZOTextPower = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Down/MyPower/Power");
		    mLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Loop Vertical Scroll Rect");
		    // Paths start at the window root and must match the prefab node names exactly,
		    // including the spaces in the scroll rect's name.
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Down/Troop", OnBtnTroopTrigger, out mBtnTroop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Down/MyPower/Power/InfoBtn", OnBtnOwnInfoBtnTrigger, out mBtnOwnInfoBtn);
		}

	    #endregion
}
}
