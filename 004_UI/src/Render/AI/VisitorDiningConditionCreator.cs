/*
 * Builds a state machine condition that fires when a shop visitor may start dining: the dining
 * function must be unlocked, the customer must be served with purchase data, and the bought item
 * must belong to a category of the serialized dining config.
 */
using System;
using GameCommon;
using GameCommon.Const;
using Render.FSM;
using Render.Scene;
using UnityEngine;

namespace Render.AI
{
    public class VisitorDiningConditionCreator : ConditionCreatorBase
    {
        [SerializeField]
        private Data data = new Data();
        
        public override ConditionBase Create()
        {
            return new VisitorDiningCondition(data);
        }
        
        [Serializable]
        private class Data
        {
            public DiningConfig diningConfig;
        }

        private class VisitorDiningCondition : ConditionBase
        {
            private readonly Data Data;
            
            public VisitorDiningCondition(Data data)
            {
                Data = data;
            }
            
            public override bool IsTrigger(Unit agent)
            {
                if (!agent.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorDining))
                {
                    return false;
                }
                
                var customerData = agent.GetComponent<ShopVisitorComp>().CustomerData;
                // A null customer, one that is not served, or one without purchase data all fail
                // here.
                if (customerData is not { status: alteria.CustomerStatus.Served } || customerData.buyData == null)
                {
                    return false;
                }
                
                // Any category holding the bought item id is enough to trigger.
                return Data.diningConfig.GetCategoryWithItemID(customerData.buyData.itemID) != null;
            }
        }
    }
}
