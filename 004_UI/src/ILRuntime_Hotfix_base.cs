/*
 * Registers four message types, a C2Game Ack and Req pair and a C2Map Ack and Req pair, with
 * ProtoBuf.PType. This happens from a private hook that Unity runs before the first scene loads.
 */
using System;

public class ILRuntime_Hotfix_base
{
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_base.Initialize();
	}

	public static void Initialize()
	{
		// Within each pair the Ack is registered before the Req. Each call in this method is
		// independent of the others.
		ProtoBuf.PType.RegisterType("alteria.C2GameHeartBeatAck", typeof(alteria.C2GameHeartBeatAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.C2GameHeartBeatAck()));
		ProtoBuf.PType.RegisterType("alteria.C2GameHeartBeatReq", typeof(alteria.C2GameHeartBeatReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.C2GameHeartBeatReq()));
		// The C2Map pair repeats the C2Game pattern, with the same name-string, Type and factory
		// form.
		ProtoBuf.PType.RegisterType("alteria.C2MapHeartBeatAck", typeof(alteria.C2MapHeartBeatAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.C2MapHeartBeatAck()));
		ProtoBuf.PType.RegisterType("alteria.C2MapHeartBeatReq", typeof(alteria.C2MapHeartBeatReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.C2MapHeartBeatReq()));
	}
}
