/*
 * Chat card for a shared mail: it shows an optional avatar and a localized body built from a text
 * id and parameters, and Jump opens the shared mail by its id. Refresh stores the mail info that
 * Jump reads; without it both do nothing.
 */
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
	public class UIShareLedgerUnit : UIWidget, IUserDefineContentUIBase
	{
		private alteria.ChatShareMailInfo mMailInfo;
		private UIPlayerAvatar mPlayerAvatar;

		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTitle;
		private GARBEZOText mGARBEZOTextUnit;
		private GARBEZOText mGARBEZOTextCoord;

		public UIShareLedgerUnit()
		{
		}

		public UIShareLedgerUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoUIPlayerAvatar = mGo.FindByFullPath("Share/Coordinate/UIPlayerAvatar");
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
			mGARBEZOTextUnit = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Unit");
			mGARBEZOTextCoord = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Coord");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The avatar sub-widget wraps the node found by OnAutoLoad, so it must be created
			// after it.
			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
		}

		void IUserDefineContentUIBase.Show()
		{
			Show();
		}

		void IUserDefineContentUIBase.Hide()
		{
			Hide();
		}

		public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
		{
            mMailInfo = info.shareInfo?.mailInfo;
			if(mMailInfo == null)
				return;

			mGARBEZOTextCoord.text = "";
			// The avatar appears if there is an image key or a player id, and the player id wins.
			// For example, id 0 with an image key shows a custom avatar, and id 42 shows that
			// player's avatar whatever the key.
			bool isShowHead = !string.IsNullOrEmpty(mMailInfo.imageDK) || mMailInfo.targetPlayerID != 0;
			mGoUIPlayerAvatar.SetActive(isShowHead);
			if (isShowHead)
			{
				if (mMailInfo.targetPlayerID != 0)
				{
					mPlayerAvatar.Show(mMailInfo.targetPlayerID);
				}
				else
				{
					mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(mMailInfo.imageDK));
				}
			}

            try {
                // Each parameter is trimmed and localized on its own before being formatted into
                // the body text, e.g. [" A ", "B"] becomes the localized "A" and "B".
                var objs = new object[mMailInfo.contentParams.Count];
                for (int i = 0; i< mMailInfo.contentParams.Count; ++i) {
                    objs[i] = GARBEZO.Localization.LocalizationMgr.Get(mMailInfo.contentParams[i].Trim());
                }
                mGARBEZOTextUnit.text = GARBEZO.Localization.LocalizationMgr.Format(mMailInfo.contentTid, objs);
            }
            catch (System.Exception) {
                mGARBEZOTextUnit.text = "";
            }
		}

		public bool Jump(RectTransform a)
		{
			if (mMailInfo == null)
			{
				return true;
			}

			UIHelper.ShowShareMail(mMailInfo.mailID);
			return true;
		}
	}
}
