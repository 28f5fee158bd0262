/*
 * Shows details of one blueprint: its item name, tier, icon, type, background, a two-row attribute
 * list, and a tab area that switches between a craft-info panel and a milestone panel. RefreshView
 * drives everything from Data.BpCfgID. It looks up the blueprint, its item and its type config,
 * then fills the attribute rows, texts, tabs, arrow buttons and quality strip. The left and right
 * buttons ask Data to step to another ID and then redraw the whole view. When Data carries a hero
 * ID, a strip of quality icons marks which quality versions of the blueprint were already given to
 * that hero.
 */
using System;
using System.Collections.Generic;
using GameEvent;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon.Const;
using Logic;
using ProtoBuf;
using Cfg = GameCommon.Cfg;
using UnityEngine.EventSystems;

namespace UI
{
	[Identifier(241553901)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Manufacture/UIManufactureInfo.prefab", "Window")]
	public class UIManufactureInfo : UIBase< ManufactureInfoData>
	{
		protected GameObject mGoMilestoneDetail;
		protected GameObject mGoCraftInfoDetail;
		protected GameObject mGoListQuality;
		protected GARBEZOText mTextTier;
		protected GARBEZOText mTextType;
		protected GARBEZOText mTextName;
		protected TabGroupController mTabCtr;
		protected GARBEZOImage mImageItemIcon;
		protected GARBEZOImage mImageNameIcon;
		protected GARBEZOImage mImageTopItemBg;
		protected ChildGroupController mChildGroupControllerAttribute;
		protected GARBEZOImage mImageIconOrange;
		protected GARBEZOImage mImageIconPurple;
		protected GARBEZOImage mImageIconBlue;
		protected GARBEZOImage mImageIconGreen;
		protected GARBEZOImage mImageIconWhite;
		protected GameObject mBtnClose;
		protected GameObject mBtnLeft;
		protected GameObject mBtnRight;
		private CraftInfoDetail mCraftInfoDetail;
		private MilestoneDetail mMilestoneDetail;
		private void OnAutoLoad()
		{
			mGoMilestoneDetail = this.GameObject.FindByFullPath("Root/CraftInfoContent/MilestoneDetail");
			mGoCraftInfoDetail = this.GameObject.FindByFullPath("Root/CraftInfoContent/CraftInfoDetail");
			mGoListQuality = this.GameObject.FindByFullPath("Root/Goods/ListQuality");
			mTextTier = this.GameObject.GetComponent<GARBEZOText>("Root/CraftInfoContent/Title/Tier/txt");
			mTextType = this.GameObject.GetComponent<GARBEZOText>("Root/CraftInfoContent/Title/Info/Type");
			mTextName = this.GameObject.GetComponent<GARBEZOText>("Root/CraftInfoContent/Title/Info/Name");
			mTabCtr = this.GameObject.GetComponent<TabGroupController>("Root/CraftInfoContent/TabCtr");
			mImageItemIcon = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/Img");
			mImageNameIcon = this.GameObject.GetComponent<GARBEZOImage>("Root/CraftInfoContent/Title/Info/Icon");
			mImageTopItemBg = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/Bg");
			mChildGroupControllerAttribute = this.GameObject.GetComponent<ChildGroupController>("Root/CraftInfoContent/Attribute/AttrContent");
			mImageIconOrange = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/ListQuality/Content/Orange/IconOrange");
			mImageIconPurple = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/ListQuality/Content/Purple/IconPurple");
			mImageIconBlue = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/ListQuality/Content/Blue/IconBlue");
			mImageIconGreen = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/ListQuality/Content/Green/IconGreen");
			mImageIconWhite = this.GameObject.GetComponent<GARBEZOImage>("Root/Goods/ListQuality/Content/White/IconWhite");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CraftInfoContent/Close", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btn_pre", OnBtnLeftTrigger, out mBtnLeft);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btn_next", OnBtnRightTrigger, out mBtnRight);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Each attribute row is bound by index into mUIAttrUnitDatas, so the list must be
			// filled before RefreshChildCount requests rows.
			mChildGroupControllerAttribute.AddRefreshBarEvent<UIAttrUnit1>(BindUnitData);
			mCraftInfoDetail = new CraftInfoDetail(mGoCraftInfoDetail);
			mMilestoneDetail = new MilestoneDetail(mGoMilestoneDetail);
			// Any tab click only reruns ShowTabView, which reads the active index from the
			// controller itself.
			mTabCtr.AddAnyButtonClickEvent(OnClickTab);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// The quality map is rebuilt on every show. Clear must come first, because
			// Dictionary.Add throws on a key that is already present. Keys 0 to 4 map to white,
			// green, blue, purple and orange.
			mQualityIcons.Clear();
			mQualityIcons.Add(0, mImageIconWhite);
			mQualityIcons.Add(1, mImageIconGreen);
			mQualityIcons.Add(2, mImageIconBlue);
			mQualityIcons.Add(3, mImageIconPurple);
			mQualityIcons.Add(4, mImageIconOrange);
			RefreshView();
		}
		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void OnDestroyed()
		{
			
		}

        void RefreshTabView()
        {
	        ShowTabView();
        }
        
        /// <summary>
        /// Rows for the attribute list. They are rebuilt by DealAttrData on each refresh.
        /// </summary>
        private List<UIAttrUnitData> mUIAttrUnitDatas = new List<UIAttrUnitData>();
        /// <summary>
        /// Quality value to icon. RefreshListQuality uses it to toggle each icon.
        /// </summary>
        private Dictionary<int, GARBEZOImage> mQualityIcons = new Dictionary<int, GARBEZOImage>();

        void DealAttrData(int itemCfgID)
        {
	        // Always builds exactly two rows: the item's price with the gold icon, and the
	        // blueprint's Power with the power icon.
	        mUIAttrUnitDatas.Clear();
	        UIAttrUnitData data = new UIAttrUnitData();
	        data.Name = "Text_Value";
	        string priceAmount = ItemUnitHelper.FormatAmountText(Logic.G.Player.GetMeta<StorageMeta>().GetItemPriceByID(itemCfgID), AmountShowType.None, 1001);
	        data.Value = priceAmount;
	        data.Icon = "DK_icon_global_gold";
	        mUIAttrUnitDatas.Add(data);
	        UIAttrUnitData data2 = new UIAttrUnitData();
	        data2.Name = "";
	        Cfg.CBlueprintsCfg itemCfg = Cfg.CBlueprints.I(Data.BpCfgID);
	        // If the blueprint is missing, the second row is still added, with its icon set but no
	        // value.
	        if (itemCfg != null)
	        {
		        data2.Value = string.Format("{0}", itemCfg.Power);
	        }
	        data2.Icon = "DK_icon_global_dragoninvasion_airshippower";
	        mUIAttrUnitDatas.Add(data2);
        }

        void RefreshView()
        {
	        Cfg.CBlueprintsCfg blueprintCfg = Cfg.CBlueprints.I(Data.BpCfgID);
	        // Each of the three lookups, for blueprint, item and type, ends the refresh with a
	        // logged error. In that case the previous contents stay on screen, and the arrows and
	        // quality strip are not updated.
	        if (blueprintCfg==null)
	        {
		        D.I?.ErrorFormat("Can not find blueprint by ID {0}",Data.BpCfgID);
		        return;
	        }
	        var itemCfg = Cfg.CItem.I(blueprintCfg.ItemLink);
	        if (itemCfg == null)
	        {
		        D.I?.ErrorFormat("Can not find item by ID {0}", blueprintCfg.ItemLink);
		        return;
	        }
			var typeCfg = Cfg.CBlueprintsType.I(blueprintCfg.Type);
	        if (typeCfg == null)
	        {
		        D.I?.ErrorFormat("Can not find blueprinttype by Type {0}", blueprintCfg.Type);
				return;
	        }
	        // The rows must exist before RefreshChildCount, because binding indexes into them. The
	        // count is always 2 here.
	        DealAttrData(blueprintCfg.ItemLink);
	        mChildGroupControllerAttribute.RefreshChildCount(mUIAttrUnitDatas.Count);
	        mTextName.text = itemCfg.Name;
	        mTextTier.text = string.Format("{0}", itemCfg.Tier);
	        UIHelper.SetImageWithDisplayKey(mImageItemIcon, itemCfg.DKIcon);
	        UIHelper.SetBlueprintsTypeIcon(mImageNameIcon, blueprintCfg.ItemLink);
	        UIHelper.SetItemTypeName(mTextType, blueprintCfg.ItemLink);
	        UIHelper.SetImageWithDisplayKey(mImageTopItemBg, blueprintCfg.DKBackground);
	        RefreshTabView();
	        // The arrows appear only when there is more than one ID to cycle through. For example,
	        // a list of 3 IDs shows them, while a list of 1 or a null list hides them.
	        bool showLeftRight = Data.BpCfgIDs != null && Data.BpCfgIDs.Count > 1;
	        mBtnLeft.SetActive(showLeftRight);
	        mBtnRight.SetActive(showLeftRight);
	        RefreshListQuality();
        }

        void RefreshListQuality()
        {
	        // A nonzero hero ID turns on the quality strip. For each gift quality, the blueprint
	        // ID is combined with that quality into an item ID. The matching icon shows only if
	        // that item was already given to the hero. The int value of each quality type must be
	        // one of the keys 0 to 4 filled in OnShown.
	        if (Data.HeroCfgID!=0)
	        {
		        mGoListQuality.SetActive(true);
		        HeroMeta meta = G.Player.GetMeta<HeroMeta>();

		        foreach (var type in HeroConst.HeroGiftQualityTypes)
		        {
			        int bpID = ItemUtils.NewItemID(Data.BpCfgID, (int)type);
			        bool isGive =
				        meta.IsIsHeroGiftAlreadyGiveByHeroCfgID(Data.HeroCfgID,bpID);
					mQualityIcons[(int)type].gameObject.SetActive(isGive);
		        }
	        }
	        else
		        mGoListQuality.SetActive(false);
	        
        }

        void BindUnitData(int index, UIAttrUnit1 unit)
        {
	        // Index comes from the child group and must be below the row count passed to
	        // RefreshChildCount.
	        unit.SetData(mUIAttrUnitDatas[index]);
        }

        void OnClickTab(int tabIndex)
        {
	        ShowTabView();
        }

        void ShowTabView()
        {
	        // Tab 0 shows craft info and tab 1 shows milestones, each hiding the other panel. Tab
	        // 2 hides both panels. Any other index leaves the panels unchanged.
	        var index = mTabCtr.ActivaIndexGet();
	        switch (index)
	        {
		        case 0:
			        mCraftInfoDetail.Show(Data);
			        mMilestoneDetail.Hide();
			        break;
		        case 1:
			        mCraftInfoDetail.Hide();
			        mMilestoneDetail.Show(Data);
			        break;
		        case 2:
			        mCraftInfoDetail.Hide();
			        mMilestoneDetail.Hide();
			        break;
	        }
        }

        private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
	        // Data moves to a different current ID first. RefreshView then redraws everything from
	        // it, including tabs, arrows and the quality strip.
	        Data.ChangePreCfgID();
	        RefreshView();
        }

        private void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
	        Data.ChangeNextCfgID();
	        RefreshView();
        }
        
		private void OnBtnBGTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
