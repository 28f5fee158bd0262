/*
 * Registers five memorial-card protobuf types with ProtoBuf.PType: one Ntf type plus the Upgrade
 * and UpgradeAll Req/Ack pairs. Each type is mapped by its package-qualified name to its Type and
 * a new-instance factory.
 */
using UnityEngine;

public class ILRuntime_Hotfix_memorialCard
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.GetNewMemorialCardNtf", typeof(alteria.GetNewMemorialCardNtf), () => new alteria.GetNewMemorialCardNtf());
		ProtoBuf.PType.RegisterType("alteria.UpgradeMemorialCardReq", typeof(alteria.UpgradeMemorialCardReq), () => new alteria.UpgradeMemorialCardReq());
		ProtoBuf.PType.RegisterType("alteria.UpgradeMemorialCardAck", typeof(alteria.UpgradeMemorialCardAck), () => new alteria.UpgradeMemorialCardAck());
		// The UpgradeAll pair is separate from the Upgrade pair above and is registered on its
		// own.
		ProtoBuf.PType.RegisterType("alteria.UpgradeAllMemorialCardReq", typeof(alteria.UpgradeAllMemorialCardReq), () => new alteria.UpgradeAllMemorialCardReq());
		ProtoBuf.PType.RegisterType("alteria.UpgradeAllMemorialCardAck", typeof(alteria.UpgradeAllMemorialCardAck), () => new alteria.UpgradeAllMemorialCardAck());
	}
}
