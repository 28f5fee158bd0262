/*
 * A row widget in a rally member list, with two display modes. Refresh with a rally flag and
 * target shows a player or troop member: name, avatar, power, soldiers, injured count, heroes and
 * arrival state. The single-argument Refresh shows a union soldier summary instead. Heroes and
 * soldiers are drawn through ChildGroupControllers: OnLoad registers per-item callbacks, and
 * RefreshChildCount later calls them for each index. Clicking the row toggles the soldier list.
 * The quit and settings buttons forward to callbacks that the owner assigns.
 */
namespace UI
{
	using alteria;
	using Cysharp.Threading.Tasks;
	using GameCommon;
	using GameCommon.Cfg;
	using GameCommon.Const;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using EventTriggerType = GARBEZO.EventTriggerType;

	[UINodeDescribe(typeof(UIRallyTroopCommonUnit), "Content/Content/LoopScrollRect/Viewport/Content/UIRallyDetailedInfoUnit")]
	public class UIRallyDetailedInfoUnit : UIWidget
	{
		public UIRallyDetailedInfoUnit()
		{
		}

		/// <summary>
		/// Wraps an existing row GameObject; OnLoad still has to run before the row is used.
		/// </summary>
		public UIRallyDetailedInfoUnit(GameObject go)
		{
			this.GameObject = go;
		}

		private GameObject mGoBgOwn;
		private GameObject mGoUIPlayerAvatar0;
		private GameObject mGoTeamNum;
		private GameObject mGoBgLeader;
		private GameObject mGoState;
		private GameObject mGoImgTime;
		private GameObject mGoPower;
		private GameObject mGoSoldier;
		private GameObject mGoInjuryNum;
		private GameObject mGoUnionSoldier;
		private GameObject mGoUnionNum;
		private GameObject mGoPlayer;
		private GameObject mGoSelf;
		private GameObject mGoBgShipPay;
		private ChildGroupController mChildGroupControllerSoldier;
		private GARBEZOText mGARBEZOTextName;
		private ChildGroupController mControllerHeroList;
		private GARBEZOText mGARBEZOTextState;
		private GARBEZOText mGARBEZOTextTeamSoldierNum;
		private GARBEZOText mGARBEZOTextPowerNum0;
		private GARBEZOText mGARBEZOTextStateTime;
		private GARBEZOText mGARBEZOTextInjuryNum;
		private GARBEZOText mGARBEZOTextUnionSoldierNum;
		private GARBEZOText mGARBEZOTextUnionPowerNum;
		private GameObject mBtnBtnQuit;
		private GameObject mBtnBtnSetting;
		private UIPlayerAvatar mUIPlayerAvatar;
		private List<MapHeroData> mHeroDatas;
		/// <summary>
		/// Starts false and flips on each row click. It is not reset by Refresh, so a reused row
		/// keeps its expanded state.
		/// </summary>
		private bool showSoldier;
		/// <summary>
		/// Set by the owning list and called with this row and the clicked button.
		/// </summary>
		public System.Action<UIRallyDetailedInfoUnit, GameObject> onClickQuitBtn;
		public System.Action<UIRallyDetailedInfoUnit, GameObject> onClickSetUpBtn;

		private void OnAutoLoad()
		{
			mGoBgOwn = mGo.FindByFullPath("Player/BgOwn");
			mGoUIPlayerAvatar0 = mGo.FindByFullPath("Player/UIPlayerAvatar");
			mGoTeamNum = mGo.FindByFullPath("Player/TeamNum");
			mGoBgLeader = mGo.FindByFullPath("Player/BgLeader");
			mGoState = mGo.FindByFullPath("Player/State");
			mGoImgTime = mGo.FindByFullPath("Player/State/ImgTime");
			mGoPower = mGo.FindByFullPath("Player/TeamNum/Power");
			mGoSoldier = mGo.FindByFullPath("Player/TeamNum/Soldier");
			mGoInjuryNum = mGo.FindByFullPath("Player/TeamNum/InjuryNum");
			mGoUnionSoldier = mGo.FindByFullPath("UnionSoldier");
			mGoUnionNum = mGo.FindByFullPath("UnionSoldier/UnionNum");
			mGoPlayer = mGo.FindByFullPath("Player");
			mGoSelf = mGo.FindByFullPath("Player/Self");
			mGoBgShipPay = mGo.FindByFullPath("Player/BgShipPay");
			mChildGroupControllerSoldier = mGo.GetComponent<ChildGroupController>("Soldier");
			mGARBEZOTextName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/Name");
			mControllerHeroList = mGo.GetComponent<ChildGroupController>("Player/HeroList");
			mGARBEZOTextState = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/State/State");
			mGARBEZOTextTeamSoldierNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/TeamNum/Soldier/TeamSoldierNum");
			mGARBEZOTextPowerNum0 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/TeamNum/Power/PowerNum");
			mGARBEZOTextStateTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/State/ImgTime/StateTime");
			mGARBEZOTextInjuryNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Player/TeamNum/InjuryNum/InjuryNum");
			mGARBEZOTextUnionSoldierNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("UnionSoldier/UnionNum/Soldier/UnionSoldierNum");
			mGARBEZOTextUnionPowerNum = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("UnionSoldier/UnionNum/Power/UnionPowerNum");
			// The whole row gets a click listener, which toggles the soldier list.
			UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnUIRallyDetailedInfoUnitTrigger);
			mBtnBtnQuit = mGo.FindByFullPath("Player/BtnQuit");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnQuit, OnBtnBtnQuitTrigger);
			mBtnBtnSetting = mGo.FindByFullPath("Player/BtnSetting");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnSetting, OnBtnBtnSettingTrigger);

		}
		protected override void OnLoad()
		{
			this.OnAutoLoad();
			mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar0);
			mUIPlayerAvatar.OnClick += OnClickPlayerAvatar;
			// The callbacks are registered here so that later RefreshChildCount calls can fill the
			// hero and soldier children.
			mControllerHeroList.AddRefreshBarEvent<UIHeroSquareUnit>(RefreshHeroBar);
			mChildGroupControllerSoldier.AddRefreshBarEvent<UITroopSoldierItem>(RefreshSoldierBar);
		}

		/// <summary>
		/// Clears the name, its AsyncReqId and the avatar first, so a row reused for another member
		/// does not keep the previous one's display. A member with a troop type is drawn from
		/// CUnitConfigTroop by shipID. A player ID of 0 or below leaves the row blank. A player is
		/// loaded asynchronously from cached basic info without awaiting.
		/// </summary>
		public void ShowMemberInfo(UnionWarRallyMember rallyMember)
		{
			mGARBEZOTextName.AsyncReqId = 0;
			mGARBEZOTextName.text = "";
			mUIPlayerAvatar.Hide();
			if (rallyMember.troopType != UnitTroopType.None)
			{
				var unitCfg = CUnitConfigTroop.I(rallyMember.shipID);
				if (unitCfg != null)
				{
					mGARBEZOTextName.text = unitCfg.Name;
					mUIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(unitCfg.DKHead, 0));
				}
			}
			else
			{
				var pid = rallyMember.playerID;
				if (pid <= 0)
				{
					return;
				}
				UIHelper.ShowPlayerBasicCacheInfoAsync(pid, mGARBEZOTextName, mUIPlayerAvatar).Forget();
			}
		}

		/// <summary>
		/// Holds the last member passed to either Refresh overload; the avatar click reads it.
		/// </summary>
		public UnionWarRallyMember MemberData { get; private set; }

		public void Refresh(UnionWarRallyMember member, bool isLeader, TargetInfoData target, Logic.UnionMeta.RallyInvitePlayerType typ)
		{
			// A null member changes nothing, so the row keeps its previous content.
			if (member != null)
			{
				mGoPlayer.SetActive(true);
				mGoUnionSoldier.SetActive(false);
				MemberData = member;
				mGoBgLeader.SetActive(isLeader);
				mGoBgOwn.SetActive(member.playerID == Logic.G.PlayerID);
				ShowMemberInfo(member);
				mGARBEZOTextPowerNum0.text = UIHelper.ThreeDigitsCommaSeparated(member.power);
				var isSelf = member.playerID == Logic.G.PlayerID;
				// The injured count appears only when it is positive, and then according to the
				// invite type. With Assist, the leader, yourself, or any target other than your
				// own city shows it. With Garrison, the leader, yourself, or a player with
				// handover permission whose union defends the target wonder shows it. For example,
				// a permitted non-leader with DefendUnionId 12 and UnionID 12 sees it, but with
				// UnionID 0 does not.
				if (member.MinorHurtSoldierCount > 0)
				{
					switch (typ)
					{
						case Logic.UnionMeta.RallyInvitePlayerType.Assist:
							mGoInjuryNum.SetActive(isLeader || target.unitID != Logic.G.CityID || isSelf);
							break;
						case Logic.UnionMeta.RallyInvitePlayerType.Garrison:
							bool open = Logic.G.Player.GetMeta<Logic.UnionMeta>().CheckHavePermission(AlliancePermissionEnum.UnionAuthorityGarrisonHandOver);
							// If the scene, unit system, unit or wonder component is missing, the
							// chain yields null and isMyUnion stays false.
							var wonderComp = Logic.G.CurScene?.GetSystem<Map.UnitSystem>()?.GetUnit(target.unitID)?.GetComponent<Map.WonderComp>();
							var unionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
							var isMyUnion = false;
							if (wonderComp != null)
							{
								isMyUnion = wonderComp.DefendUnionId == unionId && unionId > 0;
							}
							mGoInjuryNum.SetActive(open && isMyUnion || isLeader || isSelf);
							break;
						default:
							mGoInjuryNum.SetActive(false);
							break;
					}
				}
				else
				{
					mGoInjuryNum.SetActive(false);
				}
				mGoSelf.SetActive(member.playerID == Logic.G.Player.ID);
				mGARBEZOTextTeamSoldierNum.text = UIHelper.ThreeDigitsCommaSeparated(member.SoldierCount);
				mGARBEZOTextInjuryNum.text = UIHelper.ThreeDigitsCommaSeparated(member.MinorHurtSoldierCount);
				mGoBgShipPay.SetActive(member.paySlotsAllUnlock);
				RefreshHeroInfo(member.heroes);
				RefreshSoldierInfo(member.soldiers, member.minorHurtSoldiers);
				RefreshArriveTs(member.arrivedTs);
				RefreshSoldierVisible();

				// The layouts are rebuilt now so the team number and state groups fit their new
				// text within this frame.
				LayoutRebuilder.ForceRebuildLayoutImmediate(this.mGoTeamNum.transform as RectTransform);
				LayoutRebuilder.ForceRebuildLayoutImmediate(this.mGoState.transform as RectTransform);
			}
		}

		/// <summary>
		/// Union summary mode. It switches the visible section even when the member is null, and it
		/// leaves the heroes and arrival state untouched.
		/// </summary>
		public void Refresh(UnionWarRallyMember member)
		{
			mGoPlayer.SetActive(false);
			mGoUnionSoldier.SetActive(true);
			if (member != null)
			{
				MemberData = member;
				mGARBEZOTextUnionSoldierNum.text = UIHelper.ThreeDigitsCommaSeparated(member.SoldierCount);
				mGARBEZOTextUnionPowerNum.text = UIHelper.ThreeDigitsCommaSeparated(member.power);
				mGoBgShipPay.SetActive(member.paySlotsAllUnlock);
				RefreshSoldierInfo(member.soldiers, member.minorHurtSoldiers);
				RefreshSoldierVisible();
			}
		}

		private void RefreshHeroInfo(List<MapHeroData> heroDatas)
		{
			mHeroDatas = heroDatas;
			mControllerHeroList.RefreshChildCount(mHeroDatas.Count);
		}

		/// <summary>
		/// An index beyond the stored hero list leaves that child unchanged.
		/// </summary>
		void RefreshHeroBar(int index, UIHeroSquareUnit unit)
		{
			if (index >= mHeroDatas.Count)
			{
				return;
			}
			var data = mHeroDatas[index];
			unit.RefreshHero(data.cfgID, data.level, data.starLevel, data.starStep, true, true, true, true,
				data.dressCfgID, 0, data.soldierType);
		}

		/// <summary>
		/// A reused buffer filled by TranslateShowData. RefreshSoldierBar indexes it without a
		/// bounds check and relies on the count given to RefreshChildCount.
		/// </summary>
		List<UISoldierShowData> mSoldierShowDatas = new List<UISoldierShowData>();

		private void RefreshSoldierInfo(Dictionary<int, int> soldiers, Dictionary<int, int> minorHurtSoldiers)
		{
			UISoldierShowData.TranslateShowData(soldiers, minorHurtSoldiers, mSoldierShowDatas);
			mChildGroupControllerSoldier.RefreshChildCount(mSoldierShowDatas.Count);
		}

		private void RefreshSoldierBar(int index, UITroopSoldierItem unit)
		{
			var soldierData = mSoldierShowDatas[index];
			unit.Refresh(soldierData.soldierID, soldierData.soldierNum, soldierData.isMinorHurt);
		}

		/// <summary>
		/// The previous countdown is stopped first so a reused row never shows an old timer. A time
		/// already past shows the arrived state. Otherwise a countdown runs, and when it ends it
		/// calls this method with 0, which takes the arrived branch.
		/// </summary>
		private void RefreshArriveTs(long arriveTs)
		{
			UIHelper.StopTiming(mGARBEZOTextStateTime);
			if (arriveTs <= GameTime.Time)
			{
				mGARBEZOTextState.text = "Text_Rally_Team_State1";
				mGoImgTime.SetActive(false);
			}
			else
			{
				mGoImgTime.SetActive(true);
				mGARBEZOTextState.text = "Text_Rally_Team_State2";
				UIHelper.StartTiming(mGARBEZOTextStateTime, arriveTs, onEnd: () => { RefreshArriveTs(0); } );
			}
		}

		private void RefreshSoldierVisible()
		{
			mChildGroupControllerSoldier.gameObject.SetActive(showSoldier);
		}

		public void SetQuitBtnVisible(bool visible)
		{
			mBtnBtnQuit.gameObject.SetActive(visible);

		}
		public void SetSetUpVisible(bool visible)
		{
			mBtnBtnSetting.gameObject.SetActive(visible);

		}
		private void OnBtnBtnQuitTrigger(GameObject go, PointerEventData data)
		{
			onClickQuitBtn?.Invoke(this, go);
		}

		/// <summary>
		/// Showing or hiding the soldiers changes this row's height, so the parent layout is
		/// rebuilt to move the sibling rows.
		/// </summary>
		private void OnBtnUIRallyDetailedInfoUnitTrigger(GameObject arg0, PointerEventData arg1)
		{
			showSoldier = !showSoldier;
			RefreshSoldierVisible();

			LayoutRebuilder.ForceRebuildLayoutImmediate(this.mGo.transform.parent as RectTransform);
		}
		private void OnBtnBtnSettingTrigger(GameObject arg0, PointerEventData arg1)
		{
			onClickSetUpBtn?.Invoke(this, arg0);
		}

		private void OnClickPlayerAvatar()
		{
			// Only player members open player info. Troop members and a row that was never filled
			// ignore the click.
			if (null == MemberData || MemberData.troopType != UnitTroopType.None)
			{
				return;
			}

			UIHelper.ShowPlayerInfo(MemberData.playerID, false);
		}
	}
}
