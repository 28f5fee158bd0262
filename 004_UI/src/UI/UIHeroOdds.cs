/*
 * Fills one row of the odds list. BindData stores the odds ID, and RefreshView looks up the odds
 * config and then its hero. It then sets the name, head, soldier-type icon, quality banner and
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;

using GameCommon.Cfg;

namespace UI
{
	public class UIHeroOdds : UIWidget
	{
		#region Control
		private GARBEZOImage mImageSoldierType;
		private GARBEZOText mTextOdds;
		private GARBEZOText mTextName;
		private GARBEZOImage mImageHead;
		private GARBEZOImage mImageBg;
		#endregion

		public UIHeroOdds()
		{
		}

		public UIHeroOdds(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			mImageSoldierType = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Corner/SoldierType");
			mTextOdds = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Odds/TextOdds");
			mTextName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Name/txt_name");
			mImageHead = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/mask/Img_head");
			mImageBg = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/bg");
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		#endregion

		#region base method
		public void BindData(int oddsID)
		{
			mOddsID = oddsID;
			RefreshView();
		}

		private void RefreshView()
		{
			CDrawCardsOddsCfg oddsCfg = CDrawCardsOdds.I(mOddsID);
			// A missing odds or hero config returns early, leaving the cell showing whatever it
			// was last bound to.
			if (oddsCfg == null)
			{
				return;
			}

			CHeroCfg heroCfg = CHero.I(oddsCfg.HeroID);
			if (heroCfg == null)
			{
				return;
			}

			UIHelper.SetHeroBasicInfo(heroCfg.ID, mTextName, true, null, mImageHead);
			UIHelper.SetImageWithDisplayKey(mImageSoldierType, UIHelper.GetSoldierTypeDk(heroCfg.Soldier));
			UIHelper.SetImageWithDisplayKey(mImageBg, UIHelper.GetHeroCardBanner(heroCfg.Quality));

			// Odds is divided by 10000 and printed with two decimals before a percent sign. For
			// example, 12500 becomes 1.25 and shows "1.25%".
			float odds = oddsCfg.Odds / 10000f;
			mTextOdds.text = string.Format("{0:F2}%", odds);
		}
		#endregion

		#region private field
		private int mOddsID;
		#endregion
	}
}
