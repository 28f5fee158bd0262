/// <summary>
/// Registers the chat and social message types under their "alteria." names, so the scripting side can
/// decode them by name.
/// </summary>
public class ILRuntime_social
{
    /// <summary>
    /// Unity calls this once the first scene has loaded, so the chat types are available by name
    /// without any startup call from game code.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Forwards to Initialize so the automatic path and a direct call register the same list.
        ILRuntime_social.Initialize();
    }

    /// <summary>
    /// Registers twenty-four types with factories and then five types with null factories; each
    /// name string must stay identical to its typeof argument's alteria name.
    /// </summary>
    public static void Initialize()
    {
        // Every factory lambda here constructs a new object on each call, so two calls to the same
        // factory never return the same message instance.
        ProtoBuf.PType.RegisterType("alteria.UpdateFastLoginPlayerIdInfoNtf", (System.Type)typeof(alteria.UpdateFastLoginPlayerIdInfoNtf), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.UpdateFastLoginPlayerIdInfoNtf(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatRoom", (System.Type)typeof(alteria.ChatRoom), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatRoom(); }));
        // Content is registered under the plain name "alteria.Content". Lookups have to use that
        // exact string.
        ProtoBuf.PType.RegisterType("alteria.Content", (System.Type)typeof(alteria.Content), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.Content(); }));
        // Each chat share type gets its own name and factory; a new share type needs its own line
        // here, because the ChatShareInfo call further down registers only that one type.
        ProtoBuf.PType.RegisterType("alteria.ChatShareEntityExtraInfo", (System.Type)typeof(alteria.ChatShareEntityExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareEntityExtraInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareEntityInfo", (System.Type)typeof(alteria.ChatShareEntityInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareEntityInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareUnionRecruitInfo", (System.Type)typeof(alteria.ChatShareUnionRecruitInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareUnionRecruitInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareMailInfo", (System.Type)typeof(alteria.ChatShareMailInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareMailInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareUnionHelpInfo", (System.Type)typeof(alteria.ChatShareUnionHelpInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareUnionHelpInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareShipEquipInfo", (System.Type)typeof(alteria.ChatShareShipEquipInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareShipEquipInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareHeroEquipInfo", (System.Type)typeof(alteria.ChatShareHeroEquipInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareHeroEquipInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareItemInfo", (System.Type)typeof(alteria.ChatShareItemInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareItemInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareHeroInfo", (System.Type)typeof(alteria.ChatShareHeroInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareHeroInfo(); }));
        // HeroExtraInfo is registered among the chat share entries, under its own alteria name and
        // with its own factory.
        ProtoBuf.PType.RegisterType("alteria.HeroExtraInfo", (System.Type)typeof(alteria.HeroExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.HeroExtraInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareActivityDonateInfo", (System.Type)typeof(alteria.ChatShareActivityDonateInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareActivityDonateInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareNewsInfo", (System.Type)typeof(alteria.ChatShareNewsInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareNewsInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareHeroSecretInfo", (System.Type)typeof(alteria.ChatShareHeroSecretInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareHeroSecretInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareVisitInfo", (System.Type)typeof(alteria.ChatShareVisitInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareVisitInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatShareHeroStickerInfo", (System.Type)typeof(alteria.ChatShareHeroStickerInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareHeroStickerInfo(); }));
        // ChatShareInfo comes after the detail types above it, but no call here uses another's
        // result, so its position in the list does not change what is passed.
        ProtoBuf.PType.RegisterType("alteria.ChatShareInfo", (System.Type)typeof(alteria.ChatShareInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatShareInfo(); }));
        // NpcChatInfo and FileChatInfo have matching NpcChatType and FileChatType entries,
        // registered with null factories at the end of the method.
        ProtoBuf.PType.RegisterType("alteria.NpcChatInfo", (System.Type)typeof(alteria.NpcChatInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.NpcChatInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.FileChatInfo", (System.Type)typeof(alteria.FileChatInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.FileChatInfo(); }));
        // ChatUserDefineInfo likewise has a ChatUserDefineType entry below, registered without a
        // factory.
        ProtoBuf.PType.RegisterType("alteria.ChatUserDefineInfo", (System.Type)typeof(alteria.ChatUserDefineInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatUserDefineInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatAnnounceMarqueeInfo", (System.Type)typeof(alteria.ChatAnnounceMarqueeInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatAnnounceMarqueeInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ChatMetaInfo", (System.Type)typeof(alteria.ChatMetaInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ChatMetaInfo(); }));
        // From here on every entry passes null as the factory, cast to Func<IMessage> so the
        // argument has the delegate type; these entries record the name and the type but give no
        // way to create an instance.
        ProtoBuf.PType.RegisterType("alteria.ChatBlockAction", (System.Type)typeof(alteria.ChatBlockAction), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        ProtoBuf.PType.RegisterType("alteria.ChatUserDefineType", (System.Type)typeof(alteria.ChatUserDefineType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        ProtoBuf.PType.RegisterType("alteria.ChatShareType", (System.Type)typeof(alteria.ChatShareType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        ProtoBuf.PType.RegisterType("alteria.NpcChatType", (System.Type)typeof(alteria.NpcChatType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        // FileChatType closes the null-factory group; each of its five entries names a type with
        // no builder.
        ProtoBuf.PType.RegisterType("alteria.FileChatType", (System.Type)typeof(alteria.FileChatType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
