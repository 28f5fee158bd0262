/*
 * A popup bubble that lists buff names and values from one of three sources, chosen by the data's
 * showType: a wonder's capture effect, an invasion activity's affixes, or the buffs from the
 * union's occupied wonders. Each source fills mPreviewBuffs with name and value pairs, then sets
 * the content group's child count so that each row is bound through OnRefreshUnit. After the
 * refresh, the bubble is positioned against the clicked rect with the given arrow direction. Only
 * the monument source shows a placeholder text when there are no buffs.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [GameCommon.Identifier(946207033)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIWonderBuffBubble.prefab", "Window", UILabel.None)]
    public class UIWonderBuffBubble : UIBase<UIWonderBuffBubbleData>
    {
        /// <summary>
        /// Pairs of display name and display value. A row's index in the content group is its index
        /// in this list.
        /// </summary>
        private List<(string, string)> mPreviewBuffs;
        
        protected GameObject mGoTerritoryBuffItem;
        protected GameObject mGoTextTitle;
        protected ChildGroupController mChildGroupControllerContent;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipBG;
        protected GARBEZOText mGARBEZOTextTextTitle;
        protected GARBEZOText mTextNone;
        
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The row binder is registered before any refresh, so rows can be filled when the
            // count is set.
            mChildGroupControllerContent.AddRefreshBarEvent<UITerritoryBuffBubbleItem>(OnRefreshUnit);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
            // Positioning runs after the content refresh and is not awaited. Vector3.zero is
            // passed as its first argument.
            mAutoFollowBubbleTipBG.DelayFollowPosition(Vector3.zero, Data.clickRect, Data.arrowDirection).Forget();
        }

        private void Refresh()
        {
            // A showType outside the three cases leaves the list and rows as they were.
            switch (Data.showType)
            {
                case UIWonderBuffBubbleData.ShowType.Invasion:
                    RefreshByInvasion();
                    break;
                case UIWonderBuffBubbleData.ShowType.Wonder:
                    RefreshByWonder();
                    break;
                case UIWonderBuffBubbleData.ShowType.Monument:
                    RefreshByMonument();
                    break;
            }
        }

        private void RefreshByWonder()
        {
            mTextNone.gameObject.SetActive(false);
            // The wonder source shows no title, and its none text stays hidden even when the
            // effect list is empty.
            var cfg = CUnitConfigWonder.I(Data.typeId);
            mPreviewBuffs = UIHelper.GetPreviewBuffNameAndValList(cfg.CaptureEffect, true);
            mChildGroupControllerContent.RefreshChildCount(mPreviewBuffs.Count);
            mGoTextTitle.SetActive(false);
        }

        private void RefreshByInvasion()
        {
            mTextNone.gameObject.SetActive(false);
            var cfg = CActvScoreMultiServer.I(Data.typeId);
            // The dictionary is rented from a pool and returned when the method ends. The name and
            // value pairs are built from it before that point.
            using var _ = DictionaryPool<int, long>.Get(out var dict);
            // 散件Buff
            foreach (var kv in cfg.AffixInfos)
            {
                // Affixes with a zero or negative value are left out. For example, {1: 5, 2: 0}
                // keeps only key 1.
                if (kv.Value <= 0)
                {
                    continue;
                }

                dict.Add(kv.Key, kv.Value);
            }
            mPreviewBuffs = UIHelper.GetPreviewBuffNameAndValList(dict, true);
            // The child count here is taken from the filtered list, so skipped affixes get no row.
            mChildGroupControllerContent.RefreshChildCount(mPreviewBuffs.Count);
            mGoTextTitle.SetActive(true);
            mGARBEZOTextTextTitle.text = "Text_Actv_KingRoad2_Title_buff";
        }

        private void RefreshByMonument()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            using var _ = DictionaryPool<int, long>.Get(out var dict);
            // Buffs are collected only when the union has at least one occupied wonder id.
            // Otherwise the dictionary stays empty and the list has no pairs.
            if (unionMeta.OccupyKvkWonderIDs is { Count: > 0 })
            {
                ExpdUtils.GetKvkWonderOccupyBuffs(unionMeta.OccupyKvkWonderIDs, ref dict);
            }
            mPreviewBuffs = UIHelper.GetPreviewBuffNameAndValList(dict, true);
            mChildGroupControllerContent.RefreshChildCount(mPreviewBuffs.Count);
            mGoTextTitle.SetActive(true);
            mGARBEZOTextTextTitle.text = "Text_Monument_buff_ovrall_title";
            
            // With no buffs the placeholder text is shown, so the bubble is not blank.
            if (mPreviewBuffs.Count > 0)
            {
                mTextNone.gameObject.SetActive(false);
            }
            else
            {
                mTextNone.text = "Text_Monument_buff_ovrall_none";
                mTextNone.gameObject.SetActive(true);
            }
        }
        
        private void OnRefreshUnit(int index, UITerritoryBuffBubbleItem unit)
        {
            // Drops indices outside the current list.
            if (index >= mPreviewBuffs.Count || index < 0)
            {
                return;
            }
            var (name, val) = mPreviewBuffs[index];
            unit.BindData(name, val);
        }
        
        
        private void OnAutoLoad()
        {
            mGoTerritoryBuffItem = GameObject.FindByFullPath("Root/FloatDesc/BG/Content/TerritoryBuffItem");
            mGoTextTitle = GameObject.FindByFullPath("Root/FloatDesc/BG/TextTitle");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/FloatDesc/BG/Content");
            mAutoFollowBubbleTipBG = GameObject.GetComponent<AutoFollowBubbleTip>("Root/FloatDesc/BG");
            mGARBEZOTextTextTitle = GameObject.GetComponent<GARBEZOText>("Root/FloatDesc/BG/TextTitle");
            mTextNone = GameObject.GetComponent<GARBEZOText>("Root/FloatDesc/BG/TextNone");
        }
        
        /// <summary>
        /// 模板名字和对应的Unit
        /// 存在Root/FloatDesc/BG/Content
        /// </summary>
        [UINodeDescribe(typeof(UIWonderBuffBubble), "Root/FloatDesc/BG/Content/TerritoryBuffItem")]
        private class UITerritoryBuffBubbleItem : UIWidget
        {
            /// <summary>
            /// Each row has a left text for the buff name and a right text for its value, found by
            /// paths relative to the row.
            /// </summary>
            private GARBEZOText mGARBEZOTextLeft;
            private GARBEZOText mGARBEZOTextRight;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            public void BindData(string name, string val)
            {
                mGARBEZOTextLeft.text = name;
                mGARBEZOTextRight.text = val;
            }

            public UITerritoryBuffBubbleItem()
            {
            }

            public UITerritoryBuffBubbleItem(UnityEngine.GameObject go)
            {
                GameObject = go;
            }
            
            /// <summary>
            /// These accessors return null until OnAutoLoad has run from OnLoad.
            /// </summary>
            public GARBEZOText GARBEZOTextLeft
            {
                get
                {
                    return mGARBEZOTextLeft;
                }
            }
            
            public GARBEZOText GARBEZOTextRight
            {
                get
                {
                    return mGARBEZOTextRight;
                }
            }
            
            private void OnAutoLoad()
            {
                mGARBEZOTextLeft = mGo.GetComponent<GARBEZOText>("TextLeft");
                mGARBEZOTextRight = mGo.GetComponent<GARBEZOText>("TextRight");
            }
        }
    }
}
