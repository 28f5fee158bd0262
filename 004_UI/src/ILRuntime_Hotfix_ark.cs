/*
 * Registers the single UpdateServerMaintainTimeNtf message type with ProtoBuf.PType, driven by a
 * private hook that Unity runs before the first scene loads.
 */
using System;

public class ILRuntime_Hotfix_ark
{
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_ark.Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UpdateServerMaintainTimeNtf", typeof(alteria.UpdateServerMaintainTimeNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateServerMaintainTimeNtf()));
	}
}
