/*
 * Shows the arena opponent list, sorted by score from highest to lowest, together with the
 * player's arena combat power and the state of the challenge button. When the window is shown it
 * asks ArenaMeta for the challenge list and at once draws values ArenaMeta already holds; the list
 * itself arrives later through the OnGetArenaChallengeList event, which fills mPlayers and resizes
 * the ChildGroupController, whose callback ProviderData binds each row. Each row, a nested
 * UIArenaEnemySlotItem, keeps its ArenaPlayer so its challenge and info buttons act on that
 * opponent. Combat power and match count events redraw only their own parts, and OnAutoLoad runs
 * first in each OnLoad because every node field is filled there.
 */
using GameCommon;
using GARBEZO;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Linq;
using alteria;
using Logic;
using GameEvent;
using MoreMountains.Feedbacks;
using System;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon.Cfg;
using Framework;
using UI;
using UnityEngine;
using UnityEngine.Events;


#pragma warning disable 0414
#pragma warning disable 0649
#pragma warning disable 0169
namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Arena/UIArenaEnemy.prefab", "Window", UILabel.label_Window)]
	[Identifier(1060582557)]
	public class UIArenaEnemy : UIBase
	{
		#region 私有UI数据
		/// <summary>
		/// 刷新消耗的资源ID
		/// </summary>
		private const int RefreshCostResID = 1002;

		/// <summary>
		/// 挑战按钮
		/// </summary>
		private UIBtnChallenge mUIBtnChallenge = null;
		
		/// <summary>
		/// 数据缓存
		/// </summary>
		private List<ArenaPlayer> mPlayers = new List<ArenaPlayer>();
		
		#endregion
		
		#region  UI数据（这个数据是UI管理器自动生成，禁止手动编辑）
		
		/// <summary>
		/// 挑战
		/// </summary>
		[UINodeDescribe(typeof(UIArenaEnemy), "Root/PlayerList/Player")]
		private class UIArenaEnemySlotItem : UIWidget
		{
		    
			/// <summary>
			/// 玩家头像
			/// </summary>
		    private UnityEngine.GameObject mGoPlayerHead = null;
			
		    public UnityEngine.GameObject GoPlayerHead { get => mGoPlayerHead; }
		    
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
			/// 服
			/// </summary>
		    private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtServer = null;
			
		    public GARBEZO.UI.GARBEZOText GARBEZOTextTxtServer { get => mGARBEZOTextTxtServer; }
		    
		    private UnityEngine.GameObject mBtnUIBtnCommon = null;
			
		    public UnityEngine.GameObject BtnUIBtnCommon { get => mBtnUIBtnCommon; }
		    
			/// <summary>
			/// InfoBtn
			/// </summary>
		    private UnityEngine.GameObject mBtnInfoBtn = null;
			
		    public UnityEngine.GameObject BtnInfoBtn { get => mBtnInfoBtn; }
		    
			/// <summary>
			/// 挑战
			/// </summary>
		    private ArenaPlayer mPlayer;
		    
		    /// <summary>
		    /// Avatar widget attached to mGoPlayerHead in OnLoad and handed to
		    /// SetArenaPlayerInfoAsync on each bind.
		    /// </summary>
		    private UIPlayerAvatar mPlayerAvatar = null;
		    #region 构造函数

		    /// <summary>
		    /// 无GameObject的构造函数
		    /// </summary>
		    public UIArenaEnemySlotItem()
		    {
		    }

		    /// <summary>
		    /// 有GameObject的构造函数
		    /// </summary>
		    public UIArenaEnemySlotItem(UnityEngine.GameObject go)
		    {
		        GameObject = go;
		    }

		    #endregion

		    #region 节点加载与卸载

		    protected override void OnLoad()
		    {
		        this.OnAutoLoad();
		        // Runs after OnAutoLoad because mGoPlayerHead is only found there; before it the
		        // field is still null.
		        mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
		    }
		    /// <summary>
		    /// Stores the opponent for the click handlers below and starts filling the name,
		    /// avatar, rank, score and server texts; Forget() drops the returned task, so this
		    /// returns before the fill finishes and the texts change when it does.
		    /// </summary>
		    public void BindData(ArenaPlayer player)
		    {
		        mPlayer = player;
		        UIHelper.SetArenaPlayerInfoAsync(player, mGARBEZOTextTxtName, mPlayerAvatar, mGARBEZOTextRank, mGARBEZOTextScore, mGARBEZOTextTxtServer).Forget();
		    }
		    
		    
		    #endregion

		    #region 自动适配节点（禁止手动修改）

		    /// <summary>
		    /// 自动适配节点展开
		    /// </summary>
		    private void OnAutoLoad()
		    {
		        // Each path is relative to this row's GameObject, so the names must match the
		        // Player template in the prefab; InfoBtn is looked up under the Score node.
		        mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
		        mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
		        mGARBEZOTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score");
		        mGARBEZOTextRank = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Rank");
		        mGARBEZOTextTxtServer = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_server");
		        mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
		        mBtnInfoBtn = mGo.FindByFullPath("Score/InfoBtn");
		        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnInfoBtn, OnBtnInfoBtnTrigger, false);
		    }

		    #endregion

		    #region 自动生成事件回调函数（禁止手动修改）
		    private void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		    {
		        // Challenges the opponent stored by BindData; a non-success code is shown as a
		        // tip, and on success nothing more happens here.
		        ErrorCode errorCode = G.Player.GetMeta<ArenaMeta>().ReqArenaChallenge(mPlayer);
		        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
		            UIHelper.PopErrCodeTips(errorCode);
		    }
		    private void OnBtnInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		    {
				// Opens team info for this row's opponent.
				UIHelper.ShowArenaTeamInfo(mPlayer);
		    }
		    #endregion
		}
		/// <summary>
		/// 挑战按钮
		/// </summary>
		protected UnityEngine.GameObject mGoUIBtnChallenge = null;
		
		/// <summary>
		/// Player
		/// </summary>
		protected UnityEngine.GameObject mGoPlayer = null;
		
		/// <summary>
		/// 时间
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime = null;
		
		/// <summary>
		/// 战斗力
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextPower = null;
		
		/// <summary>
		/// 玩家列表
		/// </summary>
		protected ChildGroupController mChildGroupControllerPlayerList = null;
		
		/// <summary>
		/// 返回
		/// </summary>
		protected UnityEngine.GameObject mBtnBtnClose = null;
		
		/// <summary>
		/// 挑战
		/// </summary>
		protected UnityEngine.GameObject mBtnUIBtnChallenge = null;
		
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
		    // Node lookup must finish before the controller and the challenge button are used;
		    // ProviderData is the callback the controller invokes with an index and a row to bind.
		    OnAutoLoad();
		    mChildGroupControllerPlayerList.AddRefreshBarEvent<UIArenaEnemySlotItem>(ProviderData);
		    mUIBtnChallenge = new UIBtnChallenge(mGoUIBtnChallenge);
		}

		#endregion
		#region 界面显示与隐藏逻辑

		protected override void OnShown()
		{
		    base.OnShown();
		    // The list result comes back later through OnGetArenaChallengeList, while RefreshUI
		    // below draws from values ArenaMeta already has.
		    G.Player.GetMeta<ArenaMeta>().ReqArenaChallengeList();
		    RefreshUI();
		}
		protected override void OnHidden()
		{
		    base.OnHidden();
		    // Hides the cost button and stops the countdown that ShowRemainderCount may have
		    // started on the time text.
		    mUIBtnChallenge.Hide();
			UIHelper.StopTiming(mGARBEZOTextTime);
		}

		#endregion
		#region 事件监听

		protected override void RegisterEvent()
		{
		    base.RegisterEvent();

		    // Each registration passes this as owner, the same value UnregisterEvent later passes.
		    EventMgr.I.RegisterEvent<List<alteria.ArenaPlayer>>(
		        TEventType.OnGetArenaChallengeList,
		        OnGetArenaChallengeList, this);
		    EventMgr.I.RegisterEvent(TEventType.OnRefreshArenaCombatPower,
		        OnRefreshArenaCombatPower, this);
		    EventMgr.I.RegisterEvent(TEventType.OnRefreshArenaMatchCount,
		        OnRefreshArenaMatchCount, this);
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
		    ShowRemainderCount();
		}
		
		private void ShowArenaCombatPower()
		{
		    mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<ArenaMeta>().CombatPower);
		}
		/// <summary>
		/// Picks one of three states from DailyMatchRefreshCount. Free: below ArenaMatchRefreshNum,
		/// the button shows plain text and the time label gets remaining and total, so
		/// ArenaMatchRefreshNum 5 and count 2 gives arguments 3 and 5. Paid: from
		/// ArenaMatchRefreshNum up to below ArenaUtils.MaxRefreshCount, the button shows a cost.
		/// Exhausted: otherwise the button is greyed with no cost.
		/// </summary>
		private void ShowRemainderCount()
		{
			// Any earlier countdown is stopped first, since the free branch writes static text
			// into the same label and the other branches start a new countdown.
			UIHelper.StopTiming(mGARBEZOTextTime);
		    int count = G.Player.GetMeta<ArenaMeta>().DailyMatchRefreshCount;
		    if (count < CConstCfg.Instance.ArenaMatchRefreshNum)
		    {
		        UIHelper.SetGray(mGoUIBtnChallenge, false);
		        mUIBtnChallenge.BindData(0, 0);
		        mGARBEZOTextTime.text = LocalizationMgr.Format("Text_Arena_Time", CConstCfg.Instance.ArenaMatchRefreshNum - count, CConstCfg.Instance.ArenaMatchRefreshNum);
		        return;
		    }
		    // Reached only when count is at least ArenaMatchRefreshNum; the countdown to
		    // NextDayUpdateUtcTs starts before the paid check, so it runs in both the paid and the
		    // exhausted state.
		    long refreshUtc = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
			UIHelper.StartTiming(mGARBEZOTextTime, refreshUtc, "Text_Arena_Refresh");
			int challengeCount = ArenaUtils.MaxRefreshCount;
		    if (count < challengeCount)
		    {
		        // Offset into the paid cost table: with ArenaMatchRefreshNum 3 and count 4, index
		        // is 1 and cost is ArenaMatchRefreshGemsNum[1]; count 3 takes entry 0.
		        int index = count - CConstCfg.Instance.ArenaMatchRefreshNum;
		        int cost = CConstCfg.Instance.ArenaMatchRefreshGemsNum[index];
		        UIHelper.SetGray(mGoUIBtnChallenge, false);
		        mUIBtnChallenge.BindData(RefreshCostResID, cost);
		        return;
		    }
		    // Exhausted state: no cost is shown and the button is greyed.
		    mUIBtnChallenge.BindData(0, 0);
			UIHelper.SetGray(mGoUIBtnChallenge,true);
		}

		#endregion
		#region 自动生成事件回调函数（禁止手动修改）
		private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		    CloseSelf();
		}
		private void OnBtnUIBtnChallengeTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		    // Requests the list with true; on success a new list arrives through
		    // OnGetArenaChallengeList, and on failure the error code is shown as a tip.
		    ErrorCode errorCode = G.Player.GetMeta<ArenaMeta>().ReqArenaChallengeList(true);
		    if (errorCode != ErrCodeCommon.ErrCodeSuccess)
		        UIHelper.PopErrCodeTips(errorCode);
		}
		private void OnBtnTroopTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		    UIHelper.ShowUIMapCreateTroopByArena();
		}
	    private void OnRefreshArenaCombatPower()
	    {
	        ShowArenaCombatPower();
	    }

	    private void OnRefreshArenaMatchCount()
	    {
	        ShowRemainderCount();
	    }

	    private void ProviderData(int index, UIArenaEnemySlotItem unit)
	    { 
	        // A negative index or one past the end of mPlayers leaves the row with whatever it was
	        // bound to before.
	        if (index >= mPlayers.Count || index < 0)
	        {
	            return;
	        }
	        unit.BindData(mPlayers[index]);
	    }
	    
	    
	    private void OnGetArenaChallengeList(List<ArenaPlayer> challengeList)
	    {
	        // The cache is replaced, not merged, so opponents from an earlier list are dropped.
	        mPlayers.Clear();
	        mPlayers.AddRange(challengeList);

	        // Descending by score: for a.score 100 and b.score 200, b.score.CompareTo(a.score) is
	        // positive, so b comes first.
	        mPlayers.Sort((a, b) =>
	        {
	            return b.score.CompareTo(a.score) ;
	        });
	        // The controller gets the new row count; its rows are bound through ProviderData,
	        // registered in OnLoad.
	        mChildGroupControllerPlayerList.RefreshChildCount(mPlayers.Count);
	    }
        private void OnBtnOwnInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
			// Shows team info for G.PlayerID rather than for a row's opponent.
			UIHelper.ShowArenaTeamInfo(G.PlayerID);
        }
        #endregion
        #region 自动适配节点（禁止手动修改）
	    
		/// <summary>
		/// OnAutoLoad
		/// </summary>
		private void OnAutoLoad()
		{
		    // Paths start at the window root; the challenge button node is read twice, once into
		    // mGoUIBtnChallenge for the widget and once through AddListener for its click.
		    mGoUIBtnChallenge = GameObject.FindByFullPath("Root/Down/UIBtnChallenge");
		    mGoPlayer = GameObject.FindByFullPath("Root/PlayerList/Player");
		    mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Down/Time");
		    mGARBEZOTextPower = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Down/MyPower/Power");
		    mChildGroupControllerPlayerList = GameObject.GetComponent<ChildGroupController>("Root/PlayerList");
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Down/UIBtnChallenge", OnBtnUIBtnChallengeTrigger, out mBtnUIBtnChallenge);
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Down/Troop", OnBtnTroopTrigger, out mBtnTroop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Down/MyPower/Power/InfoBtn", OnBtnOwnInfoBtnTrigger, out mBtnOwnInfoBtn);
		}

	    #endregion
}
}
