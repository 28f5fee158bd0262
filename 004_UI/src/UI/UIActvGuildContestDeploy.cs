/*
 * Lists the guild contest deployment by march direction, with one tab per direction. On show the
 * window clears its caches, picks a starting direction from the cached GvG data and requests
 * deploy info. The ack and the direction-change events update mTroopInfoDict. RefreshData then
 * regroups troops by direction, totals power per direction and rebuilds the flagship row.
 * RefreshView fills the loop scroll list for the selected tab, and BindUnitData hands each row its
 * entry from mDeployUnitInfos. On the first data after showing, the window can jump to the tab and
 * row that hold the local player's troop.
 */
namespace UI
{
	using System.Collections.Generic;
	using GameCommon;
	using Cfg = GameCommon.Cfg;
	using GameEvent;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using Logic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine.Rendering;
	using TMPro;
	using alteria;
	using System;
	using System.Linq;
	using MongoDB.Bson;
	using Network;
	
	[Identifier(1356639146)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestDeploy.prefab", "Window", UILabel.None)]
	public partial class UIActvGuildContestDeploy : UIBase<UIActivityData>
	{
		/// <summary>
		/// Troop rows grouped by direction cast to int; each RefreshData rebuilds this from
		/// mTroopInfoDict.
		/// </summary>
		private Dictionary<int, List<GvGDeployUnitInfo>> mDirTroopInfos = new Dictionary<int, List<GvGDeployUnitInfo>>();
		/// <summary>
		/// Latest troop infos keyed by troopID; the troop-direction event edits these entries in
		/// place before regrouping.
		/// </summary>
		private Dictionary<long, alteria.GvGTroopInfo> mTroopInfoDict = new Dictionary<long, alteria.GvGTroopInfo>();
		/// <summary>
		/// Per-direction power: each troop's combatPower, plus its unionShipCombatPower when the
		/// troop's direction matches the flagship's.
		/// </summary>
		private Dictionary<int, long> mDirTotalCombatPower = new Dictionary<int, long>();
		private int mView;
		private long mActivityId;
		private int mActivityCfgId;
		private int mContentID;
		/// <summary>
		/// Rows currently in the list: an optional flagship row first, then the troops of mView.
		/// </summary>
		private List<GvGDeployUnitInfo> mDeployUnitInfos = new List<GvGDeployUnitInfo>();
		private GvGDeployUnitInfo mFlagshipDeployUniInfo = new GvGDeployUnitInfo();

		protected GameObject mGoUIRallyDetailedInfoUnit;
		protected TabGroupController mTabGroupDir;
		protected GARBEZOText mTextPowerNum;
		protected LoopVerticalScrollRect mLoopScrollContent;
		protected GARBEZOText mTextPlayerNum;
		protected GameObject mBtnClose;
		#region Lifecycle

		private alteria.GvGDir mFlagShipGvGDir;
		private int mFlagshipLevel;
		
		/// <summary>
		/// Set after OnShown sends the deploy request and cleared by the next RefreshView, which
		/// scrolls to the player's own troop at most once.
		/// </summary>
		private bool mNeedJump;
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			mTabGroupDir.AddAnyButtonClickEvent(OnClickTab);
			// The loop scroll creates PlayerUnit widgets from the row template and fills them
			// through BindUnitData.
			LoopScrollFactory.Create<PlayerUnit>(mLoopScrollContent, mGoUIRallyDetailedInfoUnit, BindUnitData, this.WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();
			mActivityId = Data.ActivityId;
			mActivityCfgId = Data.CfgId;
			mContentID = Cfg.CActvOnline.I(mActivityCfgId).ContentID;
			mNeedJump = false;
			// The caches are cleared so the first refresh after opening draws no troops left from
			// an earlier show.
			mDirTroopInfos.Clear();
			mTroopInfoDict.Clear();
			mDirTotalCombatPower.Clear();
			var activityMgr = Logic.G.Player.GetMeta<ActivityMeta>();
			var gvgData = activityMgr.GetActivityGvGData(mActivityId);
			mView = 0;
			if (gvgData != null)
			{
				// Starts on the first direction key of the cached GvG data, or on 0 when no data
				// exists.
				mView = gvgData.dirCount.Keys.FirstOrDefault();
			}
			RefreshView();
			mTabGroupDir.SwitchTab(mView);
			activityMgr.ReqPullGvGActivityDeployInfo(mActivityId);
			// The flag is set only after the first RefreshView, so that pass does no jump and the
			// jump waits for the ack's data.
			mNeedJump = true;
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<alteria.PullGvGActivityDeployInfoAck>(TEventType.OnPullGvGActivityDeployInfoAck, OnPullGvGActivityDeployInfoAck, this);
			EventMgr.I.RegisterEvent<long, List<long>, alteria.GvGDir>(TEventType.OnBatchAdjustGvGTroopsDirSuccess, OnBatchAdjustGvGTroopsDirSuccess, this);
			EventMgr.I.RegisterEvent<long, alteria.GvGDir>(TEventType.OnAdjustGvGFlagshipDirSuccess, OnAdjustGvGFlagshipDirSuccess, this);
			EventMgr.I.RegisterEvent<long>(TEventType.GvGInfoChanged, OnGvGInfoChanged, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		private void OnGvGInfoChanged(long activityId)
		{
			if (activityId != this.mActivityId)
				return;
			var activityMgr = Logic.G.Player.GetMeta<ActivityMeta>();
			// An info change triggers a fresh pull, and the result arrives through
			// OnPullGvGActivityDeployInfoAck.
			activityMgr.ReqPullGvGActivityDeployInfo(mActivityId);
		}
		private void OnPullGvGActivityDeployInfoAck(PullGvGActivityDeployInfoAck ack)
		{
			if (ack.activityID != mActivityId)
				return;
			// The dictionary is rebuilt from the ack, so troops missing from it disappear; a
			// repeated troopID keeps its last entry.
			mTroopInfoDict.Clear();
			var gvGDir = ack.flagshipDir;
			mFlagShipGvGDir = gvGDir;
			mFlagshipLevel = ack.flagshipLevel;
			foreach (var troopInfo in ack.troopInfos)
				mTroopInfoDict[troopInfo.troopID] = troopInfo;
			RefreshData();
		}

		private void OnAdjustGvGFlagshipDirSuccess(long activityId, alteria.GvGDir dir)
		{
			if (activityId != mActivityId)
				return;
			// An unchanged direction needs no redraw.
			if (mFlagShipGvGDir == dir)
				return;
			mFlagShipGvGDir = dir;
			RefreshData();
		}

		private void OnBatchAdjustGvGTroopsDirSuccess(long activityId, List<long> troopIDs, alteria.GvGDir dir)
		{
			if (activityId != mActivityId)
				return;
			// Before any ack there are no troops to move, so the event is ignored.
			if (mTroopInfoDict.Count == 0)
				return;
			foreach (var troopID in troopIDs)
			{
				// Unknown troop IDs are skipped; known ones get their stored direction changed.
				if (mTroopInfoDict.TryGetValue(troopID, out var troopInfo))
					troopInfo.dir = dir;
			}
			RefreshData();
		}

		private void RefreshData()
		{
			mDirTroopInfos.Clear();
			mDirTotalCombatPower.Clear();
			// -1 means no jump target; it is set to the player's troop direction only while
			// mNeedJump is true.
			var view = -1;
			var flagShipGvGDir = (int)mFlagShipGvGDir;
			foreach (var troopInfo in mTroopInfoDict.Values)
			{
				var dir = (int)troopInfo.dir;
				// For example, two troops in direction 2 with power 100 and 150 and a bonus of 20
				// each, with the flagship also in direction 2, total 290.
				mDirTotalCombatPower[dir] = mDirTotalCombatPower.GetValueOrDefault(dir) + troopInfo.combatPower;
				if (dir == flagShipGvGDir)
					mDirTotalCombatPower[dir] += troopInfo.unionShipCombatPower;

				if (!mDirTroopInfos.TryGetValue(dir, out var list))
				{
					list = new List<GvGDeployUnitInfo>();
					mDirTroopInfos[dir] = list;
				}
				
				var deployUnitInfo = new GvGDeployUnitInfo { type = GvGDeployUnitType.MEMBER, troopInfo = troopInfo };
				list.Add(deployUnitInfo);
				// If the player has troops in several directions, the last one visited wins.
				if (troopInfo.playerID == G.PlayerID && mNeedJump)
				{
					view = dir;
				}
			}
			
			// A new flagship row is built each time, filled from the flagship level config; a
			// missing config leaves it without buffs, which hides it.
			mFlagshipDeployUniInfo = new GvGDeployUnitInfo { type = GvGDeployUnitType.FLAGSHIP ,flagshipDir = mFlagShipGvGDir};
			var flagshipLevelCfg = Cfg.CGvGFlagShipLevel.I(mFlagshipLevel);
			if (flagshipLevelCfg != null)
			{
				mFlagshipDeployUniInfo.buffs.Clear();
				foreach (var affix in flagshipLevelCfg.AffixInfos)
				{
					var affixName = UIHelper.GetAffixName(affix.Key);
					var affixVal = UIHelper.GetAffixShowVal(affix.Key, affix.Value);
					mFlagshipDeployUniInfo.buffs.Add((affixName, affixVal));
				}
			}
			
			// When the tab already shows the target direction, or there is no target, the view is
			// redrawn directly without refill.
			if (view > -1 && mView != view)
			{
				mTabGroupDir.SwitchTab(view);
				// view会变化时Tab刷新已调用RefreshView
			}
			else
				RefreshView();
		}
		
		private void OnClickTab(int index)
		{
			// Clicking the current tab does nothing.
			if (index == mView)
				return;

			mView = index;
			// A tab change passes refill as true, because the list now holds a different
			// direction's rows.
			RefreshView(true);
		}

		
		private void RefreshView(bool refill = false)
		{
			var baseCfg = Cfg.CGVGBase.I(mContentID);
			// Shows the troops in the selected direction against the configured per-road maximum;
			// an empty direction shows 0.
			var enrolled = mDirTroopInfos.GetValueOrDefault(mView)?.Count ?? 0;
			mTextPlayerNum.text = LocalizationMgr.Format("Text_GvG_SignNumble", enrolled, baseCfg.RoadMaxNumble);
			
			var totalCombatPower = mDirTotalCombatPower.GetValueOrDefault(mView);
			mTextPowerNum.text = LocalizationMgr.Format("Text_GvG_RoadPower", UIHelper.ThreeDigitsCommaSeparated(totalCombatPower) );
			
			// 组织部队信息
			mDeployUnitInfos.Clear();
			
			// 旗舰
			var shouldShowFlagshipInfo = mView == (int)mFlagShipGvGDir && mFlagshipDeployUniInfo.buffs.Count > 0;
			// The flagship row appears only on the flagship's direction and only when it has
			// buffs.
			if (shouldShowFlagshipInfo)
				mDeployUnitInfos.Add(mFlagshipDeployUniInfo);

			// 部队信息为 mDirTroopInfos[mView] 按战力排序
			if (mDirTroopInfos.TryGetValue(mView, out var infos))
			{
				// Sorts the cached list in place, highest combat power first.
				infos.Sort((a, b) => b.troopInfo.combatPower.CompareTo(a.troopInfo.combatPower));
				mDeployUnitInfos.AddRange(infos);
			}
			
			mLoopScrollContent.totalCount = mDeployUnitInfos.Count;
			
			// 跳转到自己的部队
			if (mNeedJump)
			{
				mNeedJump = false;
				// Only member rows are checked, so the flagship row, which has no troopInfo, is
				// never dereferenced.
				var index = mDeployUnitInfos.FindIndex((info) =>
				{
					if (info.type != GvGDeployUnitType.MEMBER)
						return false;
					return info.troopInfo.playerID == G.PlayerID;
				});
				// A found row is scrolled to by index; otherwise the list refreshes normally.
				if (index >= 0)
					mLoopScrollContent.RefreshCells(index);
				else
					mLoopScrollContent.RefreshCells(refill);
			}
			else
				mLoopScrollContent.RefreshCells(refill);
		}
		
		private void BindUnitData(PlayerUnit model, int index)
		{
			// Indices outside the current rows are ignored.
			if (index < 0 || index >= mDeployUnitInfos.Count)
			{
				return;
			}
			var shouldShowFlagshipInfo = mView == (int)mFlagShipGvGDir && mFlagshipDeployUniInfo.buffs.Count > 0;
			// With a flagship row at index 0, troops are numbered from 1 by their own index.
			// Without one, index 0 becomes order 1.
			var order = shouldShowFlagshipInfo ? index: index + 1;
			model.Show(mActivityId,mDeployUnitInfos[index], order, mFlagShipGvGDir);
			
		}

		
		#endregion
		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnAutoLoad()
		{
			// The row template for the loop scroll sits under the viewport, matching the node
			// paths declared on PlayerUnit and BuffItem.
			mGoUIRallyDetailedInfoUnit = GameObject.FindByFullPath("Root/Animation/Content/LoopScrollRect/Viewport/UIRallyDetailedInfoUnit");
			mTabGroupDir = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
			mTextPowerNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/State/Power/PowerNum");
			mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/LoopScrollRect");
			mTextPlayerNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/State/TeamNum/Player/PlayerNum");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
		}

	}

	/// <summary>
	/// Row model: MEMBER rows use troopInfo, while FLAGSHIP rows use flagshipDir and buffs and
	/// leave troopInfo null.
	/// </summary>
	public class GvGDeployUnitInfo
	{
		public GvGDeployUnitType type;
		public alteria.GvGTroopInfo troopInfo;
		public alteria.GvGDir flagshipDir;
		/// <summary>
		/// Each pair is a buff name and its display value, written into a BuffItem's left and right
		/// texts.
		/// </summary>
		public List<(string, string)> buffs = new List<(string, string)>();
	}
}
