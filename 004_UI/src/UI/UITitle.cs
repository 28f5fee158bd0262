/*
 * Drives a title bar widget. SetData binds the data, shows the widget and sets the return
 * callback; the Return button invokes that callback, and hiding clears it, so it must be passed
 * again after the widget is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;
using Framework;

namespace UI
{
	public class UITitle : UIWidget
	{
		private GARBEZOText mTextTitle;
		private GameObject mBtnReturn;
		public System.Action ReturnEvent;

		private UITitleData mData;
		
		public UITitle()
		{
		}

		public UITitle(GameObject go)
		{
			this.GameObject = go;
		}
		
		private void OnAutoLoad()
		{
			this.mTextTitle = mGo.GetComponent<GARBEZOText>("Title");
			this.mBtnReturn = mGo.FindByFullPath("Return");
			UIHelper.AddListener(EventTriggerType.PointerClick, this.mBtnReturn, this.OnBtnReturnTrigger, false);
		}

		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		protected override void OnHide()
		{
			ReturnEvent = null;
		}

		public void SetData(UITitleData data, System.Action cb = null)
		{
			mData = data;
			if (!IsActive)
			{
				Show();
			}

			// A null cb keeps the callback set earlier, unless hiding has already cleared it.
			if (cb != null)
			{
				ReturnEvent = cb;
			}
			RefreshView();
		}

		public void SetTitle(string title)
		{
			if (mData == null)
			{
				// 表示title还没初始化，暂时无法设置
				return;
			}
			
			mData.title = title;
			RefreshView();
		}
		
		private void RefreshView()
		{
			// A null title leaves the text from the previous refresh in place.
			if (mData.title != null)
			{
				mTextTitle.text = mData.title;
			}
		}

		private void OnBtnReturnTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			ReturnEvent?.Invoke();
		}
	}
}
