/*
 * Window data for the town main window, holding one public onBack callback with nothing assigned
 * by default.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using System;

namespace UI
{
    /// <summary>
    /// UITownMain 数据类
    /// </summary>
    public class UITownMainData : UIData
    {
        public Action onBack;
    }
}
