/*
 * Level-up window that shows the current VIP level when opened; its close button closes it and
 * then opens UIVipMain.
 */
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-85263128), UIDescribe("Assets/Res/UI/Prefab/Vip/UIVipLevelUp.prefab", "Window", UILabel.Level5)]
    public class UIVipLevelUp : UIBase
    {
        protected GARBEZOText mTextLevel;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mTextLevel = this.mGo.GetComponent<GARBEZOText>("Root/Content/Level/TextLevel");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mGo, "Root/BtnClose", this.OnBtnCloseTrigger, out this.mBtnClose);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The level is read from VipMeta on every show, since this window takes no data
            // object, so the text matches the player's state at open time.
            int level = G.Player.GetMeta<Logic.VipMeta>().Level;
            this.mTextLevel.text = level.ToString();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // Closing itself first, then showing UIVipMain, replaces this window with the main VIP
            // view.
            this.CloseSelf();
            WndMgr.Show<UIVipMain>();
        }
    }
}
