/*
 * Options handed to the item obtain window: source and ignore data, whether to close after a
 * purchase succeeds, and a callback for that success.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.Localization;

namespace UI
{
    public class UIItemObtainData : UIData
    {
        public ItemObtainSourceData sourceData;
        public ItemObtainIgnoreData ignoreData;
        public bool buySuccessClose;
        public Action buySuccessAction;
    }
}
