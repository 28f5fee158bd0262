/*
 * Registers protocol types with ProtoBuf.PType by string name at startup. The registrations are
 * split across five classes that follow one pattern. Each class has a private static hook that
 * runs after the first scene loads and only calls its public Initialize, so registration needs no
 * explicit caller but can also be started by hand. Initialize pairs a name string with the
 * matching Type, and most entries also pass a lambda that builds a new instance, while the rest
 * pass null. The classes share only the registry behind RegisterType, and some names appear in
 * both the struct and troop lists.
 */
using UnityEngine;
/// <summary>
/// Registers the message and enum types that belong to shared structures, keyed by their fully
/// qualified "alteria." names so data from the server can be turned into the matching object.
/// </summary>
public class ILRuntime_struct
{
    /// <summary>
    /// Unity finds and calls this method on its own once the first scene has loaded, because of
    /// this attribute. Nothing in the game has to reference it, and it being private does not stop
    /// Unity from calling it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        ILRuntime_struct.Initialize();
    }
    /// <summary>
    /// Public so code that runs before the first scene has loaded can register these types early.
    /// If that happens, the hook above calls it a second time with the same arguments.
    /// </summary>
    public static void Initialize()
    {
        
        // Every RegisterType call takes three things: the name string, the Type that name stands
        // for, and an optional factory. The string always repeats the namespace and class of the
        // typeof argument, so a rename must change both together. For example,
        // "alteria.GMCommandInfos" goes with typeof(alteria.GMCommandInfos).
        ProtoBuf.PType.RegisterType("alteria.GMCommandInfos", typeof(alteria.GMCommandInfos), () => { return new alteria.GMCommandInfos(); });
        // Each factory lambda calls new on every invocation instead of returning one stored
        // object, so no two requests get the same instance back.
        ProtoBuf.PType.RegisterType("alteria.PlayerSummaryUnionInfo", typeof(alteria.PlayerSummaryUnionInfo), () => { return new alteria.PlayerSummaryUnionInfo(); });
        ProtoBuf.PType.RegisterType("alteria.UnionSummaryUnionInfo", typeof(alteria.UnionSummaryUnionInfo), () => { return new alteria.UnionSummaryUnionInfo(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerSyncCityUnitInfo", typeof(alteria.PlayerSyncCityUnitInfo), () => { return new alteria.PlayerSyncCityUnitInfo(); });
        ProtoBuf.PType.RegisterType("alteria.MapNumericData", typeof(alteria.MapNumericData), () => { return new alteria.MapNumericData(); });
        ProtoBuf.PType.RegisterType("alteria.RankKey", typeof(alteria.RankKey), () => { return new alteria.RankKey(); });
        // Vec3, Coord, EntityUnitMailBox and MapNumericData are registered again in
        // ILRuntime_troop.Initialize with the same name, type and factory. Whichever class runs
        // later passes identical arguments.
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => { return new alteria.Vec3(); });
        ProtoBuf.PType.RegisterType("alteria.Vec3Int", typeof(alteria.Vec3Int), () => { return new alteria.Vec3Int(); });
        ProtoBuf.PType.RegisterType("alteria.Coord", typeof(alteria.Coord), () => { return new alteria.Coord(); });
        ProtoBuf.PType.RegisterType("alteria.Rotation", typeof(alteria.Rotation), () => { return new alteria.Rotation(); });
        ProtoBuf.PType.RegisterType("alteria.Quat", typeof(alteria.Quat), () => { return new alteria.Quat(); });
        ProtoBuf.PType.RegisterType("alteria.BeAttackWarningInfo", typeof(alteria.BeAttackWarningInfo), () => { return new alteria.BeAttackWarningInfo(); });
        ProtoBuf.PType.RegisterType("alteria.EntityUnitMailBox", typeof(alteria.EntityUnitMailBox), () => { return new alteria.EntityUnitMailBox(); });
        ProtoBuf.PType.RegisterType("alteria.TroopSoldierDetailInfo", typeof(alteria.TroopSoldierDetailInfo), () => { return new alteria.TroopSoldierDetailInfo(); });
        ProtoBuf.PType.RegisterType("alteria.WonderBattleInfo", typeof(alteria.WonderBattleInfo), () => { return new alteria.WonderBattleInfo(); });
        ProtoBuf.PType.RegisterType("alteria.ExpdTileInfo", typeof(alteria.ExpdTileInfo), () => { return new alteria.ExpdTileInfo(); });
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData), () => { return new alteria.RankSlotItemData(); });
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemExtraData", typeof(alteria.RankSlotItemExtraData), () => { return new alteria.RankSlotItemExtraData(); });
        ProtoBuf.PType.RegisterType("alteria.RankBmItemData", typeof(alteria.RankBmItemData), () => { return new alteria.RankBmItemData(); });
        ProtoBuf.PType.RegisterType("alteria.HeroExtraInfo", typeof(alteria.HeroExtraInfo), () => { return new alteria.HeroExtraInfo(); });
        ProtoBuf.PType.RegisterType("alteria.PassiveSkillExtraData", typeof(alteria.PassiveSkillExtraData), () => { return new alteria.PassiveSkillExtraData(); });
        ProtoBuf.PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => { return new alteria.EntityMailBox(); });
        ProtoBuf.PType.RegisterType("alteria.GvGDirSimpleTroopInfos", typeof(alteria.GvGDirSimpleTroopInfos), () => { return new alteria.GvGDirSimpleTroopInfos(); });
        ProtoBuf.PType.RegisterType("alteria.GvGScheduleBattleResultInfo", typeof(alteria.GvGScheduleBattleResultInfo), () => { return new alteria.GvGScheduleBattleResultInfo(); });
        // Unlike the entries around it, GvGDirBattleResult is given null for its factory. That
        // groups it with the block of null-factory names that begins two lines below.
        ProtoBuf.PType.RegisterType("alteria.GvGDirBattleResult", typeof(alteria.GvGDirBattleResult), null);
        ProtoBuf.PType.RegisterType("alteria.GvGUnionRankSlotItem", typeof(alteria.GvGUnionRankSlotItem), () => { return new alteria.GvGUnionRankSlotItem(); });
        // From here to the end of the method, each entry passes null for the factory, so no
        // constructor lambda is supplied for these names. There are fourteen null entries in this
        // class counting GvGDirBattleResult, against twenty-five with factories.
        ProtoBuf.PType.RegisterType("alteria.SeaAreaFlag", typeof(alteria.SeaAreaFlag), null);
        ProtoBuf.PType.RegisterType("alteria.BIJoinType", typeof(alteria.BIJoinType), null);
        ProtoBuf.PType.RegisterType("alteria.RallyState", typeof(alteria.RallyState), null);
        ProtoBuf.PType.RegisterType("alteria.KvkBattleState", typeof(alteria.KvkBattleState), null);
        ProtoBuf.PType.RegisterType("alteria.MonumentVoteState", typeof(alteria.MonumentVoteState), null);
        ProtoBuf.PType.RegisterType("alteria.CrossType", typeof(alteria.CrossType), null);
        ProtoBuf.PType.RegisterType("alteria.ExpdTileStateChangeReason", typeof(alteria.ExpdTileStateChangeReason), null);
        ProtoBuf.PType.RegisterType("alteria.UnitTroopType", typeof(alteria.UnitTroopType), null);
        ProtoBuf.PType.RegisterType("alteria.BattleResult", typeof(alteria.BattleResult), null);
        ProtoBuf.PType.RegisterType("alteria.TroopBattleType", typeof(alteria.TroopBattleType), null);
        ProtoBuf.PType.RegisterType("alteria.GvGDir", typeof(alteria.GvGDir), null);
        ProtoBuf.PType.RegisterType("alteria.GvGStates", typeof(alteria.GvGStates), null);
        ProtoBuf.PType.RegisterType("alteria.MapHeroUpdateDataFlag", typeof(alteria.MapHeroUpdateDataFlag), null);
    }
}
/// <summary>
/// Registers the two technology types, both with factories, following the same hook-then-Initialize
/// pattern as ILRuntime_struct.
/// </summary>
public class ILRuntime_tech
{
    /// <summary>
    /// Unity does not promise an order among methods with the same RuntimeInitializeLoadType. This
    /// hook may run before or after the ones in the other four classes, so none of these
    /// registrations should rely on another class having run first.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        ILRuntime_tech.Initialize();
    }
    public static void Initialize()
    {
        
        // Both names here come with a factory that returns a new object; neither entry passes
        // null.
        ProtoBuf.PType.RegisterType("alteria.Technology", typeof(alteria.Technology), () => { return new alteria.Technology(); });
        ProtoBuf.PType.RegisterType("alteria.TechResearchingInfo", typeof(alteria.TechResearchingInfo), () => { return new alteria.TechResearchingInfo(); });
    }
}
/// <summary>
/// Keeps the same two-method shape as the other classes, but its Initialize body contains no
/// registrations.
/// </summary>
public class ILRuntime_title
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        ILRuntime_title.Initialize();
    }
    /// <summary>
    /// Calling this, either from the hook or directly, registers no types, so it changes nothing in
    /// the RegisterType registry.
    /// </summary>
    public static void Initialize()
    {
        
    }
}
/// <summary>
/// Registers the customer and shop types. The first seven pass factories and the last six pass
/// null, in the same order as ILRuntime_struct.
/// </summary>
public class ILRuntime_trade
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        ILRuntime_trade.Initialize();
    }
    public static void Initialize()
    {
        
        // The string keys follow the same "alteria." plus class name form as the typeof argument
        // beside them. For example, "alteria.CustomerBuyData" goes with
        // typeof(alteria.CustomerBuyData).
        ProtoBuf.PType.RegisterType("alteria.CustomerBuyData", typeof(alteria.CustomerBuyData), () => { return new alteria.CustomerBuyData(); });
        ProtoBuf.PType.RegisterType("alteria.CustomerSellData", typeof(alteria.CustomerSellData), () => { return new alteria.CustomerSellData(); });
        ProtoBuf.PType.RegisterType("alteria.CustomerDialogueData", typeof(alteria.CustomerDialogueData), () => { return new alteria.CustomerDialogueData(); });
        ProtoBuf.PType.RegisterType("alteria.CustomerVisitFurnitureData", typeof(alteria.CustomerVisitFurnitureData), () => { return new alteria.CustomerVisitFurnitureData(); });
        ProtoBuf.PType.RegisterType("alteria.CustomerData", typeof(alteria.CustomerData), () => { return new alteria.CustomerData(); });
        ProtoBuf.PType.RegisterType("alteria.ShopSpecialEventEntry", typeof(alteria.ShopSpecialEventEntry), () => { return new alteria.ShopSpecialEventEntry(); });
        ProtoBuf.PType.RegisterType("alteria.ShopSpecialEventData", typeof(alteria.ShopSpecialEventData), () => { return new alteria.ShopSpecialEventData(); });
        // The remaining six names, from CustomerCreateSource to CustomerDataUpdateFlag, each pass
        // null for the factory.
        ProtoBuf.PType.RegisterType("alteria.CustomerCreateSource", typeof(alteria.CustomerCreateSource), null);
        ProtoBuf.PType.RegisterType("alteria.CustomerType", typeof(alteria.CustomerType), null);
        ProtoBuf.PType.RegisterType("alteria.TradeCostOpState", typeof(alteria.TradeCostOpState), null);
        ProtoBuf.PType.RegisterType("alteria.CustomerChatState", typeof(alteria.CustomerChatState), null);
        ProtoBuf.PType.RegisterType("alteria.CustomerStatus", typeof(alteria.CustomerStatus), null);
        ProtoBuf.PType.RegisterType("alteria.CustomerDataUpdateFlag", typeof(alteria.CustomerDataUpdateFlag), null);
    }
}
/// <summary>
/// Registers the troop and map-unit types: sixteen entries with factories followed by three with
/// null.
/// </summary>
public class ILRuntime_troop
{
    /// <summary>
    /// As with the other hooks, Unity runs this after scene load in no promised order relative to
    /// ILRuntime_struct. The duplicated names below are registered twice no matter which of the two
    /// runs first.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        ILRuntime_troop.Initialize();
    }
    public static void Initialize()
    {
        
        ProtoBuf.PType.RegisterType("alteria.TargetInfoData", typeof(alteria.TargetInfoData), () => { return new alteria.TargetInfoData(); });
        // This is the second registration of alteria.Vec3. ILRuntime_struct.Initialize makes the
        // same call, and Coord, EntityUnitMailBox and MapNumericData below are doubled the same
        // way. Any change to one list's arguments for these names should be mirrored in the other
        // so both calls stay identical.
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => { return new alteria.Vec3(); });
        ProtoBuf.PType.RegisterType("alteria.EntityUnitMailBox", typeof(alteria.EntityUnitMailBox), () => { return new alteria.EntityUnitMailBox(); });
        ProtoBuf.PType.RegisterType("alteria.TroopSoulData", typeof(alteria.TroopSoulData), () => { return new alteria.TroopSoulData(); });
        ProtoBuf.PType.RegisterType("alteria.MoveSnapshotData", typeof(alteria.MoveSnapshotData), () => { return new alteria.MoveSnapshotData(); });
        // alteria.Coord is also registered in ILRuntime_struct with the same factory lambda shape.
        ProtoBuf.PType.RegisterType("alteria.Coord", typeof(alteria.Coord), () => { return new alteria.Coord(); });
        ProtoBuf.PType.RegisterType("alteria.TroopInfoData", typeof(alteria.TroopInfoData), () => { return new alteria.TroopInfoData(); });
        ProtoBuf.PType.RegisterType("alteria.MapHeroData", typeof(alteria.MapHeroData), () => { return new alteria.MapHeroData(); });
        // alteria.MapNumericData is the fourth name here that is also registered in
        // ILRuntime_struct.
        ProtoBuf.PType.RegisterType("alteria.MapNumericData", typeof(alteria.MapNumericData), () => { return new alteria.MapNumericData(); });
        ProtoBuf.PType.RegisterType("alteria.ShipMapData", typeof(alteria.ShipMapData), () => { return new alteria.ShipMapData(); });
        ProtoBuf.PType.RegisterType("alteria.SkillTriggerData", typeof(alteria.SkillTriggerData), () => { return new alteria.SkillTriggerData(); });
        ProtoBuf.PType.RegisterType("alteria.TroopRallyInfo", typeof(alteria.TroopRallyInfo), () => { return new alteria.TroopRallyInfo(); });
        ProtoBuf.PType.RegisterType("alteria.CreateIntelligenceMonsterInfo", typeof(alteria.CreateIntelligenceMonsterInfo), () => { return new alteria.CreateIntelligenceMonsterInfo(); });
        ProtoBuf.PType.RegisterType("alteria.TroopCalcNumericExtraData", typeof(alteria.TroopCalcNumericExtraData), () => { return new alteria.TroopCalcNumericExtraData(); });
        ProtoBuf.PType.RegisterType("alteria.TroopTemplateData", typeof(alteria.TroopTemplateData), () => { return new alteria.TroopTemplateData(); });
        ProtoBuf.PType.RegisterType("alteria.TroopSnapshotData", typeof(alteria.TroopSnapshotData), () => { return new alteria.TroopSnapshotData(); });
        // The last three names pass null for the factory, which ends this class's list.
        ProtoBuf.PType.RegisterType("alteria.ResultType", typeof(alteria.ResultType), null);
        ProtoBuf.PType.RegisterType("alteria.TargetRelationType", typeof(alteria.TargetRelationType), null);
        ProtoBuf.PType.RegisterType("alteria.TroopState", typeof(alteria.TroopState), null);
    }
}
