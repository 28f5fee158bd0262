/*
 * Defeat window of idle mode offering ways to gain power. A vertical loop scroll lists two
 * entries, hero recruitment and hero enhancement, and a return button closes the window. Each show
 * calls RefreshView, which rebuilds the entry list and resets the scroll count. The scroll calls
 * ProvideData for each cell, and that hands the entry at that index to a nested item widget. Each
 * entry carries an onClose callback, and the item's Go button calls it after opening the target
 * screen so this window closes.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;
using Logic;
using GARBEZO.Localization;
using GARBEZO.Settings;
using GARBEZO.UI;
using UnityEngine.UI;

// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;

namespace UI
{
    [Identifier(-1358492138)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleDefeat.prefab", "Window")]
    public class UIIdleDefeat : UIBase
    {
        /// <summary>
        /// Cell template handed to the loop scroll factory; it sits under the scroll content.
        /// </summary>
        protected GameObject mGoRecruitMore;
        protected LoopVerticalScrollRect mLoopScrollGainPower;
        protected GameObject mBtnReturn;
        

        private void OnAutoLoad()
        {
            mGoRecruitMore = GameObject.FindByFullPath("Root/ItemGroup/Viewpoint/Content/RecruitMore");
            mLoopScrollGainPower = GameObject.GetComponent<LoopVerticalScrollRect>("Root/ItemGroup");
            // Registers the click listener and returns the button node through the out parameter.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnReturn", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The factory builds UIIdleGainPowerItem cells from mGoRecruitMore, fills each through
            // ProvideData and adds them to WidgetContainer.
            LoopScrollFactory.Create<UIIdleGainPowerItem>(mLoopScrollGainPower, mGoRecruitMore, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 注册事件监听
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// 取消事件监听
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // After the base cleanup, also drops handlers registered on EventMgr with this window
            // as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #region CustomEvents

        #endregion

        #region BusinessSpecial

        /// <summary>
        /// Entry data for the scroll; rebuilt on each show and indexed by ProvideData.
        /// </summary>
        private List<IdleGainPowerItemData> mIdleGainPowerItemDatas = new List<IdleGainPowerItemData>();

        private void RefreshView()
        {
            // Cleared first so repeated shows do not append duplicates; the list always ends with
            // two entries.
            mIdleGainPowerItemDatas.Clear();
            mIdleGainPowerItemDatas.Add(new IdleGainPowerItemData()
            {
                type = IdleGainPowerType.Gacha,
                title = "Text_Title_Shard_Recruit",
                desc = "Text_Desc_Shard_Recruit",
                icon = "DK_icon_item_drawcard",
                onClose = () => { CloseSelf(); },
            });

            mIdleGainPowerItemDatas.Add(new IdleGainPowerItemData()
            {
                type = IdleGainPowerType.EnhanceHero,
                title = "Text_Title_Hero_Enhance",
                desc = "Text_Desc_Hero_Enhance",
                icon = "DK_icon_item_drawcard",
                onClose = () => { CloseSelf(); },
            });

            // totalCount is set from the list before RefreshCells because ProvideData indexes the
            // list with each cell index.
            mLoopScrollGainPower.totalCount = mIdleGainPowerItemDatas.Count;
            mLoopScrollGainPower.RefreshCells();
        }

        private void ProvideData(UIIdleGainPowerItem model, int index)
        {
            // index runs from 0 to totalCount-1, so 0 or 1 here.
            model.SetData(mIdleGainPowerItemDatas[index]);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Item类，用于替换Scroll组件中的Item
        /// </summary>
        private class UIIdleGainPowerItem : UIWidget
        {
            GARBEZOImage mImageIcon;
            GARBEZOText mTextTitle;
            GARBEZOText mTextDesc;
            GameObject mBtnGo;

            public UIIdleGainPowerItem()
            {
            }

            public UIIdleGainPowerItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOImage ImageIcon => mImageIcon;
            public GARBEZOText TextTitle => mTextTitle;
            public GARBEZOText TextDesc => mTextDesc;
            public GameObject BtnGo => mBtnGo;

            /// <summary>
            /// 自动节点加载
            /// </summary>
            private void OnAutoLoad()
            {
                mImageIcon = GameObject.GetComponent<GARBEZOImage>("icon");
                mTextTitle = GameObject.GetComponent<GARBEZOText>("text_title");
                mTextDesc = GameObject.GetComponent<GARBEZOText>("text_desc");
                mBtnGo = GameObject.FindByFullPath("Btn_Go");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
            }

            /// <summary>
            /// 资源加载
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Replaced on every SetData call, so the button acts on the entry last bound to this
            /// cell.
            /// </summary>
            private IdleGainPowerItemData mData;

            public void SetData(IdleGainPowerItemData idleGainPowerItemData)
            {
                mData = idleGainPowerItemData;
                RefreshView();
            }

            private void RefreshView()
            {
                mTextTitle.text = mData.title;
                mTextDesc.text = mData.desc;
                // icon holds a display key, not an asset path.
                UIHelper.SetImageWithDisplayKey(mImageIcon, mData.icon);
            }

            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                // Gacha opens recruitment with default data and EnhanceHero opens the role screen;
                // either way onClose then closes the defeat window. Any other type does nothing.
                switch (mData.type)
                {
                    case IdleGainPowerType.Gacha:
                        WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData());
                        mData.onClose?.Invoke();
                        break;
                    case IdleGainPowerType.EnhanceHero:
                        WndMgr.Show<UIRole>();
                        mData.onClose?.Invoke();
                        break;
                }
            }
        }

        #endregion
    }
}
