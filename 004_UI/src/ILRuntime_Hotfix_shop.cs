/// <summary>
/// Registers seven shop-related alteria message types with ProtoBuf.PType, each keyed by its
/// namespace-qualified name and paired with a factory lambda that returns a fresh instance on every
/// call, through a private hook Unity fires after the first scene loads.
/// </summary>
public class ILRuntime_Hotfix_shop
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		// Unity sets no order among RuntimeInitializeOnLoadMethod hooks, so these registrations
		// must not count on any other registration class having run first.
		ProtoBuf.PType.RegisterType("alteria.ShopIdTimeUpDateNtf",typeof(alteria.ShopIdTimeUpDateNtf),()=>new alteria.ShopIdTimeUpDateNtf());
		ProtoBuf.PType.RegisterType("alteria.ShopItemBuyItemReq",typeof(alteria.ShopItemBuyItemReq),()=>new alteria.ShopItemBuyItemReq());
		ProtoBuf.PType.RegisterType("alteria.ShopItemBuyItemAck",typeof(alteria.ShopItemBuyItemAck),()=>new alteria.ShopItemBuyItemAck());
		ProtoBuf.PType.RegisterType("alteria.ShopItemRefreshNtf",typeof(alteria.ShopItemRefreshNtf),()=>new alteria.ShopItemRefreshNtf());
		ProtoBuf.PType.RegisterType("alteria.PieceExchangeReq",typeof(alteria.PieceExchangeReq),()=>new alteria.PieceExchangeReq());
		ProtoBuf.PType.RegisterType("alteria.PieceExchangeAck",typeof(alteria.PieceExchangeAck),()=>new alteria.PieceExchangeAck());
		ProtoBuf.PType.RegisterType("alteria.AddShopPayPointNtf",typeof(alteria.AddShopPayPointNtf),()=>new alteria.AddShopPayPointNtf());
	}
}
