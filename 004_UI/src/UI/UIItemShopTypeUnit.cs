/*
 * Represents one shop-type tab, whose normal and selected text labels both show the configured
 * shop name for a given shop type ID.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;

namespace UI
{
	public class UIItemShopTypeUnit : UIWidget
	{
		GARBEZOText mTextNormal;
		GARBEZOText mTextSelect;
		int mShopTypeID;
		public UIItemShopTypeUnit()
		{
		}

		public UIItemShopTypeUnit(GameObject go)
		{
			this.GameObject = go;
		}

		void OnAutoLoad()
		{
			mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Txt");
			mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Txt");
		}

		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		public void Refresh(int shopTypeID)
		{
			mShopTypeID = shopTypeID;

			CShopCfgCfg shopCfg = CShopCfg.I(shopTypeID);

			// Both labels receive the name, so the tab reads the same whichever state is visible.
			mTextNormal.text = shopCfg.ShopName;
			mTextSelect.text = shopCfg.ShopName;
		}
	}
}
