/*
 * Shows a scrolling list of daily news groups in a window and picks, per row, either a compact
 * frame or a dedicated large layout. OnLoad first resolves the prefab children and then registers
 * every row template with a LoopScrollHelper. Each template is paired with one of two provider
 * callbacks, and FindChildType is installed as the function that chooses a row's type. OnShown
 * fills the header text and takes the group list from Data into mDailyNewsInfoGroups. It then
 * sizes and refreshes the scroll view, so the providers and FindChildType all read the same list.
 * A group gets a large layout only when it holds exactly one news item and its config names a type
 * listed in NewsName2BigType.
 */
using System.Collections.Generic;

namespace UI
{
	/// <summary>
	/// The identifier and the describe attribute tie this window class to its prefab path, a
	/// "Window" category and a label value. Both are read by code elsewhere; their values must stay
	/// in step with the prefab asset.
	/// </summary>
	[GameCommon.IdentifierAttribute(-504493444)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/News/UINewsMain.prefab","Window", UILabel.ABandGUIL)]
	public class UINewsMain: UIBase<UINewsMainData>
	{
		/// <summary>
		/// Template object for the compact row; LoopScrollFactory.Create receives it as the default
		/// item. Any row FindChildType cannot map to a large type is built from it.
		/// </summary>
		protected UnityEngine.GameObject mGoUINewsMiniFrame;
		/// <summary>
		/// From here down to mGoUINewsHeadBlackMarketRankMost, each UINewsHead field holds the
		/// template object for one large news layout. Every one is paired with its component type
		/// in OnLoad. A new large layout needs a field here, a path in OnAutoLoad, an Add call in
		/// OnLoad and a key in NewsName2BigType.
		/// </summary>
		protected UnityEngine.GameObject mGoUINewsHeadGuildLairBreakControl;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerMonsterKill;
		protected UnityEngine.GameObject mGoUINewsHeadRepuRankingListChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRepuLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerTavernSaleMax;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerPlunderMax;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerLevelMax;
		protected UnityEngine.GameObject mGoUINewsHeadGuildLairFightTimes;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerArenaLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerDonateGuildSliver;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerKillMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerThumbsUpMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerVisitMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRepuLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerArenaLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerHeroFavorSumLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteHeroArcherLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteHeroHunterLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteHeroWarriorLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteShipArcherLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteShipHunterLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteShipWarriorLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteSpecialLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRouteSumLevel;
		/// <summary>
		/// Unlike the row templates, this object sits directly under Root/BG rather than inside the
		/// scroll viewport. It is shown only when the group list is empty.
		/// </summary>
		protected UnityEngine.GameObject mGoTxtEmpty;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerSumCoinsMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerPopularMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRecipesCompleteMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRepuMost;
		protected UnityEngine.GameObject mGoUINewsHeadLairOpen;
		protected UnityEngine.GameObject mGoUINewsHeadSeaOpen;
		protected UnityEngine.GameObject mGoUINewsHeadServer10LevelNum;
		protected UnityEngine.GameObject mGoUINewsHeadServer20LevelNum;
		protected UnityEngine.GameObject mGoUINewsHeadServer30LevelNum;
		protected UnityEngine.GameObject mGoUINewsHeadServerArenaFightTimes;
		protected UnityEngine.GameObject mGoUINewsHeadServerIntelTimes;
		protected UnityEngine.GameObject mGoUINewsHeadGuildFlagShipPirateLevel;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerFishLevel;
		protected UnityEngine.GameObject mGoUINewsHeadListChangeGuildFlagShipRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangeGuildKillRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangeGuildRepuRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerArenaRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerFishingRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerKillRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerMoneyRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerPopularRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerRecipeRanking;
		protected UnityEngine.GameObject mGoUINewsHeadListChangePlayerThumbsRanking;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerMoneyLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerKillLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerKillLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerMoneyLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerPopularLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerPopularLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRecipeLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerRecipeLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerFishingLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerFishingLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerThumbsLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerThumbsLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadGuildKillLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadGuildKillLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadGuildFlagShipLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadGuildFlagShipLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadGuildRepuLeaderChange;
		protected UnityEngine.GameObject mGoUINewsHeadGuildLairControlContinue;
		protected UnityEngine.GameObject mGoUINewsHeadGuildRepuLeaderContinue;
		protected UnityEngine.GameObject mGoUINewsHeadGuildTrapDamageMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerThumbsMost;
		protected UnityEngine.GameObject mGoUINewsHeadPlayerKillPointMost;
		protected UnityEngine.GameObject mGoUINewsHeadBlackMarketRankMost;
		/// <summary>
		/// The weekday and date labels in the title bar; OnShown writes both from the same
		/// timestamp.
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtWhatDay;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDate;
		/// <summary>
		/// The looping scroll view. Its totalCount is set from the group count, and its
		/// ItemTypeStart is read when logging that the last row was shown.
		/// </summary>
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
		/// <summary>
		/// Assigned through the out parameter of UIHelper.AddListener rather than by a path lookup.
		/// </summary>
		protected UnityEngine.GameObject mBtnReturn;
	
		/// <summary>
		/// Binds every serialized reference by its full path under the window's root object. Each
		/// path string must match the prefab hierarchy exactly, so renaming or moving a child in
		/// the prefab means updating its string here.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUINewsMiniFrame = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsMiniFrame");
			mGoUINewsHeadGuildLairBreakControl = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildLairBreakControl");
			mGoUINewsHeadPlayerMonsterKill = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerMonsterKill");
			mGoUINewsHeadRepuRankingListChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadRepuRankingListChange");
			mGoUINewsHeadPlayerRepuLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRepuLeaderChange");
			mGoUINewsHeadPlayerTavernSaleMax = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerTavernSaleMax");
			mGoUINewsHeadPlayerPlunderMax = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerPlunderMax");
			mGoUINewsHeadPlayerLevelMax = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerLevelMax");
			mGoUINewsHeadGuildLairFightTimes = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildLairFightTimes");
			mGoUINewsHeadPlayerArenaLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerArenaLeaderContinue");
			mGoUINewsHeadPlayerDonateGuildSliver = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerDonateGuildSliver");
			mGoUINewsHeadPlayerKillMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerKillMost");
			mGoUINewsHeadPlayerThumbsUpMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerThumbsUpMost");
			mGoUINewsHeadPlayerVisitMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerVisitMost");
			mGoUINewsHeadPlayerRepuLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRepuLeaderContinue");
			mGoUINewsHeadPlayerArenaLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerArenaLeaderChange");
			mGoUINewsHeadPlayerHeroFavorSumLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerHeroFavorSumLevel");
			mGoUINewsHeadPlayerRouteHeroArcherLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteHeroArcherLevel");
			mGoUINewsHeadPlayerRouteHeroHunterLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteHeroHunterLevel");
			mGoUINewsHeadPlayerRouteHeroWarriorLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteHeroWarriorLevel");
			mGoUINewsHeadPlayerRouteShipArcherLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteShipArcherLevel");
			mGoUINewsHeadPlayerRouteShipHunterLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteShipHunterLevel");
			mGoUINewsHeadPlayerRouteShipWarriorLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteShipWarriorLevel");
			mGoUINewsHeadPlayerRouteSpecialLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteSpecialLevel");
			mGoUINewsHeadPlayerRouteSumLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRouteSumLevel");
			// This path is not under Viewport, so the empty-state text stays visible regardless of
			// scroll position.
			mGoTxtEmpty = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/TxtEmpty");
			mGoUINewsHeadPlayerSumCoinsMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerSumCoinsMost");
			mGoUINewsHeadPlayerPopularMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerPopularMost");
			mGoUINewsHeadPlayerRecipesCompleteMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRecipesCompleteMost");
			mGoUINewsHeadPlayerRepuMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRepuMost");
			mGoUINewsHeadLairOpen = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadLairOpen");
			mGoUINewsHeadSeaOpen = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadSeaOpen");
			mGoUINewsHeadServer10LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadServer10LevelNum");
			mGoUINewsHeadServer20LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadServer20LevelNum");
			mGoUINewsHeadServer30LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadServer30LevelNum");
			mGoUINewsHeadServerArenaFightTimes = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadServerArenaFightTimes");
			mGoUINewsHeadServerIntelTimes = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadServerIntelTimes");
			mGoUINewsHeadGuildFlagShipPirateLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildFlagShipPirateLevel");
			mGoUINewsHeadPlayerFishLevel = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerFishLevel");
			mGoUINewsHeadListChangeGuildFlagShipRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangeGuildFlagShipRanking");
			mGoUINewsHeadListChangeGuildKillRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangeGuildKillRanking");
			mGoUINewsHeadListChangeGuildRepuRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangeGuildRepuRanking");
			mGoUINewsHeadListChangePlayerArenaRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerArenaRanking");
			mGoUINewsHeadListChangePlayerFishingRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerFishingRanking");
			mGoUINewsHeadListChangePlayerKillRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerKillRanking");
			mGoUINewsHeadListChangePlayerMoneyRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerMoneyRanking");
			mGoUINewsHeadListChangePlayerPopularRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerPopularRanking");
			mGoUINewsHeadListChangePlayerRecipeRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerRecipeRanking");
			mGoUINewsHeadListChangePlayerThumbsRanking = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadListChangePlayerThumbsRanking");
			mGoUINewsHeadPlayerMoneyLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerMoneyLeaderChange");
			mGoUINewsHeadPlayerKillLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerKillLeaderChange");
			mGoUINewsHeadPlayerKillLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerKillLeaderContinue");
			mGoUINewsHeadPlayerMoneyLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerMoneyLeaderContinue");
			mGoUINewsHeadPlayerPopularLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerPopularLeaderChange");
			mGoUINewsHeadPlayerPopularLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerPopularLeaderContinue");
			mGoUINewsHeadPlayerRecipeLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRecipeLeaderChange");
			mGoUINewsHeadPlayerRecipeLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerRecipeLeaderContinue");
			mGoUINewsHeadPlayerFishingLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerFishingLeaderChange");
			mGoUINewsHeadPlayerFishingLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerFishingLeaderContinue");
			mGoUINewsHeadPlayerThumbsLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerThumbsLeaderChange");
			mGoUINewsHeadPlayerThumbsLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerThumbsLeaderContinue");
			mGoUINewsHeadGuildKillLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildKillLeaderChange");
			mGoUINewsHeadGuildKillLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildKillLeaderContinue");
			mGoUINewsHeadGuildFlagShipLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildFlagShipLeaderChange");
			mGoUINewsHeadGuildFlagShipLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildFlagShipLeaderContinue");
			mGoUINewsHeadGuildRepuLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildRepuLeaderChange");
			mGoUINewsHeadGuildLairControlContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildLairControlContinue");
			mGoUINewsHeadGuildRepuLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildRepuLeaderContinue");
			mGoUINewsHeadGuildTrapDamageMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadGuildTrapDamageMost");
			mGoUINewsHeadPlayerThumbsMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerThumbsMost");
			mGoUINewsHeadPlayerKillPointMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadPlayerKillPointMost");
			mGoUINewsHeadBlackMarketRankMost = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG/Scroll View/Viewport/UINewsHeadBlackMarketRankMost");
			// These two labels and the scroll rect are fetched as components on the named children
			// rather than as plain GameObjects.
			mGARBEZOTextTxtWhatDay = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/BG/Title/txtWhatDay");
			mGARBEZOTextTxtDate = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/BG/Title/txtDate");
			mLoopVerticalScrollRectScrollView = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(base.GameObject, "Root/BG/Scroll View");
			 // Registers a pointer-click handler on Root/Return that calls OnBtnReturnTrigger. The
			 // same call hands back the found object through mBtnReturn.
			 UIHelper.AddListener( GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Return", new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnReturnTrigger), out mBtnReturn );
		}
		
		/// <summary>
		/// Builds the scroll view's type table once, when the window loads.
		/// </summary>
		protected override void OnLoad()
		{
			// Must run before the factory call below, because Create and every Add read the fields
			// this fills in.
			OnAutoLoad();
			
			// ScrollView条目预制件匹配
		    LoopScrollHelper loopScrollHelper = LoopScrollFactory.Create<UINewsMiniFrame>(
				mLoopVerticalScrollRectScrollView,
		        mGoUINewsMiniFrame,
		        ProviderMiniFrameData);
		    // Each Add pairs a component type with its template object and ProviderNewsData. The
		    // scroll helper can then instantiate that template whenever FindChildType returns the
		    // same type for an index. A type returned by FindChildType but never added here would
		    // have no template to build from.
		    loopScrollHelper.Add<UINewsHeadPlayerLevelMax>(mGoUINewsHeadPlayerLevelMax, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerMonsterKill>(mGoUINewsHeadPlayerMonsterKill, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerPlunderMax>(mGoUINewsHeadPlayerPlunderMax, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerTavernSaleMax>(mGoUINewsHeadPlayerTavernSaleMax, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadGuildLairBreakControl>(mGoUINewsHeadGuildLairBreakControl, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRepuLeaderChange>(mGoUINewsHeadPlayerRepuLeaderChange, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadGuildLairFightTimes>(mGoUINewsHeadGuildLairFightTimes, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerArenaLeaderContinue>(mGoUINewsHeadPlayerArenaLeaderContinue, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerKillMost>(mGoUINewsHeadPlayerKillMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerThumbsUpMost>(mGoUINewsHeadPlayerThumbsUpMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerVisitMost>(mGoUINewsHeadPlayerVisitMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRepuLeaderContinue>(mGoUINewsHeadPlayerRepuLeaderContinue, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerArenaLeaderChange>(mGoUINewsHeadPlayerArenaLeaderChange, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerDonateGuildSliver>(mGoUINewsHeadPlayerDonateGuildSliver, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerHeroFavorSumLevel>(mGoUINewsHeadPlayerHeroFavorSumLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteSumLevel>(mGoUINewsHeadPlayerRouteSumLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteHeroHunterLevel>(mGoUINewsHeadPlayerRouteHeroHunterLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteHeroArcherLevel>(mGoUINewsHeadPlayerRouteHeroArcherLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteHeroWarriorLevel>(mGoUINewsHeadPlayerRouteHeroWarriorLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteSpecialLevel>(mGoUINewsHeadPlayerRouteSpecialLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteShipArcherLevel>(mGoUINewsHeadPlayerRouteShipArcherLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteShipHunterLevel>(mGoUINewsHeadPlayerRouteShipHunterLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRouteShipWarriorLevel>(mGoUINewsHeadPlayerRouteShipWarriorLevel, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadRepuRankingListChange>(mGoUINewsHeadRepuRankingListChange,ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerSumCoinsMost>(mGoUINewsHeadPlayerSumCoinsMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerPopularMost>(mGoUINewsHeadPlayerPopularMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRecipesCompleteMost>(mGoUINewsHeadPlayerRecipesCompleteMost, ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerRepuMost>(mGoUINewsHeadPlayerRepuMost, ProviderNewsData);
		    // From here on the same provider is passed as this.ProviderNewsData; the qualifier
		    // does not change which method is used.
		    loopScrollHelper.Add<UINewsHeadLairOpen>(mGoUINewsHeadLairOpen, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadSeaOpen>(mGoUINewsHeadSeaOpen, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadServer10LevelNum>(mGoUINewsHeadServer10LevelNum, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadServer20LevelNum>(mGoUINewsHeadServer20LevelNum, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadServer30LevelNum>(mGoUINewsHeadServer30LevelNum, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadServerArenaFightTimes>(mGoUINewsHeadServerArenaFightTimes, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadServerIntelTimes>(mGoUINewsHeadServerIntelTimes, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadGuildFlagShipPirateLevel>(mGoUINewsHeadGuildFlagShipPirateLevel, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadPlayerFishLevel>(mGoUINewsHeadPlayerFishLevel, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadListChangeGuildFlagShipRanking>(mGoUINewsHeadListChangeGuildFlagShipRanking, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadListChangeGuildKillRanking>(mGoUINewsHeadListChangeGuildKillRanking, this.ProviderNewsData);
		    loopScrollHelper.Add<UINewsHeadListChangeGuildRepuRanking>(mGoUINewsHeadListChangeGuildRepuRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerArenaRanking>(mGoUINewsHeadListChangePlayerArenaRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerFishingRanking>(mGoUINewsHeadListChangePlayerFishingRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerKillRanking>(mGoUINewsHeadListChangePlayerKillRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerMoneyRanking>(mGoUINewsHeadListChangePlayerMoneyRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerPopularRanking>(mGoUINewsHeadListChangePlayerPopularRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerRecipeRanking>(mGoUINewsHeadListChangePlayerRecipeRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadListChangePlayerThumbsRanking>(mGoUINewsHeadListChangePlayerThumbsRanking, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerMoneyLeaderChange>(mGoUINewsHeadPlayerMoneyLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerKillLeaderChange>(mGoUINewsHeadPlayerKillLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerKillLeaderContinue>(mGoUINewsHeadPlayerKillLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerMoneyLeaderContinue>(mGoUINewsHeadPlayerMoneyLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerPopularLeaderChange>(mGoUINewsHeadPlayerPopularLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerPopularLeaderContinue>(mGoUINewsHeadPlayerPopularLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerRecipeLeaderChange>(mGoUINewsHeadPlayerRecipeLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerRecipeLeaderContinue>(mGoUINewsHeadPlayerRecipeLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerFishingLeaderChange>(mGoUINewsHeadPlayerFishingLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerFishingLeaderContinue>(mGoUINewsHeadPlayerFishingLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerThumbsLeaderChange>(mGoUINewsHeadPlayerThumbsLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerThumbsLeaderContinue>(mGoUINewsHeadPlayerThumbsLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildKillLeaderChange>(mGoUINewsHeadGuildKillLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildKillLeaderContinue>(mGoUINewsHeadGuildKillLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildFlagShipLeaderChange>(mGoUINewsHeadGuildFlagShipLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildFlagShipLeaderContinue>(mGoUINewsHeadGuildFlagShipLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildRepuLeaderChange>(mGoUINewsHeadGuildRepuLeaderChange, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildLairControlContinue>(mGoUINewsHeadGuildLairControlContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildRepuLeaderContinue>(mGoUINewsHeadGuildRepuLeaderContinue, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadGuildTrapDamageMost>(mGoUINewsHeadGuildTrapDamageMost, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerThumbsMost>(mGoUINewsHeadPlayerThumbsMost, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadPlayerKillPointMost>(mGoUINewsHeadPlayerKillPointMost, this.ProviderNewsData);
            loopScrollHelper.Add<UINewsHeadBlackMarketRankMost>(mGoUINewsHeadBlackMarketRankMost, this.ProviderNewsData);

            // Without this function the helper has no way to choose among the registered templates
            // per index. FindChildType reads mDailyNewsInfoGroups, so it only gives large types
            // after OnShown has filled that list.
            loopScrollHelper.SetFindChildTypeFunc(this.FindChildType); //通过该方法决定条目类型
		}
		
		/// <summary>
		/// Runs each time the window is shown. It refreshes the header and rebinds the list from
		/// the current Data.
		/// </summary>
		protected override void OnShown()
		{
            base.OnShown();

			// One timestamp feeds both labels, so the weekday and the date always describe the
			// same moment.
			long now = GameCommon.GameTime.Time;
			mGARBEZOTextTxtWhatDay.text = UIHelper.GetWeekDay(now);
			mGARBEZOTextTxtDate.text = UIHelper.GetDaysTime(now, true);

			// Every later index lookup in FindChildType and both providers goes through this
			// field, so it must be set before the scroll view is sized and refreshed below.
			mDailyNewsInfoGroups = Data.dailyNewsInfoGroups;
			// Shows the empty-state text when the count is 0 and hides it otherwise; with 3
			// groups, for example, SetActive receives false.
			mGoTxtEmpty.SetActive(mDailyNewsInfoGroups.Count <= 0);
			// Setting totalCount before RefreshCells lets the helper request indices 0 through
			// Count-1, which is the range the providers and FindChildType accept.
			mLoopVerticalScrollRectScrollView.totalCount = mDailyNewsInfoGroups.Count;
			// Data.selectIndex is handed to RefreshCells so the refresh is tied to the selection
			// carried in the window data.
			mLoopVerticalScrollRectScrollView.RefreshCells(base.Data.selectIndex);
		}

		/// <summary>
		/// Only forwards to the base class; nothing is cleared here, so mDailyNewsInfoGroups keeps
		/// the last list until the next OnShown.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
		}

		/// <summary>
		/// No events are added beyond what the base class registers.
		/// </summary>
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		/// <summary>
		/// Besides the base cleanup, this removes every handler registered on the global EventMgr
		/// with this window as the owner.
		/// </summary>
		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// 获取条目对应的新闻类型
		/// </summary>
		/// <param name="index">索引</param>
		/// <returns>新闻类型</returns>
		private System.Type FindChildType(int index)
		{
			// An index past the end of the list, for example index 5 when Count is 5, falls back
			// to the compact frame instead of throwing.
			if(mDailyNewsInfoGroups.Count <= index)
			{
				return typeof(UINewsMiniFrame);
			}
			alteria.DailyNewsInfoGroup dailyNewsInfoGroup = mDailyNewsInfoGroups[index];
			// Groups with zero items, or with two or more, always use the compact frame. Only a
			// single-item group can get a large layout, which is why ProviderNewsData may read
			// dailyNewsInfos[0] without checking.
			if (dailyNewsInfoGroup.dailyNewsInfos.Count != 1)
			{
				return typeof(UINewsMiniFrame);
			}
			// Looks up the config row for the group's only news item through its cfgId.
			GameCommon.Cfg.CNewsCfg cfg = GameCommon.Cfg.CNews.I(dailyNewsInfoGroup.dailyNewsInfos[0].cfgId);
			// The first three characters of DKBigDraw are dropped and the rest is used as the
			// dictionary key. A value whose characters from index 3 onward read
			// "UINewsHeadSeaOpen" maps to typeof(UINewsHeadSeaOpen). A value of length 3 or less
			// becomes "", which has no entry. Any unknown key, or the "UINewsRankingList" key,
			// yields UINewsMiniFrame.
			return NewsName2BigType.GetValueOrDefault(cfg.DKBigDraw.Length > 3 ? cfg.DKBigDraw.Substring(3) : "", typeof(UINewsMiniFrame));
		}

		/// <summary>
		/// 添加资讯迷你头
		/// </summary>
		private void ProviderMiniFrameData(UINewsMiniFrame uiNewsMiniFrame,int index)
		{
			// Guard for indices at or past Count; such a cell is left unbound.
			if (mDailyNewsInfoGroups.Count <= index)
			{
				return;
			}
			// The compact frame receives the whole group, so it can show any number of items,
			// which matches the cases FindChildType sends here.
			uiNewsMiniFrame.BindData(mDailyNewsInfoGroups[index],index);

			// Fires only when the last group is bound. With 4 groups, binding index 3 triggers the
			// log and indices 0 to 2 do not. It runs again each time that last cell is bound.
			if (index == mDailyNewsInfoGroups.Count - 1)
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				// bool.ToString yields "True" when the scroll view's ItemTypeStart is 0 and
				// "False" otherwise.
				param["isShowFirstItem"] = (mLoopVerticalScrollRectScrollView.ItemTypeStart == 0).ToString();
				// Reports the "dailynews_showending" event with that single parameter through the
				// TgsHelper singleton.
				global::Singleton<GARBEZO.TgsHelper>.Instance.TraceApplicationLog("dailynews_showending", param);
			}
		}

		/// <summary>
		/// 添加资讯数据
		/// </summary>
		private void ProviderNewsData(INewsBigPrefab newsBigPrefab,int index)
		{
			// Same bounds guard as the compact provider; out-of-range cells are skipped.
			if (mDailyNewsInfoGroups.Count <= index)
			{
				return;
			}
			// Binds only the first news item, not the group. This holds because FindChildType
			// returns a large type only for groups with exactly one item, so this index always has
			// an element 0.
			newsBigPrefab.BindData(mDailyNewsInfoGroups[index].dailyNewsInfos[0], index);

			// Same end-of-list log as the compact provider, so reaching the last row is recorded
			// whichever layout that row uses.
			if (index == mDailyNewsInfoGroups.Count - 1)
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				param["isShowFirstItem"] = (mLoopVerticalScrollRectScrollView.ItemTypeStart == 0).ToString();
				global::Singleton<GARBEZO.TgsHelper>.Instance.TraceApplicationLog("dailynews_showending", param);
			}
		}
		
		/// <summary>
		/// Click handler registered in OnAutoLoad; the object and pointer data are ignored and the
		/// window simply closes itself.
		/// </summary>
		private void OnBtnReturnTrigger( UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Starts as an empty list so FindChildType and both providers see Count 0 before the first
		/// OnShown. Until then every index yields the compact frame or an early return.
		/// </summary>
		private List<alteria.DailyNewsInfoGroup> mDailyNewsInfoGroups = new List<alteria.DailyNewsInfoGroup>();

		/// <summary>
		/// Keys are the DKBigDraw text after its first three characters, and values are the
		/// component types registered in OnLoad. Because it is static, every window instance shares
		/// this one table. A key missing here makes that news show as a compact frame even when its
		/// large template is registered.
		/// </summary>
		public static readonly Dictionary<string, System.Type> NewsName2BigType = new Dictionary<string, System.Type>()
		{
			{ "UINewsHeadPlayerTavernSaleMax", typeof(UINewsHeadPlayerTavernSaleMax) },
			{ "UINewsHeadPlayerLevelMax", typeof(UINewsHeadPlayerLevelMax) },
			{ "UINewsHeadPlayerPlunderMax", typeof(UINewsHeadPlayerPlunderMax) },
			{ "UINewsHeadPlayerMonsterKill", typeof(UINewsHeadPlayerMonsterKill) },
			{ "UINewsRankingList", typeof(UINewsMiniFrame) },
			{ "UINewsHeadGuildLairBreakControl", typeof(UINewsHeadGuildLairBreakControl) },
			{ "UINewsHeadPlayerRepuLeaderChange", typeof(UINewsHeadPlayerRepuLeaderChange) },
			{ "UINewsHeadGuildLairFightTimes", typeof(UINewsHeadGuildLairFightTimes) },
			{ "UINewsHeadPlayerArenaLeaderContinue", typeof(UINewsHeadPlayerArenaLeaderContinue) },
			{ "UINewsHeadPlayerKillMost", typeof(UINewsHeadPlayerKillMost) },
			{ "UINewsHeadPlayerThumbsUpMost", typeof(UINewsHeadPlayerThumbsUpMost) },
			{ "UINewsHeadPlayerVisitMost", typeof(UINewsHeadPlayerVisitMost) },
			{ "UINewsHeadPlayerRepuLeaderContinue", typeof(UINewsHeadPlayerRepuLeaderContinue) },
			{ "UINewsHeadPlayerArenaLeaderChange", typeof(UINewsHeadPlayerArenaLeaderChange) },
			{ "UINewsHeadPlayerDonateGuildSliver", typeof(UINewsHeadPlayerDonateGuildSliver) },
			{ "UINewsHeadPlayerHeroFavorSumLevel", typeof(UINewsHeadPlayerHeroFavorSumLevel) },
			{ "UINewsHeadPlayerRouteSumLevel", typeof(UINewsHeadPlayerRouteSumLevel) },
			{ "UINewsHeadPlayerRouteHeroArcherLevel", typeof(UINewsHeadPlayerRouteHeroArcherLevel) },
			{ "UINewsHeadPlayerRouteHeroHunterLevel", typeof(UINewsHeadPlayerRouteHeroHunterLevel) },
			{ "UINewsHeadPlayerRouteHeroWarriorLevel", typeof(UINewsHeadPlayerRouteHeroWarriorLevel) },
			{ "UINewsHeadPlayerRouteSpecialLevel", typeof(UINewsHeadPlayerRouteSpecialLevel) },
			{ "UINewsHeadPlayerRouteShipArcherLevel", typeof(UINewsHeadPlayerRouteShipArcherLevel) },
			{ "UINewsHeadPlayerRouteShipHunterLevel", typeof(UINewsHeadPlayerRouteShipHunterLevel) },
			{ "UINewsHeadPlayerRouteShipWarriorLevel", typeof(UINewsHeadPlayerRouteShipWarriorLevel) },
			{ "UINewsHeadPlayerSumCoinsMost", typeof(UINewsHeadPlayerSumCoinsMost) },
			{ "UINewsHeadPlayerPopularMost", typeof(UINewsHeadPlayerPopularMost) },
			{ "UINewsHeadPlayerRecipesCompleteMost", typeof(UINewsHeadPlayerRecipesCompleteMost) },
			{ "UINewsHeadPlayerRepuMost", typeof(UINewsHeadPlayerRepuMost) },
			{ "UINewsHeadLairOpen", typeof(UINewsHeadLairOpen) },
			{ "UINewsHeadSeaOpen", typeof(UINewsHeadSeaOpen) },
			{ "UINewsHeadRepuRankingListChange", typeof(UINewsHeadRepuRankingListChange) },
			{ "UINewsHeadServer10LevelNum", typeof(UINewsHeadServer10LevelNum) },
			{ "UINewsHeadServer20LevelNum", typeof(UINewsHeadServer20LevelNum) },
			{ "UINewsHeadServer30LevelNum", typeof(UINewsHeadServer30LevelNum) },
			{ "UINewsHeadServerArenaFightTimes", typeof(UINewsHeadServerArenaFightTimes) },
			{ "UINewsHeadServerIntelTimes", typeof(UINewsHeadServerIntelTimes) },
			{ "UINewsHeadGuildFlagShipPirateLevel", typeof(UINewsHeadGuildFlagShipPirateLevel) },
			{ "UINewsHeadPlayerFishLevel", typeof(UINewsHeadPlayerFishLevel) },
			{ "UINewsHeadListChangeGuildFlagShipRanking", typeof(UINewsHeadListChangeGuildFlagShipRanking) },
			{ "UINewsHeadListChangeGuildKillRanking", typeof(UINewsHeadListChangeGuildKillRanking) },
			{ "UINewsHeadListChangeGuildRepuRanking", typeof(UINewsHeadListChangeGuildRepuRanking) },
			{ "UINewsHeadListChangePlayerArenaRanking", typeof(UINewsHeadListChangePlayerArenaRanking) },
			{ "UINewsHeadListChangePlayerFishingRanking", typeof(UINewsHeadListChangePlayerFishingRanking) },
			{ "UINewsHeadListChangePlayerKillRanking", typeof(UINewsHeadListChangePlayerKillRanking) },
			{ "UINewsHeadListChangePlayerMoneyRanking", typeof(UINewsHeadListChangePlayerMoneyRanking) },
			{ "UINewsHeadListChangePlayerPopularRanking", typeof(UINewsHeadListChangePlayerPopularRanking) },
			{ "UINewsHeadListChangePlayerRecipeRanking", typeof(UINewsHeadListChangePlayerRecipeRanking) },
			{ "UINewsHeadListChangePlayerThumbsRanking", typeof(UINewsHeadListChangePlayerThumbsRanking) },
			{ "UINewsHeadPlayerMoneyLeaderChange", typeof(UINewsHeadPlayerMoneyLeaderChange) },
			{ "UINewsHeadPlayerKillLeaderChange", typeof(UINewsHeadPlayerKillLeaderChange) },
			{ "UINewsHeadPlayerKillLeaderContinue", typeof(UINewsHeadPlayerKillLeaderContinue) },
			{ "UINewsHeadPlayerMoneyLeaderContinue", typeof(UINewsHeadPlayerMoneyLeaderContinue) },
			{ "UINewsHeadPlayerPopularLeaderChange", typeof(UINewsHeadPlayerPopularLeaderChange) },
			{ "UINewsHeadPlayerPopularLeaderContinue", typeof(UINewsHeadPlayerPopularLeaderContinue) },
			{ "UINewsHeadPlayerRecipeLeaderChange", typeof(UINewsHeadPlayerRecipeLeaderChange) },
			{ "UINewsHeadPlayerRecipeLeaderContinue", typeof(UINewsHeadPlayerRecipeLeaderContinue) },
			{ "UINewsHeadPlayerFishingLeaderChange", typeof(UINewsHeadPlayerFishingLeaderChange) },
			{ "UINewsHeadPlayerFishingLeaderContinue", typeof(UINewsHeadPlayerFishingLeaderContinue) },
			{ "UINewsHeadPlayerThumbsLeaderChange", typeof(UINewsHeadPlayerThumbsLeaderChange) },
			{ "UINewsHeadPlayerThumbsLeaderContinue", typeof(UINewsHeadPlayerThumbsLeaderContinue) },
			{ "UINewsHeadGuildKillLeaderChange", typeof(UINewsHeadGuildKillLeaderChange) },
			{ "UINewsHeadGuildKillLeaderContinue", typeof(UINewsHeadGuildKillLeaderContinue) },
			{ "UINewsHeadGuildFlagShipLeaderChange", typeof(UINewsHeadGuildFlagShipLeaderChange) },
			{ "UINewsHeadGuildFlagShipLeaderContinue", typeof(UINewsHeadGuildFlagShipLeaderContinue) },
			{ "UINewsHeadGuildRepuLeaderChange", typeof(UINewsHeadGuildRepuLeaderChange) },
			{ "UINewsHeadGuildLairControlContinue", typeof(UINewsHeadGuildLairControlContinue) },
			{ "UINewsHeadGuildRepuLeaderContinue", typeof(UINewsHeadGuildRepuLeaderContinue) },
			{ "UINewsHeadGuildTrapDamageMost", typeof(UINewsHeadGuildTrapDamageMost) },
			{ "UINewsHeadPlayerThumbsMost", typeof(UINewsHeadPlayerThumbsMost) },
			{ "UINewsHeadPlayerKillPointMost", typeof(UINewsHeadPlayerKillPointMost) },
			{ "UINewsHeadBlackMarketRankMost", typeof(UINewsHeadBlackMarketRankMost) },
		};
		
	}
}
