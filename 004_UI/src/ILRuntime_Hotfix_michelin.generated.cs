/*
 * Registers one Req/Ack pair with ProtoBuf.PType, mapping each package-qualified name to its Type
 * and a new-instance factory, when Unity's after-scene-load hook calls Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_michelin
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.ReceiveMichelinDailyRewardReq", typeof(alteria.ReceiveMichelinDailyRewardReq), () => new alteria.ReceiveMichelinDailyRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceiveMichelinDailyRewardAck", typeof(alteria.ReceiveMichelinDailyRewardAck), () => new alteria.ReceiveMichelinDailyRewardAck());
	}
}
