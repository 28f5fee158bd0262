using DataModel;
using DataModel.CacheModel;
using DataModel.Internal;
using GameCommon;
using GameCommon.Cfg;
using LoopScrollRect;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI.Internal;
using UI.Internal.MiniLoopScroll;
using UI.Watch_UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI {
    /// <summary>
    /// Opening data for the memory group view: the memory to show plus display flags.
    /// </summary>
    public class UIMemoryGroupData : UIData {
        public int memoryID;
        public bool showToggle;
        public bool isShowAll;
    }
}
