/*
 * Internal view contract for user-defined content: show, hide, refresh from a ChatUserDefineInfo
 * with a translate flag, and jump returning a bool.
 */
using UnityEngine;

namespace UI{
    using Framework;
    using GameCommon;
    using alteria;
    using MongoDB.Bson;
    using UnityEngine;
    using UnityEngine.UI;
    
    internal interface IUserDefineContentUIBase
    {
        void Show();
        void Hide();
        void Refresh(ChatUserDefineInfo info, bool bTranslate);
        bool Jump(RectTransform rect);
    }
}
