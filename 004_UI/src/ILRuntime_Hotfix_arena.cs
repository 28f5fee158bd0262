/*
 * Registers eleven arena message types with ProtoBuf.PType: five Req and Ack pairs followed by
 * UpdateArenaScoreNtf. Unity calls the private BeforeSceneLoad method before the first scene
 * loads, and it forwards to the public Initialize, which holds all eleven calls.
 */
using System;

public class ILRuntime_Hotfix_arena
{
	/// <summary>
	/// Unity already invokes this method by itself, so adding a call to Initialize elsewhere would
	/// pass every name, Type and factory to PType a second time.
	/// </summary>
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_arena.Initialize();
	}

	public static void Initialize()
	{
		// Within each pair here the Req is registered before its Ack. Each line still carries the
		// full namespace-qualified name of its own class.
		ProtoBuf.PType.RegisterType("alteria.SetArenaTroopReq", typeof(alteria.SetArenaTroopReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.SetArenaTroopReq()));
		ProtoBuf.PType.RegisterType("alteria.SetArenaTroopAck", typeof(alteria.SetArenaTroopAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.SetArenaTroopAck()));
		ProtoBuf.PType.RegisterType("alteria.ArenaChallengeReq", typeof(alteria.ArenaChallengeReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ArenaChallengeReq()));
		ProtoBuf.PType.RegisterType("alteria.ArenaChallengeAck", typeof(alteria.ArenaChallengeAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ArenaChallengeAck()));
		ProtoBuf.PType.RegisterType("alteria.GetArenaFightInfoReq", typeof(alteria.GetArenaFightInfoReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.GetArenaFightInfoReq()));
		ProtoBuf.PType.RegisterType("alteria.GetArenaFightInfoAck", typeof(alteria.GetArenaFightInfoAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.GetArenaFightInfoAck()));
		// NotifyArenaPlayerResultReq and its Ack are distinct classes, so each needs its own line
		// with a matching name string.
		ProtoBuf.PType.RegisterType("alteria.NotifyArenaPlayerResultReq", typeof(alteria.NotifyArenaPlayerResultReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.NotifyArenaPlayerResultReq()));
		ProtoBuf.PType.RegisterType("alteria.NotifyArenaPlayerResultAck", typeof(alteria.NotifyArenaPlayerResultAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.NotifyArenaPlayerResultAck()));
		// The M2GCalcArenaResult pair is registered like the rest: one call per class, Req before
		// Ack.
		ProtoBuf.PType.RegisterType("alteria.M2GCalcArenaResultReq", typeof(alteria.M2GCalcArenaResultReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.M2GCalcArenaResultReq()));
		ProtoBuf.PType.RegisterType("alteria.M2GCalcArenaResultAck", typeof(alteria.M2GCalcArenaResultAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.M2GCalcArenaResultAck()));
		ProtoBuf.PType.RegisterType("alteria.UpdateArenaScoreNtf", typeof(alteria.UpdateArenaScoreNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateArenaScoreNtf()));
	}
}
