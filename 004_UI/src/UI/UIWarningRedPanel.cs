/*
 * Panel on the Warning layer that has no nodes or handlers of its own; each lifecycle override
 * only forwards to UIBase, and UnregisterEvent also drops any event handlers registered with this
 * panel as owner.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using GARBEZO;
    using alteria;
    using GameCommon;
    using GameEvent;
    

    #region Code-behind
    /// <summary>
    /// 自定义代码块，重载以更改面板函数行为
    /// </summary>
    [Identifier(1130069627)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIWarningRedPanel.prefab", "Warning", UILabel.None)]
    public class UIWarningRedPanel : UIBase
    {
        private void OnAutoLoad()
        {
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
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

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler owned by this panel, though its own RegisterEvent adds none.
            EventMgr.I.UnregisterEvent(this);
        }
    }
    #endregion
}
