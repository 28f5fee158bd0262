/*
 * Holds the parameters for opening a window: a memory ID and two display flags, showToggle and
 * isShowAll.
 */
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI {
    public class UIMemoryGroupData : UIData {
        public int memoryID;
        public bool showToggle;
        public bool isShowAll;
    }
}
