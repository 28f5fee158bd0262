/*
 * Guide step that, on success, either opens or hides the window named by targetCfg.OwnerName,
 * chosen by actionCfg.GuideMode, and then advances to the next step.
 */
using System;
using GameCommon.Cfg;
using UI.Guide;
using UI.Guide.Action;

namespace UI.Guide.Action
{
    [Guide(GuideTypeEnum.OpenUI, GuideTypeEnum.HideUI)]
    public class HandleUIGuide : GuideAction
    {
        protected override void Success()
        {
            base.Success();
            // GuideMode 4 opens the window; any other value hides it.
            if (actionCfg.GuideMode == 4)
            {
                OpenUI();
            }
            else
            {
                HideUI();
            }
        }

        /// <summary>
        /// 引导后打开ui界面 Command_HandleUIGuide_6_18_OpenUI_World
        /// </summary>
        private void OpenUI()
        {
            var wndName = targetCfg.OwnerName;
            GARBEZO.D.I?.Info("引导打开ui界面的名字：" + wndName);
            // Builds the class name inside the UI namespace. Type.GetType without an assembly name
            // searches only the calling assembly and the core library.
            Type wndType = Type.GetType("UI."+wndName);
            if (wndType == null)
            {
                GARBEZO.D.I?.Error(" 引导打开UI " + wndName + " 类型转换出错");
                // When the type is not found, OnNext is skipped, so the step does not advance.
                return;
            }
            WndMgr.Show(wndType);
            OnNext();
            return;
        }

        /// <summary>
        /// 引导后关闭ui界面 Command_HandleUIGuide_17_23_HideUI_UITask
        /// </summary>
        private void HideUI()
        {
            var wndName = targetCfg.OwnerName;
            GARBEZO.D.I?.Info("引导关闭ui界面的名字：" + wndName);
            WndMgr.Hide(wndName);
            OnNext();
            return;
        }
    }
}
