/*
 * Registers the six union-pirate-task message classes by name. Unity runs this after the first
 * scene loads through ILRuntime_Initialize, which passes on to the public Initialize.
 */
using alteria;
using UnityEngine;

public class ILRuntime_Hotfix_unionTask
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The string must equal "alteria." plus the class name exactly, with "Task" in the middle.
        // The pirate-reward names registered in ILRuntime_Hotfix_unionShip lack that word and are
        // separate registrations.
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateTaskRewardReq", typeof(ReceiveUnionPirateTaskRewardReq), () => { return new ReceiveUnionPirateTaskRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateTaskRewardAck", typeof(ReceiveUnionPirateTaskRewardAck), () => { return new ReceiveUnionPirateTaskRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateTaskAllRewardReq", typeof(ReceiveUnionPirateTaskAllRewardReq), () => { return new ReceiveUnionPirateTaskAllRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateTaskAllRewardAck", typeof(ReceiveUnionPirateTaskAllRewardAck), () => { return new ReceiveUnionPirateTaskAllRewardAck(); });
        // No Req or Ack partner for these two Ntf classes is registered here, and each still needs
        // its own line to be created by name.
        ProtoBuf.PType.RegisterType("alteria.UnionPirateTaskUpdateDataNtf", typeof(UnionPirateTaskUpdateDataNtf), () => { return new UnionPirateTaskUpdateDataNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionPirateTaskClearNtf", typeof(UnionPirateTaskClearNtf), () => { return new UnionPirateTaskClearNtf(); });
    }
}
