/*
 * Orders IIDVal items first by Typ, then within a type: two ShipEquipData go to
 * UIHelper.ShipEquipDataComparer with shipEquipID, while any other pair is compared by the
 * ShipEquipCfgID of their CItem configs. A null on either side counts as equal.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using Logic;
using alteria;
using UnityEngine;
using GameCommon;

namespace UI
{
    public class ShipEquipIDComparer: IComparer<IIDVal>
    {
        /// <summary>
        /// Passed to the data comparison, so it must be set before sorting.
        /// </summary>
        public long shipEquipID;
        public int Compare(IIDVal x, IIDVal y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            if (x.Typ == y.Typ)
            {
                if (x is ShipEquipData selfShipEquipData && y is ShipEquipData targetShipEquipData)
                {
                    return UIHelper.ShipEquipDataComparer(selfShipEquipData, targetShipEquipData, shipEquipID);
                }
                else
                {
                    var selfItem = GameCommon.Cfg.CItem.I((int)x.CfgID);
                    var targetItem = GameCommon.Cfg.CItem.I((int)y.CfgID);
                    return UIHelper.ShipEquipCfgComparer(selfItem.ShipEquipCfgID, targetItem.ShipEquipCfgID);
                }
            }

            return x.Typ.CompareTo(y.Typ);
        }
    }
}
