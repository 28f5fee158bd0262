/*
 * Registers the key exchange, heartbeat and announcement messages with PType. Each entry pairs a
 * qualified name with its Type and a new-instance factory. Unity's AfterSceneLoad hook runs this
 * through Initialize, which other code may also call.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_gate
{
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	public static void Initialize()
	{
					PType.RegisterType("alteria.ClientExchangeKeyReq", typeof(ClientExchangeKeyReq), () => { return new ClientExchangeKeyReq();});
			PType.RegisterType("alteria.ClientExchangeKeyAck", typeof(ClientExchangeKeyAck), () => { return new ClientExchangeKeyAck();});
			// The heartbeat entries list the Ack before the Req. Each call here takes its own
			// arguments and none refers to another.
			PType.RegisterType("alteria.C2GateHeartBeatAck", typeof(C2GateHeartBeatAck), () => { return new C2GateHeartBeatAck();});
			PType.RegisterType("alteria.C2GateHeartBeatReq", typeof(C2GateHeartBeatReq), () => { return new C2GateHeartBeatReq();});
			// Both announcement Ntf messages have no Req or Ack here; PullAnnouncements registers
			// a Req and Ack pair.
			PType.RegisterType("alteria.DeployAnnouncementNtf", typeof(DeployAnnouncementNtf), () => { return new DeployAnnouncementNtf();});
			PType.RegisterType("alteria.OfflineAnnouncementNtf", typeof(OfflineAnnouncementNtf), () => { return new OfflineAnnouncementNtf();});
			PType.RegisterType("alteria.PullAnnouncementsReq", typeof(PullAnnouncementsReq), () => { return new PullAnnouncementsReq();});
			PType.RegisterType("alteria.PullAnnouncementsAck", typeof(PullAnnouncementsAck), () => { return new PullAnnouncementsAck();});
			}

}
