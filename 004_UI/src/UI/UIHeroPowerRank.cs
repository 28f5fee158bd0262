/*
 * Shows the power ranking for one hero config. OnShown reads heroCfgID from the window data,
 * stores that config's Rank as mRankType, sets the title from the hero's localized name, and calls
 * PullRankList(0). UIRankBase drives the scroll list and calls ProviderRankData for each row it
 * needs; that hands a RankItem its entry from mRankItemDatas plus the shared heroCfgID. When rank
 * data of the matching type arrives, the pinned square below the list shows the hero with that
 * cfgID from G.Player's HeroMeta, or hides if there is none. Clicking any hero square opens
 * UIHeroInfo.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using alteria;

namespace UI
{
    /// <summary>
    /// 战力排行榜
    /// </summary>
    [UIDescribe(AssetPath = "Assets/Res/UI/Prefab/Role/UIHeroPowerRank.prefab", Layer = nameof(UILayer.Window), Music = UILabel.Empty)]
    [Identifier(1974233550)]
    public class UIHeroPowerRank : UIRankBase<UIHeroPowerRankData>
    {
        /// <summary>
        /// Row widget bound to the RankItem template node, the same node OnLoad passes to
        /// InitRankInfo as the list template.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroPowerRank), "Root/Animation/Page/Content/List/Viewport/Content/RankItem")]
        private class RankItem : UIWidget
        {
	        private GameObject mGoHeroSquareTemplate;
	        private GameObject mGoEmpty;
	        private GameObject mGoUIRankTemplate;

	        private UIRankTemplateSlotItem mUIRankTemplateSlotItem;
            private UIHeroSquareUnit mUIHeroSquareUnit;

            /// <summary>
            /// Both values are kept from SetData because the click handler receives only the square
            /// unit and must rebuild the UIHeroInfo request from them.
            /// </summary>
            private RankSlotItemData mRankSlotItemData;
            private int mHeroCfgID;
            

	        public RankItem(){}
	        public RankItem(GameObject go) : base()
	        {
		        GameObject = go;
	        }
	        
	        public GameObject GoHeroSquareTemplate
	        {
		        get{ return mGoHeroSquareTemplate; }
	        }

	        public GameObject GoEmpty
	        {
		        get{ return mGoEmpty; }
	        }

	        public GameObject GoUIRankTemplate
	        {
		        get{ return mGoUIRankTemplate; }
	        }

	        private void OnAutoLoad()
	        {
		        mGoHeroSquareTemplate = mGo.FindByFullPath("HeroSquareTemplate");
		        mGoEmpty = mGo.FindByFullPath("Empty");
		        mGoUIRankTemplate = mGo.FindByFullPath("UIRankTemplate");
	        }

	        protected override void OnLoad()
	        {
		        OnAutoLoad();
                // Both child widgets are created once per row and reused by every later SetData
                // call.
                mUIRankTemplateSlotItem = WidgetContainer.AddSingle<UIRankTemplateSlotItem>(mGoUIRankTemplate);
                mUIHeroSquareUnit = WidgetContainer.AddSingle<UIHeroSquareUnit>(mGoHeroSquareTemplate);
                mUIHeroSquareUnit.onClickUnit = OnBtnHeroTrigger;
	        }

	        protected override void RegisterEvent()
	        {
		        base.RegisterEvent();
            }
	        
	        protected override void UnregisterEvent()
	        {
		        base.UnregisterEvent();
		        EventMgr.I.UnregisterEvent(this);
	        }
	        
	        public void SetData(RankSlotItemData rankSlotItemData, int heroCfgID)
	        {
                mRankSlotItemData = rankSlotItemData;
                mHeroCfgID = heroCfgID;
                // Hiding first means a reused row whose new entry has no hero data, or whose hero
                // config is missing, stops showing the previous entry's hero.
                mUIHeroSquareUnit.Hide();
                //武将卡牌部分
                CHeroCfg heroCfg = CHero.I(heroCfgID);
                // With no config the method stops before BindData, so the rank template keeps
                // whatever it last showed.
                if (heroCfg == null)
                    return;
                
                // The rank type passed along is the config's Rank, the same value OnShown stores
                // in mRankType for this window.
                mUIRankTemplateSlotItem.BindData(heroCfg.Rank, rankSlotItemData);

                RankSlotItemExtraData extraData = rankSlotItemData.extraData;
                //武将头像部分
                if (extraData != null && extraData.heroData != null)
                {
                    HeroData heroData = rankSlotItemData.extraData.heroData;
                    mUIHeroSquareUnit.Show();
                    // Rows pass the entry's DressID and powerCap. The pinned square in
                    // OnPullRankData passes 0 in the dress slot instead.
                    mUIHeroSquareUnit.RefreshHero(heroData.cfgID,
                        heroData.level,
                        heroData.starLevel,
                        heroData.starStep,
                        false,
                        showStart: true,
                        showLevel: true,
                        false,
                        heroData.DressID,
                        power:heroData.powerCap);
                }
	        }

            private void OnBtnHeroTrigger(UIHeroSquareUnit unit)
            {
                // An entry whose id equals G.PlayerID opens UIHeroInfo with only heroCfgID. Any
                // other entry is shown as shared data built from the snapshot in its extraData.
                if (mRankSlotItemData.id == G.PlayerID)
                {
                    WndMgr.Show<UIHeroInfo>(new UIHeroInfoData() { heroCfgID = mHeroCfgID });
                    return;
                }
                UIHeroInfoData heroInfoData = new UIHeroInfoData()
                {
                    chatShareHeroInfo = new ChatShareHeroInfo()
                    {
                        heroInfo = mRankSlotItemData.extraData.heroData,
                        heroExtraInfo = mRankSlotItemData.extraData.heroExtraInfo
                    },
                    isShare = true
                };
                // Copies each equipment record listed in the hero's equips into the share payload
                // under the same GUID. For example, equips values 501 and 502 copy
                // heroEquipDatas[501] and [502].
                foreach (long equipGUID in mRankSlotItemData.extraData.heroData.equips.Values)
                {
                    heroInfoData.chatShareHeroInfo.heroEquipDatas[equipGUID] =
                        mRankSlotItemData.extraData.heroEquipDatas[equipGUID];
                }
                WndMgr.Show<UIHeroInfo>(heroInfoData);
            }
        }

	    protected GameObject mGoRankItem;
	    protected GameObject mGoMyRank;
	    protected GameObject mGoMyHeroSquareTemplate;
	    protected GameObject mGoMyRankItem;
	    protected GameObject mGoTxtEmpty;
	    protected LoopVerticalScrollRect mLoopScrollContent;
	    protected GARBEZOText mTextTitle;
	    protected GameObject mBtnReturn;

        /// <summary>
        /// Square in the pinned MyRankItem area, separate from the per-row squares.
        /// </summary>
        private UIHeroSquareUnit mUIHeroSquareUnit;
        
	    private void OnAutoLoad()
	    {
		    mGoRankItem = GameObject.FindByFullPath("Root/Animation/Page/Content/List/Viewport/Content/RankItem");
		    mGoMyRank = GameObject.FindByFullPath("Root/Animation/MyRankItem/MyRank");
		    mGoMyHeroSquareTemplate = GameObject.FindByFullPath("Root/Animation/MyRankItem/HeroSquareTemplate");
		    mGoMyRankItem = GameObject.FindByFullPath("Root/Animation/MyRankItem");
		    mGoTxtEmpty = GameObject.FindByFullPath("Root/Animation/Page/Content/txt_empty");
		    mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/Content/List");
		    mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Content/Top/Title/Current");
		    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Return", OnBtnReturnTrigger, out mBtnReturn);
	    }

	    protected override void OnLoad()
        {
	        OnAutoLoad();
	        mUIHeroSquareUnit = WidgetContainer.AddSingle<UIHeroSquareUnit>(mGoMyHeroSquareTemplate);
	        mUIHeroSquareUnit.onClickUnit = OnBtnHeroTrigger;
	        // Hands UIRankBase the scroll list, row template, own-rank node, row provider and
	        // empty-text node. The 0 is passed as given.
	        InitRankInfo<RankItem>(mLoopScrollContent, mGoRankItem, mGoMyRank, ProviderRankData, 0, mGoTxtEmpty);
        }

        protected override void OnShown()
        {
	        base.OnShown();
	        // Data.heroCfgID must resolve to a config; otherwise the window closes before any pull
	        // is made.
	        CHeroCfg heroCfg = CHero.I(Data.heroCfgID);
	        if (heroCfg == null)
	        {
		        CloseSelf();
		        return;
	        }

	        // Must be set before PullRankList so that OnPullRankData can drop responses for other
	        // rank types.
	        mRankType = heroCfg.Rank;
	        mTextTitle.text = LocalizationMgr.Format("Text_HeroRepuRank_Title", LocalizationMgr.Get(heroCfg.Name));
	        PullRankList(0);
        }

        protected override void OnHidden()
        {
	        base.OnHidden();
        }
	    protected override void RegisterEvent()
	    {
		    base.RegisterEvent();
	    }
	    
	    protected override void UnregisterEvent()
	    {
		    base.UnregisterEvent();
		    EventMgr.I.UnregisterEvent(this);
	    }
	    
	    protected override void OnPullRankData(int rankType)
	    {
		    // The base runs first for every rank type; only the pinned square update below is
		    // filtered.
		    base.OnPullRankData(rankType);
		    if (rankType != mRankType)
			    return;
		    
		    HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.heroCfgID);
		    if (heroData == null)
		    {
			    // No hero with this cfgID in HeroMeta leaves the pinned square hidden.
			    mUIHeroSquareUnit.Hide();
				return;   
		    }
		    
            mUIHeroSquareUnit.Show();
			mUIHeroSquareUnit.RefreshHero(heroData.cfgID,
				heroData.level,
				heroData.starLevel,
				heroData.starStep,
				false,
				showStart: true,
				showLevel: true,
				false,
				0,
				power:heroData.powerCap);
	    }

		private void OnBtnHeroTrigger(UIHeroSquareUnit unit)
		{
			// The pinned square always opens UIHeroInfo by config id alone.
			WndMgr.Show<UIHeroInfo>(new UIHeroInfoData() { heroCfgID = Data.heroCfgID });
        }

		private void ProviderRankData(RankItem item, int index)
	    {
            // index comes from the scroll list and selects from mRankItemDatas, which is inherited
            // from UIRankBase.
            item.SetData(mRankItemDatas[index], Data.heroCfgID);
	    }

	    private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
			CloseSelf();
        }
    }
}
