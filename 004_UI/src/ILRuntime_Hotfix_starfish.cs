/// <summary>
/// Registers seven starfish-related alteria message types with ProtoBuf.PType after the first scene
/// loads; the private hook only forwards to Initialize.
/// </summary>
public class ILRuntime_Hotfix_starfish
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	/// <summary>
	/// Each string repeats the namespace-qualified name used in typeof on the same line, so
	/// renaming a type means editing both.
	/// </summary>
	public static void Initialize()
	{
		// Buy and sell each get a Req and Ack pair; the three Update notifications that follow
		// have no partner.
		ProtoBuf.PType.RegisterType("alteria.BuyStarfishReq",typeof(alteria.BuyStarfishReq),()=>new alteria.BuyStarfishReq());
		ProtoBuf.PType.RegisterType("alteria.BuyStarfishAck",typeof(alteria.BuyStarfishAck),()=>new alteria.BuyStarfishAck());
		ProtoBuf.PType.RegisterType("alteria.SellStarfishReq",typeof(alteria.SellStarfishReq),()=>new alteria.SellStarfishReq());
		ProtoBuf.PType.RegisterType("alteria.SellStarfishAck",typeof(alteria.SellStarfishAck),()=>new alteria.SellStarfishAck());
		ProtoBuf.PType.RegisterType("alteria.UpdateStarfishBuyInfoNtf",typeof(alteria.UpdateStarfishBuyInfoNtf),()=>new alteria.UpdateStarfishBuyInfoNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateStarfishSellCountNtf",typeof(alteria.UpdateStarfishSellCountNtf),()=>new alteria.UpdateStarfishSellCountNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateStarfishNpcInfoNtf",typeof(alteria.UpdateStarfishNpcInfoNtf),()=>new alteria.UpdateStarfishNpcInfoNtf());
	}
}
