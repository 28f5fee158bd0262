/*
 * A full-screen window that hosts the intelligence part. ShowCheck allows it to open only when a
 * player exists and the Intelligence function is unlocked. OnLoad binds the root node and close
 * button, then adds the part. Each show calls RefreshMode, which shows the UIIntelligence part.
 */
using GameCommon;
using Const = GameCommon.Const;
using Logic;
using Play;

using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;


namespace UI
{
    [Identifier(0x47AB77E9)]
    [UIDescribe("Assets/Res/UI/Prefab/Intelligence/UIIntelligence.prefab", "Window", UILabel.FullScreen)]
    public partial class UICommandRoom : UIBase
    {
        protected GameObject mGoIntelligence;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            AddPartImmediately<UIIntelligence>(mGoIntelligence);
        }


        protected override bool ShowCheck()
        {
            // A null player or missing meta makes this return false, so the window does not open.
            var meta = Logic.G.Player?.GetMeta<Logic.FunctionUnlockMeta>();
            return meta != null && meta.IsUnlock(Const.FunctionType.Intelligence);
        }


        protected override void OnShown()
        {
            base.OnShown();
            RefreshMode();
        }


        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        /// <summary>
        /// 刷新处于的模式
        /// </summary>
        private void RefreshMode()
        {
            ShowPart<UIIntelligence>();
        }


        private void OnAutoLoad()
        {
            mGoIntelligence = base.GameObject.FindByFullPath("Root/Intelligence");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
