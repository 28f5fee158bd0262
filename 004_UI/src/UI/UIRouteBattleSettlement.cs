/*
 * Shows the result screen after a route challenge and lets the player act on it. A win shows the
 * first-clear rewards, a continue-attack button and an optional auto-advance countdown. A loss
 * shows a retry button, a list of ways to get stronger and a gift button. The end result shows
 * only the end panel. OnLoad binds the nodes and cost buttons, OnShown calls Refresh, and Refresh
 * resets every panel before turning on the ones that match Data.settlementType. Challenges with
 * activityId > 0 are sent through ActivityMeta and all others through RouteMeta, and
 * mClickAttackTime is a one-second guard shared by every attack path.
 */
namespace UI
{
	using Cysharp.Threading.Tasks;
	using GameCommon;
	using GameCommon.Activity;
	using GameCommon.Cfg;
	using GameEvent;
	using Logic;
	using System;
	using System.Collections.Generic;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using Utils;

	/// <summary>
	/// 挑战结算
	/// </summary>
	[GameCommon.Identifier(-1931792304)]
	[UIDescribe("Assets/Res/UI/Prefab/Route/UIRouteBattleSettlement.prefab", "Window")]
	public class UIRouteBattleSettlement : UIBase<UIRouteBattleSettlementData>
	{
		/// <summary>
		/// One entry in the "get stronger" list. Refresh fills it from the CAddPower config, and a
		/// click passes the unit itself to onClick, which the parent sets to OnClickUnit on every
		/// list refresh.
		/// </summary>
		[UINodeDescribe(typeof(UIRouteBattleSettlement), "Root/Settlement/Stronger/Content/UIRouteAddUnit")]
		class UIRouteAddUnit : UIWidget
		{
			public UIRouteAddUnit()
			{
			}

			public UIRouteAddUnit(GameObject go)
			{
				base.GameObject = go;
			}

			public GARBEZOText GARBEZOTextDesc
			{
				get
				{
					return this.mGARBEZOTextDesc;
				}
			}
			public GARBEZOImage GARBEZOImageIcon
			{
				get
				{
					return this.mGARBEZOImageIcon;
				}
			}
			public GameObject BtnUIBtnCommon
			{
				get
				{
					return this.mBtnUIBtnCommon;
				}
			}

			/// <summary>
			/// Binds the Desc text and Icon image and hooks the UIBtnCommon click. These paths are
			/// relative to this unit's own root.
			/// </summary>
			private void OnAutoLoad()
			{
				this.mGARBEZOTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.mGo, "Desc");
				this.mGARBEZOImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.mGo, "Icon");
				GameObject result2 = mGo.FindByFullPath("UIBtnCommon");
				this.mBtnUIBtnCommon = result2;
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, result2, OnBtnUIBtnCommonTrigger, false);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			/// <summary>
			/// 按钮点击处理
			/// </summary>
			/// <param name="go"></param>
			/// <param name="data"></param>
			private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
			{
				onClick?.Invoke(this);
			}

			/// <summary>
			/// If cfgId has no config this returns early, so CfgId, the name and the icon keep
			/// whatever the previous binding set.
			/// </summary>
			public void Refresh(int cfgId)
			{
				CAddPowerCfg addPowerCfg = CAddPower.I(cfgId);
				if (addPowerCfg == null)
				{
					return;
				}
				CfgId = cfgId;
				mGARBEZOTextDesc.text = addPowerCfg.Name;
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, addPowerCfg.Icon);
			}


			/// <summary>
			/// OnClickUnit reads this id to look up the jump type for the clicked entry.
			/// </summary>
			public int CfgId { get; private set; }

			/// <summary>
			/// Invoked with null-conditional access, so a click does nothing until the parent
			/// assigns a handler.
			/// </summary>
			public System.Action<UIRouteAddUnit> onClick;
			// Auto generated code is below
			private GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
			private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
			private UnityEngine.GameObject mBtnUIBtnCommon;
		};
		protected GameObject mGoReward;
		protected GameObject mGoStronger;
		protected GameObject mGoUIRouteAddUnit;
		protected GameObject mGoAuto;
		protected GameObject mGoOn;
		protected GameObject mGoVictory;
		protected GameObject mGoFail;
		protected GameObject mGoFightEnd;
		protected GameObject mGoUIBtnCostAttack;
		protected GameObject mGoUIBtnCostAttackAgain;
		protected GameObject mGoUIBtnGift;
		/// <summary>
		/// Builds one UIRouteAddUnit child per id in the route's Strong list; each child is filled
		/// through OnRefreshBar.
		/// </summary>
		protected ChildGroupController mChildGroupControllerContent;
		protected ChildGroupController mChildGroupControllerReward;
		protected GARBEZOText mGARBEZOTextAuto;
		protected GARBEZOText mGARBEZOTextAgainTips;
		protected GameObject mBtnUIBtnViewReport;
		protected GameObject mBtnChoose;
		protected GameObject mBtnUIBtnGift;

		// Auto generated code is above
		private void OnAutoLoad()
		{
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Reward");
				mGoReward = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Stronger");
				mGoStronger = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Stronger/Content/UIRouteAddUnit");
				mGoUIRouteAddUnit = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Auto");
				mGoAuto = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Auto/Choose/On");
				mGoOn = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Victory");
				mGoVictory = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/Fail");
				mGoFail = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/FightEnd");
				mGoFightEnd = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/BtnGroup/UIBtnCostAttack");
				mGoUIBtnCostAttack = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/BtnGroup/UIBtnCostAttackAgain");
				mGoUIBtnCostAttackAgain = result;
			}
			{
				GameObject result = base.GameObject.FindByFullPath("Root/Settlement/UIBtnGift");
				mGoUIBtnGift = result;
			}
			mChildGroupControllerContent = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Settlement/Stronger/Content");
			mChildGroupControllerReward = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Settlement/Reward/Content");
			mGARBEZOTextAuto = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Settlement/Auto/Auto");
			mGARBEZOTextAgainTips = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Settlement/BtnGroup/UIBtnCostAttackAgain/AgainTips");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Settlement/BtnGroup/UIBtnViewReport", OnBtnUIBtnViewReportTrigger, out mBtnUIBtnViewReport);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Settlement/Auto/Choose", OnBtnChooseTrigger, out mBtnChoose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Settlement/UIBtnGift", OnBtnUIBtnGiftTrigger, out mBtnUIBtnGift);
		}

		/// <summary>
		/// Auto加载代码
		/// </summary>
		protected override void OnLoad()
		{
			// OnAutoLoad has to run first, because the cost buttons wrap nodes it finds and the
			// refresh callback is registered on a controller it fetches.
			OnAutoLoad();
			mUIBtnCostAttack = (UIBtnCost)WidgetContainer.AddSingle<UIBtnCost>(mGoUIBtnCostAttack);
			mUIBtnCostAttackAgain = (UIBtnCost)WidgetContainer.AddSingle<UIBtnCost>(mGoUIBtnCostAttackAgain);
			// The callback must be registered before RefreshStronger calls RefreshChildCount, or
			// the children would never be filled.
			mChildGroupControllerContent.AddRefreshBarEvent<UIRouteBattleSettlement.UIRouteAddUnit>(OnRefreshBar);
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Stops the countdown and clears the deadline, so the next time the window is shown a
			// full countdown starts again.
			UIHelper.StopTiming(mGARBEZOTextAuto);
			mNextEndTime = 0;
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Gift purchase events carry a gift id, which OnRefreshPackGiftUI checks against
			// mGiftId.
			EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		///刷新界面
		/// </summary>
		private void Refresh()
		{
			//刷新按钮显示
			mGoVictory.SetActive(false);
			// Every panel and button is hidden first, so showing the window again with a different
			// result type leaves no stale panels.
			mGoFightEnd.SetActive(false);
			mGoFail.SetActive(false);
			mGoStronger.SetActive(false);
			mGoReward.SetActive(false);
			mGoUIBtnGift.SetActive(false);
			mUIBtnCostAttack.Hide();
			mUIBtnCostAttackAgain.Hide();
			// Clears the click guard, so the first press after showing is never blocked by a press
			// from an earlier showing.
			mClickAttackTime = 0;
			//获取消耗
			Dictionary<int, int> costList = new Dictionary<int, int>();
			int routeLevelCid = RouteUtils.GetRouteLevelCfgId(Data.routeCfgId, Data.routeLevel);
			int leftNum = 0;
			int needItemNum = 0;
			// Activity challenges only use the remaining attempt count. costList stays empty and
			// needItemNum stays 0.
			if (Data.activityId > 0)
			{
				leftNum = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetHeroUpChallengeTime(Data.activityId);
			}
			else
			{
				var routeLevelCfg = CRouteLevels.I(routeLevelCid);
				// The level's item cost is added only when both the item id and the count are
				// positive.
				if (routeLevelCfg != null && routeLevelCfg.NeedItem > 0 && routeLevelCfg.ItemNum > 0)
				{
					costList[routeLevelCfg.NeedItem] = routeLevelCfg.ItemNum;
				}
				// Item1 is the number of attempts left and Item2 is the extra item count needed.
				// The extra count is stored under key 1002, which replaces rather than adds to any
				// NeedItem entry with that same id.
				var leftAndCost = Logic.G.Player.GetMeta<Logic.RouteMeta>().GetRouteLeftCountAndCost(Data.routeCfgId);
				leftNum = leftAndCost.Item1;
				needItemNum = leftAndCost.Item2;
				if (needItemNum > 0)
				{
					costList[1002] = needItemNum;
				}
			}
			switch (Data.settlementType)
			{
				case UIFightSettlementData.SettlementType.Win:
					mGoVictory.SetActive(true);
					mGoReward.SetActive(true);
					// The continue button appears only when a higher level exists (see
					// CheckShowAttackBtn). Rewards and the gift button are refreshed either way.
					if (CheckShowAttackBtn())
					{
						mUIBtnCostAttack.Show(costList, Attack);
					}

					//奖励
					RefreshFirstReward();
					RefreshBtnGift();
					break;
				case UIFightSettlementData.SettlementType.Lose:
					mGoFail.SetActive(true);
					mGoStronger.SetActive(true);
					mUIBtnCostAttackAgain.Show(costList, AttackAgain);
					mGARBEZOTextAgainTips.text = LocalizationMgr.Format("Text_Route_Battle_Time", leftNum);
					// Retry stays clickable when there are attempts left or a paid cost applies.
					// For example, leftNum 0 with needItemNum 50 is still enabled. On the activity
					// path needItemNum is always 0, so only leftNum counts.
					UIHelper.SetEventEnabled(mUIBtnCostAttackAgain.GameObject, leftNum > 0 || needItemNum > 0);
					//变强
					RefreshStronger();
					RefreshBtnGift();
					break;
				case UIFightSettlementData.SettlementType.End:
					mGoFightEnd.SetActive(true);
					break;
			}
			// Runs for every result type; RefreshAutoNext hides the auto toggle itself unless the
			// result is a win with a next level.
			RefreshAutoNext();
		}

		/// <summary>
		/// 刷新首通奖励
		/// </summary>
		private void RefreshFirstReward()
		{
			var data = Data;
			// Replaces a null reward list on Data with an empty one, so the reward group is always
			// given a list.
			if (null == data.rewardList)
			{
				data.rewardList = new List<alteria.EndowItemData>();
			}
			ItemUnitHelper.RefreshReward(mChildGroupControllerReward, Data.rewardList, null);
		}

		private bool CheckShowAttackBtn()
		{
			// For example, with max level 50, level 49 shows the button and level 50 hides it.
			// Activity routes also hide it on their final level.
			bool showAttack = RouteUtils.GetRouteMaxLevel(Data.routeCfgId) > Data.routeLevel;
			if (showAttack && Data.activityId > 0)
			{
				showAttack = !ActivityHotfixUtils.CheckIsFinalLevel(Data.routeLevel);
			}
			return showAttack;
		}

		/// <summary>
		/// 刷新战力变强内容
		/// </summary>
		private void RefreshStronger()
		{
			var cfg = CRoute.I(Data.routeCfgId);
			// The child count equals the number of Strong entries; OnRefreshBar maps each index to
			// one of them.
			mChildGroupControllerContent.RefreshChildCount(cfg.Strong.Count);
		}

		private void RefreshBtnGift()
		{
			// The gift button only applies to activity challenges; it was already hidden in
			// Refresh.
			if (Data.activityId <= 0)
			{
				return;
			}
			var activityData = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(Data.activityId);
			// Falls back to 0 when the activity data or its route data is missing, which keeps the
			// button hidden.
			mGiftId = activityData?.heroUpRouteData?.loseGiftId ?? 0;
			bool show = mGiftId > 0 && Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftPurchaseNum(mGiftId) <= 0;
			mGoUIBtnGift.SetActive(show);
			// The pack pops up by itself only once per activity data, because the flag is set on
			// that shared data before it is shown. Later refreshes only toggle the button.
			if (mGiftId > 0 && !activityData.heroUpRouteData.showLoseGift)
			{
				activityData.heroUpRouteData.showLoseGift = true;
				UIHelper.ShowPackCommon(mGiftId);
			}
		}

		private void OnRefreshBar(int index, UIRouteBattleSettlement.UIRouteAddUnit unit)
		{
			var cfg = CRoute.I(Data.routeCfgId);
			var cid = cfg.Strong[index];
			unit.Refresh(cid);
			// The handler is assigned again on every refresh, which also covers reused child
			// units.
			unit.onClick = OnClickUnit;
		}

		private void RefreshAutoNext()
		{
			// Stops any running countdown first, so the text is never driven by two timers.
			UIHelper.StopTiming(mGARBEZOTextAuto);
			bool showAttack = CheckShowAttackBtn();
			// Auto-advance is offered only after a win where a next level exists.
			bool showAuto = Data.settlementType == UIFightSettlementData.SettlementType.Win && showAttack;
			mGoAuto.SetActive(showAuto);
			if (showAuto)
			{
				mGoOn.SetActive(PanelTabRecord.TabIndex.IsRouteAutoNext);
				if (!PanelTabRecord.TabIndex.IsRouteAutoNext)
				{
					// With the toggle off, the tip is formatted with an empty time argument.
					mGARBEZOTextAuto.text = LocalizationMgr.Format("Text_Idle_Auto_Tips", "");
				}
				else
				{
					// An existing deadline is kept, so refreshing does not restart the countdown.
					// For example, if GameTime.Time is 10000 the deadline becomes 13000 and stays
					// there until it is cleared.
					if (mNextEndTime <= 0)
					{
						mNextEndTime = AutoNextTime + GameTime.Time;
					}
					// When the deadline passes the timer calls AutoNext, and the formatter shows
					// the remaining time in the tip text.
					UIHelper.StartTiming(mGARBEZOTextAuto, mNextEndTime, null, null, true, AutoNext,
							(p) => LocalizationMgr.Format("Text_Idle_Auto_Tips", UIHelper.FormatOnePostfixTimeStr(p)));
				}
			}
		}

		private void OnRefreshPackGiftUI(long giftId)
		{
			// Ignores non-activity screens and events for other gifts, then re-checks whether the
			// tracked gift has been bought.
			if (Data.activityId <= 0)
			{
				return;
			}
			if (giftId != mGiftId)
			{
				return;
			}
			mGoUIBtnGift.SetActive(Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftPurchaseNum(mGiftId) <= 0);
		}

		private void AutoNext()
		{
			long time = GameTime.Time;
			// Shared one-second guard. For example, if the last attempt was at 5000, a call at
			// 5600 is ignored and a call at 6000 goes through.
			if (mClickAttackTime + 1000 > time)
			{
				return;
			}
			mClickAttackTime = time;
			if (Data.activityId > 0)
			{
				// Activity challenges request the next level, routeLevel + 1, while route
				// challenges are requested by route id only. Unlike Attack, this leaves
				// auto-advance switched on, so the chain continues.
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqHeroUpRouteChallengeReq(Data.activityId, Data.routeLevel + 1), true);
			}
			else
			{
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.RouteMeta>().ReqRouteChallenge(Data.routeCfgId), true);
			}
		}

		/// <summary>
		/// 按钮点击处理
		/// </summary>
		/// <param name="go"></param>
		/// <param name="data"></param>
		private void OnBtnUIBtnViewReportTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowRouteReport(Data.routeCfgId, Data.activityId);
		}

		private void Attack()
		{
			long time = GameTime.Time;
			if (mClickAttackTime + 1000 > time)
			{
				return;
			}
			mClickAttackTime = time;
			//取消自动挑战
			PanelTabRecord.TabIndex.IsRouteAutoNext = false;
			if (Data.activityId > 0)
			{
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqHeroUpRouteChallengeReq(Data.activityId, Data.routeLevel + 1), true);
			}
			else
			{
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.RouteMeta>().ReqRouteChallenge(Data.routeCfgId), true);
			}
		}

		private void AttackAgain()
		{
			long time = GameTime.Time;
			if (mClickAttackTime + 1000 > time)
			{
				return;
			}
			mClickAttackTime = time;
			if (Data.activityId > 0)
			{
				// Retries the same level that was just lost, instead of level + 1.
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqHeroUpRouteChallengeReq(Data.activityId, Data.routeLevel), true);
			}
			else
			{
				UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.RouteMeta>().ReqRouteChallenge(Data.routeCfgId), true);
			}
		}

		private void OnBtnChooseTrigger(GameObject go, PointerEventData data)
		{
			PanelTabRecord.TabIndex.IsRouteAutoNext = !PanelTabRecord.TabIndex.IsRouteAutoNext;
			// Clearing the deadline means switching the toggle on always starts a full countdown.
			mNextEndTime = 0;
			RefreshAutoNext();
		}

		private void OnBtnUIBtnGiftTrigger(GameObject go, PointerEventData data)
		{
			// Reads the gift id fresh from the activity data instead of using mGiftId.
			long giftId = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(Data.activityId)?.heroUpRouteData?.loseGiftId ?? 0;
			if (giftId <= 0)
			{
				return;
			}
			UIHelper.ShowPackCommon(giftId);
		}

		private void OnClickUnit(UIRouteBattleSettlement.UIRouteAddUnit unit)
		{
			if (null == unit)
			{
				return;
			}
			var cfg = CAddPower.I(unit.CfgId);
			if (null == cfg)
			{
				return;
			}
			// mSourceData is passed by ref, so the helper can fill or update it between clicks.
			UIHelper.ItemObtainJump(ref mSourceData, cfg.JumpType);
		}

		private Logic.ItemObtainSourceData mSourceData;
		/// <summary>
		/// The delay added to GameTime.Time to get the auto-advance deadline.
		/// </summary>
		private const long AutoNextTime = 3000;
		private long mNextEndTime = 0;
		private UIBtnCost mUIBtnCostAttack;
		private UIBtnCost mUIBtnCostAttackAgain;
		private long mGiftId;
		/// <summary>
		/// Time of the last accepted attack request, shared by Attack, AttackAgain and AutoNext.
		/// </summary>
		private long mClickAttackTime = 0;
	}
}
