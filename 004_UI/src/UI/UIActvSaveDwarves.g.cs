using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using Logic;

namespace UI
{
	public partial class UIActvSaveDwarves : UIBase<UIActivityData>
	{
		void OnAutoLoad()
		{
			mGoUIActvShip1 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip1");
			mGoUIActvShip2 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip2");
			mGoUIActvShip3 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip3");
			mGoUIActvShip4 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip4");
			mGoUIActvShip5 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip5");
			mGoUIActvShip6 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip6");
			mGoUIActvShip7 = GameObject.FindByFullPath("Root/Animation/Page/UIActvShip7");
			mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Page/RewardPreview/Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
			mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
			mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
			mLoopScrollReward = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Animation/Page/RewardPreview/Loop Horizontal Scroll Rect");
			mImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
			mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
			mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
			mTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
			mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/Top/Role");
			mImageHeroIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Top/HeroBtn/Icon");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/HeroBtn", OnBtnHeroTrigger, out mBtnHero);
		}
	} // end class UIActvSaveDwarves
} // end namespace UI
