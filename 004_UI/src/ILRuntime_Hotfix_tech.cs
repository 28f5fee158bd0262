/*
 * Registers eleven tech message types with PType at startup, each as a name string, its Type and a
 * factory lambda. Unity calls the private hook after the first scene loads, and that hook only
 * forwards to the public Initialize, so the same registrations can also be run straight from code.
 */
using UnityEngine;
using alteria;
using ProtoBuf;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

public class ILRuntime_Hotfix_tech
{
    /// <summary>
    /// RuntimeInitializeOnLoadMethod with AfterSceneLoad makes Unity invoke this method itself once
    /// the first scene has loaded, so nothing else has to reference it and it can stay private.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize() { Initialize(); }
    /// <summary>
    /// Each factory lambda builds a new instance on every call, so two callers of the same factory
    /// never get the same message object.
    /// </summary>
    public static void Initialize()
    {
        // The string must match the type's full name exactly, including the "alteria." namespace
        // prefix, or lookups by name will not find this entry.
        PType.RegisterType("alteria.UpdateTechInfoNtf", typeof(alteria.UpdateTechInfoNtf), () => { return new alteria.UpdateTechInfoNtf(); });
        PType.RegisterType("alteria.CompleteTechInfoNtf", typeof(alteria.CompleteTechInfoNtf), () => { return new alteria.CompleteTechInfoNtf(); });
        PType.RegisterType("alteria.ResearchTechReq", typeof(alteria.ResearchTechReq), () => { return new alteria.ResearchTechReq(); });
        PType.RegisterType("alteria.ResearchTechAck", typeof(alteria.ResearchTechAck), () => { return new alteria.ResearchTechAck(); });
        PType.RegisterType("alteria.GemSpeedUpResearchTechReq", typeof(alteria.GemSpeedUpResearchTechReq), () => { return new alteria.GemSpeedUpResearchTechReq(); });
        PType.RegisterType("alteria.GemSpeedUpResearchTechAck", typeof(alteria.GemSpeedUpResearchTechAck), () => { return new alteria.GemSpeedUpResearchTechAck(); });
        PType.RegisterType("alteria.CancelResearchTechReq", typeof(alteria.CancelResearchTechReq), () => { return new alteria.CancelResearchTechReq(); });
        PType.RegisterType("alteria.CancelResearchTechAck", typeof(alteria.CancelResearchTechAck), () => { return new alteria.CancelResearchTechAck(); });
        PType.RegisterType("alteria.FinishResearchTechReq", typeof(alteria.FinishResearchTechReq), () => { return new alteria.FinishResearchTechReq(); });
        PType.RegisterType("alteria.FinishResearchTechAck", typeof(alteria.FinishResearchTechAck), () => { return new alteria.FinishResearchTechAck(); });
        PType.RegisterType("alteria.ResearchSpeedUpTimeChangedNtf", typeof(alteria.ResearchSpeedUpTimeChangedNtf), () => { return new alteria.ResearchSpeedUpTimeChangedNtf(); });
    }
}
