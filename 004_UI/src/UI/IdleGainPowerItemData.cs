/*
 * Holds the type, title, description and icon for one idle gain-power entry, plus a callback for
 * closing.
 */
using System;
using UnityEngine;
using Logic;
using GARBEZO;


namespace UI
{
    public class IdleGainPowerItemData
    {
        public IdleGainPowerType type;
        public string title;
        public string desc;
        public string icon;
        public Action onClose;
    }
}
