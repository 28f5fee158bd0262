using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
#if !UNITY_5_3_OR_NEWER || NETFX_CORE
using StringWriter = System.IO.StringWriter;
#else
using StringWriter = System.IO.StringWriter;
#endif

public class ILRuntime_unit 
{
    
[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
    	ProtoBuf.PType.RegisterType("alteria.CreateUnitsNtf", typeof(alteria.CreateUnitsNtf), () => new alteria.CreateUnitsNtf());
    ProtoBuf.PType.RegisterType("alteria.DestroyUnitsNtf", typeof(alteria.DestroyUnitsNtf), () => new alteria.DestroyUnitsNtf());
    ProtoBuf.PType.RegisterType("alteria.DestroyUnitNtf", typeof(alteria.DestroyUnitNtf), () => new alteria.DestroyUnitNtf());
    ProtoBuf.PType.RegisterType("alteria.UnitInfo", typeof(alteria.UnitInfo), () => new alteria.UnitInfo());
    ProtoBuf.PType.RegisterType("alteria.Coord", typeof(alteria.Coord), () => new alteria.Coord());
    ProtoBuf.PType.RegisterType("alteria.Rotation", typeof(alteria.Rotation), () => new alteria.Rotation());
    ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => new alteria.Vec3());
    ProtoBuf.PType.RegisterType("alteria.TroopUnitInfo", typeof(alteria.TroopUnitInfo), () => new alteria.TroopUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.WonderUnitInfo", typeof(alteria.WonderUnitInfo), () => new alteria.WonderUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.CityUnitInfo", typeof(alteria.CityUnitInfo), () => new alteria.CityUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BattleUnitInfo", typeof(alteria.BattleUnitInfo), () => new alteria.BattleUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.MovementUnitInfo", typeof(alteria.MovementUnitInfo), () => new alteria.MovementUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.MonsterUnitInfo", typeof(alteria.MonsterUnitInfo), () => new alteria.MonsterUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.QuestUnitInfo", typeof(alteria.QuestUnitInfo), () => new alteria.QuestUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BuildingUnitInfo", typeof(alteria.BuildingUnitInfo), () => new alteria.BuildingUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BossUnitInfo", typeof(alteria.BossUnitInfo), () => new alteria.BossUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.UnionShipUnitInfo", typeof(alteria.UnionShipUnitInfo), () => new alteria.UnionShipUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.UnionPirateUnitInfo", typeof(alteria.UnionPirateUnitInfo), () => new alteria.UnionPirateUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ShieldUnitInfo", typeof(alteria.ShieldUnitInfo), () => new alteria.ShieldUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.CrossUnitInfo", typeof(alteria.CrossUnitInfo), () => new alteria.CrossUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.KvkTowerUnitInfo", typeof(alteria.KvkTowerUnitInfo), () => new alteria.KvkTowerUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.KvkActivityUnitInfo", typeof(alteria.KvkActivityUnitInfo), () => new alteria.KvkActivityUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BattleTroopInfo", typeof(alteria.BattleTroopInfo), () => new alteria.BattleTroopInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdUnionBaseInfo", typeof(alteria.ExpdUnionBaseInfo), () => new alteria.ExpdUnionBaseInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdTileUnitInfo", typeof(alteria.ExpdTileUnitInfo), () => new alteria.ExpdTileUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdTpUnitInfo", typeof(alteria.ExpdTpUnitInfo), () => new alteria.ExpdTpUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdMonsterUnitInfo", typeof(alteria.ExpdMonsterUnitInfo), () => new alteria.ExpdMonsterUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdMonumentUnitInfo", typeof(alteria.ExpdMonumentUnitInfo), () => new alteria.ExpdMonumentUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.EntityUnitMailBox", typeof(alteria.EntityUnitMailBox), () => new alteria.EntityUnitMailBox());
    ProtoBuf.PType.RegisterType("alteria.ExpdThroneUnitInfo", typeof(alteria.ExpdThroneUnitInfo), () => new alteria.ExpdThroneUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.VoteUnitInfo", typeof(alteria.VoteUnitInfo), () => new alteria.VoteUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BuffUnitInfo", typeof(alteria.BuffUnitInfo), () => new alteria.BuffUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ActivityTopInfo", typeof(alteria.ActivityTopInfo), () => new alteria.ActivityTopInfo());
    ProtoBuf.PType.RegisterType("alteria.ActivityTopPlayerInfos", typeof(alteria.ActivityTopPlayerInfos), () => new alteria.ActivityTopPlayerInfos());
    ProtoBuf.PType.RegisterType("alteria.ActivityTopPlayerInfo", typeof(alteria.ActivityTopPlayerInfo), () => new alteria.ActivityTopPlayerInfo());
    ProtoBuf.PType.RegisterType("alteria.PassiveSkillCityData", typeof(alteria.PassiveSkillCityData), () => new alteria.PassiveSkillCityData());
    ProtoBuf.PType.RegisterType("alteria.VoteUnions", typeof(alteria.VoteUnions), () => new alteria.VoteUnions());
    ProtoBuf.PType.RegisterType("alteria.BattleFightInfo", typeof(alteria.BattleFightInfo), () => new alteria.BattleFightInfo());
    ProtoBuf.PType.RegisterType("alteria.MapRankData", typeof(alteria.MapRankData), () => new alteria.MapRankData());
    ProtoBuf.PType.RegisterType("alteria.ExpdCrowdMonsterUnitInfo", typeof(alteria.ExpdCrowdMonsterUnitInfo), () => new alteria.ExpdCrowdMonsterUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.ExpdBattleFieldInfo", typeof(alteria.ExpdBattleFieldInfo), () => new alteria.ExpdBattleFieldInfo());
    ProtoBuf.PType.RegisterType("alteria.TroopInfoData", typeof(alteria.TroopInfoData), () => new alteria.TroopInfoData());
    ProtoBuf.PType.RegisterType("alteria.RefreshExpdMonsterInfo", typeof(alteria.RefreshExpdMonsterInfo), () => new alteria.RefreshExpdMonsterInfo());
    ProtoBuf.PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => new alteria.EntityMailBox());
    ProtoBuf.PType.RegisterType("alteria.TroopPlayerInfo", typeof(alteria.TroopPlayerInfo), () => new alteria.TroopPlayerInfo());
    ProtoBuf.PType.RegisterType("alteria.TroopExploreInfo", typeof(alteria.TroopExploreInfo), () => new alteria.TroopExploreInfo());
    ProtoBuf.PType.RegisterType("alteria.TroopEmojiInfo", typeof(alteria.TroopEmojiInfo), () => new alteria.TroopEmojiInfo());
    ProtoBuf.PType.RegisterType("alteria.TroopManagerFollowerUnitInfo", typeof(alteria.TroopManagerFollowerUnitInfo), () => new alteria.TroopManagerFollowerUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.TroopBoomExtraInfo", typeof(alteria.TroopBoomExtraInfo), () => new alteria.TroopBoomExtraInfo());
    ProtoBuf.PType.RegisterType("alteria.RallyTroopUnitInfo", typeof(alteria.RallyTroopUnitInfo), () => new alteria.RallyTroopUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.BattleFightData", typeof(alteria.BattleFightData), () => new alteria.BattleFightData());
    ProtoBuf.PType.RegisterType("alteria.UnitFightSummary", typeof(alteria.UnitFightSummary), () => new alteria.UnitFightSummary());
    ProtoBuf.PType.RegisterType("alteria.TroopFinishInfo", typeof(alteria.TroopFinishInfo), () => new alteria.TroopFinishInfo());
    ProtoBuf.PType.RegisterType("alteria.BuildingUnionTrapInfo", typeof(alteria.BuildingUnionTrapInfo), () => new alteria.BuildingUnionTrapInfo());
    ProtoBuf.PType.RegisterType("alteria.MapNumericData", typeof(alteria.MapNumericData), () => new alteria.MapNumericData());
    ProtoBuf.PType.RegisterType("alteria.PackRallyMonsterInfo", typeof(alteria.PackRallyMonsterInfo), () => new alteria.PackRallyMonsterInfo());
    ProtoBuf.PType.RegisterType("alteria.PlayerSummaryUnionInfo", typeof(alteria.PlayerSummaryUnionInfo), () => new alteria.PlayerSummaryUnionInfo());
    ProtoBuf.PType.RegisterType("alteria.PassiveSkillExtraData", typeof(alteria.PassiveSkillExtraData), () => new alteria.PassiveSkillExtraData());
    ProtoBuf.PType.RegisterType("alteria.WonderOccupyRecord", typeof(alteria.WonderOccupyRecord), () => new alteria.WonderOccupyRecord());
    ProtoBuf.PType.RegisterType("alteria.QuestTroopInfo", typeof(alteria.QuestTroopInfo), () => new alteria.QuestTroopInfo());
    ProtoBuf.PType.RegisterType("alteria.UpdateUnitPosNtf", typeof(alteria.UpdateUnitPosNtf), () => new alteria.UpdateUnitPosNtf());
    ProtoBuf.PType.RegisterType("alteria.UnitSummary", typeof(alteria.UnitSummary), () => new alteria.UnitSummary());
    ProtoBuf.PType.RegisterType("alteria.UnitShortSummary", typeof(alteria.UnitShortSummary), () => new alteria.UnitShortSummary());
    ProtoBuf.PType.RegisterType("alteria.UpdateTaskProgressNtf", typeof(alteria.UpdateTaskProgressNtf), () => new alteria.UpdateTaskProgressNtf());
    ProtoBuf.PType.RegisterType("alteria.SpecialUnionWarRallyInfo", typeof(alteria.SpecialUnionWarRallyInfo), () => new alteria.SpecialUnionWarRallyInfo());
    ProtoBuf.PType.RegisterType("alteria.UnionWarRallyMember", typeof(alteria.UnionWarRallyMember), () => new alteria.UnionWarRallyMember());
    ProtoBuf.PType.RegisterType("alteria.TargetInfoData", typeof(alteria.TargetInfoData), () => new alteria.TargetInfoData());
    ProtoBuf.PType.RegisterType("alteria.MiniMapUnitInfo", typeof(alteria.MiniMapUnitInfo), () => new alteria.MiniMapUnitInfo());
    ProtoBuf.PType.RegisterType("alteria.UnitSkinChangedNtf", typeof(alteria.UnitSkinChangedNtf), () => new alteria.UnitSkinChangedNtf());
    ProtoBuf.PType.RegisterType("alteria.ScoutInfo", typeof(alteria.ScoutInfo), () => new alteria.ScoutInfo());
    ProtoBuf.PType.RegisterType("alteria.UnionPirateState", typeof(alteria.UnionPirateState), null);
    ProtoBuf.PType.RegisterType("alteria.WonderState", typeof(alteria.WonderState), null);
    ProtoBuf.PType.RegisterType("alteria.MonsterCreateSource", typeof(alteria.MonsterCreateSource), null);
    }
}
