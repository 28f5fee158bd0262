/// <summary>
/// Registers fourteen alteria message types for item updates, use, deletion, fast buying, unlocking
/// and quality upgrades with ProtoBuf.PType once the first scene loads. Unity calls the private
/// hook, which only forwards to the public Initialize. The registrations run in sequence, each
/// handing over a name, the Type and a lambda that builds a new instance per call.
/// </summary>
public class ILRuntime_Hotfix_storage
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		// UpdateItemsNtf has no request partner; every Req below is followed at once by its Ack.
		ProtoBuf.PType.RegisterType("alteria.UpdateItemsNtf",typeof(alteria.UpdateItemsNtf),()=>new alteria.UpdateItemsNtf());
		ProtoBuf.PType.RegisterType("alteria.UseItemReq",typeof(alteria.UseItemReq),()=>new alteria.UseItemReq());
		ProtoBuf.PType.RegisterType("alteria.UseItemAck",typeof(alteria.UseItemAck),()=>new alteria.UseItemAck());
		// CityUseItemReq and UseItemReq are distinct types with separate names, so each needs its
		// own entry.
		ProtoBuf.PType.RegisterType("alteria.CityUseItemReq",typeof(alteria.CityUseItemReq),()=>new alteria.CityUseItemReq());
		ProtoBuf.PType.RegisterType("alteria.CityUseItemAck",typeof(alteria.CityUseItemAck),()=>new alteria.CityUseItemAck());
		ProtoBuf.PType.RegisterType("alteria.DeleteItemReq",typeof(alteria.DeleteItemReq),()=>new alteria.DeleteItemReq());
		ProtoBuf.PType.RegisterType("alteria.DeleteItemAck",typeof(alteria.DeleteItemAck),()=>new alteria.DeleteItemAck());
		// EndowRewardNtf, between the delete and fast-buy pairs, is the second unpaired
		// notification in this list.
		ProtoBuf.PType.RegisterType("alteria.EndowRewardNtf",typeof(alteria.EndowRewardNtf),()=>new alteria.EndowRewardNtf());
		ProtoBuf.PType.RegisterType("alteria.FastBuyItemReq",typeof(alteria.FastBuyItemReq),()=>new alteria.FastBuyItemReq());
		ProtoBuf.PType.RegisterType("alteria.FastBuyItemAck",typeof(alteria.FastBuyItemAck),()=>new alteria.FastBuyItemAck());
		ProtoBuf.PType.RegisterType("alteria.SetItemUnlockReq",typeof(alteria.SetItemUnlockReq),()=>new alteria.SetItemUnlockReq());
		ProtoBuf.PType.RegisterType("alteria.SetItemUnlockAck",typeof(alteria.SetItemUnlockAck),()=>new alteria.SetItemUnlockAck());
		ProtoBuf.PType.RegisterType("alteria.UpgradeItemQualityReq",typeof(alteria.UpgradeItemQualityReq),()=>new alteria.UpgradeItemQualityReq());
		ProtoBuf.PType.RegisterType("alteria.UpgradeItemQualityAck",typeof(alteria.UpgradeItemQualityAck),()=>new alteria.UpgradeItemQualityAck());
	}
}
