using Cysharp.Threading.Tasks;
using Google.Protobuf;

using LoopScroll;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Proto.Common;

using UI.UILeagueTaskPopup;

using UnityEngine;
using UnityEngine.UI;


namespace UI
{
    public class UIWorldTrendRankData : UIRankData
    {
        /// <summary>
        /// Stage the ranking belongs to, added to the shared rank data.
        /// </summary>
        public int StageID { get; set; }
    }
}
