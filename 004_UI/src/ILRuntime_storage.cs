/// <summary>
/// Registers the storage and item message types under their "alteria." names.
/// </summary>
public class ILRuntime_storage
{
    /// <summary>
    /// Unity runs this once the first scene has loaded, so the storage and item types are
    /// registered without a call from game code.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_storage.Initialize();
    }

    /// <summary>
    /// Registers six message types with factories that build a new instance per call, then three
    /// types with null factories whose entries carry the type alone.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.StorageData", (System.Type)typeof(alteria.StorageData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.StorageData(); }));
        ProtoBuf.PType.RegisterType("alteria.ItemData", (System.Type)typeof(alteria.ItemData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ItemData(); }));
        ProtoBuf.PType.RegisterType("alteria.AddItemDetailInfo", (System.Type)typeof(alteria.AddItemDetailInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.AddItemDetailInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ReduceItemDetailInfo", (System.Type)typeof(alteria.ReduceItemDetailInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ReduceItemDetailInfo(); }));
        // UseItemExtraInfo is also registered in ILRuntime_shop with the same type and factory, so
        // the two calls must be kept identical.
        ProtoBuf.PType.RegisterType("alteria.UseItemExtraInfo", (System.Type)typeof(alteria.UseItemExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.UseItemExtraInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.EndowItemData", (System.Type)typeof(alteria.EndowItemData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.EndowItemData(); }));
        // The null is cast to Func<IMessage> so it has the same delegate type the other calls
        // pass; none of these three entries can build an instance.
        ProtoBuf.PType.RegisterType("alteria.ItemQualityType", (System.Type)typeof(alteria.ItemQualityType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        ProtoBuf.PType.RegisterType("alteria.UpdateItemOpType", (System.Type)typeof(alteria.UpdateItemOpType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
        ProtoBuf.PType.RegisterType("alteria.UseItemTargetType", (System.Type)typeof(alteria.UseItemTargetType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
