/*
 * Wraps a clickable upgrade button that shows a time before and after a reduction. The owner calls
 * Refresh with both durations and subscribes to onClick, which fires when the Root object is
 * clicked.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using GameCommon.Cfg;

namespace UI
{
    public class BtnUpgrade : UIWidget
	{
		#region Control
		private GARBEZOText    mTextTimeBefore;
		private GARBEZOText    mTextTimeAfter;
		private GameObject mBtnRoot;
		#endregion

		public BtnUpgrade()
		{
		}

		public BtnUpgrade(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			mTextTimeBefore = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/TxtTime");
			mTextTimeAfter = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/cost/title");
			mBtnRoot = GameObjectExtensions.FindByFullPath(mGo, "Root");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger, false);
		}
	
		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

        protected override void OnHide()
        {
			// All subscribers are dropped on hide, so an owner must subscribe again each time the
			// button is shown after being hidden.
			onClick = null;
        }

        #endregion

        public event Action onClick;
		public void Refresh(long originTime, long realTime)
        {
			// Only the original time goes through the localized format key. The reduced time is
			// shown as the bare formatted string.
			mTextTimeBefore.text = LocalizationMgr.Format("Text_initial_time", UIHelper.FormatTimeStr(originTime));
			mTextTimeAfter.text = UIHelper.FormatTimeStr(realTime);
		}

		void OnBtnRootTrigger(GameObject go, PointerEventData data)
		{
			onClick?.Invoke();
		}
	}
}
