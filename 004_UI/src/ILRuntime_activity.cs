/*
 * Registers fifty-two message types with ProtoBuf.PType in one pass. Fifty-one of the entries pair
 * a namespace-qualified name with its Type and a factory lambda that returns a new instance.
 * ActivityState, the last entry, is registered with a null factory. Unity calls
 * ILRuntime_Initialize after the first scene loads, which forwards to the public Initialize, and
 * no state is kept between calls.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_activity
{
    /// <summary>
    /// The RuntimeInitializeOnLoadMethod attribute with AfterSceneLoad makes Unity call this
    /// private static method once the first scene has loaded. It needs no caller in game code.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    /// <summary>
    /// Initialize is public, so it can also be called directly. It holds no guard flag, and each
    /// call runs every registration below again.
    /// </summary>
    public static void Initialize()
    {
        // Each factory is a lambda with no parameters that captures nothing and returns a new
        // object. Any number of instances can be created through one registration, and none of
        // them are shared.
        ProtoBuf.PType.RegisterType("alteria.ActivitySubItem", typeof(alteria.ActivitySubItem), () =>
        {
            return new alteria.ActivitySubItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivitySubProgressItem", typeof(alteria.ActivitySubProgressItem), () =>
        {
            return new alteria.ActivitySubProgressItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityStageItem", typeof(alteria.ActivityStageItem), () =>
        {
            return new alteria.ActivityStageItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityProgressItem", typeof(alteria.ActivityProgressItem), () =>
        {
            return new alteria.ActivityProgressItem();
        });
        // The name string in each call is the namespace-qualified form of the type in typeof. The
        // compiler verifies typeof and new but not the string literal, so a typo in the string
        // alone still builds.
        ProtoBuf.PType.RegisterType("alteria.ActivityLuckyWheelData", typeof(alteria.ActivityLuckyWheelData), () =>
        {
            return new alteria.ActivityLuckyWheelData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityKvkBpData", typeof(alteria.ActivityKvkBpData), () =>
        {
            return new alteria.ActivityKvkBpData();
        });
        ProtoBuf.PType.RegisterType("alteria.ArkActivityData", typeof(alteria.ArkActivityData), () =>
        {
            return new alteria.ArkActivityData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityExchangeData", typeof(alteria.ActivityExchangeData), () =>
        {
            return new alteria.ActivityExchangeData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityCraftingData", typeof(alteria.ActivityCraftingData), () =>
        {
            return new alteria.ActivityCraftingData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityCraftingRecordItem", typeof(alteria.ActivityCraftingRecordItem), () =>
        {
            return new alteria.ActivityCraftingRecordItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityFishingData", typeof(alteria.ActivityFishingData), () =>
        {
            return new alteria.ActivityFishingData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityShipEquipExerciseData", typeof(alteria.ActivityShipEquipExerciseData), () =>
        {
            return new alteria.ActivityShipEquipExerciseData();
        });
        // SubShipEquipExerciseData is registered right after ActivityShipEquipExerciseData. Every
        // type that takes part needs its own registration, so a nested type is not covered by its
        // outer type's entry.
        ProtoBuf.PType.RegisterType("alteria.SubShipEquipExerciseData", typeof(alteria.SubShipEquipExerciseData), () =>
        {
            return new alteria.SubShipEquipExerciseData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityInvadeData", typeof(alteria.ActivityInvadeData), () =>
        {
            return new alteria.ActivityInvadeData();
        });
        ProtoBuf.PType.RegisterType("alteria.InvadeActivityBasicData", typeof(alteria.InvadeActivityBasicData), () =>
        {
            return new alteria.InvadeActivityBasicData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityKvkData", typeof(alteria.ActivityKvkData), () =>
        {
            return new alteria.ActivityKvkData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityKvkSeasonData", typeof(alteria.ActivityKvkSeasonData), () =>
        {
            return new alteria.ActivityKvkSeasonData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityReviveData", typeof(alteria.ActivityReviveData), () =>
        {
            return new alteria.ActivityReviveData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityWonderData", typeof(alteria.ActivityWonderData), () =>
        {
            return new alteria.ActivityWonderData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityVisitPackData", typeof(alteria.ActivityVisitPackData), () =>
        {
            return new alteria.ActivityVisitPackData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityLevelGrowthInfo", typeof(alteria.ActivityLevelGrowthInfo), () =>
        {
            return new alteria.ActivityLevelGrowthInfo();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityProgressPackDayItem", typeof(alteria.ActivityProgressPackDayItem), () =>
        {
            return new alteria.ActivityProgressPackDayItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityProgressPackData", typeof(alteria.ActivityProgressPackData), () =>
        {
            return new alteria.ActivityProgressPackData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityGvGData", typeof(alteria.ActivityGvGData), () =>
        {
            return new alteria.ActivityGvGData();
        });
        // GvG types are registered in this same Initialize as the activity types. A new type may
        // be added at any point in the list, provided it follows the three-part form.
        ProtoBuf.PType.RegisterType("alteria.GvGDirSimpleTroopInfos", typeof(alteria.GvGDirSimpleTroopInfos), () =>
        {
            return new alteria.GvGDirSimpleTroopInfos();
        });
        ProtoBuf.PType.RegisterType("alteria.GvGScheduleBattleResultInfo", typeof(alteria.GvGScheduleBattleResultInfo), () =>
        {
            return new alteria.GvGScheduleBattleResultInfo();
        });
        // MapNumericData follows the same pattern as its neighbours: a name string, a typeof and a
        // factory lambda that returns a new instance.
        ProtoBuf.PType.RegisterType("alteria.MapNumericData", typeof(alteria.MapNumericData), () =>
        {
            return new alteria.MapNumericData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityItem", typeof(alteria.ActivityItem), () =>
        {
            return new alteria.ActivityItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityDiamondRebateData", typeof(alteria.ActivityDiamondRebateData), () =>
        {
            return new alteria.ActivityDiamondRebateData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityUnionMergeData", typeof(alteria.ActivityUnionMergeData), () =>
        {
            return new alteria.ActivityUnionMergeData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityUnderpantsData", typeof(alteria.ActivityUnderpantsData), () =>
        {
            return new alteria.ActivityUnderpantsData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolData", typeof(alteria.ActivityWishingPoolData), () =>
        {
            return new alteria.ActivityWishingPoolData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityDwarfData", typeof(alteria.ActivityDwarfData), () =>
        {
            return new alteria.ActivityDwarfData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityScoreGuildInternalData", typeof(alteria.ActivityScoreGuildInternalData), () =>
        {
            return new alteria.ActivityScoreGuildInternalData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroChampionRoadData", typeof(alteria.ActivityHeroChampionRoadData), () =>
        {
            return new alteria.ActivityHeroChampionRoadData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroVerifyData", typeof(alteria.ActivityHeroVerifyData), () =>
        {
            return new alteria.ActivityHeroVerifyData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityWonderInfo", typeof(alteria.ActivityWonderInfo), () =>
        {
            return new alteria.ActivityWonderInfo();
        });
        // Vec3 is registered here too, so this method covers more than the activity types. To
        // remove it safely, first check that no other Initialize registers the same name.
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () =>
        {
            return new alteria.Vec3();
        });
        ProtoBuf.PType.RegisterType("alteria.ArkActivityItemData", typeof(alteria.ArkActivityItemData), () =>
        {
            return new alteria.ArkActivityItemData();
        });
        // Requests and their acknowledgements are registered as two separate types. Each of the
        // four Ark pairs below therefore takes two calls.
        ProtoBuf.PType.RegisterType("alteria.GetArkActivitiesStatusReq", typeof(alteria.GetArkActivitiesStatusReq), () =>
        {
            return new alteria.GetArkActivitiesStatusReq();
        });
        ProtoBuf.PType.RegisterType("alteria.GetArkActivitiesStatusAck", typeof(alteria.GetArkActivitiesStatusAck), () =>
        {
            return new alteria.GetArkActivitiesStatusAck();
        });
        ProtoBuf.PType.RegisterType("alteria.UpdateArkActivityStatusReq", typeof(alteria.UpdateArkActivityStatusReq), () =>
        {
            return new alteria.UpdateArkActivityStatusReq();
        });
        ProtoBuf.PType.RegisterType("alteria.UpdateArkActivityStatusAck", typeof(alteria.UpdateArkActivityStatusAck), () =>
        {
            return new alteria.UpdateArkActivityStatusAck();
        });
        ProtoBuf.PType.RegisterType("alteria.DeployArkActivityReq", typeof(alteria.DeployArkActivityReq), () =>
        {
            return new alteria.DeployArkActivityReq();
        });
        ProtoBuf.PType.RegisterType("alteria.DeployArkActivityAck", typeof(alteria.DeployArkActivityAck), () =>
        {
            return new alteria.DeployArkActivityAck();
        });
        // The ServerActivity types have the same shape as the rest. Only the name, type and
        // constructor change from one entry to the next.
        ProtoBuf.PType.RegisterType("alteria.ServerActivityCraftingBestRecordItem", typeof(alteria.ServerActivityCraftingBestRecordItem), () =>
        {
            return new alteria.ServerActivityCraftingBestRecordItem();
        });
        ProtoBuf.PType.RegisterType("alteria.ServerActivityBaseInfo", typeof(alteria.ServerActivityBaseInfo), () =>
        {
            return new alteria.ServerActivityBaseInfo();
        });
        // HeroSkillRecord and EndowItemData are registered in the same call sequence. Their
        // position in the list has no effect on the other entries in this method.
        ProtoBuf.PType.RegisterType("alteria.HeroSkillRecord", typeof(alteria.HeroSkillRecord), () =>
        {
            return new alteria.HeroSkillRecord();
        });
        ProtoBuf.PType.RegisterType("alteria.EndowItemData", typeof(alteria.EndowItemData), () =>
        {
            return new alteria.EndowItemData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolRewardData", typeof(alteria.ActivityWishingPoolRewardData), () =>
        {
            return new alteria.ActivityWishingPoolRewardData();
        });
        // This is the last entry that passes a factory. Every entry from the first one down to
        // here builds its instance with new in the same way.
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolDrawRecord", typeof(alteria.ActivityWishingPoolDrawRecord), () =>
        {
            return new alteria.ActivityWishingPoolDrawRecord();
        });
        // Unlike the entries above, this one passes null instead of a factory delegate, so no
        // creation function is registered for this name.
        ProtoBuf.PType.RegisterType("alteria.ActivityState", typeof(alteria.ActivityState), null);
    }
}
