/*
 * Parameters for the server unit info window, carrying a handle to the local unit whose
 * information it presents.
 */
using Framework;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Map;
using Render;
using Render.Scene;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using UI;
namespace UI
{
    public class UIServerUnitInfoData : UIData
    {
        public LocalUnitHandle unit;
    }
}
