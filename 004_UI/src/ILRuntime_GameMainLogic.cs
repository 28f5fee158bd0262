/*
 * Registers at startup the name-to-type mappings that the protobuf layer uses to build alteria
 * message objects, with one class per feature. Each class pairs a private hook, which Unity calls
 * on load, with a public Initialize that holds the PType.RegisterType calls, so the same
 * registrations can also be run by hand. Most calls pass a factory lambda that returns a new
 * instance, and the rest pass only a name and a type. The classes share no state apart from the
 * PType registry they all write to, and several have an empty Initialize.
 */
using alteria;
using ProtoBuf;
using GARBEZO.Google.Protobuf;
using UnityEngine;

/// <summary>
/// Each class here registers the wire names for one feature's messages. The string is always
/// "alteria." followed by the type name, so decoding can map a name back to the type. If a name is
/// misspelt or drifts from its type, traffic under that name cannot be built as that type.
/// </summary>
public class ILRuntime_base
{
    /// <summary>
    /// No load type is given, so the attribute defaults to
    /// RuntimeInitializeLoadType.AfterSceneLoad, and these registrations run only after the first
    /// scene has loaded. A lookup of these names before then cannot rely on this class's entries
    /// unless Initialize has been called directly. Unity finds the hook even though it is private,
    /// so no code needs to call it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Public so that code needing these names earlier than the load hook can call it itself.
    /// Nothing here stops it from also running from the hook, so in that case both paths repeat the
    /// same calls.
    /// </summary>
    public static void Initialize()
    {
        // Each factory lambda builds a fresh object every time it is invoked, so no instance is
        // shared between calls. The string, the typeof and the constructed type must all name the
        // same class. For example, pairing the Req name with the Ack type would build the wrong
        // message for that name.
        PType.RegisterType("alteria.SendReliableMessageReq", typeof(alteria.SendReliableMessageReq), () => { return new alteria.SendReliableMessageReq(); });
        PType.RegisterType("alteria.SendReliableMessageAck", typeof(alteria.SendReliableMessageAck), () => { return new alteria.SendReliableMessageAck(); });
        PType.RegisterType("alteria.ReliableMessageNtf", typeof(alteria.ReliableMessageNtf), () => { return new alteria.ReliableMessageNtf(); });
        PType.RegisterType("alteria.UpdateServerInfoNtf", typeof(alteria.UpdateServerInfoNtf), () => { return new alteria.UpdateServerInfoNtf(); });
        PType.RegisterType("alteria.UpdateSeaAreaOpenedNtf", typeof(alteria.UpdateSeaAreaOpenedNtf), () => { return new alteria.UpdateSeaAreaOpenedNtf(); });
        PType.RegisterType("alteria.UpdateSeaAreaChangedNtf", typeof(alteria.UpdateSeaAreaChangedNtf), () => { return new alteria.UpdateSeaAreaChangedNtf(); });
        PType.RegisterType("alteria.UpdateUnlockRallyMonsterLevelNtf", typeof(alteria.UpdateUnlockRallyMonsterLevelNtf), () => { return new alteria.UpdateUnlockRallyMonsterLevelNtf(); });
        PType.RegisterType("alteria.UpdateMapCmdInfosNtf", typeof(alteria.UpdateMapCmdInfosNtf), () => { return new alteria.UpdateMapCmdInfosNtf(); });
        PType.RegisterType("alteria.GMCommandInfos", typeof(alteria.GMCommandInfos), () => { return new alteria.GMCommandInfos(); });
        PType.RegisterType("alteria.UpdateCenterCmdInfosNtf", typeof(alteria.UpdateCenterCmdInfosNtf), () => { return new alteria.UpdateCenterCmdInfosNtf(); });
    }
}
public class ILRuntime_basic
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // The day, week and month update notices get three separate names, so each period's
        // message is built as its own type rather than one shared type.
        PType.RegisterType("alteria.DayUpdateNtf", typeof(alteria.DayUpdateNtf), () => { return new alteria.DayUpdateNtf(); });
        PType.RegisterType("alteria.WeekUpdateNtf", typeof(alteria.WeekUpdateNtf), () => { return new alteria.WeekUpdateNtf(); });
        PType.RegisterType("alteria.MonthUpdateNtf", typeof(alteria.MonthUpdateNtf), () => { return new alteria.MonthUpdateNtf(); });
    }
}
public class ILRuntime_blackMarket
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        PType.RegisterType("alteria.BmTaskData", typeof(alteria.BmTaskData), () => { return new alteria.BmTaskData(); });
        PType.RegisterType("alteria.BmItemInfo", typeof(alteria.BmItemInfo), () => { return new alteria.BmItemInfo(); });
        // Unlike the two calls above, these two pass no factory, so this code gives PType no way
        // to construct BmTaskState or OperateType; they are registered by name and type only.
        PType.RegisterType("alteria.BmTaskState", typeof(alteria.BmTaskState));
        PType.RegisterType("alteria.OperateType", typeof(alteria.OperateType));
    }
}
public class ILRuntime_building
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Registers nothing, so the load hook for this feature does no work. A message type added for
    /// this feature would go in this body, where the same hook picks it up.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_cache
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Ten cache records follow, covering cross-scene and per-system player data as well as
        // union and server records, and each has its own factory. A cache type left out of this
        // list gets no mapping from this class.
        PType.RegisterType("alteria.PlayerCacheCrossSceneInfo", typeof(alteria.PlayerCacheCrossSceneInfo), () => { return new alteria.PlayerCacheCrossSceneInfo(); });
        PType.RegisterType("alteria.PlayerBasicCacheInfo", typeof(alteria.PlayerBasicCacheInfo), () => { return new alteria.PlayerBasicCacheInfo(); });
        PType.RegisterType("alteria.PlayerAccountCacheInfo", typeof(alteria.PlayerAccountCacheInfo), () => { return new alteria.PlayerAccountCacheInfo(); });
        PType.RegisterType("alteria.PlayerArenaCacheInfo", typeof(alteria.PlayerArenaCacheInfo), () => { return new alteria.PlayerArenaCacheInfo(); });
        PType.RegisterType("alteria.PlayerVisitCacheInfo", typeof(alteria.PlayerVisitCacheInfo), () => { return new alteria.PlayerVisitCacheInfo(); });
        PType.RegisterType("alteria.PlayerStarfishCacheInfo", typeof(alteria.PlayerStarfishCacheInfo), () => { return new alteria.PlayerStarfishCacheInfo(); });
        PType.RegisterType("alteria.PlayerHeroStickerCacheInfo", typeof(alteria.PlayerHeroStickerCacheInfo), () => { return new alteria.PlayerHeroStickerCacheInfo(); });
        PType.RegisterType("alteria.PlayerCacheInfoNew", typeof(alteria.PlayerCacheInfoNew), () => { return new alteria.PlayerCacheInfoNew(); });
        PType.RegisterType("alteria.UnionCacheInfo", typeof(alteria.UnionCacheInfo), () => { return new alteria.UnionCacheInfo(); });
        PType.RegisterType("alteria.ServerRecordCacheInfo", typeof(alteria.ServerRecordCacheInfo), () => { return new alteria.ServerRecordCacheInfo(); });
    }
}
public class ILRuntime_chest
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Empty, so calling it, whether from the hook or by hand, changes nothing.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_clientBI
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Client-side records for clicks, events, connections, heartbeat latency, frame rate, mail
        // and surveys. Every one is given a factory, so each can be created by name in the same
        // way as the messages in ILRuntime_base.
        PType.RegisterType("alteria.UserClick", typeof(alteria.UserClick), () => { return new alteria.UserClick(); });
        PType.RegisterType("alteria.UserEvent", typeof(alteria.UserEvent), () => { return new alteria.UserEvent(); });
        PType.RegisterType("alteria.ClientNetworkInfo", typeof(alteria.ClientNetworkInfo), () => { return new alteria.ClientNetworkInfo(); });
        PType.RegisterType("alteria.ClientTCPConnect", typeof(alteria.ClientTCPConnect), () => { return new alteria.ClientTCPConnect(); });
        PType.RegisterType("alteria.ClientTCPDisconnect", typeof(alteria.ClientTCPDisconnect), () => { return new alteria.ClientTCPDisconnect(); });
        PType.RegisterType("alteria.ClientHeartbeatLatency", typeof(alteria.ClientHeartbeatLatency), () => { return new alteria.ClientHeartbeatLatency(); });
        PType.RegisterType("alteria.InGameMail", typeof(alteria.InGameMail), () => { return new alteria.InGameMail(); });
        PType.RegisterType("alteria.ClientFps", typeof(alteria.ClientFps), () => { return new alteria.ClientFps(); });
        PType.RegisterType("alteria.UserSurvey", typeof(alteria.UserSurvey), () => { return new alteria.UserSurvey(); });
    }
}
public class ILRuntime_cross
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Two cross-map records, both registered with factories, make up the whole of this
        // feature's mappings.
        PType.RegisterType("alteria.CrossMapSyncInfo", typeof(alteria.CrossMapSyncInfo), () => { return new alteria.CrossMapSyncInfo(); });
        PType.RegisterType("alteria.CrossCityInfo", typeof(alteria.CrossCityInfo), () => { return new alteria.CrossCityInfo(); });
    }
}
public class ILRuntime_dailynew
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // A daily news entry and its group type are registered separately, so each keeps its own
        // name and its own constructor.
        PType.RegisterType("alteria.DailyNewsInfo", typeof(alteria.DailyNewsInfo), () => { return new alteria.DailyNewsInfo(); });
        PType.RegisterType("alteria.DailyNewsInfoGroup", typeof(alteria.DailyNewsInfoGroup), () => { return new alteria.DailyNewsInfoGroup(); });
    }
}
public class ILRuntime_dailyTask
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        PType.RegisterType("alteria.DailyTaskData", typeof(alteria.DailyTaskData), () => { return new alteria.DailyTaskData(); });
        // DailyTaskState and DailyTaskUpdateDataFlag use the no-factory form, so DailyTaskData on
        // the line above is the only type in this class that gets a constructor delegate.
        PType.RegisterType("alteria.DailyTaskState", typeof(alteria.DailyTaskState));
        PType.RegisterType("alteria.DailyTaskUpdateDataFlag", typeof(alteria.DailyTaskUpdateDataFlag));
    }
}
public class ILRuntime_dateMemory
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        PType.RegisterType("alteria.DateMemoryActivityItem", typeof(alteria.DateMemoryActivityItem), () => { return new alteria.DateMemoryActivityItem(); });
        // MemoryChipConvertType is registered without a factory, in the same two-argument form
        // used elsewhere for names ending in State, Type, Status or Flag.
        PType.RegisterType("alteria.MemoryChipConvertType", typeof(alteria.MemoryChipConvertType));
    }
}
public class ILRuntime_event
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // This is the only registration for the feature, so the whole Initialize is a single
        // mapping.
        PType.RegisterType("alteria.EventTriggerData", typeof(alteria.EventTriggerData), () => { return new alteria.EventTriggerData(); });
    }
}
public class ILRuntime_expd
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Expedition notices, monster troop info and wonder battle records, including a Kvk
        // variant, are all registered with factories.
        PType.RegisterType("alteria.RemoveExpdTpsNtf", typeof(alteria.RemoveExpdTpsNtf), () => { return new alteria.RemoveExpdTpsNtf(); });
        PType.RegisterType("alteria.ExpdMonsterTroopInfo", typeof(alteria.ExpdMonsterTroopInfo), () => { return new alteria.ExpdMonsterTroopInfo(); });
        PType.RegisterType("alteria.KvkWonderBattleInfo", typeof(alteria.KvkWonderBattleInfo), () => { return new alteria.KvkWonderBattleInfo(); });
        // This line and the EntityMailBox line in ILRuntime_hero must stay word for word the same.
        // If only one of them changes, the final mapping depends on which of the two hooks happens
        // to run last.
        PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => { return new alteria.EntityMailBox(); });
        PType.RegisterType("alteria.WonderBattleInfo", typeof(alteria.WonderBattleInfo), () => { return new alteria.WonderBattleInfo(); });
    }
}
public class ILRuntime_explore
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Empty, like the building and chest initializers above and the gate, function-unlock and
    /// guide-task initializers below.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_fishing
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Hang-up state and its reward record, each with a factory.
        PType.RegisterType("alteria.HangupInfo", typeof(alteria.HangupInfo), () => { return new alteria.HangupInfo(); });
        PType.RegisterType("alteria.HangupRewardInfo", typeof(alteria.HangupRewardInfo), () => { return new alteria.HangupRewardInfo(); });
    }
}
public class ILRuntime_functionUnlock
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Registers nothing for this feature.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_furniture
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Furniture layout types, including the Vec3Int and Rotation value records together with
        // room, produce, endow and skin data. Every call but the last supplies a factory.
        PType.RegisterType("alteria.Furniture", typeof(alteria.Furniture), () => { return new alteria.Furniture(); });
        PType.RegisterType("alteria.Vec3Int", typeof(alteria.Vec3Int), () => { return new alteria.Vec3Int(); });
        PType.RegisterType("alteria.Rotation", typeof(alteria.Rotation), () => { return new alteria.Rotation(); });
        PType.RegisterType("alteria.FurnitureProduceData", typeof(alteria.FurnitureProduceData), () => { return new alteria.FurnitureProduceData(); });
        PType.RegisterType("alteria.EndowItemData", typeof(alteria.EndowItemData), () => { return new alteria.EndowItemData(); });
        PType.RegisterType("alteria.FloorSkinData", typeof(alteria.FloorSkinData), () => { return new alteria.FloorSkinData(); });
        PType.RegisterType("alteria.Room", typeof(alteria.Room), () => { return new alteria.Room(); });
        PType.RegisterType("alteria.FurnitureSkin", typeof(alteria.FurnitureSkin), () => { return new alteria.FurnitureSkin(); });
        // FurnitureSource takes the two-argument form, so no constructor delegate is given for it.
        PType.RegisterType("alteria.FurnitureSource", typeof(alteria.FurnitureSource));
    }
}
public class ILRuntime_gacha
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // A single gacha record, registered with a factory.
        PType.RegisterType("alteria.GachaInfo", typeof(alteria.GachaInfo), () => { return new alteria.GachaInfo(); });
    }
}
public class ILRuntime_gate
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Empty, so the hook for this feature leaves the registry untouched.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_gift
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // This is the largest group in the file, with 22 registrations: gift info and its
        // extra-info variants, purchase extras, the delivery notice, and the Ark gift config,
        // language, price and reward records. Only BuyType at the end lacks a factory.
        PType.RegisterType("alteria.GiftInfo", typeof(alteria.GiftInfo), () => { return new alteria.GiftInfo(); });
        PType.RegisterType("alteria.GiftExtraInfo", typeof(alteria.GiftExtraInfo), () => { return new alteria.GiftExtraInfo(); });
        PType.RegisterType("alteria.GiftWeeklyCardExtraInfo", typeof(alteria.GiftWeeklyCardExtraInfo), () => { return new alteria.GiftWeeklyCardExtraInfo(); });
        PType.RegisterType("alteria.GiftGrowthFoundExtraInfo", typeof(alteria.GiftGrowthFoundExtraInfo), () => { return new alteria.GiftGrowthFoundExtraInfo(); });
        PType.RegisterType("alteria.GiftChainExtraInfo", typeof(alteria.GiftChainExtraInfo), () => { return new alteria.GiftChainExtraInfo(); });
        PType.RegisterType("alteria.ArkGiftTemplateInfo", typeof(alteria.ArkGiftTemplateInfo), () => { return new alteria.ArkGiftTemplateInfo(); });
        PType.RegisterType("alteria.GiftRecommendExtraInfo", typeof(alteria.GiftRecommendExtraInfo), () => { return new alteria.GiftRecommendExtraInfo(); });
        PType.RegisterType("alteria.GiftTaskExtraInfo", typeof(alteria.GiftTaskExtraInfo), () => { return new alteria.GiftTaskExtraInfo(); });
        PType.RegisterType("alteria.GiftArkExtraInfo", typeof(alteria.GiftArkExtraInfo), () => { return new alteria.GiftArkExtraInfo(); });
        PType.RegisterType("alteria.GiftRecommendShowInfo", typeof(alteria.GiftRecommendShowInfo), () => { return new alteria.GiftRecommendShowInfo(); });
        PType.RegisterType("alteria.GiftRewardItem", typeof(alteria.GiftRewardItem), () => { return new alteria.GiftRewardItem(); });
        PType.RegisterType("alteria.BuyGiftPiggyExtraInfo", typeof(alteria.BuyGiftPiggyExtraInfo), () => { return new alteria.BuyGiftPiggyExtraInfo(); });
        PType.RegisterType("alteria.BuyGiftSelfSelectExtraInfo", typeof(alteria.BuyGiftSelfSelectExtraInfo), () => { return new alteria.BuyGiftSelfSelectExtraInfo(); });
        PType.RegisterType("alteria.BuyGiftExtraInfo", typeof(alteria.BuyGiftExtraInfo), () => { return new alteria.BuyGiftExtraInfo(); });
        PType.RegisterType("alteria.DeliveryProductNtf", typeof(alteria.DeliveryProductNtf), () => { return new alteria.DeliveryProductNtf(); });
        PType.RegisterType("alteria.ArkGiftLanguagesDesc", typeof(alteria.ArkGiftLanguagesDesc), () => { return new alteria.ArkGiftLanguagesDesc(); });
        PType.RegisterType("alteria.ArkGiftConfigParam", typeof(alteria.ArkGiftConfigParam), () => { return new alteria.ArkGiftConfigParam(); });
        PType.RegisterType("alteria.ArkGiftConfig", typeof(alteria.ArkGiftConfig), () => { return new alteria.ArkGiftConfig(); });
        PType.RegisterType("alteria.ArkGiftPrice", typeof(alteria.ArkGiftPrice), () => { return new alteria.ArkGiftPrice(); });
        PType.RegisterType("alteria.ArkGiftRewardItem", typeof(alteria.ArkGiftRewardItem), () => { return new alteria.ArkGiftRewardItem(); });
        PType.RegisterType("alteria.ArkGiftReward", typeof(alteria.ArkGiftReward), () => { return new alteria.ArkGiftReward(); });
        // As with the other no-factory entries, only the name and type are recorded for BuyType.
        PType.RegisterType("alteria.BuyType", typeof(alteria.BuyType));
    }
}
public class ILRuntime_gm
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // The GM command request and its Ack get separate names, so a reply arriving under the Ack
        // name is built as GmCmdAck and not as the request type.
        PType.RegisterType("alteria.GmCmdReq", typeof(alteria.GmCmdReq), () => { return new alteria.GmCmdReq(); });
        PType.RegisterType("alteria.GmCmdAck", typeof(alteria.GmCmdAck), () => { return new alteria.GmCmdAck(); });
    }
}
public class ILRuntime_guide
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // The guide task record gets a factory, while its status on the next line does not.
        PType.RegisterType("alteria.GuideTask", typeof(alteria.GuideTask), () => { return new alteria.GuideTask(); });
        PType.RegisterType("alteria.GuideTaskStatus", typeof(alteria.GuideTaskStatus));
    }
}
public class ILRuntime_guideTask
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    /// <summary>
    /// Empty, and separate from ILRuntime_guide above, which holds the guide task registrations.
    /// </summary>
    public static void Initialize()
    {

    }
}
public class ILRuntime_hero
{
    [RuntimeInitializeOnLoadMethod]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // Hero, story, skill-trigger, map and equipment records, plus Coord and a skill-trigger
        // update notice. Every call in this method except the last passes a factory.
        PType.RegisterType("alteria.HeroData", typeof(alteria.HeroData), () => { return new alteria.HeroData(); });
        PType.RegisterType("alteria.HeroStoryData", typeof(alteria.HeroStoryData), () => { return new alteria.HeroStoryData(); });
        PType.RegisterType("alteria.SkillTriggerData", typeof(alteria.SkillTriggerData), () => { return new alteria.SkillTriggerData(); });
        PType.RegisterType("alteria.MapHeroData", typeof(alteria.MapHeroData), () => { return new alteria.MapHeroData(); });
        PType.RegisterType("alteria.HeroMapEquipData", typeof(alteria.HeroMapEquipData), () => { return new alteria.HeroMapEquipData(); });
        PType.RegisterType("alteria.SpecialSkillExtraData", typeof(alteria.SpecialSkillExtraData), () => { return new alteria.SpecialSkillExtraData(); });
        PType.RegisterType("alteria.Coord", typeof(alteria.Coord), () => { return new alteria.Coord(); });
        // The same name and type are also registered in ILRuntime_expd, and Unity gives no fixed
        // order among load-time hooks in different classes. Both calls supply a factory that
        // builds a new alteria.EntityMailBox, so either order leaves the same mapping, as long as the
        // two calls keep the same name, type and factory.
        PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => { return new alteria.EntityMailBox(); });
        PType.RegisterType("alteria.UpdateSkillTriggerInfosNtf", typeof(alteria.UpdateSkillTriggerInfosNtf), () => { return new alteria.UpdateSkillTriggerInfosNtf(); });
        // SkillAutoUseType, the last entry in the file, uses the two-argument form with no
        // factory.
        PType.RegisterType("alteria.SkillAutoUseType", typeof(alteria.SkillAutoUseType));
    }
}
