/*
 * Internal view contract: show, hide, refresh from a payload with a translate flag, and jump to a
 * RectTransform returning a bool.
 */
namespace UI{
    using alteria;
    using TGS.Chat;
    using TMPro;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    
    internal interface IContentUIBase
    {
        void Show();
        void Hide();
        void Refresh(PayloadValueBase valueBase, bool bTranslate);
        bool Jump(RectTransform rect);
    }
}
