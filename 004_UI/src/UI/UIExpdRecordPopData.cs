/*
 * A UIData subclass whose only content is one activity id, for a window's open data.
 */
using alteria;
using GameCommon.Const;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine.EventSystems;
using alteria;
using GameCommon;
using GameCommon.Const;

namespace UI
{ 
    public class UIExpdRecordPopData : UIData
    {
        public long activityId;
    }
}
