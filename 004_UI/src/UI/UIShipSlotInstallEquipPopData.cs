/*
 * A UIData payload: ship and part ids, a putOnEquipId, and a sureAction callback.
 */
using System;

namespace UI
{
    public class UIShipSlotInstallEquipPopData: UIData
    {
        public int shipId;
        public int shipPartId;
        public long putOnEquipId;
        public Action sureAction;
    }
}
