/*
 * Builds a window of a soldier's total stats, with one row each for attack, defense, reputation
 * and weight and a nested list under each row that breaks the total into its parts. OnShown
 * rebuilds mLineItemDatas from the soldier's CSoldier config and from the equipment bonuses
 * SoldierEquipMeta gives for that soldier type, then sets the outer list's count. Each LineItem
 * copies its row's parts into its own list and drives its inner scroll list from that copy. Only
 * attack and defense get an equipment part, and only when the bonus is above zero.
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
using System.Linq;
using Sirenix.Utilities;
using GARBEZO;
using GameCommon;

namespace UI
{
    [Identifier(-2120489800)]
    [UIDescribe("Assets/Res/UI/Prefab/Soldier/UISoliderPropertyTotal.prefab", "Window", UILabel.Normal)]
    public class UISoliderPropertyTotal : UIBase<UISoliderPropertyTotalData> 
    {
        /// <summary>
        /// One total-stat row. Each LineItem creates its own inner recycling list in OnLoad, so
        /// rows do not share breakdown data.
        /// </summary>
        [UINodeDescribe(typeof(UISoliderPropertyTotal), "Root/LoopScrollRect/Viewport/Line")]
        private class LineItem : UIWidget
        {
            private GameObject mGoBonusValue;
            private GARBEZOText mGARBEZOTextTitle;
            private GARBEZOText mGARBEZOTextTotalValue;
            private LoopVerticalScrollRect mLoopVerticalScrollRectListLoop;
            /// <summary>
            /// Private copy of the bound row's parts; BindData clears and refills it because the
            /// same LineItem can be bound again to a different row.
            /// </summary>
            private List<BonusValueItemData> mBonusValueItemDatas = new List<BonusValueItemData>();
            public LineItem():base()
            {
            }

            public LineItem(GameObject go):base()
            {
                GameObject = go;
            }

            public GameObject GoBonusValue { get { return mGoBonusValue; } }
            public GARBEZOText GARBEZOTextTitle { get { return mGARBEZOTextTitle; } }
            public GARBEZOText GARBEZOTextTotalValue { get { return mGARBEZOTextTotalValue; } }
            public LoopVerticalScrollRect LoopVerticalScrollRectListLoop { get { return mLoopVerticalScrollRectListLoop; } }

            private void OnAutoLoad()
            {
                mGoBonusValue = mGo.FindByFullPath(@"ListLoop/Viewport/BonusValue");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>(@"BgNormal/Title");
                mGARBEZOTextTotalValue = mGo.GetComponent<GARBEZOText>(@"BgNormal/TotalValue");
                mLoopVerticalScrollRectListLoop = mGo.GetComponent<LoopVerticalScrollRect>(@"ListLoop");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The inner list's callback is this instance's OnRefreshBonusValue, which reads
                // this row's mBonusValueItemDatas.
                LoopScrollFactory.Create<BonusValueItem>(mLoopVerticalScrollRectListLoop, mGoBonusValue, OnRefreshBonusValue);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }
            
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// data.desc is a format key filled with the localized soldier level name; level 3, for
            /// example, looks up Text_Soldier_Level3.
            /// </summary>
            public void BindData(LineItemData data)
            {
                mGARBEZOTextTitle.text = LocalizationMgr.Format(data.desc,  LocalizationMgr.Get($"Text_Soldier_Level{data.soldierLevel}"));
                mGARBEZOTextTotalValue.text = UIHelper.ThreeDigitsCommaSeparated(data.value);
                mBonusValueItemDatas.Clear();
                mBonusValueItemDatas.AddRange(data.bonusValueItemDatas);
                // The count is set from the copy after it is refilled, so the inner list's indexes
                // match the current row's parts.
                mLoopVerticalScrollRectListLoop.totalCount = mBonusValueItemDatas.Count;
                mLoopVerticalScrollRectListLoop.RefreshCells();
            }

            /// <summary>
            /// The bounds check returns without binding for any index outside the current parts
            /// list.
            /// </summary>
            public void OnRefreshBonusValue(BonusValueItem item, int index)
            {
                if(index < 0 || index >= mBonusValueItemDatas.Count) return;
                item.BindData(mBonusValueItemDatas[index]);
            }

        }

        /// <summary>
        /// One part of a total, showing its description text and value.
        /// </summary>
        [UINodeDescribe(typeof(UISoliderPropertyTotal), "Root/LoopScrollRect/Viewport/Line/ListLoop/Viewport/BonusValue")]
        private class BonusValueItem : UIWidget
        {
            private GARBEZOText mGARBEZOTextTxtdesc;
            private GARBEZOText mGARBEZOTextTxtvalue;
            public BonusValueItem():base()
            {
            }

            public BonusValueItem(GameObject go):base()
            {
                GameObject = go;
            }

            public GARBEZOText GARBEZOTextTxtdesc { get { return mGARBEZOTextTxtdesc; } }
            public GARBEZOText GARBEZOTextTxtvalue { get { return mGARBEZOTextTxtvalue; } }

            private void OnAutoLoad()
            {
                mGARBEZOTextTxtdesc = mGo.GetComponent<GARBEZOText>(@"txtdesc");
                mGARBEZOTextTxtvalue = mGo.GetComponent<GARBEZOText>(@"txtvalue");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }
            
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
            public void BindData(BonusValueItemData data)
            {
                mGARBEZOTextTxtdesc.text = data.desc;
                mGARBEZOTextTxtvalue.text = UIHelper.ThreeDigitsCommaSeparated(data.value);
            }

        }
        protected GameObject mGoLine;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScrollRect;
        protected GameObject mBtnReturnBtn;
        
        /// <summary>
        /// Data for one total row: desc is a localization format key, value is the total, and
        /// bonusValueItemDatas holds the parts listed under it.
        /// </summary>
        public class LineItemData : UIData
        {
            public int soldierLevel;
            public string desc;
            public long value;
            public List<BonusValueItemData> bonusValueItemDatas = new List<BonusValueItemData>();
        }      
        
        public class BonusValueItemData : UIData
        {
            public string desc;
            public long value;
        }
        
        /// <summary>
        /// Rows in display order, rebuilt from scratch on each OnShown and read by index in
        /// OnRefreshLineItem.
        /// </summary>
        private List<LineItemData> mLineItemDatas = new List<LineItemData>();
        
        private void OnAutoLoad()
        {
            mGoLine = GameObject.FindByFullPath(@"Root/LoopScrollRect/Viewport/Line");
            mLoopVerticalScrollRectLoopScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>(@"Root/LoopScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, @"Root/Top/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<LineItem>(mLoopVerticalScrollRectLoopScrollRect, mGoLine, OnRefreshLineItem);
        }
        /// <summary>
        /// Rows are added in the order attack, defense, reputation, weight; the keys for the last
        /// two are LevelProperty4 and then LevelProperty3, so the key suffix does not follow the
        /// row order.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mLineItemDatas.Clear();
            var soldierEquipMeta = Logic.G.Player.GetMeta<SoldierEquipMeta>();
            var cfg = GameCommon.Cfg.CSoldier.I(Data.soldierId);
            // Equipment bonuses are looked up by the soldier's Type from CSoldier, so with the
            // same meta state every soldier of that type gets the same bonus.
            var equipATK = soldierEquipMeta.GetSoldierEquipAtk(cfg.Type);
            var equipDEF = soldierEquipMeta.GetSoldierEquipDef(cfg.Type);
            var atkItemData = new LineItemData
            {
                soldierLevel = Data.level,
                desc = "Text_Soldier_LevelProperty1",
                value = equipATK + cfg.ATK,
                bonusValueItemDatas = new List<BonusValueItemData>
                {
                    new BonusValueItemData
                    {
                        desc = "Text_Soldier_BaseAtkProperty",
                        value = cfg.ATK
                    }
                }
            };
            // With equipATK 0 no equipment part is added, so the row lists only the base part,
            // which equals the total.
            if (equipATK > 0)
            {
                atkItemData.bonusValueItemDatas.Add(new BonusValueItemData
                {
                    desc = "Text_Soldier_EquipAdd",
                    value = equipATK
                });
            }
            mLineItemDatas.Add(atkItemData);

            var defItemData= new LineItemData
            {
                soldierLevel = Data.level,
                desc = "Text_Soldier_LevelProperty2",
                value = equipDEF + cfg.DEF,
                bonusValueItemDatas = new List<BonusValueItemData>
                {
                    new BonusValueItemData
                    {
                        desc = "Text_Soldier_BaseDefProperty",
                        value = cfg.DEF
                    }
                }
            };
            if (equipDEF > 0)
            {
                defItemData.bonusValueItemDatas.Add(new BonusValueItemData
                {
                    desc = "Text_Soldier_EquipAdd",
                    value = equipDEF
                });
            }
            mLineItemDatas.Add(defItemData);
            // Reputation and weight have no equipment source here, so their total and their single
            // part are the same config value.
            mLineItemDatas.Add(new LineItemData
            {
                soldierLevel = Data.level,
                desc = "Text_Soldier_LevelProperty4",
                value = cfg.Reputation,
                bonusValueItemDatas = new List<BonusValueItemData>
                {
                    new BonusValueItemData
                    {
                        desc = "Text_Soldier_BaseReputationProperty",
                        value = cfg.Reputation
                    }
                }
            });
            mLineItemDatas.Add(new LineItemData
            {
                soldierLevel = Data.level,
                desc = "Text_Soldier_LevelProperty3",
                value = cfg.Weight,
                bonusValueItemDatas = new List<BonusValueItemData>
                {
                    new BonusValueItemData
                    {
                        desc = "Text_Soldier_BasePayloadProperty",
                        value = cfg.Weight
                    }
                }
            });                

            // The count is set only after all four rows are built, so every index below it maps to
            // a built row.
            mLoopVerticalScrollRectLoopScrollRect.totalCount = mLineItemDatas.Count;
            mLoopVerticalScrollRectLoopScrollRect.RefreshCells();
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
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Same bounds guard as in LineItem: an out-of-range index leaves the row unbound.
        /// </summary>
        private void OnRefreshLineItem(LineItem item ,int index)
        {
            if(index < 0 || index >= mLineItemDatas.Count) return;
            item.BindData(mLineItemDatas[index]);
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

    }    // class
} // namespace
