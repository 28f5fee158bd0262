/*
 * Registers a single Ntf type with ProtoBuf.PType under its package-qualified name, with a
 * new-instance factory.
 */
using UnityEngine;

public class ILRuntime_Hotfix_privilege
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UpdatePrivilegeInfoNtf", typeof(alteria.UpdatePrivilegeInfoNtf), () => new alteria.UpdatePrivilegeInfoNtf());
	}
}
