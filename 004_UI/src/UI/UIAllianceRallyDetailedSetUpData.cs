/*
 * Passes the ID of the rally whose settings the rally setup screen edits.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using GARBEZO;
using GameCommon;
using Logic;
using alteria;
using GARBEZO.UI;
using Localization = GARBEZO.Localization;
using GARBEZO.Localization;

namespace UI
{
    /// <summary>
    /// 集结信息设置，UIAllianceRallyDetailedSetUp
    /// </summary>
    public class UIAllianceRallyDetailedSetUpData : UIData
    {
        public long rallyId;
    }
}
