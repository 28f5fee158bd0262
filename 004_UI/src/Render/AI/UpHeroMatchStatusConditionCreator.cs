/*
 * Supplies a state-machine condition that fires once the agent's UpHeroComp reports a timeout; the
 * agent must have that component.
 */
using Render.FSM;
using Render.Scene;

namespace Render.AI
{
    /// <summary>
    /// 英雄匹配进行中
    /// </summary>
    public class UpHeroMatchStatusConditionCreator : ConditionCreatorBase
    {
        public override ConditionBase Create()
        {
            return new UpHeroMatchStatusCondition();
        }

        private class UpHeroMatchStatusCondition : ConditionBase
        {
            public override bool IsTrigger(Unit agent)
            {
                return agent.GetComponent<UpHeroComp>().IsTimeOut;
            }
        }
    }
}
