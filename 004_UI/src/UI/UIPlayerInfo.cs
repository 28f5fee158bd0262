/*
 * Shows a player's profile window, either for the local player or for another player chosen
 * through the window's data. OnLoad finds the scene nodes and hooks up the click handlers, then
 * builds the avatar widget. OnShown checks the player ID and fills the view from one of two
 * sources. For the local player it reads the live player metas. For anyone else it hides the
 * self-only buttons at once and fills the rest in a callback once that player's cached info is
 * available. Events for name, head and display-hero changes refresh only the self view, and button
 * handlers open other windows or start async chat, visit or union actions.
 */
using System;
using Cysharp.Threading.Tasks;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Logic;
namespace UI
{
	[GameCommon.Identifier(711437617)]	// 请勿修改，编辑器自动生成
	[UIDescribe("Assets/Res/UI/Prefab/Player/UIPlayerInfo.prefab", "Window", UILabel.Name)]
	public class UIPlayerInfo : UIBase<UIPlayerInfoData>
	{
		#region AutoLoad
		protected GameObject mGoExp;
		protected GameObject mGoChangeName;
		protected GameObject mGoUIPlayerAvatar;
		protected GameObject mGoBtnRank;
		protected GameObject mChangeAvatarBtn;
		protected GameObject mGoStar;
		protected GARBEZOText mTextName;
		protected GARBEZOText mTextLevel;
		protected Slider mSliderExp;
		protected GARBEZOText mTextExp;
		protected GARBEZOText mTextGoldFromSales;
		protected GARBEZOText mPrestigeText;
		protected GARBEZOText mTextSkillfulBpNum;
		protected GARBEZOText mGARBEZOTextPowerNum;
		protected GARBEZOText mGARBEZOTextPlayerID;
		protected GARBEZOText mGARBEZOTextPvpKillNum;
		protected GARBEZOText mTxtGuild;
		protected GARBEZOImage mHerorPortrait;
		/// <summary>
		/// Resolved from the same node as mHerorPortrait; both are passed together to ShowHeroSpine
		/// to draw the portrait.
		/// </summary>
		protected global::Utils.EffectDisplay mEffectDisplayHerorPortrait;
		protected GARBEZOText mGARBEZOTextThumbsUpNum;
		protected GARBEZOText mGARBEZOTextTxt;
		protected GARBEZOText mGARBEZOTextStickerPoint;
		protected GARBEZOImage mGARBEZOImageIcon;
		protected GARBEZOText mGARBEZOTextStarTxt;
		protected GameObject mBtnClose;
		protected GameObject mBtnChangeName;
		protected GameObject mBtnImage;
		protected GameObject mBtnBtnGuild;
		protected GameObject mBtnBtnVisit;
		protected GameObject mBtnBtnChat;
		protected GameObject mBtnRank;
		protected GameObject mBtnBtnTroops;
		protected GameObject mBtnChange;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnThumbsUp;
		protected GameObject mBtnSkin;
		protected GameObject mBtnBtnGuildInvite;
		protected GameObject mBtnBtnPowerUp;
		protected GameObject mBtnBtnSticker;
		/// <summary>
		/// Looks up each node by its full path under this window and registers a click handler on
		/// the button nodes; the out argument returns the node that received the listener. Some
		/// paths are bound twice: mGoChangeName and mBtnChangeName share
		/// "Root/Down/Top/Name/Change", and mGoBtnRank and mBtnRank share
		/// "Root/BgDown/BtnGroup/Btn_Rank", so toggling either field affects the same object.
		/// </summary>
		void OnAutoLoad()
		{
			// ManGen at “Root/Down/Top/Exp”
			mGoExp = GameObject.FindByFullPath("Root/Down/Top/Exp");
			// ManGen at “Root/Down/Top/Name/Change”
			mGoChangeName = GameObject.FindByFullPath("Root/Down/Top/Name/Change");
			// ManGen at “Root/Down/Top/UIPlayerAvatar”
			mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Down/Top/UIPlayerAvatar");
			// ManGen at “Root/BgDown/BtnGroup/Btn_Rank”
			mGoBtnRank = GameObject.FindByFullPath("Root/BgDown/BtnGroup/Btn_Rank");
			// ManGen at “Root/Down/Top/UIPlayerAvatar/Icon”
			mChangeAvatarBtn = GameObject.FindByFullPath("Root/Down/Top/UIPlayerAvatar/Icon");
			// ManGen at “Root/Down/Top/Star”
			mGoStar = GameObject.FindByFullPath("Root/Down/Top/Star");

			// ManGen at "Root/Down/Top/Name"
			mTextName = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/Name");

			// ManGen at "Root/Down/Top/Level/Txt"
			mTextLevel = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/Level/Txt");

			// ManGen at "Root/Down/Top/Exp/Slider"
			mSliderExp = GameObject.GetComponent<Slider>("Root/Down/Top/Exp/Slider");

			// ManGen at "Root/Down/Top/Exp/Txt01"
			mTextExp = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/Exp/Txt01");

			// ManGen at "Root/Down/Overall/Scroll View/Viewport/Content/Item1/Num"
			mTextGoldFromSales = GameObject.GetComponent<GARBEZOText>("Root/Down/Overall/Scroll View/Viewport/Content/Item1/Num");

			// ManGen at "Root/Down/Overall/Scroll View/Viewport/Content/Item5/Num"
			mPrestigeText = GameObject.GetComponent<GARBEZOText>("Root/Down/Overall/Scroll View/Viewport/Content/Item5/Num");

			// ManGen at "Root/Down/Overall/Scroll View/Viewport/Content/Item7/Num"
			mTextSkillfulBpNum = GameObject.GetComponent<GARBEZOText>("Root/Down/Overall/Scroll View/Viewport/Content/Item7/Num");

			// ManGen at "Root/Down/Overall/Scroll View/Viewport/Content/Item2/Num"
			mGARBEZOTextPowerNum = GameObject.GetComponent<GARBEZOText>("Root/Down/Overall/Scroll View/Viewport/Content/Item2/Num");

			// ManGen at "Root/Down/Top/PlayerID/Txt"
			mGARBEZOTextPlayerID = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/PlayerID/Txt");

			// ManGen at "Root/Down/Overall/Scroll View/Viewport/Content/Item3/Num"
			mGARBEZOTextPvpKillNum = GameObject.GetComponent<GARBEZOText>("Root/Down/Overall/Scroll View/Viewport/Content/Item3/Num");

			// ManGen at "Root/Down/Top/TxtGuild"
			mTxtGuild = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/TxtGuild");

			// ManGen at "Root/Top/HerorPortrait"
			mHerorPortrait = GameObject.GetComponent<GARBEZOImage>("Root/Top/HerorPortrait");

			// ManGen at "Root/Top/HerorPortrait"
			mEffectDisplayHerorPortrait = GameObject.GetComponent<global::Utils.EffectDisplay>("Root/Top/HerorPortrait");

			// ManGen at "Root/Down/Top/ThumbsUp/ThumbsUpNum"
			mGARBEZOTextThumbsUpNum = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/ThumbsUp/ThumbsUpNum");

			// ManGen at "Root/Down/Top/PlayerID/Txt/Server/Txt"
			mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/PlayerID/Txt/Server/Txt");

			// ManGen at "Root/btnSticker/Txt (1)"
			mGARBEZOTextStickerPoint = GameObject.GetComponent<GARBEZOText>("Root/btnSticker/Txt (1)");

			// ManGen at "Root/btnSticker/Icon"
			mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/btnSticker/Icon");

			// ManGen at "Root/Down/Top/Star/Txt"
			mGARBEZOTextStarTxt = GameObject.GetComponent<GARBEZOText>("Root/Down/Top/Star/Txt");

			// ManGen +at “Root/BgDown/Close”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/Close",
					OnBtnCloseTrigger,
					out mBtnClose);
			// ManGen +at “Root/Down/Top/Name/Change”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/Down/Top/Name/Change",
					OnBtnChangeNameTrigger,
					out mBtnChangeName);
			// ManGen +at “Root/Down/Top/UIPlayerAvatar/Root”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/Down/Top/UIPlayerAvatar/Root",
					OnBtnImageTrigger,
					out mBtnImage);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_Guild”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_Guild",
					OnBtnBtnGuildTrigger,
					out mBtnBtnGuild);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_Visit”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_Visit",
					OnBtnBtnVisitTrigger,
					out mBtnBtnVisit);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_Chat”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_Chat",
					OnBtnBtnChatTrigger,
					out mBtnBtnChat);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_Rank”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_Rank",
					OnBtnRankTrigger,
					out mBtnRank);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_Troops”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_Troops",
					OnBtnBtnTroopsTrigger,
					out mBtnBtnTroops);
			// ManGen +at “Root/Change”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/Change",
					OnBtnChangeTrigger,
					out mBtnChange);
			// ManGen +at “Root/Down/Top/TxtGuild/BtnInfo”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/Down/Top/TxtGuild/BtnInfo",
					OnBtnBtnInfoTrigger,
					out mBtnBtnInfo);
			// ManGen +at “Root/Down/Top/ThumbsUp”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/Down/Top/ThumbsUp",
					OnBtnThumbsUpTrigger,
					out mBtnThumbsUp);
			// ManGen +at “Root/BgDown/BtnGroup/Skin”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Skin",
					OnBtnSkinTrigger,
					out mBtnSkin);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_GuildInvite”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_GuildInvite",
					OnBtnBtnGuildInviteTrigger,
					out mBtnBtnGuildInvite);
			// ManGen +at “Root/BgDown/BtnGroup/Btn_PowerUp”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/BgDown/BtnGroup/Btn_PowerUp",
					OnBtnBtnPowerUpTrigger,
					out mBtnBtnPowerUp);
			// ManGen +at “Root/btnSticker”
			UIHelper.AddListener(
					GARBEZO.EventTriggerType.PointerClick,
					GameObject,
					"Root/btnSticker",
					OnBtnBtnStickerTrigger,
					out mBtnBtnSticker);
		}
        /// <summary>
        /// False means the window is not required to be opened with input data, although OnShown
        /// still reads Data.PlayerID.
        /// </summary>
        public override bool IsInputDataRequired
        {
            get { return false; }
        }
		#endregion

		/// <summary>
		/// Avatar widget created once in OnLoad on mGoUIPlayerAvatar; it is shown on each refresh
		/// and hidden in OnHidden.
		/// </summary>
		private UIPlayerAvatar mAvatar;
		/// <summary>
		/// Union ID of the displayed player, set by RefreshSelf or by the RefreshOther callback;
		/// the info button acts only while it is greater than zero.
		/// </summary>
		private long mUnionID;
		/// <summary>
		/// Created lazily the first time another player's cached info arrives and reused on later
		/// shows; while it is still null, the sticker button does nothing.
		/// </summary>
		private UIHeroStickersOtherData mHeroStickersOtherData;

		protected override void OnLoad()
		{
			// Must run first, because AddSingle below needs mGoUIPlayerAvatar, which OnAutoLoad
			// assigns.
			OnAutoLoad();
			mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
		}

		protected override void OnShown()
		{
			base.OnShown();
			long playerId = Data.PlayerID;
			// Accepts only IDs from 10000 up to int.MaxValue inclusive. For example, 9999 throws,
			// 10000 passes, and 2147483648 throws.
			if (playerId > int.MaxValue || playerId < 10000)
			{
				throw new System.Exception($"show UIPlayerInfo playerId is error {Data.PlayerID}");
			}
			// Both nodes are hidden before branching; only RefreshSelf turns them back on, and
			// only when their functions are unlocked, so they stay hidden when viewing another
			// player.
			mGoChangeName.SetActive(false);
			mGoBtnRank.SetActive(false);
			mGARBEZOTextPlayerID.text = Data.PlayerID == 0 ? "" : LocalizationMgr.Format("Text_Player_ID", Data.PlayerID);
			// Comparing against the local player's ID picks the data source: the live player metas
			// for self, or the cached remote info for anyone else.
			if (Data.PlayerID != G.PlayerID)
			{
				RefreshOther();
			}
			else
			{
				RefreshSelf();
			}
		}

		protected override void OnHidden()
		{
			// The avatar widget is hidden before the base hide logic runs.
			mAvatar.Hide();
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Each handler below returns early unless the window shows the local player, since
			// these events only describe local changes.
			GameEvent.EventMgr.I.RegisterEvent(TEventType.PlayerNameChanged, OnPlayerNameChanged, this);
			GameEvent.EventMgr.I.RegisterEvent(TEventType.PlayerHeadFrameChanged, OnPlayerHeadChanged, this);
			// Head-frame and head-image changes share one handler, which redraws the whole avatar.
			GameEvent.EventMgr.I.RegisterEvent(TEventType.PlayerHeadChanged, OnPlayerHeadChanged, this);
			GameEvent.EventMgr.I.RegisterEvent<int>(TEventType.PlayerDisaplayHeroChanged, OnPlayerDisplayHeroChanged, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Removes every handler registered with this window as owner, covering all four from
			// RegisterEvent.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// Sets every self-view toggle explicitly, because the same window instance may have shown
		/// another player before and left those buttons in a different state.
		/// </summary>
		void RefreshSelf()
		{
			mBtnBtnSticker.SetActive(false);
			mBtnBtnChat.SetActive(false);
			mBtnBtnTroops.SetActive(true);
			mBtnBtnVisit.SetActive(false);
			// mBtnRank and mGoBtnRank point at the same node and are both set from the same
			// GloryRank check, here and again further down.
			mBtnRank.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.GloryRank));
			mBtnBtnGuild.SetActive(false);
			mGoExp.SetActive(true);
			mChangeAvatarBtn.SetActive(true);
			mBtnChange.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.PlayerHeroDisplay));
			mBtnThumbsUp.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.Like));
			mBtnSkin.SetActive(true);
			mBtnBtnGuildInvite.SetActive(false);
			// Attaches a dot-style red point for skin notifications to the skin button.
			mBtnSkin.AddRedPoint(Red.RedPointType.PlayerSkin, redPointMode: Red.RedPointMode.Point);

			mAvatar.Show(G.PlayerID);
			var basicMeta = G.Player.GetMeta<BasicMeta>();
			mGARBEZOTextTxt.text = UIHelper.GetServerName(basicMeta.ServerID);

			mTextLevel.text = basicMeta.Level.ToString();
			mTextName.text = basicMeta.Name;
			mGARBEZOTextThumbsUpNum.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<ThumbsUpMeta>().VisitorBeThumbUpCount);
			mGoBtnRank.AddRedPoint(Red.RedPointType.GloryRankThumbsUp, redPointMode: Red.RedPointMode.Point);
			// The slider is forced full, and the text is assigned this fixed string instead of
			// current and next-level values.
			mSliderExp.value = 1;
			mTextExp.text = "Text_Player_Level_Max_Ui";
			// The same check is repeated in OnBtnBtnPowerUpTrigger when the button is clicked.
			mBtnBtnPowerUp.SetActive(G.Player.GetMeta<NumericMeta>().CheckCanShowPowerUp(false));

			mTextGoldFromSales.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<TradeMeta>().GoldFromSales);
			mTextSkillfulBpNum.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<ManufactureMeta>().SkillfulBpCount);
			mGoChangeName.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.PlayerChangeName));
			mGoBtnRank.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.GloryRank));
			mGARBEZOTextPowerNum.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<NumericMeta>().NumericData.PowerCap);
			mGARBEZOTextPvpKillNum.text = UIHelper.ThreeDigitsCommaSeparated(G.Player.GetMeta<BasicMeta>().PvpKilledNums);

			var unionMeta = G.Player.GetMeta<UnionMeta>();
			// Kept in a field so OnBtnBtnInfoTrigger can open this union later without reading the
			// metas again.
			mUnionID = unionMeta.UnionID;
			// The info button needs both the Like unlock and a positive union ID; an ID of 0 hides
			// it.
			mBtnBtnInfo.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.Like) && mUnionID > 0);

			// The star block depends on the level of one specific building being above zero.
			mGoStar.SetActive(G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(1429001) > 0);
			mGARBEZOTextStarTxt.text = G.Player.GetMeta<MichelinMeta>().GetStar().ToString();
			// With a union, the localized text is formatted around the union's full name built
			// from its nickname and name; without one, this fixed string is used.
			mTxtGuild.text = unionMeta.HaveUnion
				? LocalizationMgr.Format("Text_palyer_guild", UIHelper.GetUnionFullName(unionMeta.UnionNickName, unionMeta.UnionName))
				: "Text_palyer_guild_empty";

			UIHelper.ShowHeroSpine(G.Player.GetMeta<BasicMeta>().PlayerHeroDisplay, mEffectDisplayHerorPortrait, mHerorPortrait);
		}

		/// <summary>
		/// Runs in two stages. First it synchronously hides every self-only button, so stale
		/// self-view state never shows. Then ShowPlayerBasicCacheInfo fills the name, avatar, power
		/// and level, and runs the callback with the player's cached data.
		/// </summary>
		void RefreshOther()
		{
			mBtnBtnChat.SetActive(false);
			mBtnBtnTroops.SetActive(false);
			// The visit button appears only when the caller did not set isVisitShow and the Like
			// function is unlocked.
			mBtnBtnVisit.SetActive(!Data.isVisitShow && UIHelper.IsUnlock(GameCommon.Const.FunctionType.Like));
			mBtnRank.SetActive(false);
			mBtnBtnGuild.SetActive(false);
			mBtnChange.SetActive(false);
			mGoExp.SetActive(false);
			mBtnThumbsUp.SetActive(false);
			mChangeAvatarBtn.SetActive(false);
			mBtnSkin.SetActive(false);
			mBtnBtnGuildInvite.SetActive(false);
			mBtnBtnPowerUp.SetActive(false);
			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(Data.PlayerID, mTextName, mAvatar, mGARBEZOTextPowerNum, mTextLevel, "", false, (playerCache) =>
			{
				// The invite button appears only when the local player has a union and the viewed
				// player has none (a union ID of 0 or less).
				mBtnBtnGuildInvite.SetActive(G.Player.GetMeta<UnionMeta>().HaveUnion && playerCache.UnionInfo.unionID <= 0);
				mUnionID = playerCache.UnionInfo.unionID;
				// Union info is offered only for a player who is in a union and on the same server
				// as the local player.
				mBtnBtnInfo.SetActive(playerCache.UnionInfo.unionID > 0 && Utils.M.IsSameServer(playerCache.serverID, G.Player.GetMeta<BasicMeta>().ServerID));
				mGARBEZOTextTxt.text = playerCache.serverName;
				mTextGoldFromSales.text = UIHelper.ThreeDigitsCommaSeparated(playerCache.goldFromSale);
				mTextSkillfulBpNum.text = UIHelper.ThreeDigitsCommaSeparated(playerCache.skillfulBPCount);
				mGARBEZOTextPvpKillNum.text = UIHelper.ThreeDigitsCommaSeparated(playerCache.pvpKilledNums);
				mTxtGuild.text = playerCache.UnionInfo.unionID > 0 ?
						UIHelper.GetUnionFullName(playerCache.unionNickName, playerCache.unionName) :
						"Text_palyer_guild_empty";
				UIHelper.ShowHeroSpine(playerCache.playerHeroDisplay, mEffectDisplayHerorPortrait, mHerorPortrait);
				// Private chat requires the PrivateChat unlock and is hidden for cross-server
				// players.
				mBtnBtnChat.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.PrivateChat) && !playerCache.IsCrossServer);
				mBtnBtnSticker.SetActive(UIHelper.IsUnlock(GameCommon.Const.FunctionType.HeroStickers));
				if (mHeroStickersOtherData == null)
				{
					mHeroStickersOtherData = new UIHeroStickersOtherData();
				}

				// The sticker data takes the name that mTextName shows at this point, along with
				// the viewed player's sticker points.
				mHeroStickersOtherData.playerName = mTextName.text;
				mHeroStickersOtherData.heroStickerPoints = playerCache.BasicInfo.heroStickerPoint;
				mGARBEZOTextStickerPoint.text = playerCache.BasicInfo.heroStickerPoint.ToString();
				// The icon's config ID is derived from the sticker point count, and the icon is
				// set from that config row's display key.
				var pointIconCfgId = Utils.HeroStickerUtils.GetStickerPointCfgId(playerCache.BasicInfo.heroStickerPoint);
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, GameCommon.Cfg.CLightPointsLevel.I(pointIconCfgId).DKBG);

				// Unlike the self view, which uses a building level, the star block here is gated
				// on the cached player level being at least 22.
				mGoStar.SetActive(playerCache.BasicInfo.playerLevel >= 22);
				mGARBEZOTextStarTxt.text = playerCache.BasicInfo.michelinStar.ToString();
			});
		}

		void OnPlayerNameChanged()
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			var basicMeta = G.Player.GetMeta<BasicMeta>();
			mTextName.text = basicMeta.Name;
		}

		void OnPlayerHeadChanged()
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			mAvatar.Show(G.PlayerID);
		}

		void OnPlayerDisplayHeroChanged(int heroCfgID)
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			// Reruns the whole self refresh instead of only updating the portrait.
			RefreshSelf();
		}

		void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		void OnBtnChangeNameTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			// The second argument is true here and in the other click handlers, unlike the
			// visibility checks in RefreshSelf.
			if (!UIHelper.IsUnlock(GameCommon.Const.FunctionType.PlayerChangeName, true))
			{
				return;
			}
			WndMgr.Show<UIPlayerChangeName>();
		}

		void OnBtnImageTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			// Opens the personalize window if either the head-frame or the head-image function is
			// unlocked, and returns only when both are locked.
			if (!UIHelper.IsUnlock(GameCommon.Const.FunctionType.PlayerHeadFrame, true) &&
				!UIHelper.IsUnlock(GameCommon.Const.FunctionType.PlayerHeadImage, true))
			{
				return;
			}
			WndMgr.Show<UIPersonalize>();
		}

		void OnBtnBtnGuildTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{

		}

		void OnBtnBtnVisitTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if (Data.PlayerID == G.PlayerID)
			{
				return;
			}
			// The ID is copied to a local before CloseSelf, and both the visit call and the Check
			// callback use that local.
			var playerId = Data.PlayerID;
			CloseSelf();
			UIHelper.GoToVisitPlayerAsync(playerId, check: Check).Forget();
			// Returns false only when an active UIPlayerInfo exists and shows a different player.
			// It returns true when there is no such window, it is inactive, or it shows the same
			// player.
			bool Check(long playerID)
			{
				var ui = WndMgr.Get<UIPlayerInfo>();
				if (ui == null || !ui.IsActive || ui.Data.PlayerID == playerID)
				{
					return true;
				}
				return false;
			}
		}

		void OnBtnBtnChatTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			// The chat task is started and left running without awaiting it, and the window then
			// closes.
			UIChatHelper.StartPrivateChat(Data.PlayerID).Forget();
			CloseSelf();
		}

		void OnBtnRankTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if (Data.PlayerID != G.PlayerID)
			{
				return;
			}
			if (!UIHelper.IsUnlock(GameCommon.Const.FunctionType.GloryRank, true))
			{
				return;
			}
			// The rank list opens first, and then this window closes.
			WndMgr.Show<UIRankList>();
			CloseSelf();
		}

		void OnBtnBtnTroopsTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			WndMgr.Show<UIPlayerTroops>();
		}

		void OnBtnChangeTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			WndMgr.Show<UIChangeHero>();
		}

		void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			// The ID comes from the last refresh; when it is zero or negative the click is
			// ignored.
			if (mUnionID > 0)
			{
				UIHelper.ShowUnionInfo(mUnionID);
			}
		}

		void OnBtnThumbsUpTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			WndMgr.Show<UIVisitLike>();
		}

		void OnBtnSkinTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			WndMgr.Show<UIPlayerSkin>();
		}

		void OnBtnBtnPowerUpTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			// Checked again at click time, because the button's visibility was only decided at the
			// last refresh.
			if (G.Player.GetMeta<NumericMeta>().CheckCanShowPowerUp(false))
			{
				UIHelper.ShowPowerUp();
			}
		}

		void OnBtnBtnStickerTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			// This field is only set in the RefreshOther callback, so clicks are ignored until
			// that callback has run at least once.
			if (mHeroStickersOtherData == null)
			{
				return;
			}

			if (Data.PlayerID == G.PlayerID)
			{
				WndMgr.Show<UIHeroStickers>(new UIHeroStickersData());
				return;
			}

			// The cancellation token is tied to this window being hidden.
			UIHelper.ShowOtherHeroStickerAsync(Data.PlayerID, GetCancellationTokenOnHide()).Forget();
		}

		void OnBtnBtnGuildInviteTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
			{
				return;
			}

			// A muted target shows an error tip and sends no invite.
			if (G.Player.GetMeta<SocialMeta>().IsMutePlayer(Data.PlayerID, true))
			{
				UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeChatPlayerAlreadyMuted);
				return;
			}
			AddPrivateRoom(Data.PlayerID).Forget();
		}

		async UniTask AddPrivateRoom(long playerId)
		{
			// The inner await creates or fetches the private room with the target, its result is
			// passed to ShareUnionRecruitToChat, and the returned code is passed to
			// CheckErrorCode.
			UIHelper.CheckErrorCode(await UIHelper.ShareUnionRecruitToChat(await UIChatHelper.AddPrivateRoom(playerId)), true);
		}
    }
}
