/*
 * Manages a frame whose child widgets each show one kind of news entry, and fills in the children
 * named by a group of entries. On load it first resolves each child GameObject by name under mGo,
 * then wraps each one in its widget type through WidgetContainer.AddSingle, so the GameObject
 * fields, the widget fields and both load methods must stay in step. BindData shows the frame,
 * hides every child, then routes each entry to a child found by reflection: a string from the
 * entry's config is turned into a field name and that field is read from this object. Entries
 * whose name matches no widget field are skipped without error, and hiding the frame also hides
 * all children.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// UINewsMiniFrame
    /// 
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniFrame), "Assets/Res/UI/Prefab/News/UINewsMiniFrame.prefab")]
    public class UINewsMiniFrame: UIWidget
    {
        /// <summary>
        /// Child GameObjects of the frame, filled in OnAutoLoad by a lookup under mGo whose path
        /// string is the field name without its mGo prefix. They only host the widget fields below.
        /// FindChildPrefab can never return one of them: a GameObject is not an INewsMiniPrefab, so
        /// its as cast turns such a hit into null.
        /// </summary>
        GameObject mGoUINewsMiniGuildLairBreakControl;
        GameObject mGoUINewsMiniPlayerArenaLeaderChange;
        GameObject mGoUINewsMiniPlayerLevelMax;
        GameObject mGoUINewsMiniPlayerMonsterKill;
        GameObject mGoUINewsMiniPlayerPlunderMax;
        GameObject mGoUINewsMiniPlayerRepuLeaderChange;
        GameObject mGoUINewsMiniPlayerTavernSaleMax;
        GameObject mGoUINewsMiniGuildLairFightTimes;
        GameObject mGoUINewsMiniPlayerKillMost;
        GameObject mGoUINewsMiniPlayerArenaLeaderContinue;
        GameObject mGoUINewsMiniPlayerDonateGuildSliver;
        GameObject mGoUINewsMiniPlayerRepuLeaderContinue;
        GameObject mGoUINewsMiniPlayerThumbsUpMost;
        GameObject mGoUINewsMiniPlayerVisitMost;
        GameObject mGoUINewsMiniPlayerHeroFavorSumLevel;
        GameObject mGoUINewsMiniPlayerRouteHeroArcherLevel;
        GameObject mGoUINewsMiniPlayerRouteHeroHunterLevel;
        GameObject mGoUINewsMiniPlayerRouteHeroWarriorLevel;
        GameObject mGoUINewsMiniPlayerRouteShipArcherLevel;
        GameObject mGoUINewsMiniPlayerRouteShipHunterLevel;
        GameObject mGoUINewsMiniPlayerRouteShipWarriorLevel;
        GameObject mGoUINewsMiniPlayerRouteSpecialLevel;
        GameObject mGoUINewsMiniPlayerRouteSumLevel;
        GameObject mGoUINewsMiniPlayerRecipesCompleteMost;
        GameObject mGoUINewsMiniPlayerPopularMost;
        GameObject mGoUINewsMiniPlayerRepuMost;
        GameObject mGoUINewsMiniPlayerSumCoinsMost;
        GameObject mGoUINewsMiniServer10LevelNum;
        GameObject mGoUINewsMiniServer20LevelNum;
        GameObject mGoUINewsMiniServer30LevelNum;
        GameObject mGoUINewsMiniServerArenaFightTimes;
        GameObject mGoUINewsMiniServerIntelTimes;
        GameObject mGoUINewsMiniPlayerFishLevel;
        GameObject mGoUINewsMiniGuildFlagShipPirateLevel;
        GameObject mGoUINewsMiniPlayerKillLeaderChange;
        GameObject mGoUINewsMiniPlayerKillLeaderContinue;
        GameObject mGoUINewsMiniPlayerMoneyLeaderChange;
        GameObject mGoUINewsMiniPlayerMoneyLeaderContinue;
        GameObject mGoUINewsMiniPlayerPopularLeaderChange;
        GameObject mGoUINewsMiniPlayerPopularLeaderContinue;
        GameObject mGoUINewsMiniPlayerRecipeLeaderChange;
        GameObject mGoUINewsMiniPlayerRecipeLeaderContinue;
        GameObject mGoUINewsMiniPlayerFishingLeaderChange;
        GameObject mGoUINewsMiniPlayerFishingLeaderContinue;
        GameObject mGoUINewsMiniPlayerThumbsLeaderChange;
        GameObject mGoUINewsMiniPlayerThumbsLeaderContinue;
        GameObject mGoUINewsMiniGuildKillLeaderChange;
        GameObject mGoUINewsMiniGuildKillLeaderContinue;
        GameObject mGoUINewsMiniGuildFlagShipLeaderChange;
        GameObject mGoUINewsMiniGuildFlagShipLeaderContinue;
        GameObject mGoUINewsMiniGuildRepuLeaderChange;
        GameObject mGoUINewsMiniGuildRepuLeaderContinue;
        GameObject mGoUINewsMiniGuildLairControlContinue;
        GameObject mGoUINewsMiniGuildTrapDamageMost;
        GameObject mGoUINewsMiniPlayerThumbsMost;
        GameObject mGoUINewsMiniPlayerKillPointMost;
        GameObject mGoUINewsMiniBlackMarketRankMost;

 // Ui Node Components
        UINewsMiniPlayerLevelMax mUINewsMiniPlayerLevelMax;
        /// <summary>
        /// This field, the one just above it and the rest down to the end of the block are the
        /// child widgets. FindChildPrefab finds them at run time by building the name "m" plus a
        /// config string, so renaming one of these fields changes which news entries can reach it.
        /// A name that no longer matches makes BindData skip those entries silently, with no error
        /// or log. A widget type must implement INewsMiniPrefab to be returned by that lookup.
        /// </summary>
        UINewsMiniPlayerMonsterKill mUINewsMiniPlayerMonsterKill;
        UINewsMiniPlayerPlunderMax mUINewsMiniPlayerPlunderMax;
        UINewsMiniPlayerTavernSaleMax mUINewsMiniPlayerTavernSaleMax;
        UINewsMiniGuildLairBreakControl mUINewsMiniGuildLairBreakControl;
        /// <summary>
        /// The only child widget field declared public, so code outside the class can read it
        /// directly. It is still reached by the same reflection lookup as the private fields,
        /// because GetField is asked for both Public and NonPublic members. It holds null until
        /// OnLoad has run.
        /// </summary>
        public UINewsMiniPlayerArenaLeaderChange mUINewsMiniPlayerArenaLeaderChange;
        UINewsMiniPlayerRepuLeaderChange mUINewsMiniPlayerRepuLeaderChange;
        UINewsMiniGuildLairFightTimes mUINewsMiniGuildLairFightTimes;
        UINewsMiniPlayerKillMost mUINewsMiniPlayerKillMost;
        UINewsMiniPlayerArenaLeaderContinue mUINewsMiniPlayerArenaLeaderContinue;
        UINewsMiniPlayerDonateGuildSliver mUINewsMiniPlayerDonateGuildSliver;
        UINewsMiniPlayerRepuLeaderContinue mUINewsMiniPlayerRepuLeaderContinue;
        UINewsMiniPlayerThumbsUpMost mUINewsMiniPlayerThumbsUpMost;
        UINewsMiniPlayerVisitMost mUINewsMiniPlayerVisitMost;
        UINewsMiniPlayerHeroFavorSumLevel mUINewsMiniPlayerHeroFavorSumLevel;
        UINewsMiniPlayerRouteHeroArcherLevel mUINewsMiniPlayerRouteHeroArcherLevel;
        UINewsMiniPlayerRouteHeroHunterLevel mUINewsMiniPlayerRouteHeroHunterLevel;
        UINewsMiniPlayerRouteHeroWarriorLevel mUINewsMiniPlayerRouteHeroWarriorLevel;
        UINewsMiniPlayerRouteShipArcherLevel mUINewsMiniPlayerRouteShipArcherLevel;
        UINewsMiniPlayerRouteShipHunterLevel mUINewsMiniPlayerRouteShipHunterLevel;
        UINewsMiniPlayerRouteShipWarriorLevel mUINewsMiniPlayerRouteShipWarriorLevel;
        UINewsMiniPlayerRouteSpecialLevel mUINewsMiniPlayerRouteSpecialLevel;
        UINewsMiniPlayerRouteSumLevel mUINewsMiniPlayerRouteSumLevel;
        UINewsMiniPlayerRecipesCompleteMost mUINewsMiniPlayerRecipesCompleteMost;
        UINewsMiniPlayerPopularMost mUINewsMiniPlayerPopularMost;
        UINewsMiniPlayerRepuMost mUINewsMiniPlayerRepuMost;
        UINewsMiniPlayerSumCoinsMost mUINewsMiniPlayerSumCoinsMost;
        UINewsMiniServer10LevelNum mUINewsMiniServer10LevelNum;
        UINewsMiniServer20LevelNum mUINewsMiniServer20LevelNum;
        UINewsMiniServer30LevelNum mUINewsMiniServer30LevelNum;
        UINewsMiniServerArenaFightTimes mUINewsMiniServerArenaFightTimes;
        UINewsMiniServerIntelTimes mUINewsMiniServerIntelTimes;
        UINewsMiniPlayerFishLevel mUINewsMiniPlayerFishLevel;
        UINewsMiniGuildFlagShipPirateLevel mUINewsMiniGuildFlagShipPirateLevel;
        UINewsMiniPlayerKillLeaderChange mUINewsMiniPlayerKillLeaderChange;
        UINewsMiniPlayerKillLeaderContinue mUINewsMiniPlayerKillLeaderContinue;
        UINewsMiniPlayerMoneyLeaderChange mUINewsMiniPlayerMoneyLeaderChange;
        UINewsMiniPlayerMoneyLeaderContinue mUINewsMiniPlayerMoneyLeaderContinue;
        UINewsMiniPlayerPopularLeaderChange mUINewsMiniPlayerPopularLeaderChange;
        UINewsMiniPlayerPopularLeaderContinue mUINewsMiniPlayerPopularLeaderContinue;
        UINewsMiniPlayerRecipeLeaderChange mUINewsMiniPlayerRecipeLeaderChange;
        UINewsMiniPlayerRecipeLeaderContinue mUINewsMiniPlayerRecipeLeaderContinue;
        UINewsMiniPlayerFishingLeaderChange mUINewsMiniPlayerFishingLeaderChange;
        UINewsMiniPlayerFishingLeaderContinue mUINewsMiniPlayerFishingLeaderContinue;
        UINewsMiniPlayerThumbsLeaderChange mUINewsMiniPlayerThumbsLeaderChange;
        UINewsMiniPlayerThumbsLeaderContinue mUINewsMiniPlayerThumbsLeaderContinue;
        UINewsMiniGuildKillLeaderChange mUINewsMiniGuildKillLeaderChange;
        UINewsMiniGuildKillLeaderContinue mUINewsMiniGuildKillLeaderContinue;
        UINewsMiniGuildFlagShipLeaderChange mUINewsMiniGuildFlagShipLeaderChange;
        UINewsMiniGuildFlagShipLeaderContinue mUINewsMiniGuildFlagShipLeaderContinue;
        UINewsMiniGuildRepuLeaderChange mUINewsMiniGuildRepuLeaderChange;
        UINewsMiniGuildRepuLeaderContinue mUINewsMiniGuildRepuLeaderContinue;
        UINewsMiniGuildLairControlContinue mUINewsMiniGuildLairControlContinue;
        UINewsMiniGuildTrapDamageMost mUINewsMiniGuildTrapDamageMost;
        UINewsMiniPlayerThumbsMost mUINewsMiniPlayerThumbsMost;
        UINewsMiniPlayerKillPointMost mUINewsMiniPlayerKillPointMost;
        UINewsMiniBlackMarketRankMost mUINewsMiniBlackMarketRankMost;


        /// <summary>
        /// Parameterless constructor that assigns nothing itself; the child fields stay null until
        /// OnLoad runs.
        /// </summary>
        public UINewsMiniFrame()
        {
        }

        /// <summary>
        /// Builds the frame around an existing GameObject.
        /// </summary>
        public UINewsMiniFrame(GameObject go)
        {
            // Only the inherited GameObject member is set here; no child lookup happens in the
            // constructor, so every child field still waits for OnLoad.
            GameObject = go;
        }

        /// <summary>
        /// Resolves every child GameObject field by name under mGo. It has to run before any
        /// AddSingle call in OnLoad, because those calls pass the fields it fills, and each of them
        /// is null until it runs. The name strings have to match the child object names under mGo
        /// exactly, since they are plain literals checked by nothing at compile time.
        /// </summary>
        void OnAutoLoad()
        {
            // Each path is a bare name equal to the field name minus mGo; if a child object is
            // renamed under mGo, this string and the matching field should change together.
            this.mGoUINewsMiniGuildLairBreakControl = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildLairBreakControl" );
            this.mGoUINewsMiniPlayerArenaLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerArenaLeaderChange" );
            this.mGoUINewsMiniPlayerLevelMax = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerLevelMax" );
            this.mGoUINewsMiniPlayerMonsterKill = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerMonsterKill" );
            this.mGoUINewsMiniPlayerPlunderMax = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerPlunderMax" );
            this.mGoUINewsMiniPlayerRepuLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRepuLeaderChange" );
            this.mGoUINewsMiniPlayerTavernSaleMax = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerTavernSaleMax" );
            this.mGoUINewsMiniGuildLairFightTimes = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildLairFightTimes" );
            this.mGoUINewsMiniPlayerKillMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerKillMost" );
            this.mGoUINewsMiniPlayerArenaLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerArenaLeaderContinue" );
            this.mGoUINewsMiniPlayerDonateGuildSliver = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerDonateGuildSliver" );
            this.mGoUINewsMiniPlayerRepuLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRepuLeaderContinue" );
            this.mGoUINewsMiniPlayerThumbsUpMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerThumbsUpMost" );
            this.mGoUINewsMiniPlayerVisitMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerVisitMost" );
            this.mGoUINewsMiniPlayerHeroFavorSumLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerHeroFavorSumLevel" );
            this.mGoUINewsMiniPlayerRouteHeroArcherLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteHeroArcherLevel" );
            this.mGoUINewsMiniPlayerRouteHeroHunterLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteHeroHunterLevel" );
            this.mGoUINewsMiniPlayerRouteHeroWarriorLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteHeroWarriorLevel" );
            this.mGoUINewsMiniPlayerRouteShipArcherLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteShipArcherLevel" );
            this.mGoUINewsMiniPlayerRouteShipHunterLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteShipHunterLevel" );
            this.mGoUINewsMiniPlayerRouteShipWarriorLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteShipWarriorLevel" );
            this.mGoUINewsMiniPlayerRouteSpecialLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteSpecialLevel" );
            this.mGoUINewsMiniPlayerRouteSumLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRouteSumLevel" );
            this.mGoUINewsMiniPlayerRecipesCompleteMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRecipesCompleteMost" );
            this.mGoUINewsMiniPlayerPopularMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerPopularMost" );
            this.mGoUINewsMiniPlayerRepuMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRepuMost" );
            this.mGoUINewsMiniPlayerSumCoinsMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerSumCoinsMost" );
            this.mGoUINewsMiniServer10LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniServer10LevelNum" );
            this.mGoUINewsMiniServer20LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniServer20LevelNum" );
            this.mGoUINewsMiniServer30LevelNum = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniServer30LevelNum" );
            this.mGoUINewsMiniServerArenaFightTimes = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniServerArenaFightTimes" );
            this.mGoUINewsMiniServerIntelTimes = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniServerIntelTimes" );
            this.mGoUINewsMiniPlayerFishLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerFishLevel" );
            this.mGoUINewsMiniGuildFlagShipPirateLevel = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildFlagShipPirateLevel" );
            this.mGoUINewsMiniPlayerKillLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerKillLeaderChange" );
            this.mGoUINewsMiniPlayerKillLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerKillLeaderContinue" );
            this.mGoUINewsMiniPlayerMoneyLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerMoneyLeaderChange" );
            this.mGoUINewsMiniPlayerMoneyLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerMoneyLeaderContinue" );
            this.mGoUINewsMiniPlayerPopularLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerPopularLeaderChange" );
            this.mGoUINewsMiniPlayerPopularLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerPopularLeaderContinue" );
            this.mGoUINewsMiniPlayerRecipeLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRecipeLeaderChange" );
            this.mGoUINewsMiniPlayerRecipeLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerRecipeLeaderContinue" );
            this.mGoUINewsMiniPlayerFishingLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerFishingLeaderChange" );
            this.mGoUINewsMiniPlayerFishingLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerFishingLeaderContinue" );
            this.mGoUINewsMiniPlayerThumbsLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerThumbsLeaderChange" );
            this.mGoUINewsMiniPlayerThumbsLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerThumbsLeaderContinue" );
            this.mGoUINewsMiniGuildKillLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildKillLeaderChange" );
            this.mGoUINewsMiniGuildKillLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildKillLeaderContinue" );
            this.mGoUINewsMiniGuildFlagShipLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildFlagShipLeaderChange" );
            this.mGoUINewsMiniGuildFlagShipLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildFlagShipLeaderContinue" );
            this.mGoUINewsMiniGuildRepuLeaderChange = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildRepuLeaderChange" );
            this.mGoUINewsMiniGuildRepuLeaderContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildRepuLeaderContinue" );
            this.mGoUINewsMiniGuildLairControlContinue = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildLairControlContinue" );
            this.mGoUINewsMiniGuildTrapDamageMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniGuildTrapDamageMost" );
            this.mGoUINewsMiniPlayerThumbsMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerThumbsMost" );
            this.mGoUINewsMiniPlayerKillPointMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniPlayerKillPointMost" );
            // Last lookup. No line in this method reads the result of another, so their order
            // among themselves has no effect.
            this.mGoUINewsMiniBlackMarketRankMost = GARBEZO.GameObjectExtensions.FindByFullPath ( mGo, "UINewsMiniBlackMarketRankMost" );
        }
        /// <summary>
        /// Load hook that runs in two steps: fill the GameObject fields, then wrap each one in its
        /// widget type and store it. HideAllItem, and through it OnHide and BindData, call Hide on
        /// every widget field, and FindChildPrefab reads them by reflection, so all of these expect
        /// OnLoad to have run first.
        /// </summary>
        protected override void OnLoad()
        {
            // Must come first, since every AddSingle call below passes one of the GameObject
            // fields this call sets; called later, those calls would receive null GameObjects.
            OnAutoLoad();

            // Each line adds a widget of the given type on the GameObject with the same name
            // suffix through WidgetContainer.AddSingle and stores the result, cast to that type,
            // in the matching widget field. The lines are independent of each other, so their
            // order does not matter.
            this.mUINewsMiniPlayerLevelMax = ( UINewsMiniPlayerLevelMax )WidgetContainer.AddSingle<UINewsMiniPlayerLevelMax>( this.mGoUINewsMiniPlayerLevelMax ) ;
            this.mUINewsMiniPlayerMonsterKill = ( UINewsMiniPlayerMonsterKill )WidgetContainer.AddSingle<UINewsMiniPlayerMonsterKill>( this.mGoUINewsMiniPlayerMonsterKill ) ;
            this.mUINewsMiniPlayerPlunderMax = ( UINewsMiniPlayerPlunderMax )WidgetContainer.AddSingle<UINewsMiniPlayerPlunderMax>( this.mGoUINewsMiniPlayerPlunderMax ) ;
            this.mUINewsMiniPlayerTavernSaleMax = ( UINewsMiniPlayerTavernSaleMax )WidgetContainer.AddSingle<UINewsMiniPlayerTavernSaleMax>( this.mGoUINewsMiniPlayerTavernSaleMax ) ;
            this.mUINewsMiniGuildLairBreakControl = ( UINewsMiniGuildLairBreakControl )WidgetContainer.AddSingle<UINewsMiniGuildLairBreakControl>( this.mGoUINewsMiniGuildLairBreakControl ) ;
            // Sets the public field; outside readers see a value only after this line has run.
            this.mUINewsMiniPlayerArenaLeaderChange = ( UINewsMiniPlayerArenaLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerArenaLeaderChange>( this.mGoUINewsMiniPlayerArenaLeaderChange ) ;
            this.mUINewsMiniPlayerRepuLeaderChange = ( UINewsMiniPlayerRepuLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerRepuLeaderChange>( this.mGoUINewsMiniPlayerRepuLeaderChange ) ;
            this.mUINewsMiniGuildLairFightTimes = ( UINewsMiniGuildLairFightTimes )WidgetContainer.AddSingle<UINewsMiniGuildLairFightTimes>( this.mGoUINewsMiniGuildLairFightTimes ) ;
            this.mUINewsMiniPlayerKillMost = ( UINewsMiniPlayerKillMost )WidgetContainer.AddSingle<UINewsMiniPlayerKillMost>( this.mGoUINewsMiniPlayerKillMost ) ;
            this.mUINewsMiniPlayerArenaLeaderContinue = ( UINewsMiniPlayerArenaLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerArenaLeaderContinue>( this.mGoUINewsMiniPlayerArenaLeaderContinue ) ;
            this.mUINewsMiniPlayerDonateGuildSliver = ( UINewsMiniPlayerDonateGuildSliver )WidgetContainer.AddSingle<UINewsMiniPlayerDonateGuildSliver>( this.mGoUINewsMiniPlayerDonateGuildSliver ) ;
            this.mUINewsMiniPlayerRepuLeaderContinue = ( UINewsMiniPlayerRepuLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerRepuLeaderContinue>( this.mGoUINewsMiniPlayerRepuLeaderContinue ) ;
            this.mUINewsMiniPlayerThumbsUpMost = ( UINewsMiniPlayerThumbsUpMost )WidgetContainer.AddSingle<UINewsMiniPlayerThumbsUpMost>( this.mGoUINewsMiniPlayerThumbsUpMost ) ;
            this.mUINewsMiniPlayerVisitMost = ( UINewsMiniPlayerVisitMost )WidgetContainer.AddSingle<UINewsMiniPlayerVisitMost>( this.mGoUINewsMiniPlayerVisitMost ) ;
            this.mUINewsMiniPlayerHeroFavorSumLevel = ( UINewsMiniPlayerHeroFavorSumLevel )WidgetContainer.AddSingle<UINewsMiniPlayerHeroFavorSumLevel>( this.mGoUINewsMiniPlayerHeroFavorSumLevel ) ;
            this.mUINewsMiniPlayerRouteHeroArcherLevel = ( UINewsMiniPlayerRouteHeroArcherLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteHeroArcherLevel>( this.mGoUINewsMiniPlayerRouteHeroArcherLevel ) ;
            this.mUINewsMiniPlayerRouteHeroHunterLevel = ( UINewsMiniPlayerRouteHeroHunterLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteHeroHunterLevel>( this.mGoUINewsMiniPlayerRouteHeroHunterLevel ) ;
            this.mUINewsMiniPlayerRouteHeroWarriorLevel = ( UINewsMiniPlayerRouteHeroWarriorLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteHeroWarriorLevel>( this.mGoUINewsMiniPlayerRouteHeroWarriorLevel ) ;
            this.mUINewsMiniPlayerRouteShipArcherLevel = ( UINewsMiniPlayerRouteShipArcherLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteShipArcherLevel>( this.mGoUINewsMiniPlayerRouteShipArcherLevel ) ;
            this.mUINewsMiniPlayerRouteShipHunterLevel = ( UINewsMiniPlayerRouteShipHunterLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteShipHunterLevel>( this.mGoUINewsMiniPlayerRouteShipHunterLevel ) ;
            this.mUINewsMiniPlayerRouteShipWarriorLevel = ( UINewsMiniPlayerRouteShipWarriorLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteShipWarriorLevel>( this.mGoUINewsMiniPlayerRouteShipWarriorLevel ) ;
            this.mUINewsMiniPlayerRouteSpecialLevel = ( UINewsMiniPlayerRouteSpecialLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteSpecialLevel>( this.mGoUINewsMiniPlayerRouteSpecialLevel ) ;
            this.mUINewsMiniPlayerRouteSumLevel = ( UINewsMiniPlayerRouteSumLevel )WidgetContainer.AddSingle<UINewsMiniPlayerRouteSumLevel>( this.mGoUINewsMiniPlayerRouteSumLevel ) ;
            this.mUINewsMiniPlayerRecipesCompleteMost = ( UINewsMiniPlayerRecipesCompleteMost )WidgetContainer.AddSingle<UINewsMiniPlayerRecipesCompleteMost>( this.mGoUINewsMiniPlayerRecipesCompleteMost ) ;
            this.mUINewsMiniPlayerPopularMost = ( UINewsMiniPlayerPopularMost )WidgetContainer.AddSingle<UINewsMiniPlayerPopularMost>( this.mGoUINewsMiniPlayerPopularMost ) ;
            this.mUINewsMiniPlayerRepuMost = ( UINewsMiniPlayerRepuMost )WidgetContainer.AddSingle<UINewsMiniPlayerRepuMost>( this.mGoUINewsMiniPlayerRepuMost ) ;
            this.mUINewsMiniPlayerSumCoinsMost = ( UINewsMiniPlayerSumCoinsMost )WidgetContainer.AddSingle<UINewsMiniPlayerSumCoinsMost>( this.mGoUINewsMiniPlayerSumCoinsMost ) ;
            this.mUINewsMiniServer10LevelNum = ( UINewsMiniServer10LevelNum )WidgetContainer.AddSingle<UINewsMiniServer10LevelNum>( this.mGoUINewsMiniServer10LevelNum ) ;
            this.mUINewsMiniServer20LevelNum = ( UINewsMiniServer20LevelNum )WidgetContainer.AddSingle<UINewsMiniServer20LevelNum>( this.mGoUINewsMiniServer20LevelNum ) ;
            this.mUINewsMiniServer30LevelNum = ( UINewsMiniServer30LevelNum )WidgetContainer.AddSingle<UINewsMiniServer30LevelNum>( this.mGoUINewsMiniServer30LevelNum ) ;
            this.mUINewsMiniServerArenaFightTimes = ( UINewsMiniServerArenaFightTimes )WidgetContainer.AddSingle<UINewsMiniServerArenaFightTimes>( this.mGoUINewsMiniServerArenaFightTimes ) ;
            this.mUINewsMiniServerIntelTimes = ( UINewsMiniServerIntelTimes )WidgetContainer.AddSingle<UINewsMiniServerIntelTimes>( this.mGoUINewsMiniServerIntelTimes ) ;
            this.mUINewsMiniPlayerFishLevel = ( UINewsMiniPlayerFishLevel )WidgetContainer.AddSingle<UINewsMiniPlayerFishLevel>( this.mGoUINewsMiniPlayerFishLevel ) ;
            this.mUINewsMiniGuildFlagShipPirateLevel = ( UINewsMiniGuildFlagShipPirateLevel )WidgetContainer.AddSingle<UINewsMiniGuildFlagShipPirateLevel>( this.mGoUINewsMiniGuildFlagShipPirateLevel ) ;
            this.mUINewsMiniPlayerKillLeaderChange = ( UINewsMiniPlayerKillLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerKillLeaderChange>( this.mGoUINewsMiniPlayerKillLeaderChange ) ;
            this.mUINewsMiniPlayerKillLeaderContinue = ( UINewsMiniPlayerKillLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerKillLeaderContinue>( this.mGoUINewsMiniPlayerKillLeaderContinue ) ;
            this.mUINewsMiniPlayerMoneyLeaderChange = ( UINewsMiniPlayerMoneyLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerMoneyLeaderChange>( this.mGoUINewsMiniPlayerMoneyLeaderChange ) ;
            this.mUINewsMiniPlayerMoneyLeaderContinue = ( UINewsMiniPlayerMoneyLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerMoneyLeaderContinue>( this.mGoUINewsMiniPlayerMoneyLeaderContinue ) ;
            this.mUINewsMiniPlayerPopularLeaderChange = ( UINewsMiniPlayerPopularLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerPopularLeaderChange>( this.mGoUINewsMiniPlayerPopularLeaderChange ) ;
            this.mUINewsMiniPlayerPopularLeaderContinue = ( UINewsMiniPlayerPopularLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerPopularLeaderContinue>( this.mGoUINewsMiniPlayerPopularLeaderContinue ) ;
            this.mUINewsMiniPlayerRecipeLeaderChange = ( UINewsMiniPlayerRecipeLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerRecipeLeaderChange>( this.mGoUINewsMiniPlayerRecipeLeaderChange ) ;
            this.mUINewsMiniPlayerRecipeLeaderContinue = ( UINewsMiniPlayerRecipeLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerRecipeLeaderContinue>( this.mGoUINewsMiniPlayerRecipeLeaderContinue ) ;
            this.mUINewsMiniPlayerFishingLeaderChange = ( UINewsMiniPlayerFishingLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerFishingLeaderChange>( this.mGoUINewsMiniPlayerFishingLeaderChange ) ;
            this.mUINewsMiniPlayerFishingLeaderContinue = ( UINewsMiniPlayerFishingLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerFishingLeaderContinue>( this.mGoUINewsMiniPlayerFishingLeaderContinue ) ;
            this.mUINewsMiniPlayerThumbsLeaderChange = ( UINewsMiniPlayerThumbsLeaderChange )WidgetContainer.AddSingle<UINewsMiniPlayerThumbsLeaderChange>( this.mGoUINewsMiniPlayerThumbsLeaderChange ) ;
            this.mUINewsMiniPlayerThumbsLeaderContinue = ( UINewsMiniPlayerThumbsLeaderContinue )WidgetContainer.AddSingle<UINewsMiniPlayerThumbsLeaderContinue>( this.mGoUINewsMiniPlayerThumbsLeaderContinue ) ;
            this.mUINewsMiniGuildKillLeaderChange = ( UINewsMiniGuildKillLeaderChange )WidgetContainer.AddSingle<UINewsMiniGuildKillLeaderChange>( this.mGoUINewsMiniGuildKillLeaderChange ) ;
            this.mUINewsMiniGuildKillLeaderContinue = ( UINewsMiniGuildKillLeaderContinue )WidgetContainer.AddSingle<UINewsMiniGuildKillLeaderContinue>( this.mGoUINewsMiniGuildKillLeaderContinue ) ;
            this.mUINewsMiniGuildFlagShipLeaderChange = ( UINewsMiniGuildFlagShipLeaderChange )WidgetContainer.AddSingle<UINewsMiniGuildFlagShipLeaderChange>( this.mGoUINewsMiniGuildFlagShipLeaderChange ) ;
            this.mUINewsMiniGuildFlagShipLeaderContinue = ( UINewsMiniGuildFlagShipLeaderContinue )WidgetContainer.AddSingle<UINewsMiniGuildFlagShipLeaderContinue>( this.mGoUINewsMiniGuildFlagShipLeaderContinue ) ;
            this.mUINewsMiniGuildRepuLeaderChange = ( UINewsMiniGuildRepuLeaderChange )WidgetContainer.AddSingle<UINewsMiniGuildRepuLeaderChange>( this.mGoUINewsMiniGuildRepuLeaderChange ) ;
            this.mUINewsMiniGuildRepuLeaderContinue = ( UINewsMiniGuildRepuLeaderContinue )WidgetContainer.AddSingle<UINewsMiniGuildRepuLeaderContinue>( this.mGoUINewsMiniGuildRepuLeaderContinue ) ;
            this.mUINewsMiniGuildLairControlContinue = ( UINewsMiniGuildLairControlContinue )WidgetContainer.AddSingle<UINewsMiniGuildLairControlContinue>( this.mGoUINewsMiniGuildLairControlContinue ) ;
            this.mUINewsMiniGuildTrapDamageMost = ( UINewsMiniGuildTrapDamageMost )WidgetContainer.AddSingle<UINewsMiniGuildTrapDamageMost>( this.mGoUINewsMiniGuildTrapDamageMost ) ;
            this.mUINewsMiniPlayerThumbsMost = ( UINewsMiniPlayerThumbsMost )WidgetContainer.AddSingle<UINewsMiniPlayerThumbsMost>( this.mGoUINewsMiniPlayerThumbsMost ) ;
            this.mUINewsMiniPlayerKillPointMost = ( UINewsMiniPlayerKillPointMost )WidgetContainer.AddSingle<UINewsMiniPlayerKillPointMost>( this.mGoUINewsMiniPlayerKillPointMost ) ;
            // Last wrap. A child kind added to the frame needs a GameObject field, a lookup in
            // OnAutoLoad, a wrap line here, a Hide line in HideAllItem and a config string whose
            // text after its first three characters equals the widget field name without the
            // leading m.
            this.mUINewsMiniBlackMarketRankMost = ( UINewsMiniBlackMarketRankMost )WidgetContainer.AddSingle<UINewsMiniBlackMarketRankMost>( this.mGoUINewsMiniBlackMarketRankMost ) ;

        }

        /// <summary>
        /// Hide hook: the base hide runs first, then every child is hidden, so the children are
        /// hidden together with the frame and not only when BindData runs.
        /// </summary>
        protected override void OnHide()
        {
            // Base behaviour first; HideAllItem then only touches the child widgets.
            base.OnHide();
            // Relies on OnLoad having assigned every widget field, since each one is dereferenced
            // here.
            HideAllItem();
        }

        /// <summary>
        /// Calls Hide on every child widget field, one line each, in the same order in which OnLoad
        /// assigns them. It calls Hide on each field directly, so it requires OnLoad to have
        /// assigned all of them. BindData calls it before binding, so children bound by an earlier
        /// group are hidden before the new group's entries are applied.
        /// </summary>
        void HideAllItem()
        {
            mUINewsMiniPlayerLevelMax.Hide();
            mUINewsMiniPlayerMonsterKill.Hide();
            mUINewsMiniPlayerPlunderMax.Hide();
            mUINewsMiniPlayerTavernSaleMax.Hide();
            mUINewsMiniGuildLairBreakControl.Hide();
            mUINewsMiniPlayerArenaLeaderChange.Hide();
            mUINewsMiniPlayerRepuLeaderChange.Hide();
            mUINewsMiniGuildLairFightTimes.Hide();
            mUINewsMiniPlayerKillMost.Hide();
            mUINewsMiniPlayerArenaLeaderContinue.Hide();
            mUINewsMiniPlayerDonateGuildSliver.Hide();
            mUINewsMiniPlayerRepuLeaderContinue.Hide();
            mUINewsMiniPlayerThumbsUpMost.Hide();
            mUINewsMiniPlayerVisitMost.Hide();
            mUINewsMiniPlayerHeroFavorSumLevel.Hide();
            mUINewsMiniPlayerRouteHeroArcherLevel.Hide();
            mUINewsMiniPlayerRouteHeroHunterLevel.Hide();
            mUINewsMiniPlayerRouteHeroWarriorLevel.Hide();
            mUINewsMiniPlayerRouteShipArcherLevel.Hide();
            mUINewsMiniPlayerRouteShipHunterLevel.Hide();
            mUINewsMiniPlayerRouteShipWarriorLevel.Hide();
            mUINewsMiniPlayerRouteSpecialLevel.Hide();
            mUINewsMiniPlayerRouteSumLevel.Hide();
            mUINewsMiniPlayerRecipesCompleteMost.Hide();
            mUINewsMiniPlayerPopularMost.Hide();
            mUINewsMiniPlayerRepuMost.Hide();
            mUINewsMiniPlayerSumCoinsMost.Hide();
            mUINewsMiniServer10LevelNum.Hide();
            mUINewsMiniServer20LevelNum.Hide();
            mUINewsMiniServer30LevelNum.Hide();
            mUINewsMiniServerArenaFightTimes.Hide();
            mUINewsMiniServerIntelTimes.Hide();
            mUINewsMiniPlayerFishLevel.Hide();
            mUINewsMiniGuildFlagShipPirateLevel.Hide();
            mUINewsMiniPlayerKillLeaderChange.Hide();
            mUINewsMiniPlayerKillLeaderContinue.Hide();
            mUINewsMiniPlayerMoneyLeaderChange.Hide();
            mUINewsMiniPlayerMoneyLeaderContinue.Hide();
            mUINewsMiniPlayerPopularLeaderChange.Hide();
            mUINewsMiniPlayerPopularLeaderContinue.Hide();
            mUINewsMiniPlayerRecipeLeaderChange.Hide();
            mUINewsMiniPlayerRecipeLeaderContinue.Hide();
            mUINewsMiniPlayerFishingLeaderChange.Hide();
            mUINewsMiniPlayerFishingLeaderContinue.Hide();
            mUINewsMiniPlayerThumbsLeaderChange.Hide();
            mUINewsMiniPlayerThumbsLeaderContinue.Hide();
            mUINewsMiniGuildKillLeaderChange.Hide();
            mUINewsMiniGuildKillLeaderContinue.Hide();
            mUINewsMiniGuildFlagShipLeaderChange.Hide();
            mUINewsMiniGuildFlagShipLeaderContinue.Hide();
            mUINewsMiniGuildRepuLeaderChange.Hide();
            mUINewsMiniGuildRepuLeaderContinue.Hide();
            mUINewsMiniGuildLairControlContinue.Hide();
            mUINewsMiniGuildTrapDamageMost.Hide();
            mUINewsMiniPlayerThumbsMost.Hide();
            mUINewsMiniPlayerKillPointMost.Hide();
            // Last child. A widget field with no Hide line here would keep its earlier state
            // across BindData calls and frame hides.
            mUINewsMiniBlackMarketRankMost.Hide();
        }

        /// <summary>
        /// Fills the frame from one group of news entries; index is passed unchanged to each
        /// child's BindData. dailyNewsInfoGroup itself must not be null, since only its list is
        /// null-checked. Entries are bound in list order, and if two entries map to the same child
        /// widget, both are bound to it in turn, so the later entry's data is applied last.
        /// </summary>
        public void BindData(DailyNewsInfoGroup dailyNewsInfoGroup, int index)
        {
            // The ?. and ?? turn a null list into a count of 0, so null and empty are handled
            // alike. For example, an empty list gives 0 <= 0 and returns, while a list of one
            // entry gives 1 <= 0, which is false, so the frame is filled.
            if ((dailyNewsInfoGroup.dailyNewsInfos?.Count ?? 0) <= 0)
            {
                // This early return also skips Show and HideAllItem, so for an empty or null group
                // the frame and its children keep whatever state they had.
                return;
            }

            // Show is called only when IsActive is false, so an already active frame is not shown
            // again.
            if(!IsActive)
                Show();
            // Hides every child before binding, so no child keeps the state an earlier call left
            // it in; what a child shows after its own BindData depends on that child's code.
            HideAllItem();
            // Each entry is looked up on its own, so an entry with no matching child does not stop
            // the entries after it.
            foreach (var info in dailyNewsInfoGroup.dailyNewsInfos)
            {
                // May be null when the entry's config names no widget field of this class.
                var childPrefab = FindChildPrefab(info.cfgId);
                // The ?. skips entries without a child; the entry and the caller's index are
                // passed to the child unchanged.
                childPrefab?.BindData(info, index);
            }
        }

        /// <summary>
        /// Maps a news config id to a child widget by name. It takes the CNewsCfg that CNews.I
        /// returns for cfgId, drops the first three characters of its DKSmallDraw string, puts "m"
        /// in front, and looks up an instance field with that name on this object's type. Example:
        /// a DKSmallDraw of abcUINewsMiniPlayerFishLevel gives the name mUINewsMiniPlayerFishLevel,
        /// the field that holds that widget. The result is null when no field has that name or when
        /// the field's value is not an INewsMiniPrefab.
        /// </summary>
        INewsMiniPrefab FindChildPrefab(int cfgId)
        {
            // cfg is used below without a null check, so cfgId must be one for which a config
            // object comes back; a null cfg or a null DKSmallDraw makes the next line throw
            // NullReferenceException.
            CNewsCfg cfg = CNews.I(cfgId);
            // Substring(3) throws ArgumentOutOfRangeException when DKSmallDraw is shorter than
            // three characters. NonPublic is needed because most widget fields are private, and
            // Public covers the one public field; Instance is needed because all of them are
            // instance fields.
            var fieldInfo = GetType().GetField($"m{cfg.DKSmallDraw.Substring(3)}", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            // A null fieldInfo means the built name matches no field; the method then falls
            // through to return null.
            if (fieldInfo != null)
            {
                // The as cast yields null instead of throwing when the field holds something that
                // is not an INewsMiniPrefab, for example if the name lands on one of the mGo
                // GameObject fields, or when the widget field is still null because OnLoad has not
                // run yet.
                return fieldInfo.GetValue(this) as INewsMiniPrefab;
            }

            // No field has that name; BindData treats null as nothing to bind.
            return null;
        }
    }
}
