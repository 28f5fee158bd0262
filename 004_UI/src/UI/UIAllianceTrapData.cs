/*
 * Parameters for opening the alliance trap panel: starting tab and rank type.
 */
using GameCommon;
using GameCommon.Const;
using Logic;
using TGS;
using UnityEngine.UI.Extensions;

namespace UI
{
    public class UIAllianceTrapData : UIData
    {
        public UIAllianceTrap.TabType selectedTab;
        public int rankType;
    }
}
