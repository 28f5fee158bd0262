/*
 * Registers eight protobuf types with ProtoBuf.PType. All of them are Ntf types with no Req/Ack
 * partner. Each package-qualified name is mapped to its Type and to a lambda that builds a new
 * instance. Unity's after-scene-load hook forwards to the public Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_numeric
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UpdateNumericInfosNtf", typeof(alteria.UpdateNumericInfosNtf), () => new alteria.UpdateNumericInfosNtf());
		ProtoBuf.PType.RegisterType("alteria.AddBuffNumericInfosNtf", typeof(alteria.AddBuffNumericInfosNtf), () => new alteria.AddBuffNumericInfosNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateBuffEndTimeNtf", typeof(alteria.UpdateBuffEndTimeNtf), () => new alteria.UpdateBuffEndTimeNtf());
		ProtoBuf.PType.RegisterType("alteria.RemoveBuffNumericInfosNtf", typeof(alteria.RemoveBuffNumericInfosNtf), () => new alteria.RemoveBuffNumericInfosNtf());
		// UpdateSourcePowerCapNtf and BatchUpdateSourcePowerCapNtf are two separate types, so each
		// needs its own registration under its exact class name.
		ProtoBuf.PType.RegisterType("alteria.UpdateSourcePowerCapNtf", typeof(alteria.UpdateSourcePowerCapNtf), () => new alteria.UpdateSourcePowerCapNtf());
		ProtoBuf.PType.RegisterType("alteria.BatchUpdateSourcePowerCapNtf", typeof(alteria.BatchUpdateSourcePowerCapNtf), () => new alteria.BatchUpdateSourcePowerCapNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdatePowerProgressIDNtf", typeof(alteria.UpdatePowerProgressIDNtf), () => new alteria.UpdatePowerProgressIDNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateSeasonTroopAttrsNtf", typeof(alteria.UpdateSeasonTroopAttrsNtf), () => new alteria.UpdateSeasonTroopAttrsNtf());
	}
}
