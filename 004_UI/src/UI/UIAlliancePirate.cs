/*
 * Drives the alliance pirate window, which switches between a pre-start panel and an in-progress
 * panel based on UnionMeta.IsPirateOpening. OnLoad binds prefab nodes and hooks the per-index
 * refresh callbacks of the two ChildGroupControllers. OnShown, countdown ends and the four
 * registered game events all lead into Refresh, which stops both countdowns and rebuilds whichever
 * panel is visible. The pre-start panel shows a countdown to the union's pirate hour and a strip
 * of seven levels around the current one. The in-progress panel shows the round, a countdown to
 * the next wave and that wave's monsters, while mClickOpen ties the open button to the later
 * StartUnionPirate event.
 */
using alteria;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
	/// <summary>
	/// Full-screen window whose level strip and monster rows are filled by the nested widgets
	/// below, each driven through its controller's per-index callback.
	/// </summary>
	[GameCommon.IdentifierAttribute(-1691042750)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Alliance/UIAlliancePirate.prefab", "Window", UILabel.AssetBundles)]
	public class UIAlliancePirate : UIBase
	{
		/// <summary>
		/// Set only by the open button and consumed by OnStartUnionPirate, so a pirate start that
		/// this window did not request does not move the player to the world map; it is cleared
		/// again on hide.
		/// </summary>
		bool mClickOpen = false;
		/// <summary>
		/// Pirate level shown by the first level unit; OnRefreshLevelUnit adds the 0-based child
		/// index to it.
		/// </summary>
		private int mShowLevelStart = 1;
		/// <summary>
		/// Copy of the next wave's monster config ids, indexed by OnRefreshMonsterUnit.
		/// </summary>
		private List<int> mShowMonsterList = new List<int>();
		/// <summary>
		/// How many levels before the current one the level strip starts, before clamping at level
		/// 1.
		/// </summary>
		const int OFFSET_NUM = 3;
		/// <summary>
		/// Number of level units requested for the strip.
		/// </summary>
		const int SHOW_NUM = 7;
		/// <summary>
		/// Time-cycle id passed to every TimeCycleMeta query in this window.
		/// </summary>
		const int PIRATE_PLAY_ID = 50003;

		/// <summary>
		/// //入侵中
		/// </summary>
		protected GameObject mGoBattle;

		/// <summary>
		/// //未开启
		/// </summary>
		protected GameObject mGoNormal;
		
		protected GameObject mGoTime;

		protected GameObject mGoLevelUnit;
		
		protected GameObject mGoTemplate;
		
		protected GameObject mGoTxtTitle;
		
		protected GameObject mGoTxtOpen;
		
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;

		protected ChildGroupController mChildGroupControllerLevelGroup;

		protected ModelDisplayConfig mModelDisplayConfigShipModel;

		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtstage;

		protected GARBEZO.UI.GARBEZOText mNextStageTime;

		protected ChildGroupController mChildGroupControllerContent;

		protected GARBEZO.UI.GARBEZOText mNextTitle;

		protected GameObject mBtnBtnAward;

		protected GameObject mBtnBtnGarrison;

		protected GameObject mBtnBtnOpen;

		protected GameObject mBtnReturnBtn;

		protected GameObject mBtnBtnInfo;
		/// <summary>
		/// Binding has to come first, because the callback and red point registrations below use
		/// the fields that OnAutoLoad fills.
		/// </summary>
		protected override void OnLoad ()
		{
			OnAutoLoad();
			mChildGroupControllerLevelGroup.AddRefreshBarEvent<UIPirateLevelUnit>(OnRefreshLevelUnit);
			mChildGroupControllerContent.AddRefreshBarEvent<UIPirateChildUnit>(OnRefreshMonsterUnit);
			mBtnBtnAward.AddRedPoint(Red.RedPointType.PirateReward, Red.RedPointMode.Point, true);
			mBtnBtnOpen.AddRedPoint(Red.RedPointType.PirateOpen, Red.RedPointMode.Point, true);
		}

		/// <summary>
		/// Refresh runs before the ship model is set up. Reading PirateOpen marks as read the red
		/// point that OnLoad attached to the open button.
		/// </summary>
		protected override void OnShown ()
		{
			base.OnShown ();
			Refresh();
			mModelDisplayConfigShipModel.DisplayKey = "DK_PirateShip_01";
			mModelDisplayConfigShipModel.PlayAnimation(Map.UnitAnimationState.Idle);
			Singleton<Red.RedPointManager>.Instance.Read(Red.RedPointType.PirateOpen, null);
		}
		
		/// <summary>
		/// Stopping both countdowns keeps their end callbacks from calling Refresh while the window
		/// is hidden. Resetting mClickOpen means a later StartUnionPirate event will not jump to
		/// the world.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
			mClickOpen = false;
			mGARBEZOTextTxtTime.StopTiming();
			mNextStageTime.StopTiming();
		}

		void OnRefreshUnionPirateStatus()
		{
			Refresh();
		}
		
		void OnRefreshUnionPirateLevel()
		{
			Refresh();
		}
		
		void OnUpdateUnionReserveInfo()
		{
			Refresh();
		}
		
		/// <summary>
		/// The jump happens at most once per open-button press, because the flag is cleared before
		/// navigating to the union ship.
		/// </summary>
		void OnStartUnionPirate()
		{
			if (mClickOpen)
			{
				mClickOpen = false;
				UIHelper.GoToWorldByUnitID(G.Player.GetMeta<UnionMeta>().UnionShipId);
			}
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.StartUnionPirate, OnStartUnionPirate, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateStatus, OnRefreshUnionPirateStatus, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateLevel, OnRefreshUnionPirateLevel, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionReserveInfo, OnUpdateUnionReserveInfo, this);
		}

		/// <summary>
		/// Removes every handler this window registered, including the four added in RegisterEvent.
		/// </summary>
		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		// 刷新按钮
		private void RefreshBtnView()
		{
			var isPirateOpening = G.Player.GetMeta<UnionMeta>().IsPirateOpening;
			mBtnBtnGarrison.SetActive(isPirateOpening);
		}

		/// <summary>
		/// Both timers are stopped first so a countdown from the previous state cannot fire its end
		/// callback after the panel changes. The battle branch hides the open button here, while
		/// the normal branch sets it in RefreshNormalTime.
		/// </summary>
		void Refresh()
		{
			mGARBEZOTextTxtTime.StopTiming();
			mNextStageTime.StopTiming();
			if (G.Player.GetMeta<UnionMeta>().IsPirateOpening)
			{
				mGoNormal.SetActive(false);
				mGoBattle.SetActive(true);
				RefreshBattle();
				mBtnBtnOpen.SetActive(false);
			}
			else
			{
				mGoNormal.SetActive(true);
				mGoBattle.SetActive(false);
				RefreshNormal();
			}
			
			RefreshBtnView();
		}

		void RefreshNormal()
		{
			RefreshNormalTime();
			RefreshNormalStageTab();
		}

		/// <summary>
		/// Builds the countdown target from the cycle's start date at the union's
		/// PirateHour:PirateMinute. If the cycle is not running, that moment has passed, or the
		/// pirate has already been opened, it uses the next fire start date at the same hour and
		/// minute instead.
		/// </summary>
		void RefreshNormalTime()
		{
			mGoNormal.SetActive(true);
			var timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			var isRunning = timeCycleMeta.IsTimeCycleOpen(PIRATE_PLAY_ID);
			var time = timeCycleMeta.GetStartTime(PIRATE_PLAY_ID);
			var utcTime = GameTime.GetUtcDateTime(time);
			long timeTmp = GameTime.GetUtcTimestamp(new System.DateTime(utcTime.Year, utcTime.Month, utcTime.Day, unionMeta.PirateHour, unionMeta.PirateMinute, 0));
			bool afterTime = GameTime.Time >= timeTmp;
			bool isOpen = unionMeta.IsPirateOpened;
			// For example, with a cycle start on day D and a pirate time of 20:00, at 21:00 on day
			// D afterTime is true, so the target moves to 20:00 on the next fire start date.
			if (!isRunning || afterTime || isOpen)
			{
				var nextTime = GameTime.GetUtcDateTime(timeCycleMeta.GetNextFireStartTime(PIRATE_PLAY_ID));
				timeTmp = GameTime.GetUtcTimestamp(new System.DateTime(nextTime.Year, nextTime.Month, nextTime.Day, unionMeta.PirateHour, unionMeta.PirateMinute, 0));
			}
			// Everything is hidden first, and each branch below re-enables only what it needs.
			mGoTxtOpen.SetActive(false);
			mBtnBtnOpen.SetActive(false);
			mGARBEZOTextTxtTime.gameObject.SetActive(false);
			mGoTxtTitle.SetActive(false);
			// In the not-opened case the open button appears only while the cycle runs. Once the
			// pirate time has passed within a running cycle, only the open text is shown and no
			// countdown starts.
			if (!isOpen)
			{
				mBtnBtnOpen.SetActive(isRunning);
				if (isRunning && afterTime)
				{
					mGoTxtOpen.SetActive(true);
					return;
				}
				// Reached when the cycle is not running or the pirate time is still ahead; OnEnd
				// then refreshes the whole window.
				mGARBEZOTextTxtTime.StartTiming(timeTmp, onEnd:OnEnd);
				mGARBEZOTextTxtTime.gameObject.SetActive(true);
				mGoTxtTitle.SetActive(true);
			}
			else
			{
				// In the already-opened case the countdown runs to the next cycle's pirate time
				// chosen above.
				mGARBEZOTextTxtTime.gameObject.SetActive(true);
				mGoTxtTitle.SetActive(true);
				mGARBEZOTextTxtTime.StartTiming(timeTmp, onEnd:OnEnd);
			}
		}

		void OnEnd()
		{
			Refresh();
		}

		/// <summary>
		/// Picks SHOW_NUM consecutive levels starting OFFSET_NUM below the current level, never
		/// below 1. With PirateLevel 10 the strip is levels 7 to 13; with PirateLevel 2 the start
		/// clamps to 1 and the strip is levels 1 to 7. The count passed on is always SHOW_NUM, and
		/// levels with no config hide their own unit.
		/// </summary>
		void RefreshNormalStageTab()
		{
			var pirateLevel = G.Player.GetMeta<UnionMeta>().PirateLevel;
			
			var startIndex = pirateLevel - OFFSET_NUM;
			startIndex = Mathf.Max(1, startIndex);
			
			var endIndex = startIndex + SHOW_NUM - 1;
			startIndex = Mathf.Max(1, endIndex - SHOW_NUM + 1);
			
			// OnRefreshLevelUnit reads this value, so it is stored before the child count is
			// refreshed.
			mShowLevelStart = startIndex;
			
			mChildGroupControllerLevelGroup.RefreshChildCount(endIndex - startIndex + 1);
		}

		void OnRefreshLevelUnit(int index, UIPirateLevelUnit unit)
		{
			unit.Refresh(mShowLevelStart + index);
		}

		void RefreshBattle()
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			mGARBEZOTextTxtstage.text = LocalizationMgr.Format("Text_PirateShip_current_round", unionMeta.PirateLevel,unionMeta.EndPirateLevel);
			//最近创建时间的距离
			var lastCreateTime = unionMeta.PirateStartTime;
			// The next wave time is the first multiple of PirateFlagShipCreateCD past
			// PirateStartTime that is not earlier than now. With start 1000, CD 300 and now 1250,
			// ceil(250 / 300) = 1 gives 1300. When now lies exactly on a multiple, the target
			// equals now.
			var createTimeTmp = System.Math.Ceiling((double)(GameTime.Time - lastCreateTime) / (double)CConstCfg.Instance.PirateFlagShipCreateCD);
			var startTimeTemp = lastCreateTime + (long)createTimeTmp * CConstCfg.Instance.PirateFlagShipCreateCD;
			// At the final level the alternate text key labels the countdown.
			var nextString = unionMeta.PirateLevel == unionMeta.EndPirateLevel ? "Text_PirateShip_per_round_time_2" : "Text_PirateShip_per_round_time_1";
			// When this countdown ends, Refresh runs again and computes the following wave time.
			mNextStageTime.StartTiming(startTimeTemp, nextString, onEnd:Refresh);
			
			RefreshBattleMonster();
		}

		void RefreshBattleMonster()
		{
			//刷新下一波怪 子Model
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			var pirateLevel = unionMeta.PirateLevel;
			var endPirateLevel = unionMeta.EndPirateLevel;
			// The next wave is the following level, except at EndPirateLevel, where the current
			// level is shown again.
			var nextWave = pirateLevel == endPirateLevel ? pirateLevel : pirateLevel + 1;
			mNextTitle.text = LocalizationMgr.Format("Text_PirateShip_info_next_round_title", nextWave);
			var datainfo = CUnionPirate.I(nextWave);
			// The ids are copied so that OnRefreshMonsterUnit can index them by child position.
			mShowMonsterList.Clear();
			mShowMonsterList.AddRange(datainfo.PiratGroup);
			mChildGroupControllerContent.RefreshChildCount(datainfo.PiratGroup.Count);
		}

		void OnRefreshMonsterUnit(int index , UIPirateChildUnit unit)
		{
			var cfgId = mShowMonsterList[index];
			unit.Refresh(cfgId);
		}
		
		/// <summary>
		/// One slot in the level strip. Which of its passed, now and future sub-nodes is active
		/// depends on where its level sits relative to the union's current PirateLevel.
		/// </summary>
		[UINodeDescribeAttribute(typeof(UIAlliancePirate), "Root/Animation/Normal/Level/LevelGroup/LevelUnit")]
		private class UIPirateLevelUnit: UIWidget
		{
			private GameObject mGoNormal0;
			private GameObject mGoBoss;
			private GameObject mGoArrow;
			private GameObject mGoPassed;
			private GameObject mGoNow;
			private GameObject mGoFuture;
			private GameObject mGoBossPassed;
			private GameObject mGoBossFuture;
			private GameObject mGoPassedArrow;
			private GameObject mGoArrowFuture;
			private GARBEZO.UI.GARBEZOText mTextNormalNum;
			private GARBEZO.UI.GARBEZOText mTextNowNum;
			private GARBEZO.UI.GARBEZOText mTextFutureNum;
			private GARBEZO.UI.GARBEZOImage mImageBossPassedIcon;
			private GARBEZO.UI.GARBEZOImage mImageBossFutureIcon;

			public UIPirateLevelUnit()
			{
			}

			public UIPirateLevelUnit(GameObject go)
			{
				GameObject = go;
			}

			/// <summary>
			/// Node paths must match the LevelUnit prefab. All three number texts are bound so that
			/// whichever state node is active can show the level.
			/// </summary>
			void OnAutoLoad()
			{
				mGoNormal0 = mGo.FindByFullPath("Normal");
				mGoBoss = mGo.FindByFullPath("Boss");
				mGoArrow = mGo.FindByFullPath("Arrow");
				mGoPassed = mGo.FindByFullPath("Normal/Passed");
				mGoNow = mGo.FindByFullPath("Normal/Now");
				mGoFuture = mGo.FindByFullPath("Normal/Future");
				mGoBossPassed = mGo.FindByFullPath("Boss/Passed");
				mGoBossFuture = mGo.FindByFullPath("Boss/Future");
				mGoPassedArrow = mGo.FindByFullPath("Arrow/Passed");
				mGoArrowFuture = mGo.FindByFullPath("Arrow/Future");
				mTextNormalNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Passed/Num");
				mTextNowNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Now/Num");
				mTextFutureNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Future/Num");
				mImageBossPassedIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Boss/Passed/Icon");
				mImageBossFutureIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Boss/Future/Icon");
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			/// <summary>
			/// Hides the unit when CUnionPirate has no config for the level. Type 1 levels use the
			/// boss node, which has no separate current state, so the current level counts as
			/// future; other levels pick one of now, future or passed. With current level 5, a
			/// normal level 5 shows Now, a boss level 5 shows Future, and level 4 shows Passed.
			/// </summary>
			public void Refresh(int level)
			{
				var curLevel = G.Player.GetMeta<UnionMeta>().PirateLevel;
				var config = CUnionPirate.I(level);
				if (config == null)
				{
					Hide();
					return;
				}
				Show();
				// All three texts get the number, since only one state node is visible at a time.
				mTextFutureNum.text = level.ToString();
				mTextNormalNum.text = level.ToString();
				mTextNowNum.text = level.ToString();
				
				if (config.Type == 1)
				{
					mGoBoss.SetActive(true);
					mGoNormal0.SetActive(false);
					mGoBossFuture.SetActive(level >= curLevel);
					mGoBossPassed.SetActive(level < curLevel);
				}
				else
				{
					mGoBoss.SetActive(false);
					mGoNormal0.SetActive(true);
					mGoNow.SetActive(level == curLevel);
					mGoFuture.SetActive(level > curLevel);
					mGoPassed.SetActive(level < curLevel);
				}
				// Like the boss node, the arrow treats the current level as future.
				mGoArrowFuture.SetActive(level >= curLevel);
				mGoPassedArrow.SetActive(level < curLevel);
			}
			public GameObject GoNormal0 {get { return mGoNormal0;}}
			public GameObject GoBoss {get { return mGoBoss;}}
			public GameObject GoArrow {get { return mGoArrow;}}
			public GameObject GoPassed {get { return mGoPassed;}}
			public GameObject GoNow {get { return mGoNow;}}
			public GameObject GoFuture {get { return mGoFuture;}}
			public GameObject GoBossPassed {get { return mGoBossPassed;}}
			public GameObject GoBossFuture {get { return mGoBossFuture;}}
			public GameObject GoPassedArrow {get { return mGoPassedArrow;}}
			public GameObject GoArrowFuture {get { return mGoArrowFuture;}}
			public GARBEZO.UI.GARBEZOText TextNormalNum {get { return mTextNormalNum;}}
			public GARBEZO.UI.GARBEZOText TextNowNum {get { return mTextNowNum;}}
			public GARBEZO.UI.GARBEZOText TextFutureNum {get { return mTextFutureNum;}}
			public GARBEZO.UI.GARBEZOImage ImageBossPassedIcon {get { return mImageBossPassedIcon;}}
			public GARBEZO.UI.GARBEZOImage ImageBossFutureIcon {get { return mImageBossFutureIcon;}}
		}
		
		/// <summary>
		/// One row of the next wave's monster list, showing level, name and combat power.
		/// </summary>
		[UINodeDescribeAttribute(typeof(UIAlliancePirate), "Root/Animation/Battle/ShipList/Content/Template")]
		private class UIPirateChildUnit: UIWidget
		{
			private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtLv;
			private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
			private GARBEZO.UI.GARBEZOText mGARBEZOTextPower;

			public UIPirateChildUnit()
			{
			}

			public UIPirateChildUnit(GameObject go)
			{
				GameObject = go;
			}

			void OnAutoLoad()
			{
				mGARBEZOTextTxtLv = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_lv");
				mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
				mGARBEZOTextPower = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Power");
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			/// <summary>
			/// Combat power comes from the monster's soldiers with an empty pooled value
			/// dictionary, so no extra numeric values are applied. The dictionary goes back to the
			/// pool when the using scope ends at method exit.
			/// </summary>
			public void Refresh(int cfgID)
			{
				var config = CUnitConfigMonster.I(cfgID);
				mGARBEZOTextTxtLv.text = LocalizationMgr.Format("Text_Title_Level", config.Level);
				mGARBEZOTextTxtName.text = config.Name;
				using var _ = DictionaryPool<long, long>.Get(out var numTypeValueDic);
				var numericValueDic = new NumericValueDictionary(numTypeValueDic);
				var combatPower = TroopUtils.CalcSoldierCombatPower(config.Soldiers, numericValueDic, NumericEffectType.NONE, null, true);
				mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(combatPower);
			}
			public GARBEZO.UI.GARBEZOText GARBEZOTextTxtLv {get { return mGARBEZOTextTxtLv;}}
			public GARBEZO.UI.GARBEZOText GARBEZOTextTxtName {get { return mGARBEZOTextTxtName;}}
			public GARBEZO.UI.GARBEZOText GARBEZOTextPower {get { return mGARBEZOTextPower;}}
		}

		/// <summary>
		/// The reward window opens even when the last-receive check fails; in that case the failure
		/// tip is shown first.
		/// </summary>
		void OnBtnBtnAwardTrigger(GameObject go, PointerEventData data)
		{
			if (G.Player.GetMeta<UnionMeta>().CheckLastReceivePirateUnionIDIsSame() == false)
			{
				UIHelper.PopTips("Text_Guild_Reward_Claim_Failed_tip");
			}
			WndMgr.Show<UIAlliancePirateReward>();
		}

		/// <summary>
		/// Navigates to the world map and selects the union ship, but only when the player's
		/// current scene matches the ship's server and scene id.
		/// </summary>
		void OnBtnBtnGarrisonTrigger(GameObject go, PointerEventData data)
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			var sceneMeta = G.Player.GetMeta<SceneMeta>();
			//跨服中禁止移动城市，需要返回主服
			if (sceneMeta.IsSceneMatched(unionMeta.UnionShipServerId, unionMeta.UnionShipSceneId) == false)
			{
				UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeForbiddenWhenCrossing);
				return;
			}
			UIHelper.GoToWorldByUnitIDAndSelectUnit(unionMeta.UnionShipId);
		}

		/// <summary>
		/// mClickOpen is set before the reservation window opens, so a StartUnionPirate event that
		/// arrives later moves the player to the union ship.
		/// </summary>
		void OnBtnBtnOpenTrigger(GameObject go, PointerEventData data)
		{
			mClickOpen = true;
			WndMgr.Show<UIAllianceTimePredetermine>(new UIAllianceTimePredetermineData(){openType = ReserveOpenType.Pirate});
		}

		void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowRuleTips(5010);
		}

		/// <summary>
		/// Paths must match the window prefab. The AddListener calls wire the click handlers and
		/// also output the button objects that OnLoad and the refresh methods use.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoBattle = GameObject.FindByFullPath("Root/Animation/Battle");
			mGoNormal = GameObject.FindByFullPath("Root/Animation/Normal");
			mGoTime = GameObject.FindByFullPath("Root/Animation/Normal/Time");
			mGoLevelUnit = GameObject.FindByFullPath("Root/Animation/Normal/Level/LevelGroup/LevelUnit");
			mGoTemplate = GameObject.FindByFullPath("Root/Animation/Battle/ShipList/Content/Template");
			mGoTxtTitle = GameObject.FindByFullPath("Root/Animation/Normal/Time/txt_title");
			mGoTxtOpen = GameObject.FindByFullPath("Root/Animation/Normal/Time/txt_open");
			mGARBEZOTextTxtTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Normal/Time/txt_time");
			mChildGroupControllerLevelGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/Normal/Level/LevelGroup");
			mModelDisplayConfigShipModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Animation/ShipModel");
			mGARBEZOTextTxtstage = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Battle/Stage/txtstage");
			mNextStageTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Battle/NextTime/txt_time");
			mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/Battle/ShipList/Content");
			mNextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Battle/ShipList/bg/txt_title");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnAward", OnBtnBtnAwardTrigger, out mBtnBtnAward);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnGarrison", OnBtnBtnGarrisonTrigger, out mBtnBtnGarrison);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnOpen", OnBtnBtnOpenTrigger, out mBtnBtnOpen);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/sp_bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/sp_top/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
		}
	}
}
