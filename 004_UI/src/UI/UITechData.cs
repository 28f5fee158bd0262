using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using LoopScrollRect.Runtime;
using LoopScrollRect.Runtime.Component;
using Proto;
using TencentMSDK.Tools.Html;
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
