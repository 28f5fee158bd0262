/*
 * Carries the activity id into the exchange sub-window opened from the content panel's add button.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

#region Node
namespace UI
{
    public class UIActvWoodpileExchangeData : UIData
    {
        public long activityId;
    }
} 
#endregion
