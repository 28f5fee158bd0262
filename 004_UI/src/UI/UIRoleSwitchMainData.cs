/*
 * Carries one option for the role switch view: whether the create-role button shows, true by
 * default.
 */
using alteria;
using Global;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIRoleSwitchMainData : UIData
    {
        /// <summary>
        /// 显示创建角色按钮
        /// </summary>
        public bool ShowCreateRole { get; set; } = true;
    }
}
