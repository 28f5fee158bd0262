/*
 * Draws one row of the deploy list as either a member troop or the flagship. The window calls Show
 * with the activity id, the row data, the displayed order number and the flagship's current
 * direction, and RefreshView then branches on the unit type. Clicking the row content toggles an
 * expanded section and redraws the row: the buff list for a flagship, soldier details for a
 * member. Clicking the setting button opens a bubble window that carries this row's ids and
 * direction. OnLoad must run first, because it resolves every child node and creates the avatar,
 * troop-member and buff-list sub-widgets.
 */
namespace UI
{
	using System.Linq;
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
	public partial class UIActvGuildContestDeploy
	{
		[UINodeDescribeAttribute(typeof(UIActvGuildContestDeploy), "Root/Animation/Content/LoopScrollRect/Viewport/UIRallyDetailedInfoUnit")]
		private class PlayerUnit : UIWidget
		{
			/// <summary>
			/// Row data set by Show; every refresh and both click handlers read it, so they depend
			/// on Show having run.
			/// </summary>
			private GvGDeployUnitInfo mDeployUnitInfo;
			private UIPlayerAvatar mUIPlayerAvatar;
			/// <summary>
			/// Reset to 0 on each refresh and filled only by the member branch, so the setting
			/// bubble receives 0 for a flagship row.
			/// </summary>
			private long mPlayerID;
			private long mActivityId;
			private int mOrder;
			//部队当前的行军方向
			private GvGDir mGvGDir;
			
			//增益信息详情是否显示
			bool mShowSub;
			//本部队士兵详情
			UITroopMember mTroopMember;
			//旗舰行军方式
			private alteria.GvGDir mFlagShipGvGDir;

			private GameObject mGoBg;
			private GameObject mGoBgOwn;
			private GameObject mGoUIPlayerAvatar;
			private GameObject mGoBuffInfo;
			private GameObject mGoSoldier;
			private GameObject mGoUITroopMember;
			private GameObject mGoUIBuffItem;
			private GameObject mGoFlagShip;
			private GameObject mGoPlayer;
			private GameObject mGoTextBattleTimes;
			private GARBEZOText mTextOrder;
			private GARBEZOText mTextName;
			private ChildGroupController mChildGroupBuff;
			private GARBEZOText mTextPlayerPowerNum;
			private GARBEZOText mGARBEZOTextTextBattleTimes;
			private GameObject mBtnSetting;
			private GameObject mBtnContent;

			public PlayerUnit()
			{
			}

			public PlayerUnit(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoBg => mGoBg;
			public GameObject GoBgOwn => mGoBgOwn;
			public GameObject GoUIPlayerAvatar => mGoUIPlayerAvatar;
			public GameObject GoBuffInfo => mGoBuffInfo;
			public GameObject GoSoldier => mGoSoldier;
			public GameObject GoUITroopMember => mGoUITroopMember;
			public GameObject GoUIBuffItem => mGoUIBuffItem;
			public GameObject GoFlagShip => mGoFlagShip;
			public GameObject GoPlayer => mGoPlayer;
			public GameObject GoTextBattleTimes => mGoTextBattleTimes;
			public GARBEZOText TextOrder => mTextOrder;
			public GARBEZOText TextName => mTextName;
			public ChildGroupController ChildGroupBuff => mChildGroupBuff;
			public GARBEZOText TextPlayerPowerNum => mTextPlayerPowerNum;
			public GARBEZOText GARBEZOTextTextBattleTimes => mGARBEZOTextTextBattleTimes;
			public GameObject BtnSetting => mBtnSetting;
			public GameObject BtnContent => mBtnContent;
			
			protected override void OnLoad()
			{
				OnAutoLoad();
				// The avatar and troop-member sub-widgets are created once here and reused by
				// every later refresh of this row.
				mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
				mTroopMember = (UITroopMember) WidgetContainer.AddSingle<UITroopMember>(mGoUITroopMember);
				// The buff list binds each child through BindItemData; how many children it shows
				// is set by RefreshFlagshipView.
				mChildGroupBuff.AddRefreshBarEvent<BuffItem>(BindItemData);
				
			}
			
			protected override void RegisterEvent()
			{
				base.RegisterEvent();
			}
			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				GameEvent.EventMgr.I.UnregisterEvent(this);
			}
			
			/// <summary>
			/// mShowSub is reset to false, so a reused row always starts collapsed even if it was
			/// expanded for earlier data.
			/// </summary>
			public void Show(long activityID,GvGDeployUnitInfo deployUnitInfo, int order, alteria.GvGDir gvGDir)
			{
				Show();
				mActivityId = activityID;
				mDeployUnitInfo = deployUnitInfo;
				mOrder = order;
				mShowSub = false;
				mFlagShipGvGDir = gvGDir;
				RefreshView();
			}
			
			/// <summary>
			/// 刷新界面
			/// </summary>
			private void RefreshView()
			{
				mPlayerID = 0;
				// Types other than MEMBER and FLAGSHIP draw nothing and leave the row's nodes as
				// they were.
				switch (mDeployUnitInfo.type)
				{
					case GvGDeployUnitType.MEMBER:
						RefreshMemberView();
						break;
					case GvGDeployUnitType.FLAGSHIP:
						RefreshFlagshipView();
						break;
				}
			}
			
			/// <summary>
			/// 刷新旗舰视图
			/// </summary>
			private void RefreshFlagshipView()
			{
				mBtnSetting.SetActive(true);
				// The buff panel follows the expanded flag, and the battle-times text is blanked
				// because the flagship branch has no count to show.
				mGoBuffInfo.SetActive(mShowSub);
				mGoSoldier.SetActive(false);
				mGoPlayer.SetActive(false);
				mGoFlagShip.SetActive(true);
				mGoBg.SetActive(true);
				mGoBgOwn.SetActive(false);
				mGARBEZOTextTextBattleTimes.text = string.Empty;
				// The count decides how many BuffItem children are bound; BindItemData uses each
				// child's index into mDeployUnitInfo.buffs.
				mChildGroupBuff.RefreshChildCount(mDeployUnitInfo.buffs.Count);
			}
			
			/// <summary>
			/// 绑定子项buff数据
			/// </summary>
			/// <param name="index">index</param>
			/// <param name="model">UIBuffItem</param>
			private void BindItemData(int index, BuffItem model)
			{
				// Item1 is the buff name for the left text and Item2 the formatted value for the
				// right text.
				var buffData = mDeployUnitInfo.buffs[index];
				model.SetData(buffData.Item1, buffData.Item2);
			}
			
			/// <summary>
			/// 刷新成员部队视图
			/// </summary>
			private void RefreshMemberView()
			{
				mGoPlayer.SetActive(true);
				mGoFlagShip.SetActive(false);
				mGoBuffInfo.SetActive(false);
				mPlayerID = mDeployUnitInfo.troopInfo.playerID;
				mGvGDir = mDeployUnitInfo.troopInfo.dir;
				mTextOrder.text = $"{mOrder}";
				mBtnSetting.SetActive(true);
				// A troop owned by the local player swaps the normal background for the own-troop
				// one.
				var isOwn = mDeployUnitInfo.troopInfo.playerID == G.PlayerID;
				mGoBg.SetActive(!isOwn);
				mGoBgOwn.SetActive(isOwn);
				
				//基础战斗次数
				var meta = Cfg.CGVGBase.I(Logic.G.Player.GetMeta<ActivityMeta>().GetContentId(this.mActivityId));
				// Base fight times come from the activity's config row, and a missing row counts
				// as 0. For example, a base of 3 plus 2 extra times shows 5.
				var baseTimes = meta?.FightTimes ?? 0;
				
				//附加战斗次数
				var addTiems = mDeployUnitInfo.troopInfo.extraTroopBattleTimes;
				var totalTimes = addTiems + baseTimes;
				mGARBEZOTextTextBattleTimes.text = LocalizationMgr.Format("Text_GvG_BattleTimes", totalTimes);
				var totalCombatPower = UIHelper.ThreeDigitsCommaSeparated(mDeployUnitInfo.troopInfo.combatPower);
				// The flagship bonus counts only when this troop marches in the same direction as
				// the flagship. For example, 1,200,000 power with a 50,000 bonus uses the bonus
				// format with both numbers; a zero bonus shows just the comma-separated power.
				var attachPower = this.mGvGDir == this.mFlagShipGvGDir ? mDeployUnitInfo.troopInfo.unionShipCombatPower : 0;
				mTextPlayerPowerNum.text = attachPower > 0 ?LocalizationMgr.Format("Text_GvG_BuffAddPower", totalCombatPower, UIHelper.ThreeDigitsCommaSeparated(attachPower)) : UIHelper.ThreeDigitsCommaSeparated(mDeployUnitInfo.troopInfo.combatPower) ;
				UIHelper.ShowPlayerBasicCacheInfo(mDeployUnitInfo.troopInfo.playerID, mTextName, mUIPlayerAvatar);
				
				// 士兵详情展示
				mGoSoldier.SetActive(mShowSub);

				if (mShowSub)
				{
					mTroopMember.Show();
					mTroopMember.Refresh(mDeployUnitInfo.troopInfo.troopInfoData);
				}
			}


			private void OnBtnContentTrigger(GameObject go, PointerEventData data)
			{
				// Toggling reruns the whole refresh, so the expanded section for either row type
				// follows the new flag.
				mShowSub = !mShowSub;
				RefreshView();
			}
			
			/// <summary>
			/// 点击部队设置按钮 
			/// </summary>
			private void OnBtnSettingTrigger(GameObject go, PointerEventData data)
			{
				// 显示tips界面
				WndMgr.Show<UIActvContestDeployBubble>(new UIActvContestDeployBubbleData()
				{
					rectTransform = mBtnSetting.transform as RectTransform,
					activityId = mActivityId,
					playerID = mPlayerID,
					type = mDeployUnitInfo.type,
					currentDir = mDeployUnitInfo.type == GvGDeployUnitType.MEMBER ? this.mGvGDir : mDeployUnitInfo.flagshipDir,
					troopID = this.mDeployUnitInfo.troopInfo?.troopID ?? 0,
				});
			}

			private void OnAutoLoad()
			{
				mGoBg = mGo.FindByFullPath("Content/Bg");
				mGoBgOwn = mGo.FindByFullPath("Content/BgOwn");
				mGoUIPlayerAvatar = mGo.FindByFullPath("Content/Player/UIPlayerAvatar");
				mGoBuffInfo = mGo.FindByFullPath("BuffInfo");
				mGoSoldier = mGo.FindByFullPath("Soldier");
				mGoUITroopMember = mGo.FindByFullPath("Soldier/UITroopMember");
				mGoUIBuffItem = mGo.FindByFullPath("BuffInfo/Content/UIBuffItem");
				mGoFlagShip = mGo.FindByFullPath("Content/FlagShip");
				mGoPlayer = mGo.FindByFullPath("Content/Player");
				mGoTextBattleTimes = mGo.FindByFullPath("Content/TextBattleTimes");
				mTextOrder = mGo.GetComponent<GARBEZOText>("Content/Player/txt_order");
				mTextName = mGo.GetComponent<GARBEZOText>("Content/Player/Name");
				mChildGroupBuff = mGo.GetComponent<ChildGroupController>("BuffInfo/Content");
				mTextPlayerPowerNum = mGo.GetComponent<GARBEZOText>("Content/Player/PowerNum");
				mGARBEZOTextTextBattleTimes = mGo.GetComponent<GARBEZOText>("Content/TextBattleTimes");
				mBtnSetting = mGo.FindByFullPath("Content/BtnSetting");
				// The setting click passes the button's RectTransform along with the ids. A member
				// row sends its troop's direction and a flagship row sends the flagship direction.
				// troopID falls back to 0 when there is no troop info.
				UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnSetting, OnBtnSettingTrigger, false);
				mBtnContent = mGo.FindByFullPath("Content");
				// The whole Content node is a click target, so a tap on the row toggles its
				// details.
				UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnContent, OnBtnContentTrigger, false);
			}
		}
	}
}
