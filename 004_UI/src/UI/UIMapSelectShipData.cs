/*
 * Ship selection panel settings: an int-taking selection callback, the currently placed ship ID,
 * an optional in-troop predicate and a status display flag.
 */
using System;

namespace UI
{
    public class UIMapSelectShipData : UIData
    {
        public Action<int> OnSelectShipEvent;
        public int curPlaceShipID;
        /// <summary>
        /// 此项检查与服务器数据有关，如果未使用此项的建议不要附加上去
        /// </summary>
        public Func<long, bool> ShipIsInTroop; 
        public bool showShipStatus;
    }
}
