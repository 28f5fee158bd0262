/*
 * Builds a condition that fires when the visitor's customer status equals the status set in the
 * serialized Data. Every condition made by one creator shares that same Data instance, so editing
 * it affects all of them.
 */
using System;
using Render.FSM;
using Render.Scene;
using GARBEZO;
using UnityEngine;

namespace Render.AI
{
	public class VisitorMatchStatusConditionCreator : ConditionCreatorBase
	{

		private class VisitorMatchStatusCondition : ConditionBase
		{
			private readonly Data Data;

			public VisitorMatchStatusCondition(Data data)
			{
				Data = data;
			}

			public override bool IsTrigger(Unit agent)
			{
				return agent.GetComponent<ShopVisitorComp>().CustomerData.status == Data.status;
			}
		}
		
		[Serializable]
		private class Data
		{
			public alteria.CustomerStatus status;
		}

		[SerializeField]
		private Data data = new Data();

		public override ConditionBase Create()
		{
			return new VisitorMatchStatusCondition(data);
		}
	}
}
