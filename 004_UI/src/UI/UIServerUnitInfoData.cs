using Framework;
using DG.Tweening;
using EPOOutline;
using GameCommon;
using GameCommon.Cfg;
using LoopScrollRect.Runtime;
using Logic;
using Map;
using Zalvolor.Map.CameraSystem;
using Render;
using Render.Scene;
using Table;
using TableConfig;
using GARBEZO;
using GARBEZO.DataStructure.ObjectPool;
using GARBEZO.Timer;
using GARBEZO.UGUI.TouchablePolygon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using UI;
namespace UI
{
    public class UIServerUnitInfoData : UIData
    {
        /// <summary>
        /// Unit whose info panel is shown.
        /// </summary>
        public LocalUnitHandle unit;
    }
}
