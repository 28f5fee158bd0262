/*
 * Registers the scene message types with ProtoBuf.PType. They cover entering and leaving maps,
 * teleporting the city or ship, map path queries, city HP recovery, online registration with the
 * map server, expedition logs and a message board with add, remove and upvote operations. Unity's
 * load hook calls Initialize after the first scene loads. Initialize makes one RegisterType call
 * per type, each passing the name, the type and a lambda that returns a new, empty instance.
 */
using UnityEngine;

public class ILRuntime_Hotfix_scene
{
    /// <summary>
    /// Runs without any caller: Unity finds the attribute on this static method and invokes it
    /// after the first scene is loaded.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Public, so code outside this class can call it directly as well as through the load hook.
    /// Each call repeats every RegisterType call below.
    /// </summary>
    public static void Initialize()
    {
        // Types are mostly registered as adjacent Req and Ack pairs. Ntf types stand alone, with
        // no matching Req or Ack in this list.
        ProtoBuf.PType.RegisterType("alteria.EnterWorldMapReq", typeof(alteria.EnterWorldMapReq), () => { return new alteria.EnterWorldMapReq(); });
        ProtoBuf.PType.RegisterType("alteria.EnterWorldMapAck", typeof(alteria.EnterWorldMapAck), () => { return new alteria.EnterWorldMapAck(); });
        ProtoBuf.PType.RegisterType("alteria.LeaveCurrentMapReq", typeof(alteria.LeaveCurrentMapReq), () => { return new alteria.LeaveCurrentMapReq(); });
        ProtoBuf.PType.RegisterType("alteria.LeaveCurrentMapAck", typeof(alteria.LeaveCurrentMapAck), () => { return new alteria.LeaveCurrentMapAck(); });
        ProtoBuf.PType.RegisterType("alteria.TeleportCityReq", typeof(alteria.TeleportCityReq), () => { return new alteria.TeleportCityReq(); });
        ProtoBuf.PType.RegisterType("alteria.TeleportCityAck", typeof(alteria.TeleportCityAck), () => { return new alteria.TeleportCityAck(); });
        ProtoBuf.PType.RegisterType("alteria.TeleportShipReq", typeof(alteria.TeleportShipReq), () => { return new alteria.TeleportShipReq(); });
        ProtoBuf.PType.RegisterType("alteria.TeleportShipAck", typeof(alteria.TeleportShipAck), () => { return new alteria.TeleportShipAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateCityPosNtf", typeof(alteria.UpdateCityPosNtf), () => { return new alteria.UpdateCityPosNtf(); });
        // The literal is "alteria." followed by the class name, matching the typeof argument. It
        // is typed separately, so renaming a class means editing both.
        ProtoBuf.PType.RegisterType("alteria.GetMeshPathsReq", typeof(alteria.GetMeshPathsReq), () => { return new alteria.GetMeshPathsReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetMeshPathsAck", typeof(alteria.GetMeshPathsAck), () => { return new alteria.GetMeshPathsAck(); });
        ProtoBuf.PType.RegisterType("alteria.RecoverCityHpReq", typeof(alteria.RecoverCityHpReq), () => { return new alteria.RecoverCityHpReq(); });
        ProtoBuf.PType.RegisterType("alteria.RecoverCityHpAck", typeof(alteria.RecoverCityHpAck), () => { return new alteria.RecoverCityHpAck(); });
        // The Req and Ack of the online registration are not adjacent here, because a notification
        // sits between them. Each RegisterType call passes its own name, type and factory and is
        // independent of its neighbours, so adjacency in this list is only a convention.
        ProtoBuf.PType.RegisterType("alteria.MapPlayerOnlineRegisterReq", typeof(alteria.MapPlayerOnlineRegisterReq), () => { return new alteria.MapPlayerOnlineRegisterReq(); });
        ProtoBuf.PType.RegisterType("alteria.NotifyCityPlayerOnlineNtf", typeof(alteria.NotifyCityPlayerOnlineNtf), () => { return new alteria.NotifyCityPlayerOnlineNtf(); });
        ProtoBuf.PType.RegisterType("alteria.MapPlayerOnlineRegisterAck", typeof(alteria.MapPlayerOnlineRegisterAck), () => { return new alteria.MapPlayerOnlineRegisterAck(); });
        ProtoBuf.PType.RegisterType("alteria.LoseMapServerNtf", typeof(alteria.LoseMapServerNtf), () => { return new alteria.LoseMapServerNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMapSceneExpdLogInfoNtf", typeof(alteria.UpdateMapSceneExpdLogInfoNtf), () => { return new alteria.UpdateMapSceneExpdLogInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PullExpdLogReq", typeof(alteria.PullExpdLogReq), () => { return new alteria.PullExpdLogReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullExpdLogAck", typeof(alteria.PullExpdLogAck), () => { return new alteria.PullExpdLogAck(); });
        // The message board entries come as four Req/Ack pairs for add, remove, upvote and cancel
        // upvote. Three Ntf types that report add, remove and upvote changes follow them.
        ProtoBuf.PType.RegisterType("alteria.AddMessageBoardContentReq", typeof(alteria.AddMessageBoardContentReq), () => { return new alteria.AddMessageBoardContentReq(); });
        ProtoBuf.PType.RegisterType("alteria.AddMessageBoardContentAck", typeof(alteria.AddMessageBoardContentAck), () => { return new alteria.AddMessageBoardContentAck(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveMessageBoardContentReq", typeof(alteria.RemoveMessageBoardContentReq), () => { return new alteria.RemoveMessageBoardContentReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveMessageBoardContentAck", typeof(alteria.RemoveMessageBoardContentAck), () => { return new alteria.RemoveMessageBoardContentAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpvoteMessageBoardContentReq", typeof(alteria.UpvoteMessageBoardContentReq), () => { return new alteria.UpvoteMessageBoardContentReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpvoteMessageBoardContentAck", typeof(alteria.UpvoteMessageBoardContentAck), () => { return new alteria.UpvoteMessageBoardContentAck(); });
        ProtoBuf.PType.RegisterType("alteria.CancelUpvoteMessageBoardContentReq", typeof(alteria.CancelUpvoteMessageBoardContentReq), () => { return new alteria.CancelUpvoteMessageBoardContentReq(); });
        ProtoBuf.PType.RegisterType("alteria.CancelUpvoteMessageBoardContentAck", typeof(alteria.CancelUpvoteMessageBoardContentAck), () => { return new alteria.CancelUpvoteMessageBoardContentAck(); });
        // Each factory lambda builds a fresh instance on every call rather than sharing one, so
        // the objects it produces are never aliased.
        ProtoBuf.PType.RegisterType("alteria.AddMessageBoardContentNtf", typeof(alteria.AddMessageBoardContentNtf), () => { return new alteria.AddMessageBoardContentNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveMessageBoardContentNtf", typeof(alteria.RemoveMessageBoardContentNtf), () => { return new alteria.RemoveMessageBoardContentNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMessageBoardUpvoteNtf", typeof(alteria.UpdateMessageBoardUpvoteNtf), () => { return new alteria.UpdateMessageBoardUpvoteNtf(); });
    }

}
