/*
 * Shows the HUD popup that follows a troop on the map: owner and union names, HP, power, hero
 * skin, emoji and, when gathering from an adamant block, the reward and remaining gather time.
 * Update forwards frame time to the element while the unit still has a troop component.
 * PerSecondUpdate and explore-info events rebuild the whole popup through RefreshUI. Battle state
 * and selection changes only rerun RefreshVisible, and march speed changes go straight to
 * Element.Move. Clicking the popup opens the troop info window for this unit in its scene.
 */
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Troop;
using GameEvent;
using Logic;
using Map;
using UnityEngine;

using GARBEZO;
using GameCommon.Pool;

namespace UI
{
    public class MapWidgetTroop: MapWidgetUnitBase<UIHUDTroopPopup>
    {
        public MapWidgetTroop(HUDMapManager manager) : base(manager) { Element.OnClick = OnClick;}
        private void OnClick()
        {
            var troop = Master?.GetComponent<TroopComp>();
            if (troop == null) { return; }
            // Rally troops open the info window in rally mode and all others in normal mode; the
            // scene handle ties the window to the scene this widget's data belongs to.
            UIData uiData = new UIMapTroopInfoData()
            {
                showID = Master.ID,
                showType = troop.IsRallyTroop ? TroopInfoShowType.Rally : TroopInfoShowType.Normal,
                sceneHandler = new MapSceneHandle(Data.BelongScene.ID),
            };
            WndMgr.Show<UIMapTroopInfo>(uiData);
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // The base update has already run; only the element's own per-frame update is skipped
            // when the troop component is gone.
            if (Master?.GetComponent<TroopComp>() == null)
            {
                return;
            }
            Element.Update(deltaTime);
        }

        protected override void PerSecondUpdate()
        {
            base.PerSecondUpdate();
            RefreshUI();
        }

        protected override void OnShown()
        {
            var troop = Master?.GetComponent<TroopComp>();
            if (troop == null)
            {
                return;
            }
            PerSecondUpdate();
            Name = "Troop_".Append(Master.ID);
            RefreshUI();
            // The follow point is taken from the head bind point only once; later shows keep the
            // first transform.
            if (mFollowUnitObj == null)
            {
                var bindPoint = Data.GetComponent<Map.DisplayComp>()?.BindPointData;
                if (bindPoint != null)
                {
                    mFollowUnitObj = bindPoint.HeadRoot;
                }
            }
        }

        private void RefreshUI()
        {
            // Visibility and emoji are refreshed before the troop info check, so they still update
            // while the troop has no info yet.
            RefreshVisible();
            RefreshEmoji();
            var info = Troop?.TroopInfo?.troopInfo;
            if (info == null)
            {
                return;
            }

            Element.RefreshHPUnit(Data.GetComponent<Map.NumericComp>());
            var playerInfo = Troop.TroopInfo?.playerInfo;
            if (playerInfo != null)
            {
                Element.RefreshTroopInfo(
                    playerInfo.playerName,
                    playerInfo.playerID,
                    playerInfo.unionNickName,
                    playerInfo.unionID,
                    Troop.TroopType);
            }

            RefreshPower();
            // The skin comes from the first hero entry; with no heroes FirstOrDefault gives a
            // default pair whose null Value makes dressId 0.
            int dressId = info.heroDatas.FirstOrDefault().Value?.DressID ?? 0;
            Element.RefreshHeroSkin(dressId);

            // Defaults: gather root hidden, gather time cleared, and power root shown only for
            // non-stationed troops of type None. The adamant block branch below may override
            // these.
            Element.SetGatherRootVisible(false);
            Element.SetPowerRootVisible(Troop.TroopState != TroopState.Station && Troop.TroopType == UnitTroopType.None);
            Element.SetGatherTime(0, null);

            // A union match needs a non-zero union id, so two players without a union are not
            // treated as allies.
            bool isMyUnion = playerInfo != null && playerInfo.unionID == G.Player.GetMeta<UnionMeta>().UnionID && playerInfo.unionID != 0;
            bool isMyTroop = Troop.PlayerID == G.PlayerID;

            // Gather details appear only when the troop targets an adamant resource block and
            // belongs to the player or to a member of the player's union.
            if (Troop.TargetType == (int)UnitType.ResourceAdamantBlock && (isMyUnion || isMyTroop))
            {
                if (Troop?.TroopInfo?.troopInfo != null)
                {
                    if (Troop.TroopState == TroopState.Gather)
                    {
                        Troop.ExploreSettlement();
                        if (Troop.TroopInfo.exploreInfo is { } exploreInfo)
                        {
                            // An empty reward list leaves firstReward as the default pair, and its
                            // key of 0 skips the gather display.
                            var firstReward = exploreInfo.exploreRewards.Count > 0
                                ? exploreInfo.exploreRewards.FirstOrDefault()
                                : default;
                            if (firstReward.Key != 0)
                            {
                                // 显示采集信息
                                var capacity = Data.GetComponent<NumericComp>().LoadCapacity;
                                // The maximum gather amount is derived from the troop's load
                                // capacity and the explore's gathering config id.
                                Element.RefreshGatherInfo(firstReward.Key, firstReward.Value,
                                    TroopUtils.GetMaxGatherNum(capacity, exploreInfo.gatheringCfgID));
                                Element.SetGatherRootVisible(true);
                                Element.SetPowerRootVisible(false);
                            }

                            // 如果是联盟队伍，显示采集队伍的采集时间
                            if (isMyUnion && !isMyTroop)
                            {
                                // For an ally's troop the remaining time is the explore finish
                                // time minus now, shown without a label.
                                Element.SetGatherTime(exploreInfo.exploreFinishTime - GameTime.Time, null);
                            }
                        }
                    }

                    // 显示玩家队伍的采集时间
                    if (isMyTroop)
                    {
                        // For the player's own troop this labelled gather time is set in every
                        // troop state, not only while gathering.
                        TroopUnitHelper.GetGatherEndTime(Troop.TroopInfo.troopInfo, out var startTime, out var endTime);
                        Element.SetGatherTime(endTime - GameTime.Time, "Text_Remaining_Collection_Time");
                    }
                }
            }
        }

        private void RefreshPower()
        {
            if (Troop == null)
            {
                return;
            }

            // The power display is fed the troop's current HP from its numeric component.
            var hp = Data.GetComponent<Map.NumericComp>().HP;
            Element.RefreshPower(hp);
        }

        private void RefreshVisible()
        {
            if (Master == null)
            {
                Active = false;
            }
            else
            {
                var troop = Troop;
                if (troop?.TroopInfo?.troopInfo == null)
                {
                    return;
                }
                long selectId = Data.BelongScene?.GetSystem<SelectSystem>()?.Target ?? 0;
                // The popup shows only while the troop reports itself visible and is not following
                // another unit (FollowedUnitID of 0 or less).
                Element.Active = troop.IsVisible() && Master.GetComponent<MovementComp>().FollowedUnitID <= 0;
                Element.SetNameRootVisible(true);
                // Ownership here compares the owner id with the player's city id, whereas
                // RefreshUI compares player ids.
                bool isMyTroop = Master.OwnerID == G.CityID;
                bool hasHero = troop.TroopInfo.troopInfo.heroIDs.Count > 0;
                // The hero head shows only for the player's own troop with at least one hero, and
                // only while it is the selection target or fighting, normal or rally.
                if (isMyTroop && hasHero && (selectId == UnitID
                                             || troop.TroopState == TroopState.Fighting 
                                             || troop.TroopState == TroopState.RallyFighting))
                {
                    Element.SetHeadVisible(true);
                }
                else
                {
                    Element.SetHeadVisible(false);
                }
                Element.SetStateVisible(false);
            }
        }

        private void RefreshEmoji()
        {
            // The emoji is hidden when there is no troop or emoji, when it has expired (endTime at
            // or before now), or when it was sent in another scene.
            if (Troop == null || Troop.EmojiInfo == null || Troop.EmojiInfo.endTime <= GameTime.Time
                || Troop.EmojiInfo.sceneID != Data.BelongScene.ID)
            {
                Element.SetEmojiVisible(false);
                return;
            }
            var info = Troop.EmojiInfo;
                Element.RefreshEmoji(info.emojiID);
        }

        private void OnAttributeValueChange(NumericChange change)
        {
            // Only march speed changes for this unit move the element, using the new value.
            if (UnitID != change.UnitID || change.NumericType != GameCommon.Numeric.NumericType.TroopMarchSpd)
            {
                return;
            }
            Element.Move(change.New);
        }
        
        private void OnTroopBattleStateChange(long troopID, TroopState arg2, TroopState arg3)
        {
            if (troopID != UnitID)
            {
                return;
            }
            RefreshVisible();
        }

        private void OnSelectUnitChange(long arg1, long arg2)
        {
            // Any selection change rechecks visibility, because the hero head depends on whether
            // this unit is the selection target.
            RefreshVisible();
        }

        private void OnTroopExploreInfoUpdate(long troopID)
        {
            if (troopID != UnitID)
            {
                return;
            }
            RefreshUI();
        }

        /// <summary>
        /// Looked up afresh on each access, so it becomes null once Master or its troop component
        /// is gone.
        /// </summary>
        private TroopComp Troop => Master?.GetComponent<TroopComp>();
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<NumericChange>(TEventType.NumericUpdate, OnAttributeValueChange, this);
            EventMgr.I.RegisterEvent<long, TroopState, TroopState>(TEventType.OnTroopBattleStateChange, OnTroopBattleStateChange, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnSelectUnitChange, OnSelectUnitChange, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnTroopExploreInfoUpdate, OnTroopExploreInfoUpdate, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
    }
}
