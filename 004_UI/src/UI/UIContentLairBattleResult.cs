/*
 * Shows a lair battle result entry in chat by copying the custom info's Content into one text
 * field. Jump returns true and does nothing else, and bTranslate has no effect.
 */
using TGS.Chat;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Game;
using GameCommon;
using GARBEZO.Localization;

namespace UI
{
    /// <summary> 巢穴战斗结果Unit </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentLairBattleResult.prefab")]
    public class UIContentLairBattleResult : UIWidget, IUserDefineContentUIBase
    {
        GARBEZOText mGARBEZOTextGuildOccupy;
       
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
        {
            // The content is shown as received; no localization lookup happens here.
            mGARBEZOTextGuildOccupy.text = info.Content;
        }

        public bool Jump(RectTransform a)
        {
            // Reports the jump as handled without navigating.
            return true;
        }

        public UIContentLairBattleResult()
        {
        }

        public UIContentLairBattleResult(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOTextGuildOccupy = mGo.GetComponent<GARBEZOText>("GuildOccupy");
        }
    }
}
