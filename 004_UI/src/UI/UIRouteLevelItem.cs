/*
 * Draws one level slot: it picks a background from the level number and the player's progress and
 * shows the level label. Tapping the slot opens a level bubble anchored to the tapped node.
 * BindData stores the route id and level and redraws the slot.
 */
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
	/// <summary>
	/// 爬塔UI层数Item
	/// </summary>
	public class UIRouteLevelItem : UIWidget
	{
		public UIRouteLevelItem()
		{
		}

		public UIRouteLevelItem(GameObject go)
		{
			base.GameObject = go;
		}

		private void OnAutoLoad()
		{
			{
				GameObject result = mGo.FindByFullPath("LvBg");
				mGoLvBg = result;
			}
			{
				GameObject result = mGo.FindByFullPath("LvBg10");
				mGoLvBg10 = result;
			}
			{
				GameObject result = mGo.FindByFullPath("LvBgNow");
				mGoLvBgNow = result;
			}
			mImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Icon");
			mTextLv = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "LvTxt");
			GameObject result2 = mGo.FindByFullPath("Touch");
			mBtnTouch = result2;
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, result2, OnBtnTouchTrigger, false);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		public void BindData(int towerID, int level)
		{
			mTowerID = towerID;
			mLevel = level;
			RefreshView();
		}

		private void RefreshView()
		{
			int lv = Logic.G.Player.GetMeta<RouteMeta>().GetRouteLevel(mTowerID);
			// Exactly one background is active at a time. For example, at reached level 13, level
			// 12 uses LvBgNow, level 15 uses LvBg and level 20 uses LvBg10.
			bool showIcon = mLevel % 10 == 0;
			bool highLight = mLevel <= lv;
			// The bubble arrow points down for levels ending in 1 to 5 and up for all others. For
			// example, 3 points down, while 7 and 10 point up.
			mShowDownArrow = !showIcon && (mLevel % 10 <= 5);
			mGoLvBg.SetActive(!showIcon && !highLight);
			mGoLvBg10.SetActive(showIcon);
			mGoLvBgNow.SetActive(!showIcon && highLight);
			mTextLv.text = UIHelper.GetRouteLevelStr(mLevel, false);
		}

		private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
		{
			// The touched node's RectTransform is passed as the bubble's anchor.
			UIHelper.ShowUIRouteLevelBubble(mTowerID, mLevel, mShowDownArrow ? ArrowDir.Down : ArrowDir.Top, go.transform as RectTransform);
		}

		private int mTowerID;
		private int mLevel;
		private bool mShowDownArrow;
		// Auto generated code is below
		private GameObject mGoLvBg;
		private GameObject mGoLvBg10;
		private GameObject mGoLvBgNow;
		private GARBEZOImage mImageIcon;
		private GARBEZOText mTextLv;
		private GameObject mBtnTouch;
	}
}
