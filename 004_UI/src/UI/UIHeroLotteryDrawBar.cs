/*
 * Drives one progress segment of the draw sequence by toggling its Cur and Next images according
 * to a three-state value. UIHeroLotteryShow creates these segments and updates them as heroes are
 * presented.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using Cinemachine;

using alteria;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameCommon.Hero;


namespace UI
{
	public class UIHeroLotteryDrawBar : UIWidget
	{
		#region Control
		private GARBEZOImage mImageCur;
		private GARBEZOImage mImageNext;
		#endregion

		public UIHeroLotteryDrawBar()
		{
		}

		public UIHeroLotteryDrawBar(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			mImageCur = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Cur");
			mImageNext = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Next");
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		#endregion

		#region base method
		/// <summary>
		/// UIHeroLotteryShow moves each bar through Unstart, then Playing while its hero is
		/// presented, then End once that hero has been shown.
		/// </summary>
		public void Show(UIHeroLotteryDrawBarState state, int heroID = 0)
		{
			// Playing shows only Next, End shows only Cur, and Unstart hides both. Any other state
			// value leaves both images as they were.
			switch (state)
			{
				case UIHeroLotteryDrawBarState.Playing:
					{
						mImageCur.gameObject.SetActive(false);
						mImageNext.gameObject.SetActive(true);
						break;
					}
				case UIHeroLotteryDrawBarState.End:
					{
						mImageCur.gameObject.SetActive(true);
						mImageNext.gameObject.SetActive(false);
						break;
					}
				case UIHeroLotteryDrawBarState.Unstart:
					{
						mImageCur.gameObject.SetActive(false);
						mImageNext.gameObject.SetActive(false);
						break;
					}
			}
		}

		#endregion
	}
}
