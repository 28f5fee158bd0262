/*
 * UIData holding three public fields, an event id, an isAuto flag and a speed, which default to 0,
 * false and 0.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using System;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using Math = System.Math;
using Random = System.Random;
using Font = UnityEngine.Font;
using Image = UnityEngine.UI.Image;

namespace UI
{
    public class UIActvEventPopupData : UIData
    {
        public int EventId = 0;
        public bool isAuto = false;
        public int speed = 0;
    }
}
