/// <summary>
/// Registers four shop message types, each with a factory returning a new instance, and
/// ExchangeType with a null factory, so that entry holds only the type; all use alteria names, and
/// Unity runs the registration after the first scene loads.
/// </summary>
public class ILRuntime_shop
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_shop.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ShopItemUnitData", (System.Type)typeof(alteria.ShopItemUnitData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShopItemUnitData(); }));
        ProtoBuf.PType.RegisterType("alteria.ShopItemUseInfo", (System.Type)typeof(alteria.ShopItemUseInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShopItemUseInfo(); }));
        // ILRuntime_storage registers this same name with the same type and factory, so both calls
        // must stay in agreement.
        ProtoBuf.PType.RegisterType("alteria.UseItemExtraInfo", (System.Type)typeof(alteria.UseItemExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.UseItemExtraInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ShopItemBuyExtraInfo", (System.Type)typeof(alteria.ShopItemBuyExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShopItemBuyExtraInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ExchangeType", (System.Type)typeof(alteria.ExchangeType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
