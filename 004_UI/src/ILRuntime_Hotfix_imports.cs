/*
 * Registers the server-list messages with PType at startup. Unity calls the private hook after the
 * first scene has loaded, and the hook forwards to the public Initialize, which makes one
 * RegisterType call per message.
 */
using ProtoBuf;
/// <summary>
/// Registers the game-server list message types with PType under their full "alteria." names.
/// </summary>
public class ILRuntime_Hotfix_imports
{
    /// <summary>
    /// Unity runs this method by itself after the first scene has loaded, so registration needs no
    /// explicit call.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    
    /// <summary>
    /// Registers five Req and Ack pairs, ten calls in all, with each Ack right after its Req. The
    /// calls do not depend on one another.
    /// </summary>
    public static void Initialize()
    {
        // Each factory delegate calls the parameterless constructor directly and returns a new
        // instance on every call.
        PType.RegisterType("alteria.ServerListReq", typeof(alteria.ServerListReq), delegate () { return new alteria.ServerListReq(); });
        PType.RegisterType("alteria.ServerListAck", typeof(alteria.ServerListAck), delegate () { return new alteria.ServerListAck(); });
        PType.RegisterType("alteria.GetServerReq", typeof(alteria.GetServerReq), delegate () { return new alteria.GetServerReq(); });
        PType.RegisterType("alteria.GetServerAck", typeof(alteria.GetServerAck), delegate () { return new alteria.GetServerAck(); });
        PType.RegisterType("alteria.OpenServerReq", typeof(alteria.OpenServerReq), delegate () { return new alteria.OpenServerReq(); });
        PType.RegisterType("alteria.OpenServerAck", typeof(alteria.OpenServerAck), delegate () { return new alteria.OpenServerAck(); });
        PType.RegisterType("alteria.SetRecommendServerReq", typeof(alteria.SetRecommendServerReq), delegate () { return new alteria.SetRecommendServerReq(); });
        PType.RegisterType("alteria.SetRecommendServerAck", typeof(alteria.SetRecommendServerAck), delegate () { return new alteria.SetRecommendServerAck(); });
        // In the last pair, as in the rest, the string, the typeof and the new expression must all
        // name the same type.
        PType.RegisterType("alteria.DelServerReq", typeof(alteria.DelServerReq), delegate () { return new alteria.DelServerReq(); });
        PType.RegisterType("alteria.DelServerAck", typeof(alteria.DelServerAck), delegate () { return new alteria.DelServerAck(); });

    }
}
