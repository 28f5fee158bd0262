/*
 * Registers eight rank protobuf types with ProtoBuf.PType: three Req/Ack pairs and two Ntf types.
 * Each name is mapped to its Type and a factory that builds a new instance when Unity's
 * after-scene-load hook calls Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_rank
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.RankThumbsUpReq", typeof(alteria.RankThumbsUpReq), () => new alteria.RankThumbsUpReq());
		ProtoBuf.PType.RegisterType("alteria.RankThumbsUpAck", typeof(alteria.RankThumbsUpAck), () => new alteria.RankThumbsUpAck());
		// RankBeThumbsUp differs from RankThumbsUp only by "Be" in the name. The string and the
		// typeof on each line must use the same one, or that name maps to the other class.
		ProtoBuf.PType.RegisterType("alteria.RankBeThumbsUpReq", typeof(alteria.RankBeThumbsUpReq), () => new alteria.RankBeThumbsUpReq());
		ProtoBuf.PType.RegisterType("alteria.RankBeThumbsUpAck", typeof(alteria.RankBeThumbsUpAck), () => new alteria.RankBeThumbsUpAck());
		ProtoBuf.PType.RegisterType("alteria.UpdateBeThumbsUpNtf", typeof(alteria.UpdateBeThumbsUpNtf), () => new alteria.UpdateBeThumbsUpNtf());
		ProtoBuf.PType.RegisterType("alteria.RemoveBeThumbsUpNtf", typeof(alteria.RemoveBeThumbsUpNtf), () => new alteria.RemoveBeThumbsUpNtf());
		ProtoBuf.PType.RegisterType("alteria.ChangeRankTypeShowNameReq", typeof(alteria.ChangeRankTypeShowNameReq), () => new alteria.ChangeRankTypeShowNameReq());
		ProtoBuf.PType.RegisterType("alteria.ChangeRankTypeShowNameAck", typeof(alteria.ChangeRankTypeShowNameAck), () => new alteria.ChangeRankTypeShowNameAck());
	}
}
