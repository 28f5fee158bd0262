/*
 * Registers two alteria types, ActivityHeroSkillSellData and HeroSkillRecord, with ProtoBuf.PType,
 * using the same hook and Initialize pattern as the rest of the group.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityHeroSkillTrial {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroSkillSellData", typeof(alteria.ActivityHeroSkillSellData), () => { return new alteria.ActivityHeroSkillSellData(); });
        ProtoBuf.PType.RegisterType("alteria.HeroSkillRecord", typeof(alteria.HeroSkillRecord), () => { return new alteria.HeroSkillRecord(); });
    }
}
}
