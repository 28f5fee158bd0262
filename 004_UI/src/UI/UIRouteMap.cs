/*
 * Displays the route map window for one route: its name and tips, the current level, a pack
 * button, reward previews, and either a challenge panel with costs or a sweep panel. RefreshView
 * reads the route config and the player's RouteMeta, and runs again on every RouteLevelChanged
 * event while the window is registered. Two child groups pull items by index from lists filled in
 * RefreshView. A UIRouteLevel widget is loaded asynchronously into Content under one reserved
 * widget id and is replaced only when the map config's UI key changes. The buttons open the rank,
 * report, shop and pack windows, request raid rewards, or start a challenge through the cost
 * button.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Animancer;
using Utils;
using TEventType = GameEvent.TEventType;

namespace UI
{
    [Identifier(1270763693)]
    [UIDescribe("Assets/Res/UI/Prefab/Route/UIRouteMap.prefab", nameof(UILayer.Window),
        Label = UILabel.RouteMap)]
    public class UIRouteMap : UIBase<UIRouteMapData>
    {
        /// <summary>
        /// Display key of the loaded level widget. Each refresh compares it with the map config to
        /// decide whether the widget must be removed and loaded again.
        /// </summary>
        private string mDisplayKey;
        /// <summary>
        /// Items shown in the level reward group: raid rewards in sweep mode, first-clear rewards
        /// otherwise.
        /// </summary>
        private List<EndowItemData> mEndowItems = new List<EndowItemData>();
        /// <summary>
        /// First-clear rewards of the next level that is a multiple of ten, shown in the pass
        /// reward group.
        /// </summary>
        private IReadOnlyList<EndowItemData> mTopEndowItems;
        private UIBtnCost mUIBtnCost;
        /// <summary>
        /// Reserved once in OnLoad, so every refresh adds and removes the same single UIRouteLevel
        /// slot.
        /// </summary>
        private int mRouteLevelWidgetID;
        #region UINodeDeclaration

        #region ComponentVarDeclaration

        protected GameObject mGoContent;
        protected GameObject mGoRewardShow;
        protected GameObject mGoSweepBattle;
        protected GameObject mGoFirstBattle;
        protected GameObject mGoUIBtnCost;

        protected ChildGroupController mChildGroupPassReward;

        protected GARBEZOText mTextTips;
        protected GARBEZOText mTextRewardTitle;
        protected GARBEZOText mTextLevel;
        protected GARBEZOText mTextLeftCount;

        protected ChildGroupController mChildGroupReward;

        protected GARBEZOText mTextName;
        protected GARBEZOImage mImagePackIcon;

        #endregion // ComponentVarDeclaration

        #region CachedGameObjectVarDeclaration

        #endregion // CachedGameObjectVarDeclaration

        #region EventListenerVarDeclaration

        protected GameObject mBtnRank;
        protected GameObject mBtnReport;
        protected GameObject mBtnClose;
        protected GameObject mBtnTroop;
        protected GameObject mBtnSweep;
        protected GameObject mBtnShop;
        protected GameObject mBtnPack;
        
        private void OnAutoLoad()
        {
            mGoContent = GameObject.FindByFullPath("Root/Content");
            mGoRewardShow = GameObject.FindByFullPath("Root/RewardShow");
            mGoSweepBattle = GameObject.FindByFullPath("Root/LevelInfo/SweepBattle");
            mGoFirstBattle = GameObject.FindByFullPath("Root/LevelInfo/FirstBattle");
            mGoUIBtnCost = GameObject.FindByFullPath("Root/LevelInfo/FirstBattle/UIBtnCost");
            mChildGroupPassReward = GameObject.GetComponent<ChildGroupController>("Root/RewardShow/Content");
            mTextTips = GameObject.GetComponent<GARBEZOText>("Root/Tips/Txt");
            mTextRewardTitle = GameObject.GetComponent<GARBEZOText>("Root/RewardShow/Title");
            mTextLevel = GameObject.GetComponent<GARBEZOText>("Root/LevelInfo/LevelTitle/Txt");
            mTextLeftCount = GameObject.GetComponent<GARBEZOText>("Root/LevelInfo/FirstBattle/Time");
            mChildGroupReward = GameObject.GetComponent<ChildGroupController>("Root/LevelInfo/Reward/Content");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/BgTop/Txt");
            mImagePackIcon = GameObject.GetComponent<GARBEZOImage>("Root/Pack/Img");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/RightBtn/Rank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/RightBtn/Report", OnBtnReportTrigger, out mBtnReport);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BgBar/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BgBar/Troop", OnBtnTroopTrigger, out mBtnTroop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/LevelInfo/SweepBattle/UIBtnChallenge", OnBtnSweepTrigger, out mBtnSweep);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/RightBtn/Shop", OnBtnShopTrigger, out mBtnShop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Pack", OnBtnPackTrigger, out mBtnPack);
        }

        #endregion // EventListenerVarDeclaration

        #endregion // UINodeDeclaration


        protected override void OnLoad()
        {
            OnAutoLoad();

            // The cost button widget is created once here; RefreshView only calls Show on it with
            // the current costs and the Challenge callback.
            mUIBtnCost = (UIBtnCost)WidgetContainer.AddSingle<UIBtnCost>(mGoUIBtnCost);
            
            mChildGroupPassReward.AddRefreshBarEvent<UIItemTemplate>(ProvidePassData);
            mChildGroupReward.AddRefreshBarEvent<UIItemTemplate>(ProvideData);
            // The troop button is hidden at load, and nothing in this class shows it again.
            mBtnTroop.SetActive(false);
            mRouteLevelWidgetID = WidgetContainer.AcquireNewID();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, so UnregisterEvent removes all of the window's
            // handlers with one call.
            EventMgr.I.RegisterEvent<int,int>(TEventType.RouteLevelChanged, OnRouteLevelChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Both arguments are ignored: any route level change triggers a full refresh for this
        /// window's route.
        /// </summary>
        private void OnRouteLevelChanged(int routeCfgID, int level)
        {
            RefreshView();
        }
        
        private void RefreshView()
        {
            // With no route config the method returns early and leaves every widget as it was.
            CRouteCfg cfgRoute = CRoute.I(Data.towerID);
            if (cfgRoute == null)
            {
                return;
            }

            mTextName.text = cfgRoute.Name;
            mTextTips.text = cfgRoute.Tips;

            var routeMeta = G.Player.GetMeta<RouteMeta>();
            int level = routeMeta.GetRouteLevel(Data.towerID);
            // The map config is chosen by route id and the player's current level on that route.
            var routeMapCfg = CRouteMap.I(RouteUtils.GetRouteMapCfgId(Data.towerID, level));
            if (routeMapCfg == null)
            {
                return;
            }

            var packGroupID = routeMeta.GetRoutePackGroupID(Data.towerID);
            // The pack button is shown only when the player has a positive pack group id for this
            // route.
            mBtnPack.SetActive(packGroupID > 0);
            UIHelper.SetImageWithDisplayKey(mImagePackIcon, cfgRoute.PackBtnImg, false);

            // The milestone reward preview appears only while the last finished level is below the
            // current level.
            bool haveNewLevel = routeMeta.GetLastFinishLevel(Data.towerID) < level;
            mGoRewardShow.SetActive(haveNewLevel);
            if (haveNewLevel)
            {
                // Rounds the level up to the next multiple of ten. Level 23 gives 23 / 10 = 2 and
                // a remainder of 3, so the target is 30; level 30 stays 30.
                var topLevel = level / 10;
                var topLevel10 = level % 10 == 0 ? topLevel * 10 : (topLevel + 1) * 10;
                var topCfg = CRouteLevels.I(RouteUtils.GetRouteLevelCfgId(Data.towerID, topLevel10));
                // The pass list is replaced and the group resized only when the milestone level
                // has a config.
                if (topCfg != null)
                {
                    mTopEndowItems = EndowHelper.GetPreviewEndowItems(topCfg.FirstReward, false);
                    mChildGroupPassReward.RefreshChildCount(mTopEndowItems.Count);
                }
            }

            // In raid mode the displayed level and rewards come from level 1 rather than the
            // current level.
            var isRoutRaid = routeMeta.ShowRouteRaid(Data.towerID);
            int showLevel = isRoutRaid ? 1 : level;

            if (isRoutRaid)
            {
                mGoSweepBattle.SetActive(true);
                mGoFirstBattle.SetActive(false);
            }
            else
            {
                mGoSweepBattle.SetActive(false);
                mGoFirstBattle.SetActive(true);

                int rCfgId = RouteUtils.GetRouteLevelCfgId(Data.towerID, level);
                // Costs are collected as item id to amount. The level's own required item is added
                // only when both its id and its count are positive.
                Dictionary<int, int> needItems = new Dictionary<int, int>();
                var levelCfg = CRouteLevels.I(rCfgId);
                if (levelCfg != null && levelCfg.NeedItem > 0 && levelCfg.ItemNum > 0)
                {
                    needItems[levelCfg.NeedItem] = levelCfg.ItemNum;
                }

                // The remaining attempt count is shown, and the cost is the number of keys that
                // this attempt needs.
                var (leftCount, cost) = routeMeta.GetRouteLeftCountAndCost(Data.towerID);
                mTextLeftCount.text = LocalizationMgr.Format("Text_Route_Battle_Time", leftCount);
                if (cost > 0)
                {
                    // A positive attempt cost adds a treasure key entry. If the level's required
                    // item is that same key id, this amount overwrites the level's amount.
                    needItems[(int)ItemIDType.ITEMIDTYPE_TREASUREKEY] = cost;
                }
                
                // The cost button shows the collected costs and calls Challenge when it is used.
                mUIBtnCost.Show(needItems, Challenge);
            }

            mTextLevel.text = UIHelper.GetRouteLevelStr(showLevel, false);
            // Rewards are taken from the displayed level, which is level 1 in raid mode, not from
            // the player's current level.
            var showLevelCfg = CRouteLevels.I(RouteUtils.GetRouteLevelCfgId(Data.towerID, showLevel));
            if (showLevelCfg != null)
            {
                mEndowItems.Clear();
                if (isRoutRaid)
                {
                    foreach (var raidRewardItem in showLevelCfg.RaidRewardItems)
                    {
                        var itemID = raidRewardItem.Key;
                        mEndowItems.Add(new EndowItemData
                        {
                            itemID = itemID,
                            num = raidRewardItem.Value,
                            itemType = (int)EndowItemType.ITEMTYPE_ITEM,
                        });
                    }
                }
                else
                {
                    var firstEndowItems = EndowHelper.GetPreviewEndowItems(showLevelCfg.FirstReward, false);
                    mEndowItems.AddRange(firstEndowItems);
                }
                mChildGroupReward.RefreshChildCount(mEndowItems.Count);
            }

            // The level widget is removed only when the display key changes, so repeated refreshes
            // keep the loaded widget. On the first refresh mDisplayKey is null, so any non-null
            // key is taken.
            if (mDisplayKey != routeMapCfg.UI)
            {
                mDisplayKey = routeMapCfg.UI;
                WidgetContainer.RemoveSingle<UIRouteLevel>(mRouteLevelWidgetID);
            }

            // Called on every refresh with the same widget id. The continuation binds the route id
            // to the returned widget and skips the bind when the widget is null.
            WidgetContainer.TryAddSingleAsync<UIRouteLevel>(this.mGoContent.transform, mDisplayKey.ToDisplayKeyAssetPath(), mRouteLevelWidgetID).ContinueWith(widget =>
            {
                widget?.BindData(Data.towerID);
            });

        }

        /// <summary>
        /// Reads from mTopEndowItems, the list that was last assigned when the pass group was
        /// resized.
        /// </summary>
        private void ProvidePassData(int index, UIItemTemplate model)
        {
            var endowItemData = mTopEndowItems[index];
            model.ItemUnitView.Refresh(endowItemData);
        }
        
        /// <summary>
        /// Fills one level-reward cell from mEndowItems by the index the group supplies.
        /// </summary>
        private void ProvideData(int index, UIItemTemplate model)
        {
            var endowItemData = mEndowItems[index];
            model.ItemUnitView.Refresh(endowItemData);
        }

        /// <summary>
        /// Requests the raid reward. ErrorCode is tested as a boolean, and only a failing code
        /// shows a tip here.
        /// </summary>
        private void OnBtnSweepTrigger(GameObject go, PointerEventData data)
        {
            var routeMeta = G.Player.GetMeta<RouteMeta>();
            ErrorCode code = routeMeta.ReqReceiveRouteRaidReward(Data.towerID);
            if (!code)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }

        /// <summary>
        /// The challenge is checked first; on failure a tip is shown and troop creation is not
        /// opened.
        /// </summary>
        private void Challenge()
        {
            var routeMeta = G.Player.GetMeta<RouteMeta>();
            var errCode = routeMeta.CheckCanRouteChallenge(Data.towerID);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }

            UIHelper.ShowUIMapCreateTroopByRouteAndChallenge(Data.towerID);
        }

        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRouteRank(Data.towerID);
        }

        private void OnBtnReportTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRouteReport(Data.towerID);
        }

        private void OnBtnTroopTrigger(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// Opens the shop on the rune tab, whatever route this window shows.
        /// </summary>
        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShop>(new UIShopData
            {
                SelectedShopID = (int)TShopID.Rune
            });
        }

        /// <summary>
        /// Opens the pack window for this window's route id.
        /// </summary>
        private void OnBtnPackTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIRoutePack>(new UIRoutePackData
            {
                routeCfgId = Data.towerID
            });
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
