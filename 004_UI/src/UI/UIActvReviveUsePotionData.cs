/*
 * Carries the activity id and config id for UIActvReviveUsePotion.
 */
using GameCommon;
using GARBEZO;
using UI;

namespace UI
{
    public class UIActvReviveUsePotionData : UIData
    {
        public long ActivityId;
        public int CfgId;
    }
}
