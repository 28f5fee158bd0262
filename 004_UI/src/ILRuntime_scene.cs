/// <summary>
/// Registers the map scene message types with ProtoBuf.PType under their fully qualified "alteria."
/// names, so a lookup by that name can find both the type and a way to build it.
/// </summary>
public class ILRuntime_scene
{
    /// <summary>
    /// Unity calls this private static method on its own once the first scene has loaded, so the
    /// registrations below need no caller in game code; without the attribute, Initialize would run
    /// only when something calls it directly.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Forwards to the public Initialize so the automatic startup path and any direct caller
        // run the same list; calling it both ways hands each name to RegisterType a second time.
        ILRuntime_scene.Initialize();
    }

    /// <summary>
    /// Makes one RegisterType call per type, each pairing a name string with the matching typeof
    /// and a factory; no two calls here share a name and none uses another's result, so the order
    /// of the lines carries no meaning within this method.
    /// </summary>
    public static void Initialize()
    {
        // Each factory lambda builds a new instance every time it is invoked, so two calls to it
        // never return the same MapSceneData; the explicit cast turns the lambda into a
        // Func<IMessage>. The string must stay identical to the type's alteria-qualified name, or
        // a lookup by that name will not reach this type.
        ProtoBuf.PType.RegisterType("alteria.MapSceneData", (System.Type)typeof(alteria.MapSceneData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneBasicData", (System.Type)typeof(alteria.MapSceneBasicData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneBasicData(); }));
        ProtoBuf.PType.RegisterType("alteria.Vec3", (System.Type)typeof(alteria.Vec3), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.Vec3(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneOwnerInfo", (System.Type)typeof(alteria.MapSceneOwnerInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneOwnerInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneCrossData", (System.Type)typeof(alteria.MapSceneCrossData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneCrossData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdData", (System.Type)typeof(alteria.MapSceneExpdData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdLogData", (System.Type)typeof(alteria.MapSceneExpdLogData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdLogData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdTileData", (System.Type)typeof(alteria.MapSceneExpdTileData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdTileData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdMonsterData", (System.Type)typeof(alteria.MapSceneExpdMonsterData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdMonsterData(); }));
        ProtoBuf.PType.RegisterType("alteria.EntityUnitMailBox", (System.Type)typeof(alteria.EntityUnitMailBox), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.EntityUnitMailBox(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneInvasionData", (System.Type)typeof(alteria.MapSceneInvasionData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneInvasionData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneKvkData", (System.Type)typeof(alteria.MapSceneKvkData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneKvkData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneKvkWonderData", (System.Type)typeof(alteria.MapSceneKvkWonderData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneKvkWonderData(); }));
        ProtoBuf.PType.RegisterType("alteria.ExpdTileInfo", (System.Type)typeof(alteria.ExpdTileInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ExpdTileInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ExpdMonsterTroopInfo", (System.Type)typeof(alteria.ExpdMonsterTroopInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ExpdMonsterTroopInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.SeaAreaPlayerUnlockQuestInfo", (System.Type)typeof(alteria.SeaAreaPlayerUnlockQuestInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.SeaAreaPlayerUnlockQuestInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.UpdateSeaAreaUnlockQuestInfoNtf", (System.Type)typeof(alteria.UpdateSeaAreaUnlockQuestInfoNtf), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.UpdateSeaAreaUnlockQuestInfoNtf(); }));
        ProtoBuf.PType.RegisterType("alteria.UpdateSceneLoadNtf", (System.Type)typeof(alteria.UpdateSceneLoadNtf), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.UpdateSceneLoadNtf(); }));
        ProtoBuf.PType.RegisterType("alteria.SceneLoadData", (System.Type)typeof(alteria.SceneLoadData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.SceneLoadData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdLogInfo", (System.Type)typeof(alteria.MapSceneExpdLogInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdLogInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.MapSceneExpdLogListInfo", (System.Type)typeof(alteria.MapSceneExpdLogListInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MapSceneExpdLogListInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.MessageBoardInfo", (System.Type)typeof(alteria.MessageBoardInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MessageBoardInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.MessageBoardItem", (System.Type)typeof(alteria.MessageBoardItem), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.MessageBoardItem(); }));
        // SceneMode is the one entry here given a null factory, cast to the delegate type so the
        // argument has the same type the other calls pass; its entry carries the name and the type
        // but no way to build an instance, so code that looks it up by name cannot create one from
        // it.
        ProtoBuf.PType.RegisterType("alteria.SceneMode", (System.Type)typeof(alteria.SceneMode), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
