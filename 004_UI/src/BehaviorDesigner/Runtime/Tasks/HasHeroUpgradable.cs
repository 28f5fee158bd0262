/*
 * Behavior tree condition that walks the hero IDs from HeroMeta and succeeds at the first hero
 * whose CheckHeroLevelUp returns true. It fails when there is no HeroMeta, when no IDs are
 * enumerated, or when none can level up.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// 判断是否有英雄可升级
    /// </summary>
    [TaskDescription("判断是否有英雄可升级")]
    [TaskCategory("Custom/Conditional")]
    public class HasHeroUpgradable : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            var heroMeta = G.Player?.GetMeta<HeroMeta>();
            if (heroMeta == null)
            {
                return TaskStatus.Failure;
            }
            
            foreach (var heroID in heroMeta.EnumerateHeroIDs())
            {
                if(heroMeta.CheckHeroLevelUp(heroID) == true)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
