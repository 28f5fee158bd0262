/*
 * Holds the objects OnAutoLoad fills, where mBtnLock and mBtnEmpty point to the same objects as
 * mGoLock and mGoEmpty.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using UI;

namespace UI
{
	public partial class UIShipPartUnit
	{
		private GameObject mGoLock;
		private GameObject mGoEmpty;
		private GameObject mGoNormal;
		private GameObject mGoUIWarehouseEquip;
		private GameObject mBtnLock;
		private GameObject mBtnEmpty;
	}
}
