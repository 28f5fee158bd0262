/*
 * Registers the server map's bubble update notification and its map data Req/Ack pair with
 * ProtoBuf.PType. Unity triggers this after the first scene loads, through the private hook that
 * calls Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_serverMap
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.UpdateServerBubbleInfoNtf", typeof(alteria.UpdateServerBubbleInfoNtf), () => { return new alteria.UpdateServerBubbleInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.GetServerMapDataReq", typeof(alteria.GetServerMapDataReq), () => { return new alteria.GetServerMapDataReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetServerMapDataAck", typeof(alteria.GetServerMapDataAck), () => { return new alteria.GetServerMapDataAck(); });
    }

}
