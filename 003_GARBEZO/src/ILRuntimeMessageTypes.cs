/*
 * Registers each message and struct type in this group with PType, pairing a string key with the
 * type and a factory that returns a new empty instance. Four static classes split the types into
 * groups: base, gate, mq and struct. Each class has the same two methods: a private hook that
 * Unity runs on its own once the first scene has loaded, and a public Initialize that does the
 * registering. Every key is the type's namespace-qualified name, so the key and the registered
 * type always match.
 */
using ProtoBuf;
using GARBEZO;

public class ILRuntime_Framework_base
{
    /// <summary>
    /// Unity calls this static method without any caller once the first scene has loaded, so these
    /// types are registered automatically; the method only forwards to Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Public, so code that runs before the automatic hook can register this group explicitly.
    /// </summary>
    public static void Initialize()
    {
        // Each entry uses the same three-part pattern: the key "alteria.AsyncCallReq", typeof the
        // same class, and a lambda that builds a fresh AsyncCallReq on each call.
        PType.RegisterType("alteria.AsyncCallReq", typeof(global::alteria.AsyncCallReq), () => new global::alteria.AsyncCallReq());
        PType.RegisterType("alteria.AsyncCallAck", typeof(global::alteria.AsyncCallAck), () => new global::alteria.AsyncCallAck());
        PType.RegisterType("alteria.Map2PlayerMessageNtf", typeof(global::alteria.Map2PlayerMessageNtf), () => new global::alteria.Map2PlayerMessageNtf());
        PType.RegisterType("alteria.GmServerCmdReq", typeof(global::alteria.GmServerCmdReq), () => new global::alteria.GmServerCmdReq());
        PType.RegisterType("alteria.GmServerCmdAck", typeof(global::alteria.GmServerCmdAck), () => new global::alteria.GmServerCmdAck());
        PType.RegisterType("alteria.SetServerTimeNtf", typeof(global::alteria.SetServerTimeNtf), () => new global::alteria.SetServerTimeNtf());
        PType.RegisterType("alteria.CenterSyncDataReq", typeof(global::alteria.CenterSyncDataReq), () => new global::alteria.CenterSyncDataReq());
        PType.RegisterType("alteria.CenterSyncDataAck", typeof(global::alteria.CenterSyncDataAck), () => new global::alteria.CenterSyncDataAck());
        PType.RegisterType("alteria.GetCenterDataVersionReq", typeof(global::alteria.GetCenterDataVersionReq), () => new global::alteria.GetCenterDataVersionReq());
        PType.RegisterType("alteria.GetCenterDataVersionAck", typeof(global::alteria.GetCenterDataVersionAck), () => new global::alteria.GetCenterDataVersionAck());
    }
}

public class ILRuntime_Framework_gate
{
    /// <summary>
    /// The same automatic hook as the base group, forwarding to this group's Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The gate group covers connection, entity, tag, service, scene and broadcast messages;
        // each request type sits next to its acknowledgement.
        PType.RegisterType("alteria.ClientLoseConnectionNtf", typeof(global::alteria.ClientLoseConnectionNtf), () => new global::alteria.ClientLoseConnectionNtf());
        PType.RegisterType("alteria.DisconnectClientNtf", typeof(global::alteria.DisconnectClientNtf), () => new global::alteria.DisconnectClientNtf());
        PType.RegisterType("alteria.ConnectServerReq", typeof(global::alteria.ConnectServerReq), () => new global::alteria.ConnectServerReq());
        PType.RegisterType("alteria.ConnectServerAck", typeof(global::alteria.ConnectServerAck), () => new global::alteria.ConnectServerAck());
        PType.RegisterType("alteria.CreateEntityNtf", typeof(global::alteria.CreateEntityNtf), () => new global::alteria.CreateEntityNtf());
        PType.RegisterType("alteria.DestroyEntityNtf", typeof(global::alteria.DestroyEntityNtf), () => new global::alteria.DestroyEntityNtf());
        PType.RegisterType("alteria.EntityMessageNtf", typeof(global::alteria.EntityMessageNtf), () => new global::alteria.EntityMessageNtf());
        PType.RegisterType("alteria.AddTagsReq", typeof(global::alteria.AddTagsReq), () => new global::alteria.AddTagsReq());
        PType.RegisterType("alteria.AddTagsAck", typeof(global::alteria.AddTagsAck), () => new global::alteria.AddTagsAck());
        PType.RegisterType("alteria.RemoveTagsReq", typeof(global::alteria.RemoveTagsReq), () => new global::alteria.RemoveTagsReq());
        PType.RegisterType("alteria.RemoveTagsAck", typeof(global::alteria.RemoveTagsAck), () => new global::alteria.RemoveTagsAck());
        PType.RegisterType("alteria.ServiceMessageReq", typeof(global::alteria.ServiceMessageReq), () => new global::alteria.ServiceMessageReq());
        PType.RegisterType("alteria.ServiceMessageAck", typeof(global::alteria.ServiceMessageAck), () => new global::alteria.ServiceMessageAck());
        PType.RegisterType("alteria.SceneMessageNtf", typeof(global::alteria.SceneMessageNtf), () => new global::alteria.SceneMessageNtf());
        PType.RegisterType("alteria.BroadcastNtf", typeof(global::alteria.BroadcastNtf), () => new global::alteria.BroadcastNtf());
        // Unlike every other registration in this file, this one passes null where a factory would
        // go.
        PType.RegisterType("alteria.MessageType", typeof(global::alteria.MessageType), null);
    }
}

/// <summary>
/// These types sit in the types namespace rather than alteria, and their keys carry that prefix.
/// </summary>
public class ILRuntime_Framework_mq
{
    /// <summary>
    /// The same automatic hook, forwarding to the mq group's Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        PType.RegisterType("types.MQReq", typeof(global::types.MQReq), () => new global::types.MQReq());
        PType.RegisterType("types.MQAck", typeof(global::types.MQAck), () => new global::types.MQAck());
    }
}

public class ILRuntime_Framework_struct
{
    /// <summary>
    /// The same automatic hook, forwarding to the struct group's Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The struct group goes through the same PType.RegisterType call as the message groups,
        // keyed the same way.
        PType.RegisterType("alteria.EntityMailBox", typeof(global::alteria.EntityMailBox), () => new global::alteria.EntityMailBox());
        PType.RegisterType("alteria.EntityUnitMailBox", typeof(global::alteria.EntityUnitMailBox), () => new global::alteria.EntityUnitMailBox());
    }
}
