/*
 * Builds a condition that fires when the visitor's customer data is marked removed, or when there
 * is no customer data at all.
 */
using Render.FSM;
using Render.Scene;
using GARBEZO;

namespace Render.AI
{
	public class VisitorLeaveConditionCreator : ConditionCreatorBase
	{
		private class VisitorLeaveCondition : ConditionBase
		{
			public override bool IsTrigger(Unit agent)
			{
				return agent.GetComponent<ShopVisitorComp>().CustomerData?.isRemoved ?? true;
			}
		}

		public override ConditionBase Create()
		{
			return new VisitorLeaveCondition();
		}
	}
}
