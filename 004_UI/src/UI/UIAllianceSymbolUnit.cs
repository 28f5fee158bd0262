/*
 * Shows an alliance flag: Refresh turns an int flag into a flag info, then sets the background
 * colour and symbol images from display-key tables indexed by Shading and Pattern. Tapping the
 * background raises OnClick for any subscriber.
 */
using System;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using UnityEngine;
using Logic;
using GameCommon;
using UnityEngine.Events;
using Utils;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Alliance/UIAllianceSymbolUnit.prefab")]
    public partial class UIAllianceSymbolUnit : UIWidget
    {
        public event Action OnClick;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int unionFlag)
        {
            var flagInfo = UIHelper.UnionFlag2Table(unionFlag);
            Refresh(flagInfo);
        }

        public void Refresh(GameCommon.Const.UnionFlagInfo unionFlagInfo)
        {
            // Show runs first, so a hidden flag becomes visible on each refresh.
            Show();
            UIHelper.SetImageWithDisplayKey(mImageBgColor, ClientText.ClientTextConst.UnionFlagBgDisplayKey[unionFlagInfo.Shading]);
            UIHelper.SetImageWithDisplayKey(mImageSymbol, ClientText.ClientTextConst.UnionFlagDisplayKey[unionFlagInfo.Pattern]);
        }

        private void OnBtnShowTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            OnClick?.Invoke();
        }
    }

    public class UIAllianceTechData : UIData
    {
        /// <summary>
        /// Stays 0 unless the caller sets it.
        /// </summary>
        public int openResearchID = 0;
    }
}
