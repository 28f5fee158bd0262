/*
 * Registers the three alliance skill message types with PType by name, each with a factory that
 * returns a new instance, when Unity runs the hook after the first scene loads.
 */
using UnityEngine;

using ProtoBuf;

// unionSkill
public class ILRuntime_unionSkill
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		PType.RegisterType("alteria.UnionSkillLogInfo", typeof(alteria.UnionSkillLogInfo), () => { return new alteria.UnionSkillLogInfo(); });
		PType.RegisterType("alteria.UnionSkillData", typeof(alteria.UnionSkillData), () => { return new alteria.UnionSkillData(); });
		PType.RegisterType("alteria.UnionSkillExtraInfo", typeof(alteria.UnionSkillExtraInfo), () => { return new alteria.UnionSkillExtraInfo(); });
	}
}
