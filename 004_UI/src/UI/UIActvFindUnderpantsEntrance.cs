/*
 * Shows an entrance window whose lifecycle overrides only pass through to the base class, except
 * that hiding also unregisters every EventMgr handler bound to this instance.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using UnityEngine.EventSystems;
using GARBEZO.Localization;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using GARBEZO.UI;

namespace UI
{
    // 内嵌入口-找露多的裤衩 
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvFindUnderpantsEntrance.prefab", "Window", UILabel.None)]
    [Identifier(1023850859)]
    public class UIActvFindUnderpantsEntrance : UIBase
    {

        #region auto generated

        private void OnAutoLoad()
        {
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();            
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// Removes all EventMgr handlers bound to this instance after the base unregistration.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
    }

}
