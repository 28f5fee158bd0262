/*
 * Shows a system log entry in chat as a title and content taken from custom info. It keeps that
 * info so that Jump can hand it to the chat navigation helper. Refresh must therefore run before
 * Jump.
 */
using GARBEZO;
using GARBEZO.UI;
using TGS.Chat;
using Game;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO.Localization;

namespace UI
{
    /// <summary> 日志UnitNew </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentSystemUnit.prefab")]
    public class UIContentSystemUnit : UIWidget, IUserDefineContentUIBase
    {
        long mUnitID;
        alteria.ChatUserDefineInfo mInfo;
        GARBEZOText mGARBEZOTextTitle;
        GARBEZOText mGARBEZOTextUnit;
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
        {
            Show();

            // Stored for Jump; if Jump runs before any Refresh, it passes null to the navigation
            // helper.
            mInfo = info;
            mGARBEZOTextTitle.text = info.Title;
            mGARBEZOTextUnit.text = info.Content;
        }

        public bool Jump(RectTransform a)
        {
            UIHelper.GoToByChat(mInfo);
            // Returns true whatever the navigation did.
            return true;
        }

        public UIContentSystemUnit()
        {
        }

        public UIContentSystemUnit(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
            mGARBEZOTextUnit = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Unit");
        }
    }
}
