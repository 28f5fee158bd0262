/*
 * Chat card for a shared hero equipment item. Refresh pulls the equipment data out of the share
 * info, fills the name text and an embedded equipment template. Jump opens a preview window for
 * the same data, anchored to the rect it receives. The template wraps a child node and is built in
 * OnLoad, so Refresh depends on OnLoad having run.
 */
using alteria;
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
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIShareHeroEquipUnit.prefab")]
	public class UIShareHeroEquipUnit : UIWidget, IUserDefineContentUIBase
	{
		private HeroEquipData mEquipInfo;
		private HeroEquipTemplate mEquipTemplate;

		private GameObject mGoHeroEquipTemplate;
		private GARBEZOText mGARBEZOTextEquipName;
		private GARBEZOText mGARBEZOTextTitle;

		public UIShareHeroEquipUnit()
		{
		}

		public UIShareHeroEquipUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoHeroEquipTemplate = mGo.FindByFullPath("Share/Coordinate/HeroEquipTemplate");
			mGARBEZOTextEquipName = mGo.GetComponent<GARBEZOText>("Share/Coordinate/EquipName");
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			mEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
		}

		void IUserDefineContentUIBase.Show()
		{
			Show();
		}

		void IUserDefineContentUIBase.Hide()
		{
			Hide();
		}

		public void Refresh(alteria.ChatUserDefineInfo info, bool a)
		{
            // A gap at any level of the nesting yields null; the card then returns without Show,
            // leaving its previous contents.
            mEquipInfo = info.shareInfo?.heroEquipInfo?.equipInfo;
			if(mEquipInfo == null)
				return;

			UIHelper.RefreshHeroEquipBaseInfo(mEquipInfo, mGARBEZOTextEquipName);
			mEquipTemplate.Refresh(mEquipInfo, true, true);
		}

		public bool Jump(RectTransform rect)
		{
			if (mEquipInfo == null)
			{
				return true;
			}

			// The clicked rect is passed on with the share flag set for the preview.
			WndMgr.Show<UIHeroEquipPreview>(new UIHeroEquipPreviewData(){ idVal = mEquipInfo, rect = rect, isShare = true });
			return true;
		}
	}
}
