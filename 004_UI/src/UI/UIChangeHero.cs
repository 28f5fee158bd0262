// Generate by Tools
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using Logic;
using Utils;
using GameCommon.Hero;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Window that lists the player's heroes. Clicking a card previews that hero's name and
    /// portrait, and the Choose button asks to make the previewed hero the displayed one.
    /// </summary>
    [Identifier(778605004)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIChangeHero.prefab", "Window", UILabel.BlurBackground)]
    public class UIChangeHero : UIBase
    {
        
        /// <summary>
        /// Rebuilt by RefreshHeroList. ProvideData indexes it by cell index.
        /// </summary>
        private List<HeroShowData> heroShowDatas = new List<HeroShowData>();
        
        protected GameObject mGoHeroItem;
        protected GARBEZOImage mHerorPortrait;
        protected EffectDisplay mEffectDisplayHerorPortrait;
        protected GARBEZOText mTxtName;
        protected GARBEZOText mGARBEZOTextNoHero;
        protected LoopScrollRect mLoopScrollRectHeroPage;
        protected GameObject mBtnChoose;
        protected GameObject mBtnClose;
        
        /// <summary>
        /// Config ID of the hero currently previewed, which can differ from the hero on display.
        /// </summary>
        private int curSelectHeroID = 0;

        ///<summary>
        /// 布局文件加载完成时调用这个接口
        ///</summary>
        private void OnAutoLoad()
        {
            mGoHeroItem = GameObject.FindByFullPath("Root/HeroList/HeroPage/Viewport/HeroItem");
            mHerorPortrait = GameObject.GetComponent<GARBEZOImage>("Root/Top/HerorPortrait");
            mEffectDisplayHerorPortrait = GameObject.GetComponent<EffectDisplay>("Root/Top/HerorPortrait");
            mTxtName = GameObject.GetComponent<GARBEZOText>("Root/Top/Name/txt_name");
            mGARBEZOTextNoHero = GameObject.GetComponent<GARBEZOText>("Root/HeroList/NoHero");
            mLoopScrollRectHeroPage = GameObject.GetComponent<LoopScrollRect>("Root/HeroList/HeroPage");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Top/Name/BtnChoose", OnBtnChooseTrigger,out mBtnChoose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Down/Close", OnBtnCloseTrigger,out mBtnClose);
        }  

        ///<summary>
        /// Unity Awake时回调该接口
        ///</summary>
        protected override void OnLoad()
        {
            OnAutoLoad();  

            // 添加布局文件中声明的子控件
            {
                LoopScrollFactory.Create<UIChangeHeroUnit>(mLoopScrollRectHeroPage, mGoHeroItem, ProvideData);
            }
        }      

        // 界面数据初始化
        protected override void OnShown()
        {
            base.OnShown();
            // The display setting is converted with GetHeroCfgIDBySkinID before it is used as a
            // hero config ID.
            var playerHeroID = G.Player.GetMeta<BasicMeta>().PlayerHeroDisplay;
            curSelectHeroID = HeroUtils.GetHeroCfgIDBySkinID(playerHeroID);
            var heoData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(curSelectHeroID);
            // If the player owns that hero, the config ID from the owned hero record is used
            // instead.
            if (heoData != null)
            {
                curSelectHeroID = heoData.cfgID;
            }
            // The list is built first, then the preview and Choose button are updated for the
            // current selection.
            RefreshHeroList();
            RefreshSelectInfo();
        }

        private void RefreshHeroList()
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            heroShowDatas.Clear();
            // Only owned heroes are added, and every entry is marked unlocked.
            if (heroMeta.HaveAnyHero())
            {
                foreach (var heroID in heroMeta.EnumerateHeroIDs())
                {
                    var heroData = heroMeta.GetHeroWithID(heroID);
                    var cfgID = heroData.cfgID;
                    var heroShowData = new HeroShowData()
                    {
                        heroCfg = CHero.I(cfgID),
                        heroID = cfgID,
                        isUnlock = true,
                        startLevel = heroData.starLevel,
                        startStep = heroData.starStep,
                        dressID = heroData.DressID
                    };
                    heroShowDatas.Add(heroShowData);
                }
            }
            
            // Sorts by quality, then star level, then star step, all descending, and finally by
            // config ID ascending. For example, two heroes of equal quality with star levels 3 and
            // 5 are ordered 5 first. Entries without a config compare as equal.
            heroShowDatas.Sort((x, y) =>
            {
                if (x.heroCfg == null || y.heroCfg == null)
                    return 0;

                // 先根据解锁状态排序，解锁排在未解锁之前
                if (x.isUnlock != y.isUnlock)
                {
                    if (!x.isUnlock)
                        return 1;
                    return -1;
                }

                // 根据英雄颜色
                if (x.heroCfg.Quality != y.heroCfg.Quality)
                {
                    return y.heroCfg.Quality.CompareTo(x.heroCfg.Quality);
                }

                // 根据英雄等级
                if (x.startLevel != y.startLevel)
                {
                    return y.startLevel.CompareTo(x.startLevel);
                }

                // 根据英雄星级
                if (x.startStep != y.startStep)
                {
                    return y.startStep.CompareTo(x.startStep);
                }

                return x.heroID.CompareTo(y.heroID);
            });

            var totalCount = heroShowDatas.Count;
            
            // The "no hero" text shows only when the list is empty.
            mGARBEZOTextNoHero.gameObject.SetActive(totalCount == 0);
            
            // totalCount must match heroShowDatas before the refresh, because ProvideData indexes
            // that list.
            mLoopScrollRectHeroPage.totalCount = totalCount;
            mLoopScrollRectHeroPage.RefreshCells(true);
        }

        /// <summary>
        /// Updates the name, the Choose button and the portrait for curSelectHeroID.
        /// </summary>
        private void RefreshSelectInfo()
        {
            //找到卡牌的设计配置表
            var heroCfg = CHero.I(curSelectHeroID);
            if (heroCfg != null)
            {
                mTxtName.text = heroCfg.Name;
                var heroMeta = G.Player.GetMeta<HeroMeta>();
                var curHeroID = HeroUtils.GetHeroCfgIDBySkinID(G.Player.GetMeta<BasicMeta>().PlayerHeroDisplay);
                // Choose is shown only for an owned hero that is not already the one on display.
                mBtnChoose.SetActive(heroMeta.IsHaveHero(curSelectHeroID) && !HeroUtils.IsSameHero(curHeroID, curSelectHeroID));
            }

            // The portrait uses the owned hero's DressID, and falls back to the config ID when the
            // hero is not owned.
            var dressHeroID = curSelectHeroID;
            var heoData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(curSelectHeroID);
            if (heoData != null)
            {
                dressHeroID = heoData.DressID;
            }

            UIHelper.ShowHeroSpine(dressHeroID, mEffectDisplayHerorPortrait, mHerorPortrait);
        }

        private void ProvideData(UIChangeHeroUnit unit, int index)
        {
            // The heroID field holds the hero's config ID.
            unit.Refresh(heroShowDatas[index].heroID);
            unit.RefreshSelected(HeroUtils.IsSameHero(heroShowDatas[index].heroID, curSelectHeroID));
            // The click handler is assigned on every bind, so reused cells keep pointing at this
            // window.
            unit.onClick = this.OnClickChangeUnit;
        }

        // 事件注册
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.PlayerDisaplayHeroChanged, OnPlayerDisaplayHeroChanged, this);
        }

        /// <summary>
        /// After the server changes the displayed hero, the cells redraw their on-display markers
        /// and the Choose button is re-evaluated.
        /// </summary>
        private void OnPlayerDisaplayHeroChanged(int obj)
        {
            mLoopScrollRectHeroPage.RefreshCells();
            RefreshSelectInfo();
        }

        // 事件反注册
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnChooseTrigger(GameObject go, PointerEventData data)
        {
            // Only owned heroes can be requested. The view updates when PlayerDisaplayHeroChanged
            // arrives, not here.
            var heoData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(curSelectHeroID);
            if (heoData == null)
                return;
            G.Player.GetMeta<BasicMeta>().ReqChangeDisplayHero(heoData.cfgID);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnClickChangeUnit(UIChangeHeroUnit unit)
        {
            // A click only changes the preview. Redrawing the cells moves the selection marker to
            // the clicked card.
            curSelectHeroID = unit.mHeroCfgID;
            RefreshSelectInfo();
            mLoopScrollRectHeroPage.RefreshCells();
        }
        
        /// <summary>
        /// Per-hero row data used for sorting and binding the list.
        /// </summary>
        public class HeroShowData
        {
            public CHeroCfg heroCfg;
            /// <summary>
            /// Holds the hero's config ID, not an instance ID.
            /// </summary>
            public int heroID;
            public bool isUnlock;
            public int startLevel;
            public int startStep;
            public int dressID;
        }

        
        #region 子类

        /// <summary>
        /// One hero card cell that shows locked, selected and on-display markers and forwards card
        /// clicks to the window.
        /// </summary>
        private class UIChangeHeroUnit : UIWidget
        {
            public Action<UIChangeHeroUnit> onClick;
            
            private GameObject mGoUIHeroTemplate;
            private GameObject mGoLocked;
            private GameObject mGoSelect;
            private GameObject mGoOnDisplay;
            private UIHeroCardUnit mUIHeroCardUnit;

            /// <summary>
            /// Set by Refresh and read by the window when the card is clicked.
            /// </summary>
            public int mHeroCfgID { get; private set; }

            public UIChangeHeroUnit()
            {
            }
            
            public UIChangeHeroUnit(GameObject go)
            {
                this.GameObject = go;
            }
            
            public GameObject GoUIHeroTemplate => mGoUIHeroTemplate;
            public GameObject GoLocked => mGoLocked;
            public GameObject GoSelect => mGoSelect;
            public GameObject GoOnDisplay => mGoOnDisplay;

            private void OnAutoLoad()
            {
                mGoUIHeroTemplate = GameObject.FindByFullPath("UIHeroTemplate");
                mGoLocked = GameObject.FindByFullPath("locked");
                mGoSelect = GameObject.FindByFullPath("Select");
                mGoOnDisplay = GameObject.FindByFullPath("OnDisplay");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                mUIHeroCardUnit = new UIHeroCardUnit(mGoUIHeroTemplate);
                // A click on the inner card is passed on as a click on this cell, so the window
                // receives the cell object.
                mUIHeroCardUnit.onClick = (p) =>
                {
                    onClick?.Invoke(this);
                };
            }

            protected override void OnShow()
            {
                mUIHeroCardUnit.Show();
            }

            protected override void OnHide()
            {
                mUIHeroCardUnit.Hide();
            }

            #region 业务相关

            public void Refresh(int cfgID)
            {
                mHeroCfgID = cfgID;
                
                mUIHeroCardUnit.Refresh(cfgID);
                
                // The locked marker appears for heroes the player does not own.
                mGoLocked.SetActive(!G.Player.GetMeta<HeroMeta>().IsHaveHero(cfgID));
                
                var curHeroID = HeroUtils.GetHeroCfgIDBySkinID(G.Player.GetMeta<BasicMeta>().PlayerHeroDisplay);
                // The on-display marker is set by comparing this cell's hero with the displayed
                // hero, after converting the display setting with GetHeroCfgIDBySkinID.
                mGoOnDisplay.SetActive(HeroUtils.IsSameHero(curHeroID, cfgID));
            }

            public void RefreshSelected(bool selected)
            {
                mGoSelect.SetActive(selected);
            }
            
            #endregion
        }

        #endregion
    }
}
