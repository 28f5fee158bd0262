/*
 * Registers sixteen map-mark protobuf types with ProtoBuf.PType, pairing each package-qualified
 * name with its Type and a factory that returns a new instance. The first six are Req/Ack pairs
 * without the Union prefix. The remaining ten carry that prefix and mix Req/Ack pairs with Ntf
 * types that stand alone. Unity's after-scene-load hook forwards to the public Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_mapmark
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		// The Create, Del and UpdateMapMarkNameAndCfg pairs exist both with and without the Union
		// prefix. The two sets are separate types, and each needs its own registration.
		ProtoBuf.PType.RegisterType("alteria.CreateMapMarkReq", typeof(alteria.CreateMapMarkReq), () => new alteria.CreateMapMarkReq());
		ProtoBuf.PType.RegisterType("alteria.CreateMapMarkAck", typeof(alteria.CreateMapMarkAck), () => new alteria.CreateMapMarkAck());
		ProtoBuf.PType.RegisterType("alteria.DelMapMarkReq", typeof(alteria.DelMapMarkReq), () => new alteria.DelMapMarkReq());
		ProtoBuf.PType.RegisterType("alteria.DelMapMarkAck", typeof(alteria.DelMapMarkAck), () => new alteria.DelMapMarkAck());
		ProtoBuf.PType.RegisterType("alteria.UpdateMapMarkNameAndCfgReq", typeof(alteria.UpdateMapMarkNameAndCfgReq), () => new alteria.UpdateMapMarkNameAndCfgReq());
		ProtoBuf.PType.RegisterType("alteria.UpdateMapMarkNameAndCfgAck", typeof(alteria.UpdateMapMarkNameAndCfgAck), () => new alteria.UpdateMapMarkNameAndCfgAck());
		ProtoBuf.PType.RegisterType("alteria.CreateUnionMapMarkReq", typeof(alteria.CreateUnionMapMarkReq), () => new alteria.CreateUnionMapMarkReq());
		ProtoBuf.PType.RegisterType("alteria.CreateUnionMapMarkAck", typeof(alteria.CreateUnionMapMarkAck), () => new alteria.CreateUnionMapMarkAck());
		// Two Ntf types sit between the union create and delete pairs. UpdateExpdUnionMapMarkNtf
		// is a distinct class name and must be registered under its own string.
		ProtoBuf.PType.RegisterType("alteria.UpdateUnionMapMarkNtf", typeof(alteria.UpdateUnionMapMarkNtf), () => new alteria.UpdateUnionMapMarkNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateExpdUnionMapMarkNtf", typeof(alteria.UpdateExpdUnionMapMarkNtf), () => new alteria.UpdateExpdUnionMapMarkNtf());
		ProtoBuf.PType.RegisterType("alteria.DelUnionMapMarkReq", typeof(alteria.DelUnionMapMarkReq), () => new alteria.DelUnionMapMarkReq());
		ProtoBuf.PType.RegisterType("alteria.DelUnionMapMarkAck", typeof(alteria.DelUnionMapMarkAck), () => new alteria.DelUnionMapMarkAck());
		// DelUnionMapMarkNtf shares its stem with the DelUnionMapMark pair but is a third type, so
		// it gets its own entry.
		ProtoBuf.PType.RegisterType("alteria.DelUnionMapMarkNtf", typeof(alteria.DelUnionMapMarkNtf), () => new alteria.DelUnionMapMarkNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateUnionMapMarkNameAndCfgReq", typeof(alteria.UpdateUnionMapMarkNameAndCfgReq), () => new alteria.UpdateUnionMapMarkNameAndCfgReq());
		ProtoBuf.PType.RegisterType("alteria.UpdateUnionMapMarkNameAndCfgAck", typeof(alteria.UpdateUnionMapMarkNameAndCfgAck), () => new alteria.UpdateUnionMapMarkNameAndCfgAck());
		ProtoBuf.PType.RegisterType("alteria.UpdateUnionMapMarkInfoNtf", typeof(alteria.UpdateUnionMapMarkInfoNtf), () => new alteria.UpdateUnionMapMarkInfoNtf());
	}
}
