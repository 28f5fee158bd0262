/*
 * Floating reconnect panel loaded from its prefab; OnLoad only calls an empty OnAutoLoad, so it
 * binds no nodes or handlers.
 */
using alteria;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameEvent;

namespace UI
{
    [Identifier(1026428253)]
    [UIDescribe("Assets/Res/UI/Prefab/HUD/Reconnect.prefab","Floats")]
    public class UIReconnect : UIBase
    {
        void OnAutoLoad()
        {
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
    }
}
