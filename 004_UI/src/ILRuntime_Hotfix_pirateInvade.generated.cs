/*
 * Registers two Ntf types and one Req/Ack pair with ProtoBuf.PType, pairing each package-qualified
 * name with its Type and a new-instance factory, once Unity's after-scene-load hook calls
 * Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_pirateInvade
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.PirateInvadeBattleDataNtf", typeof(alteria.PirateInvadeBattleDataNtf), () => new alteria.PirateInvadeBattleDataNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdatePirateInvadeNtf", typeof(alteria.UpdatePirateInvadeNtf), () => new alteria.UpdatePirateInvadeNtf());
		// The reward pair follows the rule used throughout: the string equals "alteria." plus the
		// class name.
		ProtoBuf.PType.RegisterType("alteria.ReceivePirateInvadeRewardReq", typeof(alteria.ReceivePirateInvadeRewardReq), () => new alteria.ReceivePirateInvadeRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceivePirateInvadeRewardAck", typeof(alteria.ReceivePirateInvadeRewardAck), () => new alteria.ReceivePirateInvadeRewardAck());
	}
}
