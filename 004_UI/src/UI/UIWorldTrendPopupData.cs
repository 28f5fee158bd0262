using LoopScroll;
using Newtonsoft.Json.Linq;
using Proto.Common;
using GARBEZO;
using UI.UILeagueTaskPopup;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIWorldTrendPopupData : UIData
    {
        /// <summary>
        /// Stage whose world trend the popup opens on.
        /// </summary>
        public int StageID { get; set; }
    }
}
