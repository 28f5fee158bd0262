/*
 * Registers the intelligence protobuf types with ProtoBuf.PType, pairing each package-qualified
 * name with its Type and with a factory lambda that builds a new, empty instance. Unity calls the
 * private hook once per run, and the hook forwards to Initialize. Because Initialize is public,
 * other code can also call it directly. The class keeps no fields, so all state lives wherever
 * PType stores what it is given.
 */
using UnityEngine;

public class ILRuntime_Hotfix_intelligence
{
	/// <summary>
	/// With AfterSceneLoad, Unity runs this after the first scene's objects are loaded and their
	/// Awake calls have finished. Code that needs these names during that first Awake therefore
	/// runs before they are registered.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		// Forwarding keeps one registration list that serves both the automatic hook and any
		// direct caller of Initialize.
		Initialize();
	}

	/// <summary>
	/// Makes 23 RegisterType calls, one per type. Each string is "alteria." followed by the exact
	/// class name given to typeof, so renaming a class means changing both in step.
	/// </summary>
	public static void Initialize()
	{
		// The string must match the message's full name, including the "alteria." package, or lookups
		// by name will not find this type.
		ProtoBuf.PType.RegisterType("alteria.SetIntelligenceTaskPosReq", typeof(alteria.SetIntelligenceTaskPosReq), () => new alteria.SetIntelligenceTaskPosReq());
		// The lambda builds a new object on every call, so no instance produced by a factory is
		// shared between two invocations.
		ProtoBuf.PType.RegisterType("alteria.SetIntelligenceTaskPosAck", typeof(alteria.SetIntelligenceTaskPosAck), () => new alteria.SetIntelligenceTaskPosAck());
		ProtoBuf.PType.RegisterType("alteria.BuyIntelligenceStoreNumReq", typeof(alteria.BuyIntelligenceStoreNumReq), () => new alteria.BuyIntelligenceStoreNumReq());
		ProtoBuf.PType.RegisterType("alteria.BuyIntelligenceStoreNumAck", typeof(alteria.BuyIntelligenceStoreNumAck), () => new alteria.BuyIntelligenceStoreNumAck());
		ProtoBuf.PType.RegisterType("alteria.StartIntelligenceTaskReq", typeof(alteria.StartIntelligenceTaskReq), () => new alteria.StartIntelligenceTaskReq());
		ProtoBuf.PType.RegisterType("alteria.StartIntelligenceTaskAck", typeof(alteria.StartIntelligenceTaskAck), () => new alteria.StartIntelligenceTaskAck());
		// Types come in Req/Ack pairs that share a stem, and each Req is listed just before its
		// Ack.
		ProtoBuf.PType.RegisterType("alteria.FinishIntelligenceTaskReq", typeof(alteria.FinishIntelligenceTaskReq), () => new alteria.FinishIntelligenceTaskReq());
		ProtoBuf.PType.RegisterType("alteria.FinishIntelligenceTaskAck", typeof(alteria.FinishIntelligenceTaskAck), () => new alteria.FinishIntelligenceTaskAck());
		ProtoBuf.PType.RegisterType("alteria.ReceiveIntelligenceTaskRewardReq", typeof(alteria.ReceiveIntelligenceTaskRewardReq), () => new alteria.ReceiveIntelligenceTaskRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceiveIntelligenceTaskRewardAck", typeof(alteria.ReceiveIntelligenceTaskRewardAck), () => new alteria.ReceiveIntelligenceTaskRewardAck());
		// These four Ntf types have no Req/Ack partner here and are registered one by one.
		ProtoBuf.PType.RegisterType("alteria.UpdateIntelligenceNtf", typeof(alteria.UpdateIntelligenceNtf), () => new alteria.UpdateIntelligenceNtf());
		ProtoBuf.PType.RegisterType("alteria.DestroyIntelligenceMonsterNtf", typeof(alteria.DestroyIntelligenceMonsterNtf), () => new alteria.DestroyIntelligenceMonsterNtf());
		ProtoBuf.PType.RegisterType("alteria.IntelligenceMonsterBattleNtf", typeof(alteria.IntelligenceMonsterBattleNtf), () => new alteria.IntelligenceMonsterBattleNtf());
		ProtoBuf.PType.RegisterType("alteria.IntelligenceStrongestTroopNtf", typeof(alteria.IntelligenceStrongestTroopNtf), () => new alteria.IntelligenceStrongestTroopNtf());
		ProtoBuf.PType.RegisterType("alteria.GetIntelligenceTasksReq", typeof(alteria.GetIntelligenceTasksReq), () => new alteria.GetIntelligenceTasksReq());
		ProtoBuf.PType.RegisterType("alteria.GetIntelligenceTasksAck", typeof(alteria.GetIntelligenceTasksAck), () => new alteria.GetIntelligenceTasksAck());
		// The autocomplete Start, Stop and reward pairs follow the same naming rule.
		// IntelligenceAutocompleteInfoNtf is the only unpaired type after them.
		ProtoBuf.PType.RegisterType("alteria.StartIntelligenceAutocompleteReq", typeof(alteria.StartIntelligenceAutocompleteReq), () => new alteria.StartIntelligenceAutocompleteReq());
		ProtoBuf.PType.RegisterType("alteria.StartIntelligenceAutocompleteAck", typeof(alteria.StartIntelligenceAutocompleteAck), () => new alteria.StartIntelligenceAutocompleteAck());
		ProtoBuf.PType.RegisterType("alteria.StopIntelligenceAutocompleteReq", typeof(alteria.StopIntelligenceAutocompleteReq), () => new alteria.StopIntelligenceAutocompleteReq());
		ProtoBuf.PType.RegisterType("alteria.StopIntelligenceAutocompleteAck", typeof(alteria.StopIntelligenceAutocompleteAck), () => new alteria.StopIntelligenceAutocompleteAck());
		ProtoBuf.PType.RegisterType("alteria.ReceiveIntelligenceAutocompleteTaskRewardReq", typeof(alteria.ReceiveIntelligenceAutocompleteTaskRewardReq), () => new alteria.ReceiveIntelligenceAutocompleteTaskRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceiveIntelligenceAutocompleteTaskRewardAck", typeof(alteria.ReceiveIntelligenceAutocompleteTaskRewardAck), () => new alteria.ReceiveIntelligenceAutocompleteTaskRewardAck());
		ProtoBuf.PType.RegisterType("alteria.IntelligenceAutocompleteInfoNtf", typeof(alteria.IntelligenceAutocompleteInfoNtf), () => new alteria.IntelligenceAutocompleteInfoNtf());
	}
}
