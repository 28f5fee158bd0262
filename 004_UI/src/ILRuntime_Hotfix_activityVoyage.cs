/*
 * Registers five Voyage message types with ProtoBuf.PType, using a private hook that Unity runs
 * before the first scene loads and that only calls the public Initialize.
 */
using System;

public class ILRuntime_Hotfix_activityVoyage
{
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		// Initialize is public, so code running outside Unity's startup scan can make the same
		// five registrations.
		ILRuntime_Hotfix_activityVoyage.Initialize();
	}

	public static void Initialize()
	{
		// As on every line here, the string repeats the type's namespace-qualified name, and the
		// lambda returns a new, empty instance each time it is called.
		ProtoBuf.PType.RegisterType("alteria.PullServerActivityVoyageBestRecordsReq", typeof(alteria.PullServerActivityVoyageBestRecordsReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PullServerActivityVoyageBestRecordsReq()));
		ProtoBuf.PType.RegisterType("alteria.PullServerActivityVoyageBestRecordsAck", typeof(alteria.PullServerActivityVoyageBestRecordsAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PullServerActivityVoyageBestRecordsAck()));
		ProtoBuf.PType.RegisterType("alteria.UpdateServerActivityVoyageBestRecordNtf", typeof(alteria.UpdateServerActivityVoyageBestRecordNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateServerActivityVoyageBestRecordNtf()));
		ProtoBuf.PType.RegisterType("alteria.StartActivityVoyageReq", typeof(alteria.StartActivityVoyageReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.StartActivityVoyageReq()));
		ProtoBuf.PType.RegisterType("alteria.StartActivityVoyageAck", typeof(alteria.StartActivityVoyageAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.StartActivityVoyageAck()));
	}
}
