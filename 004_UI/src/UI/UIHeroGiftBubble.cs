/*
 * Bubble widget that shows, for one hero config ID, what share of the hero's giftable items has
 * been given, as a collection percentage. Show stores the ID and refreshes from HeroMeta, and
 * tapping the background mask hides the bubble again.
 */
using alteria;
using GameCommon.Cfg;
using Logic;
using System.Collections.Generic;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO.Localization;
using GARBEZO;

namespace UI
{
	/// <summary>
	/// 好感度气泡
	/// </summary>
	public class UIHeroGiftBubble : UIWidget
	{
		private GARBEZOText mTextPower;
		private GARBEZOText mTextCollect;
		private GARBEZOText mTextDesc;
		private GameObject mBtnMaskBG;
		private int mHeroCfgID;
		private const string KEY_POWER = "Text_bubble_giftlist_Power";
		private const string KEY_COLLECT = "Text_bubble_giftlist_Collect";

		public UIHeroGiftBubble() { }

		public UIHeroGiftBubble(GameObject go) => GameObject = go;

		private void OnAutoLoad()
		{
			mTextPower = mGo.GetComponent<GARBEZOText>("BG/TextPower");
			mTextCollect = mGo.GetComponent<GARBEZOText>("BG/TextCollect");
			mTextDesc = mGo.GetComponent<GARBEZOText>("BG/Desc/Txt");
			mBtnMaskBG = mGo.FindByFullPath("MaskBG");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnMaskBG, OnBtnMaskBGTrigger, false);
		}

		protected override void OnLoad() => OnAutoLoad();

		/// <summary>
		/// Reflects only this widget's own active flag, not its parents'.
		/// </summary>
		public bool IsShow => mGo.activeSelf;

		public void Show(int heroID)
		{
			base.Show();
			mHeroCfgID = heroID;
			RefreshView();
		}

		private void RefreshView()
		{
			HeroMeta meta = G.Player.GetMeta<HeroMeta>();
			var heroData = meta.GetHeroWithCfgID(mHeroCfgID);
			List<long> giftItemIDs = meta.GetAllGiveGiftItemIDs(mHeroCfgID);
			// Given gifts over all giftable ones, times 100; 3 of 8 gives 37.5, shown as 37.50 by
			// the format below.
			float percent = heroData.giftItemIDs.Count / (float)giftItemIDs.Count * 100;
			mTextCollect.text = LocalizationMgr.Format(KEY_COLLECT, percent.ToString("0.00"));
			int fullPower = meta.GetHeroGiftPowerByHeroCfgID(mHeroCfgID); 
		}

		private void OnBtnMaskBGTrigger(GameObject go, PointerEventData data)
		{
			Hide();
		}
	}
}
