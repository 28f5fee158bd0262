/*
 * Passes a stage ID to the world trend popup view.
 */
using Newtonsoft.Json.Linq;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIWorldTrendPopupData : UIData
    {
        public int StageID { get; set; }
    }
}
