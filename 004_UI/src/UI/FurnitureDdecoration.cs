/*
 * A furniture skin shop window that shows one skin category per title tab in a recycled vertical
 * list, plus a pack widget offering gift bundles tied to skins. Clicking a tab rebuilds the skin
 * list for that category with InitConfig, rebuilds the gift list with InitGiftConfig, records the
 * tab in PanelTabRecord and pushes both lists to the view in Refresh. The list cells pull their
 * config from mShowList by index through RefreshEvent, so mShowList must be rebuilt before the
 * cell count is reset. A buy-gift-success event is forwarded to the pack widget so it can update
 * the bought bundle.
 */
using Framework;
using GameCommon;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;

namespace UI
{
    [Identifier(-908323073)]
    [UIDescribe("Assets/Res/UI/Prefab/Furniture/FurnitureDdecoration.prefab", "Window", UILabel.Window)]
    public class FurnitureDdecoration : UIBase
    {
        /// <summary>
        /// 展示列表
        /// </summary>
        private List<CFurnitureSkinCfg> mShowList = new List<CFurnitureSkinCfg>();

        /// <summary>
        /// 排序
        /// </summary>
        private CFurnitureSkinCompare mFurnitureSkinCompare = new CFurnitureSkinCompare();

        /// <summary>
        /// 礼包列表
        /// </summary>
        private List<CFurnitureSkinCfg> mGiftList = new List<CFurnitureSkinCfg>();
        /// <summary>
        /// Pack widget that receives mGiftList on every Refresh and handles bought-gift
        /// notifications.
        /// </summary>
        private UIFurnitureShopPackUnit mPackUnit;
        protected GameObject mGoFurnitureShopUnit;
        protected GameObject mGoContent;
        protected GameObject mGoUIFurnitureShopPackUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectContent;
        protected TabGroupController mTabGroupControllerTitleBtn;
        protected GameObject mBtnReturn;
        /// <summary>
        /// OnAutoLoad must run first because the scroll factory, the tab handler and the pack
        /// widget all use the nodes it looks up.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIFurnitureShopUnit>(mLoopVerticalScrollRectContent, mGoFurnitureShopUnit, RefreshEvent);
            mTabGroupControllerTitleBtn.AddAnyButtonClickEvent(OnTabClick);
            mPackUnit = (UIFurnitureShopPackUnit)WidgetContainer.AddSingle<UIFurnitureShopPackUnit>(mGoUIFurnitureShopPackUnit);
        }
        protected override void OnShown()
        {
            base.OnShown();
            // Restores the tab last chosen by the player, kept in PanelTabRecord by OnTabClick.
            mTabGroupControllerTitleBtn.SwitchTab(PanelTabRecord.TabIndex.FurnitureSkinTab, true);
            InitGiftConfig();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Passes the bought gift's ids to the pack widget so it can check the gift against its
        /// skin configs.
        /// </summary>
        void OnBuyGiftSuccess(long giftId, int cfgId)
        {
            mPackUnit.CheckSkinGiftCfg(giftId, cfgId);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, so the single UnregisterEvent(this) call
            // removes it.
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        /// <summary>
        /// Tab indexes map one-to-one onto FurnitureConst.SkinPageTypes; indexes past its end are
        /// ignored without changing the list.
        /// </summary>
        private void OnTabClick(int index)
        {
            if (index >= FurnitureConst.SkinPageTypes.Count)
            {
                return;
            }
            
            InitConfig(FurnitureConst.SkinPageTypes[index]);
            // Runs after InitConfig and clears mGiftList again, so the pack widget gets the gift
            // list built across all categories, not only the one picked by InitConfig.
            InitGiftConfig();
            PanelTabRecord.TabIndex.FurnitureSkinTab = index;
            Refresh();
        }

        private void Refresh()
        {
            // With no active tab, nothing is pushed to the list or to the pack widget.
            if (mTabGroupControllerTitleBtn.ActivaIndexGet() < 0) return;

            var show = mShowList == null? 0 : mShowList.Count;
            mLoopVerticalScrollRectContent.totalCount = show;
            mLoopVerticalScrollRectContent.RefreshCells();
            mPackUnit.BindData(mGiftList);
        }

        /// <summary>
        /// Each visible cell is bound to the config at the same position in mShowList.
        /// </summary>
        private void RefreshEvent(UIFurnitureShopUnit unit, int index)
        {
            unit.Refresh(mShowList[index]);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Orders skins by an availability rank and then by the config's own Sort value. The rank
        /// in Sort is 0 for a time-limited skin whose cycle is open, 1 for a permanent skin and 2
        /// for a time-limited skin whose cycle is closed, with 1 used for IDs not in the map. For
        /// example, an open limited skin with Sort 9 comes before a permanent skin with Sort 1.
        /// </summary>
        public class CFurnitureSkinCompare:IComparer<CFurnitureSkinCfg>
        {
            public Dictionary<int, int> Sort = new Dictionary<int, int>();
        
            public int Compare(CFurnitureSkinCfg cfg1, CFurnitureSkinCfg cfg2)
            {
                // A null config compares equal to anything, so it stays wherever the sort leaves
                // it.
                if (cfg1 == null || cfg2 == null) return 0;

                var key1 = Sort.GetValueOrDefault(cfg1.ID, 1);
                var key2 = Sort.GetValueOrDefault(cfg2.ID, 1);
                if (key1 != key2)
                {
                    return key1.CompareTo(key2);
                }

                return cfg1.Sort.CompareTo(cfg2.Sort);
            }
        }

        /// <summary>
        /// Rebuilds mShowList for one skin category and fills the rank map used by the comparer.
        /// Skins below their ShowLevel are hidden. Time-limited skins are hidden unless they are
        /// unlocked or their cycle is open. Skins the player cannot use yet (cfg.Level above the
        /// player's level) are sorted on their own and appended after the usable ones.
        /// </summary>
        private void InitConfig(int typ)
        {
            int level = Logic.G.Player.GetMeta<BasicMeta>().Level;
            var furnitureMeta = Logic.G.Player.GetMeta<FurnitureMeta>();
            var timeCycleMeta = Logic.G.Player.GetMeta<TimeCycleMeta>();
            // The pooled list is returned to the pool when the method ends, through the using
            // declaration.
            using var lockMenuPooledObject = ListPool<CFurnitureSkinCfg>.Get(out var lockMenuList);

            mGiftList.Clear();
            mShowList.Clear();
            mFurnitureSkinCompare.Sort.Clear();

            foreach (var cfg in CFurnitureSkin.Instance.Configs.Values)
            {
                if (typ != cfg.Type || level < cfg.ShowLevel)
                {
                    continue;
                }
            
                bool isUnLock = furnitureMeta.IsSkinUnLock(cfg.ID);
                if (cfg.ShowTime > 0)
                {
                    bool isOpen = timeCycleMeta.IsTimeCycleOpen(cfg.ShowTime);
                    // An unlocked skin whose cycle has closed is still shown, with rank 2, so it
                    // sorts after permanent skins.
                    mFurnitureSkinCompare.Sort[cfg.ID] = isOpen ? 0 : 2;
                    
                    //如果已解锁，或者已购买限时皮肤
                    if (!isUnLock && !isOpen)
                    {
                        continue;
                    }
                }
                else
                {
                    mFurnitureSkinCompare.Sort[cfg.ID] = 1;
                }

                // For example, at player level 10 a skin with Level 12 goes to the locked tail,
                // and one with Level 10 stays in the main list.
                if (cfg.Level > level)
                {
                    lockMenuList.Add(cfg);
                }
                else
                {
                    mShowList.Add(cfg);
                }
            }

            var giftMeta = Logic.G.Player.GetMeta<GiftMeta>();
            mShowList.Sort(mFurnitureSkinCompare);
            if (mGiftList != null)
            {
                // Runs before the locked skins are appended, so only skins within the player's
                // level can add a gift, and only while the gift still has purchases left.
                foreach (var cfg in mShowList)
                {
                    if (cfg.Pack <= 0)
                    {
                        continue;
                    }

                    var info = giftMeta.GetGiftInfoByID(cfg.Pack);
                    if (info != null && info.GetLimitBuyCount() > info.purchaseNum)
                    {
                        mGiftList.Add(cfg);
                    }
                }
            }
            lockMenuList.Sort(mFurnitureSkinCompare);
            mShowList.AddRange(lockMenuList);
        }

        /// <summary>
        /// Same visibility rules as InitConfig but over every category and without ranking. A skin
        /// adds its gift only when the player's level reaches its Level, it has a Pack id, and the
        /// gift's purchase count is below its limit.
        /// </summary>
        private void InitGiftConfig()
        {
            int level = Logic.G.Player.GetMeta<BasicMeta>().Level;
            var furnitureMeta = Logic.G.Player.GetMeta<FurnitureMeta>();
            var timeCycleMeta = Logic.G.Player.GetMeta<TimeCycleMeta>();
            var giftMeta = Logic.G.Player.GetMeta<GiftMeta>();

            mGiftList.Clear();
            foreach (var cfg in CFurnitureSkin.Instance.Configs.Values)
            {
                if (level < cfg.ShowLevel)
                {
                    continue;
                }
            
                bool isUnLock = furnitureMeta.IsSkinUnLock(cfg.ID);
                if (cfg.ShowTime > 0)
                {
                    bool isOpen = timeCycleMeta.IsTimeCycleOpen(cfg.ShowTime);
                    //如果已解锁，或者已购买限时皮肤
                    if (!isUnLock && !isOpen)
                    {
                        continue;
                    }
                }

                if (cfg.Level <= level)
                {
                    if (cfg.Pack > 0)
                    {
                        var info = giftMeta.GetGiftInfoByID(cfg.Pack);
                        if (info != null && info.GetLimitBuyCount() > info.purchaseNum)
                        {
                            mGiftList.Add(cfg);
                        }
                    }
                }
            }
        }

        private void OnAutoLoad()
        {
            mGoFurnitureShopUnit = base.GameObject.FindByFullPath("Root/Content/Viewport/Content/FurnitureShopUnit");
            mGoContent = base.GameObject.FindByFullPath("Root/Content");
            mGoUIFurnitureShopPackUnit = base.GameObject.FindByFullPath("Root/UIFurnitureShopPackUnit");
            mLoopVerticalScrollRectContent = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content");
            mTabGroupControllerTitleBtn = base.GameObject.GetComponent<TabGroupController>("Root/TitleBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
}
