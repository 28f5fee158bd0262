/*
 * Builds an FSM condition that fires once the agent's ThiefComp reports FinishFrisk as true; each
 * Create call returns a new condition.
 */
using Render.FSM;
using Render.Scene;
using GARBEZO;

namespace Render.AI
{
	public class ThiefMatchStatusConditionCreator : ConditionCreatorBase
	{

		private class ThiefMatchStatusCondition : ConditionBase
		{
			public override bool IsTrigger(Unit agent)
			{
				return agent.GetComponent<ThiefComp>().FinishFrisk;
			}
		}

		public override ConditionBase Create()
		{
			return new ThiefMatchStatusCondition();
		}
	}
}
