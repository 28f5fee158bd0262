/*
 * Handles the list window's close button and unit clicks: a click looks up the CAddPower config by
 * the unit's CfgId and jumps with its JumpType through UIHelper.ItemObtainJump.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;

namespace UI
{
    public partial class UIPlayerAddPower
    {
        private ItemObtainSourceData mSourceData;

        private void OnBtnCloseBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnClickUnit(UIPlayerAddPowerUnit unit)
        {
            if (unit == null)
            {
                return;
            }

            var config = CAddPower.I(unit.CfgId);
            if (config == null)
            {
                return;
            }

            UIHelper.ItemObtainJump(ref mSourceData, config.JumpType);
        }
    }
}
