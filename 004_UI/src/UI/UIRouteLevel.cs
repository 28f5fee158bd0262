/*
 * Shows the page of ten levels that contains the player's current route level and moves the ship
 * marker onto that level's slot. OnLoad wraps the Level1 to Level10 nodes in LevelUnit slots, and
 * BindData shows the widget and redraws the page. Each slot passes its route id and level on to a
 * UIRouteLevelItem.
 */
using System.Collections.Generic;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// 展示界面
	/// </summary>
	public class UIRouteLevel : UIWidget
	{
		/// <summary>
		/// One level slot: it wraps the level item node and holds the anchor where the ship marker
		/// is placed.
		/// </summary>
		private class LevelUnit : UIWidget
		{
			public LevelUnit()
			{
			}

			public LevelUnit(GameObject go)
			{
				base.GameObject = go;
			}

			public GameObject GoUIRouteLevelItem
			{
				get
				{
					return mGoUIRouteLevelItem;
				}
			}
			public GameObject GoMyShipPoint
			{
				get
				{
					return mGoMyShipPoint;
				}
			}

			private void OnAutoLoad()
			{
				{
					GameObject result = mGo.FindByFullPath("UIRouteLevelItem");
					mGoUIRouteLevelItem = result;
				}
				{
					GameObject result = mGo.FindByFullPath("MyShipPoint");
					mGoMyShipPoint = result;
				}
			}

			public GameObject ShipPoint
			{
				get
				{
					return mGoMyShipPoint;
				}
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				// Built from the node found by OnAutoLoad, so it must come after that call.
				mUIRouteLevelItem = new UIRouteLevelItem(mGoUIRouteLevelItem);
			}

			public void BindData(int towerID, int level)
			{
				mTowerID = towerID;
				mLevel = level;
				RefreshView();
			}

			private void RefreshView()
			{
				mUIRouteLevelItem.BindData(mTowerID, mLevel);
			}

			private UIRouteLevelItem mUIRouteLevelItem;
			private int mTowerID;
			private int mLevel;
			// Auto generated code is below
			private GameObject mGoUIRouteLevelItem;
			private GameObject mGoMyShipPoint;
		};

		public UIRouteLevel()
		{
		}

		public UIRouteLevel(GameObject go)
		{
			base.GameObject = go;
		}

		private void OnAutoLoad()
		{
			{
				GameObject result = mGo.FindByFullPath("Level1");
				mGoLevel1 = result;
			}
			{
				GameObject result = mGo.FindByFullPath("MyShip/UIMyShip");
				mGoUIMyShip = result;
			}
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The list is cleared before filling so it never holds duplicate slots. Level1 to
			// Level10 are added in order, so index i - 1 is the slot for the i-th level of a page.
			mLevelUnits.Clear();
			for (int i = 1; i <= 10; i++)
			{
				GameObject root = mGo.FindByFullPath("Level" + i);
				mLevelUnits.Add(new LevelUnit(root));
			}
		}

		public void BindData(int towerID)
		{
			// Shows the widget before binding, so it is visible even if it was hidden earlier.
			Show();
			mTowerID = towerID;
			RefreshView();
		}

		private void RefreshView()
		{
			int level = Logic.G.Player.GetMeta<RouteMeta>().GetRouteLevel(mTowerID);
			// Page index. For example, level 25 gives page 2 (levels 21 to 30), and level 20 gives
			// page 1 (levels 11 to 20), so the last level of a group stays on its own page. Level
			// 0 or below gives page 0.
			int currPage = level / 10;
			if (level <= 0)
			{
				currPage = 0;
			}
			else if (level % 10 == 0)
			{
				currPage -= 1;
			}
			// The marker starts hidden and is shown only if a slot matches the current level, so
			// at level 0 it stays hidden.
			mGoUIMyShip.SetActive(false);
			int start = currPage * 10;
			for (int i = 1; i <= 10; i++)
			{
				int lv = start + i;
				mLevelUnits[i - 1].BindData(mTowerID, lv);
				if (lv == level)
				{
					mGoUIMyShip.SetActive(true);
					// Copies the slot anchor's world position onto the marker.
					mGoUIMyShip.transform.position = mLevelUnits[i - 1].ShipPoint.transform.position;
				}
			}
		}

		private List<LevelUnit> mLevelUnits = new List<LevelUnit>();
		private int mTowerID;
		// Auto generated code is below
		private GameObject mGoLevel1;
		private GameObject mGoUIMyShip;
	}
}
