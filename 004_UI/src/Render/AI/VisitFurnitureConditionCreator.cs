/*
 * Condition that fires while a shop visitor has the configured customer status and still has
 * furniture visits left.
 */
using System;
using Render.FSM;
using Render.Scene;
using UnityEngine;

namespace Render.AI
{
    public class VisitFurnitureConditionCreator : ConditionCreatorBase
    {
        [Serializable]
        private class Data
        {
            public alteria.CustomerStatus status;
        }

        [SerializeField] private Data data = new Data();

        public override ConditionBase Create()
        {
            return new VisitFurnitureCondition(data);
        }

        private class VisitFurnitureCondition : ConditionBase
        {
            private readonly Data mData;

            public VisitFurnitureCondition(Data data)
            {
                mData = data;
            }

            public override bool IsTrigger(Unit agent)
            {
                alteria.CustomerData customerData = agent.GetComponent<ShopVisitorComp>()?.CustomerData;
                // Fails for an agent without a ShopVisitorComp, a removed customer, a different
                // status, or missing visit data.
                if (customerData == null || customerData.isRemoved || customerData.status != mData.status || customerData.visitFurnitureData == null)
                {
                    return false;
                }

                // Requires strictly fewer visits than allowed: 1 of 2 passes, 2 of 2 fails.
                return customerData.visitFurnitureData.visitedTimes < customerData.visitFurnitureData.visitableTimes;
            }
        }
    }
}
