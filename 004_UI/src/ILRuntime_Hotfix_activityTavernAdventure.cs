/*
 * Hands ProtoBuf.PType nine Tavern Adventure message types, one call per type. Each call gives a
 * name string, the Type and a delegate that builds an empty instance. The public Initialize holds
 * every call. The private attribute-marked method exists only so Unity invokes Initialize before
 * the first scene loads, while other code can still call Initialize directly.
 */
using System;

public class ILRuntime_Hotfix_activityTavernAdventure
{
	/// <summary>
	/// Unity does not fix the order in which separate BeforeSceneLoad methods run across these
	/// files, so no registration here can count on another file's calls having already run.
	/// </summary>
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_activityTavernAdventure.Initialize();
	}

	public static void Initialize()
	{
		// The lambda becomes a Func returning GARBEZO.Google.Protobuf.IMessage. That only compiles
		// if the message class implements the interface and has an accessible parameterless
		// constructor. Each call of the delegate yields a new object rather than a shared one.
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureRefreshReq", typeof(alteria.ActivityTavernAdventureRefreshReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureRefreshReq()));
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureRefreshAck", typeof(alteria.ActivityTavernAdventureRefreshAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureRefreshAck()));
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureOpenGlassReq", typeof(alteria.ActivityTavernAdventureOpenGlassReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureOpenGlassReq()));
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureOpenGlassAck", typeof(alteria.ActivityTavernAdventureOpenGlassAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureOpenGlassAck()));
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureOpenAllGlassReq", typeof(alteria.ActivityTavernAdventureOpenAllGlassReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureOpenAllGlassReq()));
		ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureOpenAllGlassAck", typeof(alteria.ActivityTavernAdventureOpenAllGlassAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ActivityTavernAdventureOpenAllGlassAck()));
		ProtoBuf.PType.RegisterType("alteria.PullServerActivityTavernAdventureBestRecordsReq", typeof(alteria.PullServerActivityTavernAdventureBestRecordsReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PullServerActivityTavernAdventureBestRecordsReq()));
		ProtoBuf.PType.RegisterType("alteria.PullServerActivityTavernAdventureBestRecordsAck", typeof(alteria.PullServerActivityTavernAdventureBestRecordsAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PullServerActivityTavernAdventureBestRecordsAck()));
		// This type has no Req or Ack partner in the list, yet it takes the same name, Type and
		// factory arguments as the pairs above it.
		ProtoBuf.PType.RegisterType("alteria.UpdateServerActivityTavernAdventureBestRecordNtf", typeof(alteria.UpdateServerActivityTavernAdventureBestRecordNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateServerActivityTavernAdventureBestRecordNtf()));
	}
}
