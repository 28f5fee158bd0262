/*
 * Registers eight NPC protobuf types with ProtoBuf.PType: two Ntf types followed by three Req/Ack
 * pairs. Each name is mapped to its Type and to a factory that builds a new instance.
 */
using UnityEngine;

public class ILRuntime_Hotfix_npc
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		// CreateNPCNtf and DeleteNPCNtf are types of their own, distinct from the CreateNPC and
		// DeleteNPC pairs registered after them.
		ProtoBuf.PType.RegisterType("alteria.CreateNPCNtf", typeof(alteria.CreateNPCNtf), () => new alteria.CreateNPCNtf());
		ProtoBuf.PType.RegisterType("alteria.DeleteNPCNtf", typeof(alteria.DeleteNPCNtf), () => new alteria.DeleteNPCNtf());
		ProtoBuf.PType.RegisterType("alteria.CreateNPCReq", typeof(alteria.CreateNPCReq), () => new alteria.CreateNPCReq());
		ProtoBuf.PType.RegisterType("alteria.CreateNPCAck", typeof(alteria.CreateNPCAck), () => new alteria.CreateNPCAck());
		ProtoBuf.PType.RegisterType("alteria.DeleteNPCReq", typeof(alteria.DeleteNPCReq), () => new alteria.DeleteNPCReq());
		ProtoBuf.PType.RegisterType("alteria.DeleteNPCAck", typeof(alteria.DeleteNPCAck), () => new alteria.DeleteNPCAck());
		ProtoBuf.PType.RegisterType("alteria.ThiefFriskReq", typeof(alteria.ThiefFriskReq), () => new alteria.ThiefFriskReq());
		ProtoBuf.PType.RegisterType("alteria.ThiefFriskAck", typeof(alteria.ThiefFriskAck), () => new alteria.ThiefFriskAck());
	}
}
