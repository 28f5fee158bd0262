/*
 * Registers four function-unlock messages with PType by full name: a newbie guide completion pair
 * and two notifications. Unity triggers this after the first scene loads, and Initialize can also
 * be called directly.
 */
using ProtoBuf;
using alteria;
public class ILRuntime_Hotfix_functionUnlock
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        PType.RegisterType("alteria.CompleteNewbieGuideReq", typeof(alteria.CompleteNewbieGuideReq), () => { return new alteria.CompleteNewbieGuideReq(); });
        PType.RegisterType("alteria.CompleteNewbieGuideAck", typeof(alteria.CompleteNewbieGuideAck), () => { return new alteria.CompleteNewbieGuideAck(); });
        // These two notifications are registered without any request types.
        PType.RegisterType("alteria.UpdateFunctionUnlockNtf", typeof(alteria.UpdateFunctionUnlockNtf), () => { return new alteria.UpdateFunctionUnlockNtf(); });
        PType.RegisterType("alteria.UnlockFunctionUnlockTaskFinishNtf", typeof(alteria.UnlockFunctionUnlockTaskFinishNtf), () => { return new alteria.UnlockFunctionUnlockTaskFinishNtf(); });
    }
}
