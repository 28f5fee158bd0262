/*
 * Chat card for a shared ship equipment item. Refresh extracts the equipment data, fills the name
 * through a shared helper and refreshes an embedded warehouse item view. Jump opens a fixed-term
 * equipment preview for that data, anchored to the given rect and marked as shared. The item view
 * wraps a child node resolved in OnAutoLoad, so it is created in OnLoad right after.
 */
using alteria;
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIShareShipEquipUnit.prefab")]
	public class UIShareShipEquipUnit: UIWidget, IUserDefineContentUIBase
	{
		private ShipEquipData mEquipInfo;
		private UIWarehouseEquipItem mEquipItem;

		private GameObject mGoUIWarehouseEquip;
		private GARBEZOText mGARBEZOTextTitle;
		private GARBEZOText mGARBEZOTextEquipName;

		public UIShareShipEquipUnit()
		{
		}

		public UIShareShipEquipUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoUIWarehouseEquip = mGo.FindByFullPath("Share/Coordinate/UIWarehouseEquip");
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
			mGARBEZOTextEquipName = mGo.GetComponent<GARBEZOText>("Share/Coordinate/EquipName");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			mEquipItem = new UIWarehouseEquipItem(mGoUIWarehouseEquip);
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
            // A gap at any level of the nesting yields null; the card returns and keeps its
            // earlier contents.
            mEquipInfo = info.shareInfo?.shipEquipInfo?.equipInfo;
			if (mEquipInfo == null)
				return;
			// Only the name text is given as a target; the other outputs are passed as null.
			UIHelper.RefreshShipEquipBaseInfo(mEquipInfo, null, null, null, null, mGARBEZOTextEquipName);
			mEquipItem.Refresh(mEquipInfo, true);
		}

		public bool Jump(RectTransform rect)
		{
			if (mEquipInfo == null)
			{
				return true;
			}

			WndMgr.Show<UIFixedTermEquipPreview>(new UIFixedTermEquipPreviewData(){ idVal = mEquipInfo, rect = rect, isShare = true });
			return true;
		}
	}
}
