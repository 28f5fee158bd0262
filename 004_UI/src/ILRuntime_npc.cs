/// <summary>
/// Registers the NPC data name with a constructor and the NPC kind name with a null factory, after
/// the first scene loads.
/// </summary>
public class ILRuntime_npc
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.NPCData", typeof(alteria.NPCData), () => new alteria.NPCData());
        ProtoBuf.PType.RegisterType("alteria.NPCKind", typeof(alteria.NPCKind), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
