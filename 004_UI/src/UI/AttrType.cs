using GameCommon;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using alteria;
using GARBEZO;
using Utils;

namespace UI
{
    /// <summary>
    /// Values start at 1, so 0 does not name any attribute.
    /// </summary>
    public enum AttrType {
        TotalFavor = 1,
        Memory = 2,
        SoldierEnhance = 3,
        MemorialCard = 4,
        Furniture = 5,
        Essence = 6, // UIMemoryList's second tab; the code gives no value
    }
}
