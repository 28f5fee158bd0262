/*
 * Drives the town main window. On load it builds sub-widgets for the soldier queue, the hospital
 * cure item, one building queue item per child of the queue container, a tech research button and
 * a pirate invasion warning, then shows or hides them along with the window. A bubble box
 * promoting the second building queue pack is re-evaluated on show, on a player level change and
 * on a purchase of that pack. The Return button closes the window and then runs Data.onBack if
 * set, otherwise it enters the home state. The nested SoldierCureItem shows hospital cure progress
 * as a slider tween plus a countdown that switches to a ready state when curing ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;
using GameCommon.Const;
using GameCommon.Cfg;
using DataModel;

namespace UI {
	[Identifier(-14715846)]
	[UIDescribe("Assets/Res/UI/Prefab/Building/UITownMain.prefab", "Window", UILabel.Fullscreen)]
	public class UITownMain : UIBase<UITownMainData> {
		#region Attribute
		private UIQueueSoldier mUIQueueSoldier;
		private SoldierCureItem mCureItem;
		private TechResearchBtn mKvkTechResearchBtn;
		/// <summary>
		/// Filled in OnLoad with one item per child of the queue container; each Index equals its
		/// child position, so the third child gets Index 2.
		/// </summary>
		private UIBuildingQueueItem[] mBuildingQueueItems;
		private UIPirateInvasionWarning mPirateInvasionWarning;
		/// <summary>
		/// Levels above this hide the bubble: a player at level 10 can still see it, one at level
		/// 11 cannot.
		/// </summary>
		private const int ShowBubbleTipsMaxLevel = 10;
		#endregion

		#region Generated Code
		protected GameObject mGoQueueSoldier;
		protected GameObject mGoBuiildingQueue;
		protected GameObject mGoCureRoot;
		protected GameObject mGoBubbleBox;
		protected GameObject mGoTechResearchBtn3;
		protected GameObject mGoUIPirateInvasionWarning;
		protected DOTweenAnimation mDOTweenAnimationBubbleBox;

		protected GameObject mBtnReturn;

		protected override void OnLoad() {
			OnAutoLoad();
			mUIQueueSoldier = new UIQueueSoldier(mGoQueueSoldier);
			mCureItem = new SoldierCureItem(mGoCureRoot);
			int childCnt = mGoBuiildingQueue.transform.childCount;
			mBuildingQueueItems = new UIBuildingQueueItem[childCnt];
			int index = 0;
			for (int i = 0; i < childCnt; i++) {
				mBuildingQueueItems[index] = new UIBuildingQueueItem(mGoBuiildingQueue.transform.GetChild(i).gameObject);
				mBuildingQueueItems[index].Index = index;
				index++;
			}
			// Registered through WidgetContainer and given group type 3 right after creation,
			// before any show.
			mKvkTechResearchBtn = WidgetContainer.AddSingle<TechResearchBtn>(mGoTechResearchBtn3);
			mKvkTechResearchBtn.PersonalTechGroupType = 3;
			mPirateInvasionWarning = WidgetContainer.AddSingle<UIPirateInvasionWarning>(mGoUIPirateInvasionWarning);
		}

		protected override void OnShown() {
			base.OnShown();
			mUIQueueSoldier.Show();
			mCureItem.Show();
			mKvkTechResearchBtn.Show();
			foreach (UIBuildingQueueItem item in mBuildingQueueItems) {
				item.Show();
			}

			RefreshBubbleBox();
			RefreshInvisionWarning();
		}

		protected override void OnHidden() {
			mUIQueueSoldier.Hide();
			mCureItem.Hide();
			foreach (UIBuildingQueueItem item in mBuildingQueueItems) {
				item.Hide();
			}
			
			base.OnHidden();
		}

		// 刷新海盗警报
		private void RefreshInvisionWarning()
		{
			mPirateInvasionWarning.BindData();
		}
		
		private void RefreshBubbleBox() {
			// 是否显示建造队列的按钮
			mGoBubbleBox.SetActive(false);
			//1.玩家等级大于10级
			if (G.Player.GetMeta<BasicMeta>().Level > ShowBubbleTipsMaxLevel) {
				return;
			}

			//2.没解锁队列
			if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.SecondBuildingQueue)) {
				return;
			}

			//3.没有此礼包
			var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(CConstCfg.Instance.BuildingQueuePackID);
			// Also hidden once the purchase limit is reached, for example a limit of 1 with 1
			// purchase already made.
			if (giftInfo == null || giftInfo.GetLimitBuyCount() <= giftInfo.purchaseNum) {
				return;
			}

			//4.购买
			mGoBubbleBox.SetActive(true);
			// Rewound before playing so the animation restarts from its beginning on every refresh
			// that shows it.
			mDOTweenAnimationBubbleBox.DORewind();
			mDOTweenAnimationBubbleBox.DOPlayForward();
		}


		private void OnBtnReturnTrigger(GameObject go, PointerEventData data) {
			// onBack is read before CloseSelf, and the fallback to EnterHome runs only when it is
			// null.
			Action flyAction = Data.onBack;
			CloseSelf();
			
			if (flyAction != null) {
				flyAction();
			}
			else {
				GameApp.I.GetModule<GameStateModule>().EnterHome();
			}
		}

		protected override void RegisterEvent() {
			// Both handlers are registered with this as owner, so the single UnregisterEvent(this)
			// call removes them together.
			EventMgr.I.RegisterEvent<int,int>(TEventType.PlayerLevelChanged, PlayerLevelChanged, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, BuyGiftSuccess, this);
			base.RegisterEvent();
		}

		private void BuyGiftSuccess(long giftId, int cfgId) {
			if (cfgId == CConstCfg.Instance.BuildingQueuePackID) {
				RefreshBubbleBox();
			}
		}

		private void PlayerLevelChanged(int arg1, int arg2) {
			RefreshBubbleBox();
			RefreshInvisionWarning();
		}

		protected override void UnregisterEvent() {
			EventMgr.I.UnregisterEvent(this);
			base.UnregisterEvent();
		}

		private void OnAutoLoad() {
			mGoQueueSoldier = GameObject.FindByFullPath("Root/UIQueueSoldier");
			mGoBuiildingQueue = GameObject.FindByFullPath("Root/BuiildingQueue");
			mGoCureRoot = GameObject.FindByFullPath("Root/CureRoot");
			mGoBubbleBox = GameObject.FindByFullPath("Root/BubbleBox");
			mGoTechResearchBtn3 = GameObject.FindByFullPath("Root/TechResearchBtn3");
			mGoUIPirateInvasionWarning = GameObject.FindByFullPath("Root/UIPirateInvasionWarning");
			mDOTweenAnimationBubbleBox = GameObject.GetComponent<DOTweenAnimation>("Root/BubbleBox");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
		}
		#endregion
		
		/// <summary>
		/// 兵营回血条
		/// </summary>
		[UINodeDescribe(typeof(UITownMain), "Root/CureRoot")]
		private class SoldierCureItem : UIWidget {
			/// <summary>
			/// The running slider tween; ReleaseTween kills it and clears the field, so at most one
			/// tween drives the slider.
			/// </summary>
			private DG.Tweening.Tweener mSliderCureTween;
			
			
			#region Generated Code
			protected GameObject mGoCureEffect;
			protected GameObject mGoTextCureReady;
			protected Slider mSliderCure;
			protected GARBEZOText mTextCure;

			protected override void OnLoad() {
				OnAutoLoad();
			}

			protected override void RegisterEvent() {
				base.RegisterEvent();
				EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
				EventMgr.I.RegisterEvent(TEventType.SoldierCureInfoChanged, OnSoldierCureInfoChanged, this);
			}

			protected override void UnregisterEvent() {
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			protected override void OnShow() {
				base.OnShow();
				RefreshUI();
			}

			protected override void OnHide() {
				UIHelper.StopTiming(mTextCure);
				ReleaseTween();
				base.OnHide();
			}

			private void OnBuildingUnlocked(int buildingID) {
				if (buildingID == 1422001) {
					RefreshUI();
				}
			}

			private void OnSoldierCureInfoChanged() {
				RefreshUI();
			}

			/// <summary>
			/// Stops the previous tween and countdown first, so repeated refreshes from events do
			/// not stack them.
			/// </summary>
			private void RefreshUI() {
				ReleaseTween();
				UIHelper.StopTiming(mTextCure);
				ErrorCode err = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(1422001);
				// The building unlock result decides visibility; while the building is locked the
				// item is deactivated and nothing else is updated.
				mGo.SetActive(err);
				if (!err) {
					return;
				}

				// 没有治疗数据
				IReadOnlyDictionary<int, int> cureSoldiers = G.Player.GetMeta<SoldierMeta>().GetHospitalCuringSoldierInfo();
				// No curing soldiers means an idle state: no effect, an empty slider and the cure
				// label text.
				if (cureSoldiers == null || cureSoldiers.Count == 0) {
					mGoCureEffect.SetActive(false);
					mGoTextCureReady.SetActive(false);
					mTextCure.gameObject.SetActive(true);
					mSliderCure.value = 0;
					mTextCure.text = "Text_Btn_cure";
					return;
				}

				// 有治疗数据
				mGoCureEffect.SetActive(true);
				SoldierHospitalInfo hospitalInfo = G.Player.GetMeta<SoldierMeta>().GetHospitalInfo();
				long leftTime = hospitalInfo.GetLeftTime();
				// When curing has already finished, the ready state is shown instead of starting a
				// tween or timer.
				if (leftTime <= 0) { // 治疗完成
					OnCureEnd();
					return;
				}

				mGoTextCureReady.SetActive(false);
				mTextCure.gameObject.SetActive(true);
				mSliderCure.value = hospitalInfo.GetPercent();
				// leftTime is divided by 1000 to give the tween duration in seconds; for example,
				// 90000 gives a 90 second linear tween from the current percent to 1.
				float leftS = leftTime / 1000f;
				mSliderCureTween = mSliderCure.DOValue(1, leftS).SetEase(Ease.Linear);
				mTextCure.text = UIHelper.FormatTimeStr(leftTime);
				// The countdown targets the end time after speed-up, calls OnCureEnd on completion
				// and formats each tick with OnUpdateCureFormat.
				UIHelper.StartTiming(mTextCure, hospitalInfo.GetEndTimeAfterSpeedUp(), null, "Text_Btn_cure", true, OnCureEnd, OnUpdateCureFormat, false, 1f, null, 1);
			}

			private string OnUpdateCureFormat(long a) {
				return UIHelper.FormatTimeStr(G.Player.GetMeta<SoldierMeta>().GetHospitalInfo().GetLeftTime());
			}

			/// <summary>
			/// The tween is killed before the slider is set to 1, so it cannot overwrite the full
			/// value afterwards.
			/// </summary>
			private void OnCureEnd() {
				ReleaseTween();
				mGoTextCureReady.SetActive(true);
				mTextCure.gameObject.SetActive(false);
				mSliderCure.value = 1;
			}

			private void ReleaseTween() {
				if (mSliderCureTween != null) {
					mSliderCureTween.Kill();
					mSliderCureTween = null;
				}
			}
			
			private void OnBtnCureTrigger(GameObject go, PointerEventData data) {
				WndMgr.Show<UISoldierHospital>();
			}


			public SoldierCureItem() { }

			public SoldierCureItem(GameObject go) {
				GameObject = go;
			}

			public GameObject GoCureEffect {
				get { return mGoCureEffect; }
			}

			public GameObject GoTextCureReady {
				get { return mGoTextCureReady; }
			}

			public Slider SliderCure {
				get { return mSliderCure; }
			}

			public GARBEZOText TextCure {
				get { return mTextCure; }
			}

			private void OnAutoLoad() {
				mGoCureEffect = mGo.FindByFullPath("Effect");
				mGoTextCureReady = mGo.FindByFullPath("TextReady");
				mSliderCure = mGo.GetComponent<Slider>("TimeSlider");
				mTextCure = mGo.GetComponent<GARBEZOText>("Text");
				// The click listener sits on the item's root, so tapping anywhere on it opens the
				// hospital window.
				UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnCureTrigger);
			}
			#endregion
		}

	}
}
