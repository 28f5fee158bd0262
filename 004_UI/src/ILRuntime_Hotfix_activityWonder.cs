/*
 * Registers ten Wonder message types with ProtoBuf.PType, each by name string, Type and a factory
 * delegate that returns a new instance. The private method marked for BeforeSceneLoad is Unity's
 * entry point, and it just calls the public Initialize, which makes the ten calls in sequence.
 */
using System;

public class ILRuntime_Hotfix_activityWonder
{
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_activityWonder.Initialize();
	}

	public static void Initialize()
	{
		// Each factory is a separate lambda typed as a Func of IMessage. Code holding only the
		// delegate can therefore create the concrete message without naming its class.
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderRandomPlayerTaskReq", typeof(alteria.ActivityWonderRandomPlayerTaskReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderRandomPlayerTaskReq()));
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderRandomPlayerTaskAck", typeof(alteria.ActivityWonderRandomPlayerTaskAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderRandomPlayerTaskAck()));
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderScoreDonateReq", typeof(alteria.ActivityWonderScoreDonateReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderScoreDonateReq()));
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderScoreDonateAck", typeof(alteria.ActivityWonderScoreDonateAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderScoreDonateAck()));
		// The two Ntf types here sit between the donate pair and the battle pair but carry no
		// partner. They are registered the same way.
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderScoreTaskReceiveNtf", typeof(alteria.ActivityWonderScoreTaskReceiveNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderScoreTaskReceiveNtf()));
		ProtoBuf.PType.RegisterType("alteria.ActivityWonderScoreTaskUpdateNtf", typeof(alteria.ActivityWonderScoreTaskUpdateNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityWonderScoreTaskUpdateNtf()));
		ProtoBuf.PType.RegisterType("alteria.WonderBattleStartReq", typeof(alteria.WonderBattleStartReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.WonderBattleStartReq()));
		ProtoBuf.PType.RegisterType("alteria.WonderBattleStartAck", typeof(alteria.WonderBattleStartAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.WonderBattleStartAck()));
		// The two Ntf types after WonderBattleStartAck are registered like every other entry.
		// Nothing in this method pairs them with a request.
		ProtoBuf.PType.RegisterType("alteria.AddWonderUnionScoreNtf", typeof(alteria.AddWonderUnionScoreNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.AddWonderUnionScoreNtf()));
		// A Wonder message type missing from this list gets no name string, Type or factory passed
		// from this file.
		ProtoBuf.PType.RegisterType("alteria.AddWonderPlayerScoreNtf", typeof(alteria.AddWonderPlayerScoreNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.AddWonderPlayerScoreNtf()));
	}
}
