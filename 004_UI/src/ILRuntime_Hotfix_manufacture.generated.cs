/*
 * Registers fourteen manufacture protobuf types with ProtoBuf.PType: two blueprint Ntf types, then
 * six Req/Ack pairs. Each call maps the package-qualified name to its Type and to a lambda that
 * returns a new instance. Unity's after-scene-load hook forwards to the public Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_manufacture
{
	/// <summary>
	/// Unity invokes this static method itself, so no scene object needs to reference the class for
	/// the registrations to happen.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		// The two Ntf registrations come first and have no Req/Ack partner.
		ProtoBuf.PType.RegisterType("alteria.AcquireBlueprintNtf", typeof(alteria.AcquireBlueprintNtf), () => new alteria.AcquireBlueprintNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateBlueprintNtf", typeof(alteria.UpdateBlueprintNtf), () => new alteria.UpdateBlueprintNtf());
		ProtoBuf.PType.RegisterType("alteria.UnlockBlueprintReq", typeof(alteria.UnlockBlueprintReq), () => new alteria.UnlockBlueprintReq());
		ProtoBuf.PType.RegisterType("alteria.UnlockBlueprintAck", typeof(alteria.UnlockBlueprintAck), () => new alteria.UnlockBlueprintAck());
		ProtoBuf.PType.RegisterType("alteria.SelectDoubleItemReq", typeof(alteria.SelectDoubleItemReq), () => new alteria.SelectDoubleItemReq());
		ProtoBuf.PType.RegisterType("alteria.SelectDoubleItemAck", typeof(alteria.SelectDoubleItemAck), () => new alteria.SelectDoubleItemAck());
		ProtoBuf.PType.RegisterType("alteria.SpeedupFinishMakeItemReq", typeof(alteria.SpeedupFinishMakeItemReq), () => new alteria.SpeedupFinishMakeItemReq());
		ProtoBuf.PType.RegisterType("alteria.SpeedupFinishMakeItemAck", typeof(alteria.SpeedupFinishMakeItemAck), () => new alteria.SpeedupFinishMakeItemAck());
		// The AddOrder, CancelOrder and GetFinishOrder pairs keep the same rule: the string is
		// "alteria." plus the exact class name.
		ProtoBuf.PType.RegisterType("alteria.AddOrderReq", typeof(alteria.AddOrderReq), () => new alteria.AddOrderReq());
		ProtoBuf.PType.RegisterType("alteria.AddOrderAck", typeof(alteria.AddOrderAck), () => new alteria.AddOrderAck());
		ProtoBuf.PType.RegisterType("alteria.CancelOrderReq", typeof(alteria.CancelOrderReq), () => new alteria.CancelOrderReq());
		ProtoBuf.PType.RegisterType("alteria.CancelOrderAck", typeof(alteria.CancelOrderAck), () => new alteria.CancelOrderAck());
		ProtoBuf.PType.RegisterType("alteria.GetFinishOrderReq", typeof(alteria.GetFinishOrderReq), () => new alteria.GetFinishOrderReq());
		ProtoBuf.PType.RegisterType("alteria.GetFinishOrderAck", typeof(alteria.GetFinishOrderAck), () => new alteria.GetFinishOrderAck());
	}
}
