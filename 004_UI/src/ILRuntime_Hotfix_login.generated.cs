/*
 * Registers the two logout types with ProtoBuf.PType by package-qualified name, each with a
 * factory lambda, when Unity's after-scene-load hook invokes Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_login
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.LogoutReq", typeof(alteria.LogoutReq), () => new alteria.LogoutReq());
		ProtoBuf.PType.RegisterType("alteria.LogoutAck", typeof(alteria.LogoutAck), () => new alteria.LogoutAck());
	}
}
