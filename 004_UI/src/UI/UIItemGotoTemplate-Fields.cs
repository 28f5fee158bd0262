/*
 * Holds the item cell view and the Buy button object, both found when the template loads.
 */
using GameCommon;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public partial class UIItemGotoTemplate
    {
        ItemUnitView mItemUnitViewUIItemTemplate;
      
        GameObject mBtnBuy;
    }
}
