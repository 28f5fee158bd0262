/*
 * Maps the full names of the date memory messages to their C# types, and to factories that build
 * empty instances, with one PType.RegisterType call per message. Unity calls the private hook once
 * after the first scene loads. That hook only forwards to the public Initialize, so other code can
 * run the same registrations by calling Initialize itself. The list holds fifteen entries: request
 * and acknowledgement pairs, plus notifications that stand alone.
 */
using ProtoBuf;
using alteria;
/// <summary>
/// Registers every date memory message type with PType so an incoming message can be created from
/// its full name. Each name string must match the type's full name exactly, "alteria." prefix
/// included, or lookups by name will not find it.
/// </summary>
public class ILRuntime_Hotfix_dateMemory
{
    /// <summary>
    /// AfterSceneLoad makes Unity call this static method, with no instance, after the first scene
    /// has loaded. Code that runs earlier in that load cannot yet rely on these registrations.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Delegating means the automatic path and a direct call to Initialize both run the
        // identical list.
        Initialize();
    }
    public static void Initialize()
    {
        // Each entry gives the same full name twice, once as a string and once as the typeof
        // target, plus a lambda that returns a new empty message on every call. If a type is
        // renamed and its string is not edited to match, the two no longer agree.
        PType.RegisterType("alteria.UpdateDateMemoryActivityStateNtf", typeof(alteria.UpdateDateMemoryActivityStateNtf), () => { return new alteria.UpdateDateMemoryActivityStateNtf(); });
        PType.RegisterType("alteria.DateMemoryDateReq", typeof(alteria.DateMemoryDateReq), () => { return new alteria.DateMemoryDateReq(); });
        PType.RegisterType("alteria.DateMemoryDateAck", typeof(alteria.DateMemoryDateAck), () => { return new alteria.DateMemoryDateAck(); });
        PType.RegisterType("alteria.ClaimDateMemoryReq", typeof(alteria.ClaimDateMemoryReq), () => { return new alteria.ClaimDateMemoryReq(); });
        PType.RegisterType("alteria.ClaimDateMemoryAck", typeof(alteria.ClaimDateMemoryAck), () => { return new alteria.ClaimDateMemoryAck(); });
        PType.RegisterType("alteria.DateMemoryScoreChangedNtf", typeof(alteria.DateMemoryScoreChangedNtf), () => { return new alteria.DateMemoryScoreChangedNtf(); });
        PType.RegisterType("alteria.GotNewDateMemoryNtf", typeof(alteria.GotNewDateMemoryNtf), () => { return new alteria.GotNewDateMemoryNtf(); });
        PType.RegisterType("alteria.DateMemoryUpgradeReq", typeof(alteria.DateMemoryUpgradeReq), () => { return new alteria.DateMemoryUpgradeReq(); });
        PType.RegisterType("alteria.DateMemoryUpgradeAck", typeof(alteria.DateMemoryUpgradeAck), () => { return new alteria.DateMemoryUpgradeAck(); });
        PType.RegisterType("alteria.DateMemoryLevelChangedNtf", typeof(alteria.DateMemoryLevelChangedNtf), () => { return new alteria.DateMemoryLevelChangedNtf(); });
        PType.RegisterType("alteria.DateMemoryStarUpgradeReq", typeof(alteria.DateMemoryStarUpgradeReq), () => { return new alteria.DateMemoryStarUpgradeReq(); });
        PType.RegisterType("alteria.DateMemoryStarUpgradeAck", typeof(alteria.DateMemoryStarUpgradeAck), () => { return new alteria.DateMemoryStarUpgradeAck(); });
        PType.RegisterType("alteria.DateMemoryStarChangedNtf", typeof(alteria.DateMemoryStarChangedNtf), () => { return new alteria.DateMemoryStarChangedNtf(); });
        PType.RegisterType("alteria.DateMemoryGroupActivateReq", typeof(alteria.DateMemoryGroupActivateReq), () => { return new alteria.DateMemoryGroupActivateReq(); });
        PType.RegisterType("alteria.DateMemoryGroupActivateAck", typeof(alteria.DateMemoryGroupActivateAck), () => { return new alteria.DateMemoryGroupActivateAck(); });
    }
}
