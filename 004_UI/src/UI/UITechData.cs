/*
 * Parameters for the tech window: the research ID to open on.
 */
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.UI;
using UI;
using UnityEngine.Serialization;

namespace UI
{
    public class UITechData : UIData
    {
        public int ResearchID;
    }
}
