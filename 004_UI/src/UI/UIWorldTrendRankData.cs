/*
 * Extends the rank view data with a stage ID for the world trend ranking.
 */
using Cysharp.Threading.Tasks;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



using UnityEngine;
using UnityEngine.UI;


namespace UI
{
    public class UIWorldTrendRankData : UIRankData
    {
        public int StageID { get; set; }
    }
}
