/*
 * Draws one row of a blueprint's crafting milestones: its required count, a progress bar, an arrow
 * state, and an icon with a label chosen by the entry's upgrade type. SetData takes a blueprint ID
 * and a zero-based row index. RefreshView reads the player's total crafted count for that
 * blueprint, using 0 when the blueprint record is missing. Progress is measured against the first
 * milestone not yet reached, so each row's look depends on where the count sits among all entries.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GameEvent;
using System;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class MilestoneUnit : UIWidget
    {
        [UIComponentAutoLoad("Counts/Doing")]
        private GameObject mGoDoing;
        [UIComponentAutoLoad("Counts/Finished")]
        private GameObject mGoFinished;
        [UIComponentAutoLoad("Icon/Img")]
        private GARBEZOImage mImageMsIcon;
        [UIComponentAutoLoad("Icon/Num")]
        private GARBEZOText mTextMsNum;
        [UIComponentAutoLoad("Desc/Type")]
        private GARBEZOText mTextMsType;
        [UIComponentAutoLoad("Counts/Doing/Count")]
        private GARBEZOText mTextMsCount;
        [UIComponentAutoLoad("BgSlider")]
        private Slider mSliderBg;
        [UIComponentAutoLoad("Arrow")]
        private GARBEZOImage mImageArrow;
        [UIComponentAutoLoad("Icon/Bg")]
        private GARBEZOImage mImageBpBg;
        [UIComponentAutoLoad("Arrow_Gray")]
        private GARBEZOImage mImageArrowGray;

        private MilestoneUnitData mData;

        public MilestoneUnit()
        {

        }
        public MilestoneUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {

            mGoDoing = mGo.FindByFullPath("Counts/Doing");
            mGoFinished = mGo.FindByFullPath("Counts/Finished");
            mImageMsIcon = mGo.GetComponent<GARBEZOImage>("Icon/Img");
            mTextMsNum = mGo.GetComponent<GARBEZOText>("Icon/Num");
            mTextMsType = mGo.GetComponent<GARBEZOText>("Desc/Type");
            mTextMsCount = mGo.GetComponent<GARBEZOText>("Counts/Doing/Count");
            mSliderBg = mGo.GetComponent<Slider>("BgSlider");
            mImageArrow = mGo.GetComponent<GARBEZOImage>("Arrow");
            mImageBpBg = mGo.GetComponent<GARBEZOImage>("Icon/Bg");
            mImageArrowGray = mGo.GetComponent<GARBEZOImage>("Arrow_Gray");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetData(MilestoneUnitData data)
        {
            mData = data;
            RefreshView();
        }

        private void RefreshView()
        {
            var craftCount = G.Player.GetMeta<Logic.ManufactureMeta>().GetBlueprintByID(mData.BpCfgID)?.totalCount ?? 0;
            var bpCfg = CBlueprints.I(mData.BpCfgID);
            // CraftingUpDatas is keyed from 1, so row index 0 reads key 1. A row with no matching
            // key keeps its previous look.
            if(!bpCfg.CraftingUpDatas.TryGetValue(mData.Index + 1,out var craftingUpData))
            {
                return;
            }

            //已完成 容量里程碑显示
            var isFinished = craftCount - craftingUpData.Need >= 0; //是否已完成

            // Finds the first milestone whose Need is still above the crafted count. If every
            // milestone is reached this stays 1, but then every row is finished and the value does
            // not affect the bar.
            int lastNeedCountIndex = 1; //已完成的数量索引
            for (int i = 1; i <= bpCfg.CraftingUpDatas.Count; i++)
            {
                var craft = bpCfg.CraftingUpDatas[i];
                if (craftCount - craft.Need < 0)
                {
                    lastNeedCountIndex = i;
                    break;
                }
            }

            mGoFinished.SetActive(isFinished);
            mGoDoing.SetActive(!isFinished);
            mTextMsCount.text = $"{craftingUpData.Need}";

            int numerator = craftCount;
            int denominator = craftingUpData.Need;
            

            // Worked example with Needs 10, 30 and 60 and 15 crafted. Row 0 is finished and fills
            // to 1. Row 1 is the current milestone, giving (15 - 10) / (30 - 10) = 0.25. Row 2
            // lies further ahead and shows 0.
            if (isFinished)
            {
                numerator = craftingUpData.Need;
            }
            else
            {
                if (lastNeedCountIndex == mData.Index + 1)
                {
                    // The first milestone has no earlier threshold, so it keeps craftCount / Need;
                    // for example, 4 of 10 gives 0.4.
                    if(lastNeedCountIndex != 1)
                    {//不是1级, 需要获取上一级满足要求后, 计算进度.
                        //分子计算当前制造数量减少上一个条件所需次数
                        numerator = craftCount - bpCfg.CraftingUpDatas[lastNeedCountIndex - 1].Need;
                        //分母计算当前条件所需次数减上一条件所需次数
                        denominator = craftingUpData.Need - bpCfg.CraftingUpDatas[lastNeedCountIndex - 1].Need;
                    }
                }
                else
                {
                    numerator = 0;
                }
            }
            
            mSliderBg.value = (float)numerator / (float)denominator;
            //默认显示箭头
            mImageArrow.gameObject.SetActive(mData.Index != 0);

            //1级解锁不显示箭头
            var isVisAc = !isFinished && !(lastNeedCountIndex == mData.Index + 1);
            //非当前阶段已经完成的隐藏显示
            mImageArrow.gameObject.SetActive(!isVisAc);
            // isVisAc is true only for rows beyond the current milestone, and those rows get the
            // gray arrow. Finished rows and the current row get the normal arrow.
            mImageArrowGray.gameObject.SetActive(isVisAc);
            // The blueprint background starts hidden and is turned on only in the UnlockBlueprint
            // case.
            mImageBpBg.gameObject.SetActive(false);

            string displayKey = "";
            CItemCfg itemCfg = null;
            var type = (ManufatureConst.CraftingUpgradeType)craftingUpData.Type;
            switch (type)
            {
                case ManufatureConst.CraftingUpgradeType.UnlockBlueprint:
                    mImageBpBg.gameObject.SetActive(true);
                    mTextMsNum.text = "";
                    mTextMsType.text = "Text_Milestone_BluePrints";
                    // The first reward entry is a blueprint ID. The icon comes from the item that
                    // blueprint links to, and displayKey keeps its initial value if either lookup
                    // returns null.
                    var bp = CBlueprints.I(craftingUpData.Rwd.First());
                    if(bp != null)
                    {
                        itemCfg = CItem.I(bp.ItemLink);
                        if(itemCfg != null)
                        {
                            displayKey = itemCfg.DKIcon;
                        }
                    }
                    break;
                case ManufatureConst.CraftingUpgradeType.SourceReduction:
                    // The reward entries are read as an item ID first and the reduction amount
                    // second. For example, a second entry of 5 shows "-5" beside the first entry's
                    // item icon.
                    mTextMsNum.text = $"-{craftingUpData.Rwd[1]}";
                    mTextMsType.text = "Text_Milestone_Source";
                    itemCfg = CItem.I(craftingUpData.Rwd.First());
                    if (itemCfg != null)
                    {
                        displayKey = itemCfg.DKIcon;
                    }
                    break;
                case ManufatureConst.CraftingUpgradeType.ComponentReduction:
                    mTextMsNum.text = $"-{craftingUpData.Rwd[1]}";
                    mTextMsType.text = "Text_Milestone_Components";
                    itemCfg = CItem.I(craftingUpData.Rwd.First());
                    if (itemCfg != null)
                    {
                        displayKey = itemCfg.DKIcon;
                    }
                    break;
                case ManufatureConst.CraftingUpgradeType.Appreciation:
                    // The first reward entry is a percentage turned into a factor: 25 gives 1 + 25
                    // / 100 = 1.25, shown as "x1.25". multiplier is a float, so the division keeps
                    // the fraction.
                    float multiplier = craftingUpData.Rwd.First();
                    multiplier = 1 + multiplier / 100; // 这里是乘（“X"是乘号）
                    mTextMsNum.text =$"x{multiplier}";
                    mTextMsType.text = "Text_Milestone_Value";
                    // Upgrade types without an item reward take their icon from a per-type key
                    // table.
                    displayKey = ManufatureConst.CraftingUpgradeTypeDicIconDK[type];
                    break;
                case ManufatureConst.CraftingUpgradeType.TimeReduction:
                    mTextMsNum.text = $"-{craftingUpData.Rwd.First()}%";
                    mTextMsType.text = "Text_Milestone_Time";
                    displayKey = ManufatureConst.CraftingUpgradeTypeDicIconDK[type];
                    break;
                case ManufatureConst.CraftingUpgradeType.QualityIncrease:
                    mTextMsNum.text = $"+{craftingUpData.Rwd.First()}";
                    mTextMsType.text = "Text_Milestone_Quality";
                    displayKey = ManufatureConst.CraftingUpgradeTypeDicIconDK[type];
                    break;
                default:
                    break;
            }
            // An unmatched type arrives here with the initial displayKey, and both text fields
            // keep their previous contents.
            UIHelper.SetImageWithDisplayKey(mImageMsIcon, displayKey);
            
        }
    }
}
