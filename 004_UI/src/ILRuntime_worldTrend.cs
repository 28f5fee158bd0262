using MongoDB.Bson;
using GARBEZO.Google.Protobuf;

#if !UNITY_5_3_OR_NEWER || NETFX_CORE
using StringWriter = System.IO.StringWriter;
#else
using StringWriter = System.IO.StringWriter;
#endif

public class ILRuntime_worldTrend
{

	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.WorldTrendSelfProgressItem", typeof(alteria.WorldTrendSelfProgressItem),
			() => new alteria.WorldTrendSelfProgressItem());
		ProtoBuf.PType.RegisterType("alteria.WorldTrendStagePlayerSpecialItem",
			typeof(alteria.WorldTrendStagePlayerSpecialItem), () => new alteria.WorldTrendStagePlayerSpecialItem());
		ProtoBuf.PType.RegisterType("alteria.WorldTrendStageItem", typeof(alteria.WorldTrendStageItem),
			() => new alteria.WorldTrendStageItem());
		ProtoBuf.PType.RegisterType("alteria.UpdateWorldTrendPlayerStageRewardNtf",
			typeof(alteria.UpdateWorldTrendPlayerStageRewardNtf),
			() => new alteria.UpdateWorldTrendPlayerStageRewardNtf());
		ProtoBuf.PType.RegisterType("alteria.GetWorldTrendStageSpecialDataReq", typeof(alteria.GetWorldTrendStageSpecialDataReq),
			() => new alteria.GetWorldTrendStageSpecialDataReq());
		ProtoBuf.PType.RegisterType("alteria.GetWorldTrendStageSpecialDataAck", typeof(alteria.GetWorldTrendStageSpecialDataAck),
			() => new alteria.GetWorldTrendStageSpecialDataAck());
		ProtoBuf.PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData),
			() => new alteria.RankSlotItemData());
	}
}
