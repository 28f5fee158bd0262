/*
 * UI data carrying a list of memorial card IDs, null unless assigned.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIMemorialCardNewData : UIData
    {
        public List<int> memorialCardIDs;
    }
}
