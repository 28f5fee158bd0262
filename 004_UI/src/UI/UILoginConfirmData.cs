using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Data passed when opening the login confirm dialog. The flags choose which extra buttons
    /// appear; the close button is shown unless turned off.
    /// </summary>
    public class UILoginConfirmData : UIData
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title;
        /// <summary>
        /// 内容
        /// </summary>
        public string Content;
        /// <summary>
        /// 确认按钮文字
        /// </summary>
        public string ConfirmText;
        /// <summary>
        /// 点击确定按钮时执行
        /// </summary>
        public Action OnConfirm;
        /// <summary>
        /// 点击取消按钮或者关闭按钮时执行
        /// </summary>
        public Action OnCancel;
        /// <summary>
        /// 倒计时，秒
        /// </summary>
        public long CountDownTime = 0;
        /// <summary>
        /// 倒计时变化回调
        /// </summary>
        public Action countdownTimeChangedCallback = null;
        /// <summary>
        /// 显示客服按钮
        /// </summary>
        public bool ShowAICS;
        /// <summary>
        /// 显示角色按钮
        /// </summary>
        public bool ShowRoleBtn;

        /// <summary>
        /// 显示公告按钮
        /// </summary>
        public bool ShowAnnouncement;

        /// <summary>
        /// 显示关闭按钮
        /// </summary>
        public bool ShowCloseBtn = true;
    }
}
