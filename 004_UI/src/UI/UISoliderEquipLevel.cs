/*
 * Shows one soldier equipment's upgrade window: its current and next level, its buffs, the
 * materials the next upgrade costs and any building star requirement, and it sends the upgrade
 * request. OnLoad binds the prefab nodes and creates two recycling lists. Their item callbacks
 * read Data.equipId and mCostMaterial, so RefreshUI must fill mCostMaterial and set each list's
 * totalCount before the cells are refreshed. The current level is read from SoldierEquipMeta each
 * time rather than kept in the window. A SoldierEquipChanged event for the same equip reruns
 * RefreshUI, which is how the view follows an upgrade.
 */
using GARBEZO.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using UnityEngine.UI;
using Entity.Player;
using Logic;
using UnityEngine.Events;
using Sirenix.Utilities;
using GARBEZO;
using GameCommon;
using alteria;
using GameCommon.Const;
using Red;
using Object = UnityEngine.Object;

namespace UI
{
    [Identifier(-798575733)]
    [UIDescribe("Assets/Res/UI/Prefab/Soldier/UISoliderEquipLevel.prefab", "Window", UILabel.Normal)]
    public class UISoliderEquipLevel : UIBase<UISoliderEquipLevelData> 
    {
        /// <summary>
        /// These node references are filled only by OnAutoLoad from fixed prefab paths, so they are
        /// unset until OnLoad has run.
        /// </summary>
        protected GameObject mGoSoldierType;
        protected GameObject mGoToImage;
        protected GameObject mGoTxtMaxLevel;
        protected GameObject mGoContentNotMax;
        protected GameObject mGoMaterialItem;
        protected GameObject mGoBtnUpgrade;
        protected GameObject mGoBuff;
        protected GARBEZOImage mGARBEZOImageEquipBG;
        protected GARBEZOText mGARBEZOTextText;
        protected GARBEZOText mGARBEZOTextTxtEquipName;
        protected GARBEZOText mGARBEZOTextTxtEquipDesc;
        protected GARBEZOText mGARBEZOTextTxtNowLevel;
        protected GARBEZOText mGARBEZOTextTxtNextLevel;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectMaterialList;
        protected GARBEZOText mGARBEZOTextTxtUpdateCondition;
        protected LoopScrollRect mLoopScrollRectBuffList;
        protected GameObject mBtnReturnBtn;
        protected GameObject mBtnExchangeBtn;
        protected GameObject mBtnUpgrade;
        /// <summary>
        /// One row of the buff list, showing a buff's name, icon and value at the current level,
        /// plus its value at the next level when the equip is below max level.
        /// </summary>
        [UINodeDescribe(typeof(UISoliderEquipLevel), "Root/Animation/EquipBG/BuffList/Viewport/Buff")]
        private class BuffItem : UIWidget
        {
            private GameObject mGoToImage1;
            private GARBEZOText mGARBEZOTextTxtBuff;
            private GARBEZOText mGARBEZOTextTxtNowBuff;
            private GARBEZOText mGARBEZOTextTxtNextBuff;
            private GARBEZOImage mGARBEZOImageAtkBuffImg;
            public BuffItem():base()
            {
            }

            public BuffItem(GameObject go):base()
            {
                GameObject = go;
            }

            public GameObject GoToImage1 { get { return mGoToImage1; } }
            public GARBEZOText GARBEZOTextTxtBuff { get { return mGARBEZOTextTxtBuff; } }
            public GARBEZOText GARBEZOTextTxtNowBuff { get { return mGARBEZOTextTxtNowBuff; } }
            public GARBEZOText GARBEZOTextTxtNextBuff { get { return mGARBEZOTextTxtNextBuff; } }
            public GARBEZOImage GARBEZOImageAtkBuffImg { get { return mGARBEZOImageAtkBuffImg; } }

            private void OnAutoLoad()
            {
                mGoToImage1 = mGo.FindByFullPath(@"BuffContent/ToImage");
                mGARBEZOTextTxtBuff = mGo.GetComponent<GARBEZOText>(@"TxtBuff");
                mGARBEZOTextTxtNowBuff = mGo.GetComponent<GARBEZOText>(@"BuffContent/TxtNowBuff");
                mGARBEZOTextTxtNextBuff = mGo.GetComponent<GARBEZOText>(@"BuffContent/TxtNextBuff");
                mGARBEZOImageAtkBuffImg = mGo.GetComponent<GARBEZOImage>(@"TxtBuff/AtkBuffImg");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Config PropType is a flat list of pairs, buff ID then value, so row index selects
            /// entries index*2 and index*2+1; for PropType [a, 50, b, 30], index 1 gives buff b
            /// with value 30. The level is read again from SoldierEquipMeta on every bind rather
            /// than passed in.
            /// </summary>
            public void BindData(int index, int equipId)
            {
                int level = Logic.G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(equipId);
                var isMaxLevel = level >= GameCommon.Cfg.CSoldierEquipLevel.Instance.MaxLevel.GetValueOrDefault(equipId);
                mGoToImage1.SetActive(!isMaxLevel);
                mGARBEZOTextTxtNextBuff.gameObject.SetActive(!isMaxLevel);
                var cfg = GameCommon.Cfg.CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(equipId, level));
                var nextCfg = GameCommon.Cfg.CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(equipId, level + 1));
                // When the current level's config has no props, the buff ID comes from the next
                // level's config and the current value shows as 0, so the row still lists what the
                // next upgrade grants.
                var buffID = cfg.PropType.Count > 0 ? cfg.PropType[index * 2] : nextCfg.PropType[index * 2];
                mGARBEZOTextTxtNowBuff.text = UIHelper.GetAffixShowVal(buffID,
                    cfg.PropType.Count > 0 ? cfg.PropType[index * 2 + 1] : 0);
                mGARBEZOTextTxtBuff.text = GameCommon.Cfg.CBuffTemplate.I(buffID).AffixName;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageAtkBuffImg,
                    GameCommon.Cfg.CProperty.I(GameCommon.Cfg.CBuffTemplate.I(buffID).TableAttrID).DKIcon);
                // At max level the next value stays hidden and nextCfg.PropType is never indexed.
                if (isMaxLevel)
                {
                    return;
                }
                mGARBEZOTextTxtNextBuff.text = UIHelper.GetAffixShowVal(buffID, nextCfg.PropType[index * 2 + 1]);
            }
        }

        /// <summary>
        /// Cost of the next level, copied from nextCfg.CostMaterial as flat pairs of item ID and
        /// count; ProvideMaterialItemData reads pair n at positions 2n and 2n+1.
        /// </summary>
        List<int> mCostMaterial = new List<int>();

        /// <summary>
        /// Set to true only when the next level's building star requirement is not met, which then
        /// hides the upgrade button and shows the condition text.
        /// </summary>
        private bool mIsUnlock;
        private SoldierType mSoldierType;

        /// <summary>
        /// The upgrade listener sits on the button's Root child, while mGoBtnUpgrade is the button
        /// node itself, which RefreshUI shows or hides.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSoldierType = GameObject.FindByFullPath(@"Root/Animation/EquipArmsBtn/SoldierType");
            mGoToImage = GameObject.FindByFullPath(@"Root/Animation/EquipBG/Content/ToImage");
            mGoTxtMaxLevel = GameObject.FindByFullPath(@"Root/Animation/TxtMaxLevel");
            mGoContentNotMax = GameObject.FindByFullPath(@"Root/Animation/ContentNotMax");
            mGoMaterialItem = GameObject.FindByFullPath(@"Root/Animation/ContentNotMax/Cost/MaterialList/Viewport/MaterialItem");
            mGoBtnUpgrade = GameObject.FindByFullPath(@"Root/Animation/BtnsRoot/BtnUpgrade");
            mGoBuff = GameObject.FindByFullPath(@"Root/Animation/EquipBG/BuffList/Viewport/Buff");
            mGARBEZOImageEquipBG = GameObject.GetComponent<GARBEZOImage>(@"Root/Animation/EquipArmsBtn/EquipBG");
            mGARBEZOTextText = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/EquipArmsBtn/Text");
            mGARBEZOTextTxtEquipName = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/TxtEquipName");
            mGARBEZOTextTxtEquipDesc = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/TxtEquipDesc");
            mGARBEZOTextTxtNowLevel = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/EquipBG/Content/TxtNowLevel");
            mGARBEZOTextTxtNextLevel = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/EquipBG/Content/TxtNextLevel");
            mLoopVerticalScrollRectMaterialList = GameObject.GetComponent<LoopVerticalScrollRect>(@"Root/Animation/ContentNotMax/Cost/MaterialList");
            mGARBEZOTextTxtUpdateCondition = GameObject.GetComponent<GARBEZOText>(@"Root/Animation/TxtUpdateCondition");
            mLoopScrollRectBuffList = GameObject.GetComponent<LoopScrollRect>(@"Root/Animation/EquipBG/BuffList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, @"Root/Animation/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, @"Root/Animation/ExchangeBtn", OnBtnExchangeBtnTrigger, out mBtnExchangeBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, @"Root/Animation/BtnsRoot/BtnUpgrade/Root", OnBtnUpgradeTrigger, out mBtnUpgrade);
        }

        /// <summary>
        /// OnAutoLoad has to run first because the soldier type widget and both list factories take
        /// the node fields it fills.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSoldierType = WidgetContainer.AddSingle<SoldierType>(mGoSoldierType);
            LoopScrollFactory.Create<MaterialItem>(mLoopVerticalScrollRectMaterialList, mGoMaterialItem, ProvideMaterialItemData);
            LoopScrollFactory.Create<BuffItem>(mLoopScrollRectBuffList, mGoBuff, ProvideBuffItemData);
        }

        /// <summary>
        /// GetSoldierEquipInfo splits Data.equipId into an equip ID and a level for the red point
        /// on the upgrade button, before the view is filled.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            var (equipID, equipLevel) = GameCommon.Const.SoldierConst.GetSoldierEquipInfo(Data.equipId);
            RedPointComponentHelper.AddRedPoint(mGoBtnUpgrade, RedPointType.SoldierEquip, equipLevel, equipID, RedPointMode.Point, true);
            RefreshUI();
        }

        /// <summary>
        /// Each handler is registered with this window as its owner, and the single owner-based
        /// call in UnregisterEvent relies on that.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.SoldierEquipChanged, OnSoldierEquipChanged, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Rebuilds the whole view from the player's current level. The buff count, the cost list
        /// and the button visibility all depend on whether max level is reached, and the max branch
        /// returns before any next-level config is read.
        /// </summary>
        private void RefreshUI()
        {
            //当前等级
            int level = Logic.G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(Data.equipId);
            //max等级判断
            var isMaxLevel = level >= GameCommon.Cfg.CSoldierEquipLevel.Instance.MaxLevel.GetValueOrDefault(Data.equipId);
            mGoContentNotMax.SetActive(!isMaxLevel);
            mGoTxtMaxLevel.SetActive(isMaxLevel);
            mGoToImage.SetActive(!isMaxLevel);
            mGARBEZOTextTxtNowLevel.text = LocalizationMgr.Format("Text_SoldierEquipLevel1", UIHelper.ThreeDigitsCommaSeparated(level));
            mGARBEZOTextTxtNextLevel.gameObject.SetActive(!isMaxLevel);
            mGoBtnUpgrade.SetActive(!isMaxLevel);
            
            //当前等级的配置
            var cfg = GameCommon.Cfg.CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(Data.equipId, level));
            
            // Icon, name, description and soldier type all come from the current level's config,
            // not the next one.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageEquipBG, cfg.DKEquipIcon);
            mGARBEZOTextTxtEquipName.text = cfg.EquipName;
            mGARBEZOTextTxtEquipDesc.text = cfg.EquipDesc;
            mSoldierType.ShowSoldierType(cfg.SoldierType);
            // The condition text starts hidden and is shown again below only when a star
            // requirement exists and is unmet.
            mGARBEZOTextTxtUpdateCondition.gameObject.SetActive(false);
            if (isMaxLevel)
            {
                //满级循环列表
                mLoopScrollRectBuffList.totalCount = cfg.PropType.Count / 2;
                mLoopScrollRectBuffList.RefreshCells(true);
                return;
            }

            //下一级的配置
            var nextCfg = GameCommon.Cfg.CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(Data.equipId, level + 1));

            //未满级buff数据循环列表
            mLoopScrollRectBuffList.totalCount = nextCfg.PropType.Count / 2;
            mLoopScrollRectBuffList.RefreshCells(true);
            
            mGARBEZOTextTxtNextLevel.text = LocalizationMgr.Format("Text_SoldierEquipLevel1", UIHelper.ThreeDigitsCommaSeparated(level + 1));
            // mCostMaterial must be refilled before RefreshCells, since the material rows read it
            // by index; [1001, 5, 1002, 10] yields two rows.
            mCostMaterial.Clear();
            mCostMaterial.AddRange(nextCfg.CostMaterial);
            mLoopVerticalScrollRectMaterialList.totalCount = mCostMaterial.Count / 2;
            mLoopVerticalScrollRectMaterialList.RefreshCells(true);
            mIsUnlock = false;
            
            var buildingMeta = Logic.G.Player.GetMeta<BuildingMeta>();
            // An UpdateCondition of zero or less means no building requirement, so the upgrade
            // button stays visible.
            if (nextCfg.UpdateCondition > 0)
            {
                // UpdateCondition packs a building type and a required star level; the player's
                // own star level is read from the building ID generated with that type and 1.
                var (buildingType, starLevel) = GameCommon.Const.BuildingConst.ParseStarLevel(nextCfg.UpdateCondition);
                var selfStarLevel = buildingMeta.GetBuildingStarLevel(
                    GameCommon.Const.BuildingConst.GenID(buildingType, 1));
                mIsUnlock = selfStarLevel < starLevel;
                // The name is read from the building id built with 1, as above.
                var BuildingName = buildingMeta.GetBuildingCfg(GameCommon.Const.BuildingConst.GenID(buildingType, 1)).Name;
                mGARBEZOTextTxtUpdateCondition.gameObject.SetActive(mIsUnlock);
                // ParseStarInfo splits the required star level into the star count and level that
                // fill the condition text.
                var (starCount, level1) = GameCommon.Const.BuildingConst.ParseStarInfo(starLevel);
                if (mIsUnlock)
                {
                    mGoBtnUpgrade.SetActive(false);
                    mGARBEZOTextTxtUpdateCondition.text = LocalizationMgr.Format("Text_SoldierEquipUpdateCondition", LocalizationMgr.Get(BuildingName), starCount, level1);
                }
                else
                {
                    mGoBtnUpgrade.SetActive(true);
                }
            }
            else
            {
                mGoBtnUpgrade.SetActive(true);
            }
        }

        /// <summary>
        /// Only the equip being shown triggers a refresh; the passed level is ignored because
        /// RefreshUI reads it again from SoldierEquipMeta.
        /// </summary>
        private void OnSoldierEquipChanged(int equipId, int equipLevel)
        {
            if(equipId != Data.equipId) return;
            RefreshUI();
        }

        private void OnResChanged(int resID, long count, string reason)
        {
        }
        
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
        }
        /// <summary>
        /// Buff rows are bound from the equip ID rather than from a cached list, so each row reads
        /// the same meta level that RefreshUI used.
        /// </summary>
        private void ProvideBuffItemData(BuffItem item, int index)
        {
            item.BindData(index, Data.equipId);
        }
        
        /// <summary>
        /// OwnerName is set again on every bind, before the row is filled from the pair at
        /// positions 2n and 2n+1.
        /// </summary>
        private void ProvideMaterialItemData(MaterialItem item, int index)
        {
            item.OwnerName = "UISoliderEquipLevel";
            item.RefreshUI(mCostMaterial[index * 2], mCostMaterial[index * 2 + 1]);
        }

        /// <summary>
        /// Sends the upgrade request and passes its result to CheckErrorCode; nothing is refreshed
        /// here, since the view updates when the SoldierEquipChanged event for this equip arrives.
        /// </summary>
        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<SoldierEquipMeta>()
                .ReqUpgradeSoldierEquipReq(Data.equipId), true);
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Opens the exchange window for the item whose config ID is CConstCfg's BuildingStarItem.
        /// </summary>
        private void OnBtnExchangeBtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPieceExchange>(new UIHeroPieceExchangeData
            {
                exchangeType = ExchangeType.StarItem, cfgID = GameCommon.Cfg.CConstCfg.Instance.BuildingStarItem
            });
        }
    }    // class
} // namespace
