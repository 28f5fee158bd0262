/*
 * Shows a bubble above a shop visitor unit, named after the item it trades. A Buyer's config id is
 * looked up from its item ID and a Seller's is read directly; any other customer type keeps 0,
 * giving the name "Visitor_0". The follow transform and the 2.1 upward offset are set only on the
 * first load, and unloading hides the element before the base teardown runs.
 */
using Render.Scene;
using GARBEZO;
using UnityEngine;
using GameCommon;
using GameCommon.Pool;
using UnityEngine.Serialization;

namespace UI
{
    public class MapWidgetVisitor : MapWidgetBase<LocalUnitHandle, UIHUDVisitor>
    {
        public MapWidgetVisitor(HUDMapManager manager) : base(manager)
        {}

        protected override void OnLoadUnit() 
        {
            alteria.CustomerData customerData = Data.GetComponent<ShopVisitorComp>().CustomerData;
            if (customerData == null)
            {
                // Without customer data nothing is named or shown.
                return;
            }
            int itemCfgId = 0;
            if (customerData.type == alteria.CustomerType.Buyer)
            {
                itemCfgId = ItemUtils.GetItemCfgID(customerData.buyData.itemID);
            }
            else if(customerData.type == alteria.CustomerType.Seller)
            {
                itemCfgId = customerData.sellData.itemCfgID;
            }
            Name = "Visitor_".Append(itemCfgId);
            if (mFollowUnitObj == null)
            {
                GameObject gameObject = Data.GetComponent<DisplayComp>().GameObject;
                mFollowUnitObj = gameObject.transform;
                Element.offsetWorldUI = new Vector3(0, 2.1f, 0);
            }
            Element.Show();
            Element.Refresh(Data);
        }

        protected override void OnUnLoadUnit()
        {
            Element.Hide();
            base.OnUnLoadUnit();
        }
    }
}
