/*
 * Client-side component for a union flagship map unit. It keeps the server-sent ship record,
 * updates it from server notices, and turns it into visuals: a tinted range effect, a repair
 * effect, animation, HUD and a march line. It also answers movement and rally queries for other
 * systems. mUnionShipUnitInfo is the shared state behind nearly every member, so InitFromData must
 * run before the members that dereference it without a null check. State changes go through the
 * ShipState setter to UpdateState, which updates effects, fires an event and sets the animation.
 * EnterScene registers handlers and ExitScene removes them and cancels effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Geo;
using GameCommon.Troop;
using GameEvent;
using Services.Effect;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Map;

/// <summary>
/// 帮旗组件
/// </summary>
[Name("UnionShipComp")]
public sealed class UnionShipComp : UnitComp, IUnionShipComp, IMovementControllerComp
{
    #region 属性

    /// <summary>
    /// Range tints: ShowEffect uses green when the ship's UnionID equals the local player's union,
    /// and red otherwise.
    /// </summary>
    private static Color sRangeColorGreen = new Color(135 / 255f, 204 / 255f, 61 / 255f, 1);
    private static Color sRangeColorRed = new Color(228 / 255f, 78 / 255f, 67 / 255f, 1);
    
    /// <summary>
    /// mTroopUnitIDs gathers every id reported by the AOI and troop callbacks. mUnionTroopIds is
    /// meant as the subset that shares this ship's union.
    /// </summary>
    private HashSet<long> mTroopUnitIDs = new HashSet<long>();
    private HashSet<long> mUnionTroopIds = new HashSet<long>();

    #region 实际数据

    /// <summary>
    /// A default EffectIdentifier means "no effect". Every create is guarded by this check, and
    /// every cancel resets the field back to default.
    /// </summary>
    private EffectIdentifier mRangeEffect;
    private EffectIdentifier mRepairEffect;

    /// <summary>
    /// Starts out null. InitFromData replaces it with a fresh instance when the unit info carries
    /// none.
    /// </summary>
    private alteria.UnionShipUnitInfo mUnionShipUnitInfo;

    #endregion

    #endregion

    #region 状态处理

    /// <summary>
    /// Goes through the ShipState setter, so it does nothing if the ship is already Fighting.
    /// </summary>
    public void OnStartAttack()
    {
        ShipState = alteria.UnionShipState.Fighting;
    }
    
    /// <summary>
    /// Subscribed in OnEnterScene and removed in OnExitScene, so the march line follows the unit's
    /// display visibility only while it is in the scene.
    /// </summary>
    private void OnActiveStateChanged(DisplayVisibleState state)
    {
        GetSystem<MarchLineSystem>()?.SetMarchLineActive(Master.ID, state);
    }

    /// <summary>
    /// Re-runs ShowEffect so the range tint follows the player's current union.
    /// </summary>
    private void OnUnionChanged(long unionID)
    {
        ShowEffect();
    }

    private void ShowEffect()
    {
        // With no player the union counts as 0. For example, player union 5 with ship union 5
        // gives green; ship union 7 gives red.
        long playerUnionID = Logic.G.Player?.GetMeta<Logic.UnionMeta>().UnionID ?? 0;
        var color = UnionID == playerUnionID ? sRangeColorGreen : sRangeColorRed;


        // The effect is created only when none exists. The config radius is divided by the unit
        // scale, so radius 30 with scale.x 2 gives a local x of 15.
        if (mRangeEffect == new EffectIdentifier())
        {
            int radius = GameCommon.Cfg.CUnionShipLevel.I(Master.TypeID).BonusRangeRadius;
            Vector3 scale = Master.Scale;
            Vector3 effectScale = new Vector3(radius / scale.x, 1, radius / scale.z);
            mRangeEffect = GetComponent<DisplayComp>()
                .CreateMountPointEffect("DK_FlagShipRange", "GlobalFlagRoot", Vector3.zero, effectScale);
        }


        // Tinting happens when the async child lookup completes. A null or empty renderer list
        // leaves the effect untinted.
        var effect = GetComponent<DisplayComp>().GetEffectHandler(mRangeEffect);
        effect.GetComponentsInChildrenAsync<SpriteRenderer>(false).ContinueWith((List<SpriteRenderer> comps) =>
        {
            if (comps == null || comps.Count == 0)
            {
                return;
            }

            foreach (var c in comps)
            {
                if (c != null)
                {
                    c.color = color;
                }
            }
        });
    }

    /// <summary>
    /// Binds unit data with the scene ID to the clicked line object and turns on the select HUD. It
    /// then projects the click onto the ground plane, moves the camera there and re-selects the
    /// ship at that point.
    /// </summary>
    private void OnClickMarchLine(long id, GameObject arg0, PointerEventData eventData)
    {
        //打开军队信息界面
        UnitBindData.GetOrCreate(arg0, id).BelongSceneID = Master.BelongScene.ID;
        GetComponent<DisplayComp>().BindPointData.ShowSelectHUD = true;
        Vector2 screenWorldPos = eventData.position;
        Ray ray = eventData.pressEventCamera.ScreenPointToRay(screenWorldPos);
        Vector3 planePosition = Vector3.zero;
        // 使用射线检测和平面相交判断法，计算出屏幕坐标对应的世界坐标
        var plane = new Plane(Vector3.up, Vector2.zero); // 创建一个水平平面（XZ平面）来进行射线相交判断
        float rayDistance;
        // Raycast fails when the ray is parallel to or points away from the y=0 plane. In that
        // case the camera does not move and nothing is selected.
        if (plane.Raycast(ray, out rayDistance))
        {
            planePosition = ray.GetPoint(rayDistance);
            GetSystem<WorldCameraSystem>().MoveToLookTargetCurHeight(planePosition, true, () =>
            {
                // The ship's current selection is cancelled first, so the selection is rebuilt at
                // the new clicked point after the camera finishes moving.
                GetSystem<SelectSystem>().TryCancelSelect(Master.ID);
                GetSystem<SelectSystem>()
                    .Select(Master.ID, planePosition, -1, null);
            });
        }
    }

    /// <summary>
    /// Self and Ally give green, Enemy gives red, and any other relationship gives white.
    /// </summary>
    public void UpdateLine()
    {
        Color color = Color.white;
        
        switch (UIHelper.GetRelationshipState(0,UnionID))
        {
            case RelationshipState.Self:
                color = Color.green;
                break;
            case RelationshipState.Ally:
                color = Color.green;
                break;
            case RelationshipState.Enemy:
                color = Color.red;
                break;
            default:
                color = Color.white;
                break;
        }

        // Builds the line from the unit's current movement as a ConvoyTroop line. Clicking the
        // line runs OnClickMarchLine.
        GetSystem<MarchLineSystem>()
            .CreateLineByMove(Master, MarchLineType.ConvoyTroop, color, OnClickMarchLine);
    }

    /// <summary>
    /// Net result of the steps below: Repair shows only the repair effect, Die shows neither
    /// effect, and every other state shows only the range effect. Because the range effect is
    /// always cancelled first, ShowEffect rebuilds it with the current level radius and tint.
    /// </summary>
    private void OnUnionShipStateChanged()
    {
        if (ShipState == alteria.UnionShipState.Die || ShipState == alteria.UnionShipState.Repair)
        {
            if (mRangeEffect != new EffectIdentifier())
            {
                GetComponent<DisplayComp>().CancelEffect(mRangeEffect);
                mRangeEffect = new EffectIdentifier();
            }
        }

        CancelRepairEffect();

        if (ShipState == alteria.UnionShipState.Repair)
        {
            ShowRepairEffect();
        }

        CancelRangeEffect();
        if (ShipState != alteria.UnionShipState.Die && ShipState != alteria.UnionShipState.Repair)
        {
            ShowEffect();
        }
    }

    private void CancelRangeEffect()
    {
        if (mRangeEffect != new EffectIdentifier())
        {
            GetComponent<DisplayComp>().CancelEffect(mRangeEffect);
            mRangeEffect = new EffectIdentifier();
        }
    }

    /// <summary>
    /// The flagship has no super-move effect name.
    /// </summary>
    public string GetSuperMoveEffect()
    {
        return string.Empty;
    }

    /// <summary>
    /// Creates the repair effect once, on EffectRoot 5 units up. It does nothing if the effect
    /// already exists.
    /// </summary>
    private void ShowRepairEffect()
    {
        if (mRepairEffect == new EffectIdentifier())
        {
            mRepairEffect = GetComponent<DisplayComp>()
                .CreateMountPointEffect("DK_FX_Building_Construction", "EffectRoot",
                    new Vector3(0, 5, 0), Vector3.one);
        }
    }

    private void CancelRepairEffect()
    {
        if (mRepairEffect != new EffectIdentifier())
        {
            GetComponent<DisplayComp>().CancelEffect(mRepairEffect);
            mRepairEffect = new EffectIdentifier();
        }
    }

  

    /// <summary>
    /// Ignores notices for other units. Only the Level bit of the flag is handled here.
    /// </summary>
    [MsgHandler(MsgScopeType.Server)]
    private void OnUpdateUnionShipNtf(alteria.UpdateUnionShipNtf ntf)
    {
        if (Master.ID != ntf.unitID)
        {
            return;
        }

        if ((ntf.flag & alteria.UpdateUnionShipDataFlag.Level) != 0)
        {
            // 幸存者视角切换旗舰等级，Id为本次等级Id
            Master.ChangeTypeId(ntf.level);
            // Only an existing range effect is rescaled to the new level's radius. If none exists,
            // the next ShowEffect reads the new TypeID anyway.
            if (mRangeEffect != new EffectIdentifier())
            {
                int radius = GameCommon.Cfg.CUnionShipLevel.I(Master.TypeID).BonusRangeRadius;
                EffectManager.EffectHandler effect = GetComponent<DisplayComp>().GetEffectHandler(mRangeEffect);
                Vector3 scale = Master.Scale;
                Vector3 effectScale = new Vector3(radius / scale.x, 1, radius / scale.z);
                effect.LocalScale = effectScale;
            }
        }
    }

    /// <summary>
    /// Repair reuses the Dead animation, and any unlisted state falls back to Idle. isInit is true
    /// only from OnEnterScene.
    /// </summary>
    private void UpdateAnimationState(alteria.UnionShipState shipState, bool isInit)
    {
        var animComp = GetComponent<BattleAnimationComp>();
        var animState = shipState switch
        {
            alteria.UnionShipState.Standby => UnitAnimationState.Idle,
            alteria.UnionShipState.Marching => UnitAnimationState.Move,
            alteria.UnionShipState.Die => UnitAnimationState.Dead,
            alteria.UnionShipState.Fighting => UnitAnimationState.Attack,
            alteria.UnionShipState.Repair => UnitAnimationState.Dead,
            _ => UnitAnimationState.Idle
        };
        animComp.SetState(animState, isInit);
    }

    #endregion

    #region RPC

    /// <summary>
    /// Replaces the assistance map and the player list wholesale. The old leader (first player ID)
    /// is read before the list is overwritten.
    /// </summary>
    [MsgHandler(MsgScopeType.Server)]
    private void OnUpdateUnionShipRallyAssistancePlayerTroopIdsNtf(
        alteria.UpdateUnionShipRallyAssistancePlayerTroopIdsNtf ntf)
    {
        mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.Clear();

        foreach (var kvp in ntf.assistancePlayerTroopIds)
        {
            mUnionShipUnitInfo.rallyAssistancePlayerTroopIds[kvp.Key] = kvp.Value;
        }

        // Example: old playerIDs [11,12] and new [12] give rallyLeader 11 and defendLeader 12, so
        // the event fires with (11,12). It fires even when both are equal, and is skipped if
        // either is 0.
        long rallyLeader = mUnionShipUnitInfo.playerIDs.Count > 0 ? mUnionShipUnitInfo.playerIDs[0] : 0;
        long defendLeader = ntf.playerIDs is { Count: > 0 } ? ntf.playerIDs[0] : 0;

        mUnionShipUnitInfo.playerIDs.Clear();
        mUnionShipUnitInfo.playerIDs.AddRange(ntf.playerIDs);

        // 如果新旧旗舰队长任一不存在, 则直接返回
        if (rallyLeader == 0 || defendLeader == 0)
        {
            return;
        }

        // 旗舰队长发生变化, 发送事件
        EventMgr.I.FireEvent(TEventType.OnDefendLeaderTroopChanged, rallyLeader, defendLeader);
    }

    [MsgHandler(MsgScopeType.Server)]
    private void OnUpdateUnionShipNumericNtf(alteria.UpdateUnionShipNumericNtf ntf)
    {
        // Replaces the numeric block by reference; nothing else is refreshed here.
        mUnionShipUnitInfo.troopNumericData = ntf.troopNumericData;
    }

    [MsgHandler(MsgScopeType.Server)]
    private void OnUnionShipStateNtf(alteria.UnionShipStateNtf ntf)
    {
        // Assigns through the ShipState setter so that all state-transition work runs.
        Logger.Info($"UnionShipStateNtf {Master.ID} {ntf.state}");
        ShipState = ntf.state;
    }

    #endregion

    #region 属性

    /// <summary>
    /// 联盟id
    /// </summary>
    public long UnionID => mUnionShipUnitInfo?.unionID ?? 0;

    /// <summary>
    /// 完成时间
    /// </summary>
    public long FinishTime => mUnionShipUnitInfo?.finishTime ?? 0;

    public override void InitFromData(alteria.UnitInfo unitInfo)
    {
        base.InitFromData(unitInfo);
        mUnionShipUnitInfo = unitInfo.unionShipUnitInfo ?? new alteria.UnionShipUnitInfo();
    }

    /// <summary>
    /// Puts this component's own record into unitInfo. For units created from the database it then
    /// resets MoveTargetID, which clears targetID in that same record.
    /// </summary>
    public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
    {
        base.GetUnitInfo(unitInfo, isPersistent);
        unitInfo.unionShipUnitInfo = mUnionShipUnitInfo;
        if (Master.CreateFromDB)
        {
            MoveTargetID = 0;
        }
    }

    /// <summary>
    /// Order: HUD, effects for the current state, move effect, initial animation, and finally the
    /// event subscriptions.
    /// </summary>
    private void OnEnterScene()
    {
        GetComponent<DisplayComp>().ShowHUD(HudTypes.UnionShip);
        OnUnionShipStateChanged();


        GetComponent<MovementComp>().UpdateMoveEffect();
        UpdateAnimationState(ShipState, true);

        GetComponent<DisplayComp>().OnVisibleStateChanged += OnActiveStateChanged;
        EventMgr.I.RegisterEvent<long>(TEventType.OnUnionChanged, OnUnionChanged, this);
    }

    /// <summary>
    /// The base runs first on entry; on exit the component tears down before the base does.
    /// </summary>
    public override void EnterScene()
    {
        base.EnterScene();
        OnEnterScene();
    }

    private void OnExitScene()
    {
        GetComponent<DisplayComp>().HideHUD();
        GetComponent<DisplayComp>().OnVisibleStateChanged -= OnActiveStateChanged;
        // Drops the OnUnionChanged registration made with this component as owner.
        EventMgr.I.UnregisterEvent(this);
        CancelRangeEffect();
        CancelRepairEffect();
    }

    public override void ExitScene()
    {
        OnExitScene();
        base.ExitScene();
    }

    public void OnUnitDead()
    {
    }

    /// <summary>
    /// Every id goes into mTroopUnitIDs. Ids whose unit's UnionID matches this ship's go into
    /// mUnionTroopIds; a unit that is not found counts as union 0.
    /// </summary>
    public void OnUnitsEnterAOI(HashSet<long> unitIDs)
    {
        if (unitIDs == null || unitIDs.Count == 0)
        {
            return;
        }

        mTroopUnitIDs.UnionWith(unitIDs);
        var unitSystem = GetSystem<UnitSystem>();
        long unionID = UnionID;

        foreach (var id in unitIDs)
        {
            if ((unitSystem.GetUnit(id)?.UnionID ?? 0) == unionID)
            {
                mUnionTroopIds.Add(id);
            }
        }
    }

    /// <summary>
    /// Union membership is re-checked from each unit's current UnionID before the ids leave the
    /// full set.
    /// </summary>
    public void OnUnitsLeaveAOI(HashSet<long> unitIDs)
    {
        if (unitIDs == null || unitIDs.Count == 0) return;

        var unitSystem = GetSystem<UnitSystem>();
        long unionID = UnionID;

        foreach (var id in unitIDs)
        {
            if ((unitSystem.GetUnit(id)?.UnionID ?? 0) == unionID)
            {
                mUnionTroopIds.Remove(id);
            }
        }

        mTroopUnitIDs.ExceptWith(unitIDs);
    }

    /// <summary>
    /// The ids are merged into mTroopUnitIDs before the Contains check, so each id passed in is
    /// also added to mUnionTroopIds.
    /// </summary>
    public void OnTroopUnitEnter(IReadOnlyCollection<long> troopIds)
    {
        if (troopIds == null || troopIds.Count == 0)
        {
            return;
        }

        mTroopUnitIDs.UnionWith(troopIds);

        foreach (long id in troopIds)
        {
            if (mTroopUnitIDs.Contains(id))
            {
                mUnionTroopIds.Add(id);
            }
        }
    }

    /// <summary>
    /// Removes from mUnionTroopIds only ids already tracked; mTroopUnitIDs is left unchanged.
    /// </summary>
    public void OnTroopUnitLeave(IReadOnlyCollection<long> troopIds)
    {
        if (troopIds == null || troopIds.Count == 0)
        {
            return;
        }

        foreach (long id in troopIds)
        {
            if (mTroopUnitIDs.Contains(id))
            {
                mUnionTroopIds.Remove(id);
            }
        }
    }

    public void UpdateFollowPosition()
    {
    }


    /// <summary>
    /// The flagship reports no arrival time: the result is false and the time is 0.
    /// </summary>
    public bool GetArrivedTime(out long arriveTime)
    {
        arriveTime = 0;
        return false;
    }

    /// <summary>
    /// Speed comes from the numeric TroopMarchSpd value.
    /// </summary>
    public float GetSpeed()
    {
        return GetComponent<NumericComp>().NumericData.TroopMarchSpd;
    }

    /// <summary>
    /// Being attacked forces Fighting. The setter makes this a no-op if the ship is already
    /// Fighting.
    /// </summary>
    public void OnUnitBeAttacked(alteria.BattleFightInfo fightInfo)
    {
        ShipState = alteria.UnionShipState.Fighting;
    }
    #endregion

    #region 战斗
    public alteria.MapNumericData TroopNumericData => mUnionShipUnitInfo.troopNumericData;

    /// <summary>
    /// 获取旗舰队长部队ID
    /// </summary>
    public long LeaderTroopID
    {
        // The first player ID is the leader, looked up in the assistance map. For example,
        // playerIDs [7] with map {7:900} gives 900. The result is 0 when there are no players or
        // the leader has no entry.
        get
        {
            if (mUnionShipUnitInfo.playerIDs.Count == 0)
            {
                return 0;
            }

            return mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.GetValueOrDefault(
                mUnionShipUnitInfo.playerIDs[0]);
        }
    }

    public void RemoveLeaderTroopSeasonNumeric()
    {
        if (LeaderTroopID == 0)
        {
            return;
        }

        GetSystem<UnitSystem>().GetUnit(LeaderTroopID);
    }

    public void RecoverLeaderTroopSeasonNumeric()
    {
        if (LeaderTroopID == 0)
        {
            return;
        }

        GetSystem<UnitSystem>().GetUnit(LeaderTroopID);
    }

    /// <summary>
    /// 获取旗舰队长玩家ID
    /// </summary>
    public long LeaderPlayerID
    {
        // Returns 0 when there are no players; otherwise the first player ID.
        get
        {
            if (mUnionShipUnitInfo.playerIDs.Count <= 0)
            {
                return 0;
            }
            return mUnionShipUnitInfo.playerIDs[0];
        }
    }
    /// <summary>
    /// 获取旗舰队长船数据
    /// </summary>
    /// <returns></returns>
    public alteria.ShipMapData GetShipData()
    {
        // Returns null when there is no leader troop or its unit is not loaded on this client.
        long leaderTroopID = LeaderTroopID;
        if (leaderTroopID == 0)
        {
            return null;
        }

        var leaderTroop = GetSystem<UnitSystem>().GetUnit(leaderTroopID);
        return leaderTroop?.GetComponent<TroopComp>()?.TroopInfo.troopInfo.ship;
    }

    /// <summary>
    /// 获取旗舰队长英雄数据
    /// </summary>
    /// <returns></returns>
    public IEnumerable<alteria.MapHeroData> GetHeroDatas()
    {
        long leaderTroopID = LeaderTroopID;
        if (leaderTroopID == 0)
        {
            return new List<alteria.MapHeroData>();
        }

        var leaderTroop = GetSystem<UnitSystem>().GetUnit(leaderTroopID);
        // Returns an empty list when there is no leader troop or its unit is missing; otherwise
        // the leader troop's hero data values.
        return (IEnumerable<alteria.MapHeroData>)leaderTroop?.GetComponent<TroopComp>().TroopInfo.troopInfo.heroDatas.Values ??
               new List<alteria.MapHeroData>();
    }

    /// <summary>
    /// 救援容量
    /// </summary>
    public long RallySoldierCapacity
    {
        get
        {
            // Sums the ship's own soldier counts, e.g. {a:100, b:50} gives 150. This sum is
            // returned in both branches below.
            int curSoldierNum = mUnionShipUnitInfo.soldiers.Values.Sum(v => v);
            // 没有队长玩家ID则直接返回
            if (mUnionShipUnitInfo.playerIDs.Count == 0)
            {
                return curSoldierNum;
            }

            // 根据玩家ID获取部队ID
            long playerTroopID = mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.GetValueOrDefault(
                mUnionShipUnitInfo.playerIDs[0]);

            var unitSystem = GetSystem<UnitSystem>();
            var playerTroopUnit = unitSystem.GetUnit(playerTroopID);
            return curSoldierNum;
        }
    }

    /// <summary>
    /// 救援队伍
    /// </summary>
    public IReadOnlyList<long> RallyTroopIds =>
        mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.Values.ToList();

    /// <summary>
    /// 救援人数容量
    /// </summary>
    public int RallyMemberCapacity
    {
        get
        {
            GameCommon.Numeric.NumericValueDictionary data = GetComponent<NumericComp>().NumericData;
            // The config default plus two numeric bonuses, each truncated to int. For example, 5 +
            // 2.0 + 1.7 gives 5 + 2 + 1 = 8.
            return CConstCfg.Instance.RallyPlayerNumDefault +
                   (int)data.FlagShipExtraGarrisonCapacity +
                   (int)data.RallyMemberCapacity;
        }
    }

    /// <summary>
    /// 是否有救援部队
    /// </summary>
    public bool HasAssistanceTroop => mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.Count > 0;

    /// <summary>
    /// 获取防守士兵数量
    /// </summary>
    /// <returns></returns>
    public long GetDefendSoldierCount()
    {
        // The ship's own soldiers plus each assistance troop's SoldierCount. Troops not loaded on
        // this client are skipped, so they are not counted.
        var unitSystem = GetSystem<UnitSystem>();
        int count = mUnionShipUnitInfo.soldiers.Values.Sum(v => v);
        foreach (var assistanceTroopId in mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.Values)
        {
            Unit assistance = unitSystem.GetUnit(assistanceTroopId);
            if (assistance == null) continue;
            count += assistance.GetComponent<TroopComp>().SoldierCount;
        }

        return count;
    }

    /// <summary>
    /// 获取特殊军团战集结信息
    /// </summary>
    /// <returns></returns>
    public alteria.SpecialUnionWarRallyInfo GetSpecialUnionWarRallyInfo()
    {
        // The ship itself is added first as a member keyed by player 0, with its troop ID and
        // power from its own numerics. The leader and the assistance troops are added afterwards
        // when a leader exists.
        var rallyInfo = new alteria.SpecialUnionWarRallyInfo
        {
            rallyCapacity = RallySoldierCapacity,
            memberCapacity = RallyMemberCapacity,
            target = new alteria.TargetInfoData(),
            isExpd = Master.BelongScene.SceneMode == alteria.SceneMode.Expd
        };

        // Fills the target block from the flagship unit.
        UnitHelper.UnitToTargetInfo(Master, rallyInfo.target);

        GameCommon.Numeric.NumericValueDictionary numericData = GetComponent<NumericComp>().NumericData;
        // 添加旗舰队长成员
        var leaderMemberData = new alteria.UnionWarRallyMember
        {
            playerID = 0,
            troopID = Master.ID,
            power =
                TroopUtils.CalcSoldierCombatPower(mUnionShipUnitInfo.soldiers, numericData,
                    GameCommon.Numeric.NumericEffectType.NONE,
                    null, false),
        };
        foreach (var (key, value) in mUnionShipUnitInfo.soldiers)
        {
            leaderMemberData.soldiers.Add(key, value);
        }

        // Without any player IDs the result holds only this ship member and has no leaderPlayerID.
        rallyInfo.members.Add(leaderMemberData.playerID, leaderMemberData);

        bool hasLeader = mUnionShipUnitInfo.playerIDs.Count > 0;
        if (!hasLeader)
        {
            return rallyInfo;
        }

        var unitSystem = GetSystem<UnitSystem>();
        rallyInfo.leaderPlayerID = mUnionShipUnitInfo.playerIDs[0];

        long leaderTroopId =
            mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.GetValueOrDefault(rallyInfo.leaderPlayerID);
        // The leader troop's numerics replace the ship's only when that troop is loaded. Otherwise
        // the ship's own numerics stay in use for the power below and for every member.
        if (leaderTroopId > 0)
        {
            Unit troop = unitSystem.GetUnit(leaderTroopId);
            if (troop != null)
            {
                numericData = troop.GetComponent<NumericComp>().NumericData;
            }
        }

        leaderMemberData.power = TroopUtils.CalcSoldierCombatPower(mUnionShipUnitInfo.soldiers, numericData,
            GameCommon.Numeric.NumericEffectType.NONE, null, true);

        // 添加集结成员
        foreach (long troopId in mUnionShipUnitInfo.rallyAssistancePlayerTroopIds.Values)
        {
            Unit troop = unitSystem.GetUnit(troopId);
            if (troop == null) continue;
            // Members are keyed by the troop's PlayerID using the indexer, so a repeated PlayerID
            // overwrites the earlier entry.
            rallyInfo.members[troop.PlayerID] = troop.GetComponent<TroopComp>().GetUnionWarRallyMember(numericData);
        }

        return rallyInfo;
    }

    #endregion

    /// <summary>
    /// Exposes the live record itself, not a copy.
    /// </summary>
    public alteria.UnionShipUnitInfo ShipUnitInfo => mUnionShipUnitInfo;

    #region 数据

    /// <summary>
    /// The setter does nothing when the value is unchanged.
    /// </summary>
    public long MoveTargetID
    {
        get => mUnionShipUnitInfo.targetID;
        set
        {
            if (mUnionShipUnitInfo.targetID == value)
            {
                return;
            }

            _ = mUnionShipUnitInfo.targetID;
            mUnionShipUnitInfo.targetID = value;
        }
    }

    /// <summary>
    /// A position whose x and z are both approximately 0 clears the target to null, whatever y is.
    /// For example, (0,3,0) clears it. Any other value first resets MoveTargetID, even when the
    /// position turns out to be unchanged.
    /// </summary>
    public Vector3 MoveTargetPos
    {
        get => mUnionShipUnitInfo.targetPos?.V3 ?? Vector3.zero;
        set
        {
            if (Mathf.Approximately(value.x, 0) && Mathf.Approximately(value.z, 0))
            {
                mUnionShipUnitInfo.targetPos = null;
                return;
            }

            MoveTargetID = 0;
            if (mUnionShipUnitInfo.targetPos == null)
            {
                mUnionShipUnitInfo.targetPos = new alteria.Vec3
                {
                    V3 = value
                };
            }
            else if (mUnionShipUnitInfo.targetPos.V3 == value)
            {
                // 同样的目标点不再设置赋值，二次赋值会导致其他订阅收不到OnChange
                return;
            }
            else
            {
                mUnionShipUnitInfo.targetPos.V3 = value;
            }
        }
    }

    /// <summary>
    /// The setter runs UpdateState only when the new state differs.
    /// </summary>
    public alteria.UnionShipState ShipState
    {
        get => mUnionShipUnitInfo.state;
        set
        {
            if (mUnionShipUnitInfo.state != value)
            {
                UpdateState(value, true);
            }
        }
    }

    /// <summary>
    /// Because the old and new states differ, at most one fight transition runs. Leaving Fighting
    /// clears fight data and stops attacks; entering Fighting stops movement. Effects, the state
    /// event (unit ID, old, new) and the animation follow in that order.
    /// </summary>
    private void UpdateState(alteria.UnionShipState shipState, bool update = false)
    {
        alteria.UnionShipState oldState = mUnionShipUnitInfo.state;
        if (oldState == shipState)
        {
            return;
        }

        mUnionShipUnitInfo.state = shipState;

        if (oldState == alteria.UnionShipState.Fighting)
        {
            ExitFightState();
        }
        else if (shipState == alteria.UnionShipState.Fighting)
        {
            EnterFightState();
        }

        OnUnionShipStateChanged();

        EventMgr.I.FireEvent(TEventType.UnionShipStateChanged, Master.ID, oldState, shipState);
        
        UpdateAnimationState(shipState, false);
    }

    #endregion

    // IMovementControllerComp
    public void OnMoveStateChange(MoveData moveData, MoveState last, MoveState moveState)
    {
        // The obstacle is paused while Moving and resumed in any other move state. Units without
        // an ObstacleComp are skipped.
        var obstacleComp = GetComponent<ObstacleComp>();
        if (obstacleComp != null)
        {
            obstacleComp.PauseObstacle = moveState == MoveState.Moving;
        }
    }

    /// <summary>
    /// Setting the position to zero nulls targetPos, so both targets end up cleared.
    /// </summary>
    private void ClearTarget()
    {
        MoveTargetID = 0;
        MoveTargetPos = Vector3.zero;
    }


    /// <summary>
    /// Targets are kept while a target unit ID is set; they are cleared only when there is no unit
    /// target.
    /// </summary>
    private void OnArrivedUnionShip()
    {
        if (MoveTargetID > 0)
        {
            return;
        }
        ClearTarget();
    }

    /// <summary>
    /// While moving, the march is registered as an XZ segment from start to destination in the
    /// unit's origin sea area. In any other state it is removed.
    /// </summary>
    private void UpdateMarchView()
    {
        MovementComp movementComp = GetComponent<MovementComp>();
        if (movementComp.MoveState == MoveState.Moving)
        {
            Vector3 dest = movementComp.Destination;
            Vector3 origin = movementComp.StartPos;
            GetSystem<ViewSystem>().AddMarchTroop(Master.ID, new Segment(new Vector2(origin.x, origin.z), new Vector2(dest.x, dest.z)),
                Master.OriginSeaArea);
        }
        else
        {
            GetSystem<ViewSystem>().RemoveMarchTroop(Master.ID, Master.OriginSeaArea);
        }
    }

    /// <summary>
    /// 清除战斗队列
    /// </summary>
    private void ExitFightState()
    {
        // Drops the queued attacker records and the ship's current attack record.
        mUnionShipUnitInfo.beAttackedFightInfo.Clear();
        mUnionShipUnitInfo.attackFightInfo = null;
        // 结束攻击行为
        GetComponent<BattleStateComp>().StopAllAttack();
    }

    private void EnterFightState()
    {
        // Entering combat halts the ship, with needUpdate set to false.
        GetComponent<MovementComp>().StopMove(needUpdate: false);
    }
}
