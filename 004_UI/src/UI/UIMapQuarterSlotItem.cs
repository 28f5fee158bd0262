/*
 * Defines a widget for one troop row in the quarter list. It is built either empty or around an
 * existing GameObject. When loaded, it binds its texts, hero head, HP slider, time icon and return
 * button by paths relative to its own object mGo. It also attaches a click handler to the return
 * button.
 */
namespace UI
{
	using Cysharp.Threading.Tasks;
	using DG.Tweening;
	using GameCommon;
	using GameCommon.Cfg;
	using GameEvent;
	using Logic;
	using GARBEZO;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIMapQuarterSlotItem : UIWidget
	{
		private GameObject mGoBtnReturn;
		private GameObject mGoTimeIcon;
		private GameObject mGoHeroHeadTemplate;
		private GARBEZOText mGARBEZOTextTxtOrder;
		private GARBEZOText mGARBEZOTextTxtName;
		private GARBEZOText mGARBEZOTextPower;
		private GARBEZOText mGARBEZOTextTimeTxt;
		private Slider mSliderHPSlider;
		private GARBEZOImage mGARBEZOImageImgHead;
		private GameObject mBtnBtnReturn;

		public UIMapQuarterSlotItem()
		{
		}

		/// <summary>
		/// Wraps an existing row object, such as a clone made by the loop scroll list, instead of
		/// creating one.
		/// </summary>
		public UIMapQuarterSlotItem(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			// Every path here is relative to the row's root object, so the row prefab must keep
			// these child names.
			mGoBtnReturn = mGo.FindByFullPath("BtnReturn");
			mGoTimeIcon = mGo.FindByFullPath("Time/Icon");
			mGoHeroHeadTemplate = mGo.FindByFullPath("HeroHeadTemplate");
			mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("txt_order");
			mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("txt_name");
			mGARBEZOTextPower = mGo.GetComponent<GARBEZOText>("Power");
			mGARBEZOTextTimeTxt = mGo.GetComponent<GARBEZOText>("Time/TimeTxt");
			mSliderHPSlider = mGo.GetComponent<Slider>("HeroHeadTemplate/Root/Frame/HPSlider");
			mGARBEZOImageImgHead = mGo.GetComponent<GARBEZOImage>("HeroHeadTemplate/Root/Frame/mask/Img_head");
			mBtnBtnReturn = mGo.FindByFullPath("BtnReturn");
			UIHelper.AddListener(EventTriggerType.Click, mBtnBtnReturn, OnBtnBtnReturnTrigger, false);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		private void OnBtnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		}
	}
}
