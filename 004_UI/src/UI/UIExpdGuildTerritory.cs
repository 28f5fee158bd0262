/*
 * Builds a full-screen window that summarises the player's union territory in the expedition
 * scene: tile counts per type, the union's territory value, a scrolling daily reward list and a
 * scrolling list of tile events. OnLoad binds two loop scroll lists to their template objects.
 * Each list's bind callback reads a private list by index, so that list must be filled and the
 * scroll's totalCount set before RefreshCells runs. RefreshUI runs on show and when the union base
 * is entered, and rebuilds both halves; the other registered events refresh only the part that
 * changed. A tile event row's Go button calls back into the window, which closes itself and moves
 * the map to that tile.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Map;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(995408874)]
    [UIDescribe("Assets/Res/UI/Prefab/MapExpedition/UIExpdGuildTerritory.prefab", "Window", UILabel.FullScreen)]
    public class UIExpdGuildTerritory : UIBase
    {
        /// <summary>
        /// Event kinds for a listed tile. The list is sorted by this declaration order, so moving a
        /// member changes where its rows appear. Normal marks a tile with nothing to report and is
        /// never added to the list.
        /// </summary>
        public enum TileEventType
        {
            Normal,
            Recommended,
            BeAttacked,
            MonsterCrowd,
            InfluenceNotFull,
            UnderThreat,
            Invalid,
        }
        
        /// <summary>
        /// One row of the tile event list. IsMine is true when the tile belongs to the player's
        /// union, and it decides the owner text on the row.
        /// </summary>
        public class TileEvent
        {
            public ExpdTileInfo TileInfo { get; init; }
            public TileEventType EventType { get; init; }
            public bool IsMine { get; init; }
        }

        protected GameObject mGoDailyRewardTemplate;
        protected GameObject mGoTileEventTemplate;
        protected GameObject mGoEventEmpty;
        protected GameObject mGoClaimTip;
        protected LoopVerticalScrollRect mScrollTileEvent;
        protected LoopVerticalScrollRect mScrollDailyReward;
        protected GARBEZOText mTextThroneTileCount;
        protected GARBEZOText mTextMonumentTileCount;
        protected GARBEZOText mTextResTileCount;
        protected GARBEZOText mTextNormalTileCount;
        protected GARBEZOText mTextTerritoryValue;
        protected GameObject mBtnCollect;
        protected GameObject mBtnReturn;
        protected GameObject mBtnInfo;
        protected GameObject mBtnMonumentBuffInfo;

        /// <summary>
        /// Count of the union's tiles keyed by tile.Type, rebuilt by CollectTileData. Keys 4, 3, 2
        /// and 1 feed the throne, monument, resource and normal count texts.
        /// </summary>
        private Dictionary<int, int> mTileCountByType = new();
        /// <summary>
        /// Rewards backing the daily reward scroll, sorted by item id and cleared whenever nothing
        /// can be shown.
        /// </summary>
        private List<EndowItemData> mDailyRewards = new();
        /// <summary>
        /// Rows backing the tile event scroll, rebuilt from scratch on each CollectTileData.
        /// </summary>
        private List<TileEvent> mTileEvents = new();

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Each scroll gets a bind callback that indexes into the matching list, so a list must
            // not shrink below its scroll's totalCount without the count being reset.
            LoopScrollFactory.Create<UIDailyRewardItem>(mScrollDailyReward, mGoDailyRewardTemplate, BindDailyRewardItemData, WidgetContainer);
            LoopScrollFactory.Create<UITileEventItem>(mScrollTileEvent, mGoTileEventTemplate, BindTileEventItemData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoDailyRewardTemplate = GameObject.FindByFullPath("Root/Top/DailyReward/ScrollDailyReward/Viewport/Content/DailyRewardTemplate");
            mGoTileEventTemplate = GameObject.FindByFullPath("Root/List/ScrollTileEvent/Viewport/Content/TileEventTemplate");
            mGoEventEmpty = GameObject.FindByFullPath("Root/List/EventEmpty");
            mGoClaimTip = GameObject.FindByFullPath("Root/Top/DailyReward/ClaimTip");
            mScrollTileEvent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/List/ScrollTileEvent");
            mScrollDailyReward = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Top/DailyReward/ScrollDailyReward");
            mTextThroneTileCount = GameObject.GetComponent<GARBEZOText>("Root/Top/Overall/UIMapUnitInfoItem/ThroneTileCount");
            mTextMonumentTileCount = GameObject.GetComponent<GARBEZOText>("Root/Top/Overall/UIMapUnitInfoItem (1)/MonumentTileCount");
            mTextResTileCount = GameObject.GetComponent<GARBEZOText>("Root/Top/Overall/UIMapUnitInfoItem (2)/ResTileCount");
            mTextNormalTileCount = GameObject.GetComponent<GARBEZOText>("Root/Top/Overall/UIMapUnitInfoItem (3)/NormalTileCount");
            mTextTerritoryValue = GameObject.GetComponent<GARBEZOText>("Root/Top/GuildValue/TerritoryValue");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Top/DailyReward/BtnCollect", OnBtnCollectTrigger, out mBtnCollect);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Top/Overall/UIMapUnitInfoItem (1)/BtnMonumentBuffInfo", OnBtnMonumentBuffInfoTrigger, out mBtnMonumentBuffInfo);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<IReadOnlyList<ExpdTileInfo>>(TEventType.OnExpdTileInfoChanged, OnExpdTileInfoChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnUnionExpdTerritoryValueChanged, OnUnionExpdTerritoryValueChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnExpdDailyRewardChanged, OnExpdDailyRewardChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnExpdDailyRewardClaimed, OnExpdDailyRewardClaimed, this);
            EventMgr.I.RegisterEvent(TEventType.OnMyUnionBaseEntered, OnMyUnionBaseEntered, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the handlers that RegisterEvent added with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Both halves are rebuilt each time the window appears, so it never keeps data from
            // before it was hidden.
            RefreshUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void RefreshUI()
        {
            RefreshDailyReward();
            RefreshTileInfo();
        }
        
        private void RefreshTileInfo()
        {
            // Must run first, because the count texts and the scroll's totalCount read the
            // dictionary and list it fills.
            CollectTileData();
            RefreshTerritoryValue();
            // GetValueOrDefault shows 0 for a type the union holds no tile of.
            mTextThroneTileCount.text = mTileCountByType.GetValueOrDefault(4).ThreeDigitsCommaSeparated();
            mTextMonumentTileCount.text = mTileCountByType.GetValueOrDefault(3).ThreeDigitsCommaSeparated();
            mTextResTileCount.text = mTileCountByType.GetValueOrDefault(2).ThreeDigitsCommaSeparated();
            mTextNormalTileCount.text = mTileCountByType.GetValueOrDefault(1).ThreeDigitsCommaSeparated();
            // totalCount is set before RefreshCells so the bind callback only indexes within
            // mTileEvents.
            mScrollTileEvent.totalCount = mTileEvents.Count;
            mScrollTileEvent.RefreshCells();
            // The empty hint is shown only when no tile has an event.
            mGoEventEmpty.SetActive(mTileEvents.Count == 0);
        }

        private void RefreshTerritoryValue()
        {
            var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
            var expdSystem = G.ExpdScene.GetSystem<ExpdSystem>();
            // Reads the value for the player's current union id. OnUnionExpdTerritoryValueChanged
            // refreshes this alone when the value changes.
            var value = expdSystem.GetUnionTerritoryValue(unionID);
            mTextTerritoryValue.text = LocalizationMgr.Format("Text_Expd_Popup_grid_value", value.ThreeDigitsCommaSeparated());
        }

        private void CollectTileData()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var expdSystem = G.ExpdScene.GetSystem<ExpdSystem>();
            var tileSystem = G.ExpdScene.GetSystem<ExpdTileSystem>();
            var unionTileInfos = tileSystem.GetUnionTileInfos(unionMeta.UnionID);
            mTileCountByType.Clear();
            mTileEvents.Clear();
            // Holds the recommended tile ids found in the first pass so the second pass can skip
            // them. The set is disposed when the method returns.
            using var _ = HashSetPool<int>.Get(out var recommendTiles);

            // 添加推荐探索事件
            if (expdSystem.GetMyUnionBase()?.GetComponent<ExpdUnionBaseComp>() is { } unionBaseComp)
            {
                // Recommended tiles come from the union base component and may lie outside the
                // union's territory, and IsMine records which ones do. With no union base the
                // block is skipped and no tile is Recommended.
                foreach (var tileID in unionBaseComp.GetRecommendedTiles())
                {
                    var tile = tileSystem.GetTileInfo(tileID);
                    // An id with no tile info is dropped and adds neither a row nor a set entry.
                    if (tile != null)
                    {
                        mTileEvents.Add(new TileEvent { TileInfo = tile, EventType = TileEventType.Recommended, IsMine = unionTileInfos.ContainsKey(tileID) });
                        recommendTiles.Add(tileID);
                    }
                }
            }
            
            foreach (var tile in unionTileInfos.Values)
            {
                // Every union tile is counted here, recommended ones included, before the skip
                // below.
                mTileCountByType[tile.Type] = mTileCountByType.GetValueOrDefault(tile.Type) + 1;
                // A recommended tile keeps its single Recommended row and gets no second row for
                // its state.
                if (recommendTiles.Contains(tile.tileID))
                    continue;
                
                // The first matching condition wins. For example, a tile that is both under attack
                // and holding a monster crowd becomes BeAttacked only. A tile that passes none of
                // the conditions stays Normal and is not listed.
                var eventType = TileEventType.Normal;
                if (tile.beAttacked)
                {
                    eventType = TileEventType.BeAttacked;
                }
                else if (tile.hasMonsterCrowd)
                {
                    eventType = TileEventType.MonsterCrowd;
                }
                else if (!tile.IsInfluenceFull())
                {
                    eventType = TileEventType.InfluenceNotFull;
                }
                else if (tile.underThreat)
                {
                    eventType = TileEventType.UnderThreat;
                }
                else if (!tile.IsValid())
                {
                    eventType = TileEventType.Invalid;
                }
                    
                if (eventType != TileEventType.Normal)
                    mTileEvents.Add(new TileEvent { TileInfo = tile, EventType = eventType, IsMine = true});
            }
            
            // Orders rows by enum value: Recommended first, then BeAttacked, MonsterCrowd,
            // InfluenceNotFull, UnderThreat and Invalid. List.Sort is not stable, so rows of the
            // same type may come out in any order.
            mTileEvents.Sort((a, b) => a.EventType.CompareTo(b.EventType));
        }

        private void RefreshDailyReward()
        {
            var scene = G.ExpdScene;
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // Without an expedition scene or a union there are no rewards to show.
            if (scene == null || !unionMeta.HaveUnion)
            {
                ClearDailyReward();
                return;
            }

            // Rewards are read from the player's union base, so with no base there is nothing to
            // list.
            var base1 = scene.GetSystem<ExpdSystem>().GetMyUnionBase();
            if (base1 == null)
            {
                ClearDailyReward();
                return;
            }

            mDailyRewards.Clear();
            var expdUnionBaseComp = base1.GetComponent<ExpdUnionBaseComp>();
            mDailyRewards.AddRange(expdUnionBaseComp.GetDailyRewards());
            // ClearDailyReward also grays the collect button.
            if (mDailyRewards.Count == 0)
            {
                ClearDailyReward();
                return;
            }

            // Sorting by item id keeps the reward order fixed between refreshes.
            mDailyRewards.Sort((a, b) => a.itemID.CompareTo(b.itemID));
            mScrollDailyReward.totalCount = mDailyRewards.Count;
            mScrollDailyReward.RefreshCells(true);
            var meta = G.Player.GetMeta<ExpdMeta>();
            // The button is grayed when the player's expedition data reports that the reward can't
            // be claimed now.
            UIHelper.SetGray(mBtnCollect, !meta.CheckCanClaimExpdDailyReward() || mDailyRewards.Count == 0);
        }

        /// <summary>
        /// Empties the list and the scroll together so no cell stays bound to a missing index, and
        /// grays the collect button.
        /// </summary>
        private void ClearDailyReward()
        {
            mDailyRewards.Clear();
            mScrollDailyReward.ClearCells();
            UIHelper.SetGray(mBtnCollect, true);
        }

        /// <summary>
        /// idx is a cell index below totalCount, which RefreshDailyReward sets from
        /// mDailyRewards.Count.
        /// </summary>
        private void BindDailyRewardItemData(UIDailyRewardItem item, int idx)
        {
            var itemData = mDailyRewards[idx];
            item.RefreshUI(itemData);
        }

        private void BindTileEventItemData(UITileEventItem item, int idx)
        {
            var tileEvent = mTileEvents[idx];
            // Passes OnGoToTile so the row's Go button can move the map without knowing about this
            // window.
            item.RefreshUI(tileEvent, OnGoToTile);
        }

        private void OnGoToTile(int tileID)
        {
            // The window closes before the map jumps to the tile in the player's current
            // expedition scene.
            CloseSelf();
            UIHelper.GoToExpdMapByTile(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, tileID, null, true, 1);
        }

        #region OnTrigger
        private void OnBtnMonumentBuffInfoTrigger(GameObject go, PointerEventData data)
        {
            // Shows the monument buff bubble anchored to the info button's rect.
            WndMgr.Show<UIWonderBuffBubble>(new UIWonderBuffBubbleData
            {
                showType = UIWonderBuffBubbleData.ShowType.Monument,
                clickRect = mBtnMonumentBuffInfo.GetComponent<RectTransform>(),
                arrowDirection = ArrowDir.Auto,
            });
        }

        private void OnBtnCollectTrigger(GameObject arg0, PointerEventData arg1)
        {
            var expdMeta = G.Player.GetMeta<ExpdMeta>();
            // Sends the claim request and passes its result code to CheckErrorCode. The reward
            // list refreshes later through OnExpdDailyRewardClaimed, not here.
            UIHelper.CheckErrorCode(expdMeta.RequestClaimExpdDailyReward(), true);
        }

        private void OnBtnReturnTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        private void OnBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowRuleTips(TableConst.ExpdUnionTerritoryTips);
        }

        #endregion


        #region OnEvent
        
        private void OnExpdTileInfoChanged(IReadOnlyList<ExpdTileInfo> obj)
        {
            // The changed tiles passed in are ignored, and the whole list and all counts are
            // rebuilt.
            RefreshTileInfo();
        }
        private void OnUnionExpdTerritoryValueChanged(long unionID, long value)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // Territory value changes for other unions are ignored.
            if (meta.UnionID != unionID)
                return;
            
            RefreshTerritoryValue();
        }

        private void OnExpdDailyRewardChanged(long unionID)
        {
            // The union id is not checked, so any reward change rebuilds the list.
            RefreshDailyReward();
        }

        private void OnExpdDailyRewardClaimed()
        {
            RefreshDailyReward();
        }

        private void OnMyUnionBaseEntered()
        {
            // Recommended tiles and daily rewards both come from the union base, so entering it
            // refreshes the whole window.
            RefreshUI();
        }

        #endregion
        
        #region Widget
        /// <summary>
        /// Cell for one daily reward. It wraps a nested UIItemTemplate widget that draws the item.
        /// </summary>
        [UINodeDescribe(typeof(UIExpdGuildTerritory), "Root/Top/DailyReward/ScrollDailyReward/Viewport/Content/DailyRewardTemplate")]
        private class UIDailyRewardItem : UIWidget
        {
            private UIItemTemplate mItemTemplate;
            private GameObject mGoItemTemplate;

            public UIDailyRewardItem()
            {
            }

            public UIDailyRewardItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoItemTemplate => mGoItemTemplate;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // The nested item widget is registered in this cell's own container, on the child
                // object that OnAutoLoad finds.
                mItemTemplate = (UIItemTemplate)this.WidgetContainer.AddSingle<UIItemTemplate>(mGoItemTemplate);
            }

            private void OnAutoLoad()
            {
                mGoItemTemplate = mGo.FindByFullPath("UIItemTemplate");
            }

            protected override void OnShow()
            {
                base.OnShow();
                // Shows the nested item widget along with the cell.
                mItemTemplate.Show();
            }
            
            public void RefreshUI(EndowItemData itemData)
            {
                mItemTemplate.Refresh(itemData);
            }
        }
        
        /// <summary>
        /// Cell for one tile event: state text, influence slider, owner text and a Go button that
        /// shows the tile's position.
        /// </summary>
        [UINodeDescribe(typeof(UIExpdGuildTerritory), "Root/List/ScrollTileEvent/Viewport/Content/TileEventTemplate")]
        private class UITileEventItem : UIWidget
        {
            /// <summary>
            /// Localization keys for the state text. Normal has no entry, so RefreshUI shows an
            /// empty string for it.
            /// </summary>
            private static Dictionary<TileEventType, string> sEventTIDs = new()
            {
                { TileEventType.Recommended, "Text_Expd_Guild_territory_State_1" },
                { TileEventType.BeAttacked, "Text_Expd_Guild_territory_State_2" },
                { TileEventType.MonsterCrowd, "Text_Expd_Guild_territory_State_3" },
                { TileEventType.InfluenceNotFull, "Text_Expd_Guild_territory_State_4" },
                { TileEventType.UnderThreat, "Text_Expd_Guild_territory_State_5" },
                { TileEventType.Invalid, "Text_Expd_Guild_territory_State_6" },
            };
            
            /// <summary>
            /// Tile id saved by RefreshUI and handed to the Go callback on click.
            /// </summary>
            private int mTileID;
            private Action<int> mGoToCallback;
            private GameObject mGoSuggest;
            private GARBEZOText mTextState;
            private Slider mSliderInfluence;
            private GARBEZOText mTextOwner;
            private GARBEZOText mTextLocation;
            private GameObject mBtnGo;

            public UITileEventItem()
            {
            }

            public UITileEventItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoSuggest => mGoSuggest;
            public GARBEZOText TextState => mTextState;
            public Slider SliderInfluence => mSliderInfluence;
            public GARBEZOText TextOwner => mTextOwner;
            public GARBEZOText TextLocation => mTextLocation;
            public GameObject BtnGo => mBtnGo;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnAutoLoad()
            {
                mGoSuggest = mGo.FindByFullPath("Main/Suggest");
                mTextState = mGo.GetComponent<GARBEZOText>("Main/Txt_State");
                mSliderInfluence = mGo.GetComponent<Slider>("Main/SliderInfluence");
                mTextOwner = mGo.GetComponent<GARBEZOText>("Main/Txt_Owner");
                mTextLocation = mGo.GetComponent<GARBEZOText>("Main/BtnGo/TxtLocation");
                mBtnGo = mGo.FindByFullPath("Main/BtnGo");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnGo, OnBtnGoTrigger, false);
            }

            protected override void OnHide()
            {
                // Clearing the callback means a click on a hidden or recycled cell does nothing
                // until RefreshUI sets it again.
                mGoToCallback = null;
                base.OnHide();
            }

            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                // Passes the tile saved by the last RefreshUI.
                mGoToCallback?.Invoke(mTileID);
            }

            public void RefreshUI(TileEvent tileEvent, Action<int> goToCallback)
            {
                mTileID = tileEvent.TileInfo.tileID;
                var tile = tileEvent.TileInfo;
                mGoToCallback = goToCallback;
                mTextState.text = sEventTIDs.GetValueOrDefault(tileEvent.EventType, "");
                mGoSuggest.SetActive(tileEvent.EventType == TileEventType.Recommended);
                mTextLocation.text = tile.StaticExpdTile.ShowPos;
                // The slider spans 0 to the tile's MaxInfluence; for example, a tile at 50 of 100
                // fills half the bar.
                mSliderInfluence.maxValue = tile.StaticExpdTile.MaxInfluence;
                mSliderInfluence.minValue = 0;
                mSliderInfluence.value = tile.influence;
                // Only recommended rows can reach the other branches, because every other row has
                // IsMine set. A recommended tile outside the union is then shown as occupied or
                // free according to IsOccupied.
                if (tileEvent.IsMine)
                {
                    mTextOwner.text = "Text_Expd_Guild_territory_Own_2";
                }
                else if (tile.IsOccupied)
                {
                    mTextOwner.text = "Text_Expd_Guild_territory_Own_3";
                }
                else
                {
                    mTextOwner.text = "Text_Expd_Guild_territory_Own_1";
                }
            }
        }
        #endregion
    }
}
