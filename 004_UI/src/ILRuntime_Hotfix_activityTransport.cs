/*
 * Registers twenty-one Transport message types with ProtoBuf.PType. Every registration passes the
 * same three things: the type's namespace-qualified name as a string, the Type and a factory
 * lambda. Unity triggers the work through the private BeforeSceneLoad hook, which only calls the
 * public Initialize, so all twenty-one calls are made before the first scene is loaded.
 */
using System;

public class ILRuntime_Hotfix_activityTransport
{
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		// Forwarding to Initialize keeps the registrations in one public method, so other code can
		// make the same calls directly without relying on Unity's attribute scan.
		ILRuntime_Hotfix_activityTransport.Initialize();
	}

	public static void Initialize()
	{
		// Req and Ack types are mostly registered next to each other here, but each call stands
		// alone. Nothing in this method checks or depends on the order of the calls.
		ProtoBuf.PType.RegisterType("alteria.RefreshTransportShipReq", typeof(alteria.RefreshTransportShipReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RefreshTransportShipReq()));
		ProtoBuf.PType.RegisterType("alteria.RefreshTransportShipAck", typeof(alteria.RefreshTransportShipAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RefreshTransportShipAck()));
		ProtoBuf.PType.RegisterType("alteria.EscortTransportShipReq", typeof(alteria.EscortTransportShipReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.EscortTransportShipReq()));
		ProtoBuf.PType.RegisterType("alteria.EscortTransportShipAck", typeof(alteria.EscortTransportShipAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.EscortTransportShipAck()));
		ProtoBuf.PType.RegisterType("alteria.RefreshPlunderListReq", typeof(alteria.RefreshPlunderListReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RefreshPlunderListReq()));
		ProtoBuf.PType.RegisterType("alteria.RefreshPlunderListAck", typeof(alteria.RefreshPlunderListAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RefreshPlunderListAck()));
		ProtoBuf.PType.RegisterType("alteria.PlunderShipIdReq", typeof(alteria.PlunderShipIdReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PlunderShipIdReq()));
		ProtoBuf.PType.RegisterType("alteria.PlunderShipIdAck", typeof(alteria.PlunderShipIdAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PlunderShipIdAck()));
		// PlunderShipIdServerReq and PlunderShipIdServerAck are separate classes from
		// PlunderShipIdReq and PlunderShipIdAck above, so each needs its own registration and its
		// own exact name string.
		ProtoBuf.PType.RegisterType("alteria.PlunderShipIdServerReq", typeof(alteria.PlunderShipIdServerReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PlunderShipIdServerReq()));
		ProtoBuf.PType.RegisterType("alteria.PlunderShipIdServerAck", typeof(alteria.PlunderShipIdServerAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PlunderShipIdServerAck()));
		// This Ack is registered before its matching M2GCalcTransportBattleResultReq, which comes
		// two lines later. Each call uses only its own name string, Type and factory, not its
		// place in the list.
		ProtoBuf.PType.RegisterType("alteria.M2GCalcTransportBattleResultAck", typeof(alteria.M2GCalcTransportBattleResultAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.M2GCalcTransportBattleResultAck()));
		// An Ntf type placed between the two halves of a pair is still registered in exactly the
		// same form as every other entry.
		ProtoBuf.PType.RegisterType("alteria.UpdateTransportShipEndTimeNtf", typeof(alteria.UpdateTransportShipEndTimeNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateTransportShipEndTimeNtf()));
		ProtoBuf.PType.RegisterType("alteria.M2GCalcTransportBattleResultReq", typeof(alteria.M2GCalcTransportBattleResultReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.M2GCalcTransportBattleResultReq()));
		ProtoBuf.PType.RegisterType("alteria.CheckPlunderShipReq", typeof(alteria.CheckPlunderShipReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.CheckPlunderShipReq()));
		ProtoBuf.PType.RegisterType("alteria.CheckPlunderShipAck", typeof(alteria.CheckPlunderShipAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.CheckPlunderShipAck()));
		ProtoBuf.PType.RegisterType("alteria.RevengePlayerReq", typeof(alteria.RevengePlayerReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RevengePlayerReq()));
		ProtoBuf.PType.RegisterType("alteria.RevengePlayerAck", typeof(alteria.RevengePlayerAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.RevengePlayerAck()));
		ProtoBuf.PType.RegisterType("alteria.GetEscortRewardReq", typeof(alteria.GetEscortRewardReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.GetEscortRewardReq()));
		ProtoBuf.PType.RegisterType("alteria.GetEscortRewardAck", typeof(alteria.GetEscortRewardAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.GetEscortRewardAck()));
		// Types like this one, with no Req or Ack partner, get registered in the same way as the
		// pairs, with their own name string and factory.
		ProtoBuf.PType.RegisterType("alteria.PlunderedShipNtf", typeof(alteria.PlunderedShipNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.PlunderedShipNtf()));
		// This is the last registration. A new Transport message type is added with one more line
		// of the same form, with the class name copied into the string exactly.
		ProtoBuf.PType.RegisterType("alteria.UpdateTransportShipUnionInfoNtf", typeof(alteria.UpdateTransportShipUnionInfoNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateTransportShipUnionInfoNtf()));
	}
}
