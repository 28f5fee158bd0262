/*
 * Registers the five union-skill message classes by name, in the same way as the other union
 * registration classes. Unity calls ILRuntime_Initialize after the first scene loads, and it
 * passes on to the public Initialize.
 */
using alteria;
using UnityEngine;

public class ILRuntime_Hotfix_unionSkill
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// The names must match the incoming message names exactly, including the "alteria." prefix.
    /// </summary>
    public static void Initialize()
    {
        // Each lambda returns a new instance every time it is called, so created messages never
        // share an object.
        ProtoBuf.PType.RegisterType("alteria.UseUnionSkillReq", typeof(UseUnionSkillReq), () => { return new UseUnionSkillReq(); });
        ProtoBuf.PType.RegisterType("alteria.UseUnionSkillAck", typeof(UseUnionSkillAck), () => { return new UseUnionSkillAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionSkillTriggerInfosNtf", typeof(UpdateUnionSkillTriggerInfosNtf), () => { return new UpdateUnionSkillTriggerInfosNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionSkillLogsReq", typeof(PullUnionSkillLogsReq), () => { return new PullUnionSkillLogsReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionSkillLogsAck", typeof(PullUnionSkillLogsAck), () => { return new PullUnionSkillLogsAck(); });
    }
}
