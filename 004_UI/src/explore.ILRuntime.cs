/*
 * Registers the two quest viewing messages, ViewQuestReq and ViewQuestAck, with PType by full
 * name. This runs after the first scene loads or whenever Initialize is called directly.
 */
using ProtoBuf;
using alteria;
public class ILRuntime_Hotfix_explore
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        PType.RegisterType("alteria.ViewQuestReq", typeof(alteria.ViewQuestReq), () => { return new alteria.ViewQuestReq(); });
        PType.RegisterType("alteria.ViewQuestAck", typeof(alteria.ViewQuestAck), () => { return new alteria.ViewQuestAck(); });
    }
}
