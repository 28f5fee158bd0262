/*
 * Totals the attribute bonuses the player has gained from one source and shows them grouped by
 * category. The window data's techType picks the source: Personal, PersonalPort or KVK techs from
 * TechMeta filtered by group type, alliance techs from UnionMeta, or unlocked skins together with
 * unlocked player titles. Each Deal method adds values per attribute ID into mAttrData, keyed by
 * category. mCategoryIDs records the categories in first-seen order so a child index maps to a
 * category. RefreshView runs on every show and rebuilds both collections; BindUnitData then fills
 * each CategoryUnit, which lists its own AttrItem rows.
 */
using Framework;
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI
{
    [Identifier(387341680)]
    [UIDescribe("Assets/Res/UI/Prefab/Player/UIResearchOverall.prefab", "Window")]
    public class UIResearchOverall : UIBase<UIResearchOverallData>
    {
        /// <summary>
        /// One category block: an optional title, a list of attribute rows, and an empty-text
        /// object shown when the category has no attributes.
        /// </summary>
        [UINodeDescribe(typeof(global::UI.UIResearchOverall), "Root/Animation/ScrollList/Viewpoint/Content/CategoryUnit")]
        class CategoryUnit : UIWidget
        {
            private UnityEngine.GameObject mGoAttrItem;
            private UnityEngine.GameObject mGoTextEmpty;
            private UnityEngine.GameObject mGoTitle;
            private ChildGroupController mChildGroupAttr;
            private GARBEZOText mTextTitle;

            /// <summary>
            /// A flat copy of the category's dictionary, so AttrItem rows can be bound by index.
            /// </summary>
            List<(int attrId, int value)> mAttrList = new List<(int attrId, int value)>();
            
            public UnityEngine.GameObject GoAttrItem
            {
                get { return mGoAttrItem; }
            }

            public UnityEngine.GameObject GoTextEmpty
            {
                get { return mGoTextEmpty; }
            }

            public UnityEngine.GameObject GoTitle
            {
                get { return mGoTitle; }
            }

            public ChildGroupController ChildGroupAttr
            {
                get { return mChildGroupAttr; }
            }

            public GARBEZOText TextTitle
            {
                get { return mTextTitle; }
            }

            public CategoryUnit()
            {
            }

            public CategoryUnit(UnityEngine.GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGoAttrItem = mGo.FindByFullPath("Content/AttrItem");
                mGoTextEmpty = mGo.FindByFullPath("TextEmpty");
                mGoTitle = mGo.FindByFullPath("Title");
                // The empty path gets the controller on the unit's own root object; it creates and
                // binds the AttrItem children.
                mChildGroupAttr = mGo.GetComponent<ChildGroupController>("");
                mTextTitle = mGo.GetComponent<GARBEZOText>("Title/title");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                mChildGroupAttr.AddRefreshBarEvent<AttrItem>(BindAttrData);
            }

            /// <summary>
            /// A null title hides the title object, while an empty string keeps it visible with
            /// blank text. The row order follows the dictionary's enumeration order.
            /// </summary>
            public void SetData(string title, Dictionary<int, int> attrs)
            {
                if (title == null)
                {
                    mGoTitle.SetActive(false);
                }
                else
                {
                    mGoTitle.SetActive(true);
                    mTextTitle.text = title;
                }
                mAttrList.Clear();
                foreach (var kv in attrs)
                {
                    mAttrList.Add((kv.Key, kv.Value));
                }
                mChildGroupAttr.RefreshChildCount(mAttrList.Count);
                mGoTextEmpty.SetActive(mAttrList.Count == 0);
            }

            private void BindAttrData(int index, AttrItem model)
            {
                model.SetData(mAttrList[index]);
            }
        }

        [UINodeDescribe(typeof(global::UI.UIResearchOverall), "Root/Animation/ScrollList/Viewpoint/Content/CategoryUnit/Content/AttrItem")]
        class AttrItem : UIWidget
        {
            private GARBEZOText mTextName;
            private GARBEZOText mTextNum;
           
            public GARBEZOText TextName
            {
                get { return mTextName; }
            }

            public GARBEZOText TextNum
            {
                get { return mTextNum; }
            }

            public AttrItem()
            {
            }

            public AttrItem(UnityEngine.GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mTextName = mGo.GetComponent<GARBEZOText>("Name");
                mTextNum = mGo.GetComponent<GARBEZOText>("Num");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The attribute ID supplies both the display name and the formatting of the value
            /// through UIHelper.
            /// </summary>
            public void SetData((int attrId, int val) attr)
            {
                mTextName.text = UIHelper.GetAffixName(attr.attrId);
                mTextNum.text = UIHelper.GetAffixShowVal(attr.attrId, attr.val);
            }
        }
        
        protected UnityEngine.GameObject mGoCategoryUnit;
        protected ChildGroupController mChildGroupContent;
        protected GARBEZOText mTextDlgTitle;
        protected GARBEZOText mTextEmpty;
        protected UnityEngine.GameObject mBtnReturn;

        void OnAutoLoad()
        {
            mGoCategoryUnit = GameObject.FindByFullPath("Root/Animation/ScrollList/Viewpoint/Content/CategoryUnit");
            mChildGroupContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/ScrollList");
            mTextDlgTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/TxtTitle");
            mTextEmpty = GameObject.GetComponent<GARBEZOText>("Root/Animation/TextEmpty");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The outer child group calls BindUnitData once per category index after
            // RefreshChildCount.
            mChildGroupContent.AddRefreshBarEvent<CategoryUnit>(BindUnitData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Maps category key to a map from attribute ID to summed value. It is filled only during
        /// RefreshView.
        /// </summary>
        private Dictionary<int, Dictionary<int, int>> mAttrData = new Dictionary<int, Dictionary<int, int>>();
        private List<int> mCategoryIDs = new List<int>();

        /// <summary>
        /// Both collections are cleared first, so a reopened window never carries totals from the
        /// previous source. An unlisted techType leaves them empty and shows the empty text.
        /// </summary>
        void RefreshView()
        {
            mAttrData.Clear();
            mCategoryIDs.Clear();
            switch (Data.techType)
            {
                case TechType.Personal:
                    // Personal, PersonalPort and KVK share DealTechData and differ only in the
                    // group type 1, 2 or 3 that the research IDs must match.
                    DealTechData(1);
                    break;
                case TechType.Alliance:
                    DealAllianceTechData();
                    break;
                case TechType.Skin:
                    DealSkinData();
                    break;
                case TechType.PersonalPort:
                    DealTechData(2);
                    break;
                case TechType.KVK:
                    DealTechData(3);
                    break;
            }
            mChildGroupContent.RefreshChildCount(mAttrData.Count);
            mTextEmpty.gameObject.SetActive(mAttrData.Count == 0);
        }
        
        void DealTechData(int techType)
        {
            var techMeta = Logic.G.Player.GetMeta<TechMeta>();
            foreach (var techInfo in techMeta.TechInfos.Values)
            {
                //只做开启过的科技
                if (techInfo.level <= 0)
                {
                    continue;
                }
                if (Utils.TechUtils.GetGroupTypeByResearchId(techInfo.researchID) != techType)
                {
                    continue;
                }

                // The config row for the player's exact current level is used, so each research
                // counts once with that level's parameters, not as a sum over lower levels.
                int techId = Utils.TechUtils.GenTechId(techInfo.researchID, techInfo.level);
                CResearchCfg cfg = CResearch.I(techId);
                if (cfg == null)
                {
                    continue;
                }

                // A research missing from ResearchInfos, or one with no entry, is grouped under
                // category 0.
                var category = CResearch.Instance.ResearchInfos.GetValueOrDefault(techInfo.researchID)?.Category ?? 0;
                if (!mAttrData.TryGetValue(category, out var dic))
                {
                    dic = new Dictionary<int, int>();
                    mAttrData.Add(category,dic);
                    mCategoryIDs.Add(category);
                }

                //属性
                if (cfg.ResearchParameter.Count % 2 == 0)
                {
                    for (int i = 0; i < cfg.ResearchParameter.Count; i += 2)
                    {
                        int attrid = cfg.ResearchParameter[i];
                        int attrValue = cfg.ResearchParameter[i + 1];
                        // TryAdd inserts the first value; if the attribute is already there, the
                        // new value is added to the running total.
                        if (!dic.TryAdd(attrid, attrValue))
                        {
                            dic[attrid] += attrValue;
                        }
                    }
                }
            }
        }
        
        void DealAllianceTechData()
        {
            // With no alliance tech info the method returns with nothing added, and the empty text
            // is shown.
            var union = G.Player.GetMeta<UnionMeta>();
            var unionTechInfo = union.UnionTechInfo;
            if (unionTechInfo == null)
            {
                return;
            }

            foreach (var techInfo in unionTechInfo.techs.Values)
            {
                //只做开启过的科技
                if (techInfo.level <= 0)
                {
                    continue;
                }

                // Looks up the config for the current level of each alliance research, as in
                // DealTechData, but takes the category from the config row itself.
                var cfg = CUnionResearchCfg.I(Utils.UnionUtils.GenTechID(techInfo.researchID, techInfo.level));
                if (cfg == null)
                {
                    continue;
                }
                if (!mAttrData.TryGetValue(cfg.Category, out var dic))
                {
                    dic = new Dictionary<int, int>();
                    mAttrData.Add(cfg.Category, dic);
                    mCategoryIDs.Add(cfg.Category);
                }

                //属性
                if (cfg.ResearchParameter.Count % 2 == 0)
                {
                    for (int i = 0; i < cfg.ResearchParameter.Count; i += 2)
                    {
                        int attrid = cfg.ResearchParameter[i];
                        int attrValue = cfg.ResearchParameter[i + 1];
                        if (dic.ContainsKey(attrid))
                        {
                            dic[attrid] += attrValue;
                        }
                        else
                        {
                            dic.Add(attrid, attrValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skin affixes are grouped by skin type. Title affixes are all summed into the single key
        /// 99, and that entry is added even when no title has affixes.
        /// </summary>
        void DealSkinData()
        {
            var metaSkin = Logic.G.Player.GetMeta<SkinMeta>();
            foreach (var skinId in metaSkin.GetUnlockSkins())
            {
                var cfg = CSkin.I(skinId);
                if (cfg == null)
                {
                    continue;
                }
                
                if (!mAttrData.TryGetValue(cfg.SkinType, out var dic))
                {
                    dic = new Dictionary<int, int>();
                    mAttrData.Add(cfg.SkinType, dic);
                    mCategoryIDs.Add(cfg.SkinType);
                }

                //属性
                if (cfg.AffixInfos.Count > 0)
                {
                    foreach (var kv in cfg.AffixInfos)
                    {
                        int attrid = kv.Key;
                        int attrValue = kv.Value;
                        if (!dic.TryAdd(attrid, attrValue))
                        {
                            dic[attrid] += attrValue;
                        }
                    }
                }
            }
            
            var titleMeta = Logic.G.Player.GetMeta<TitleMeta>();
            // Because key 99 is always added, this source always produces at least one category.
            // The window-level empty text is never shown for it; that category's own empty text
            // appears instead.
            if (!mAttrData.TryGetValue(99, out var dic2))
            {
                dic2 = new Dictionary<int, int>();
                mAttrData.Add(99, dic2);
                mCategoryIDs.Add(99);
            }
            foreach (var id in titleMeta.GetUnlockTitle())
            {
                var cfg = CPlayerTitle.I(id);
                if (cfg == null || cfg.AffixInfos.Count <= 0)
                {
                    continue;
                }
                    
                //属性
                foreach (var kv in cfg.AffixInfos)
                {
                    int attrid = kv.Key;
                    int attrValue = kv.Value;
                    if (!dic2.TryAdd(attrid, attrValue))
                    {
                        dic2[attrid] += attrValue;
                    }
                }
            }
        }

        /// <summary>
        /// The category ID at this index selects both the title key and the attribute map.
        /// PersonalPort passes null, which hides the title, while KVK and other types get an empty
        /// string and keep a blank title.
        /// </summary>
        private void BindUnitData(int index, CategoryUnit model)
        {
            string categoryNameId;
            switch (Data.techType)
            {
                case TechType.Personal:
                    categoryNameId = ClientText.ClientTextConst.GetTechTabDisplayKey(mCategoryIDs[index]);
                    break;
                case TechType.Alliance:
                    categoryNameId = ClientText.ClientTextConst.GetUnionTechTabDisplayKey(mCategoryIDs[index]);
                    break;
                case TechType.Skin:
                    categoryNameId = ClientText.ClientTextConst.GetSkinTabDisplayKey(mCategoryIDs[index]);
                    break;
                case TechType.PersonalPort:
                    categoryNameId = null;
                    break;
                default:
                    categoryNameId = string.Empty;
                    break;
            }
            model.SetData(categoryNameId, mAttrData[mCategoryIDs[index]]);
        }

        #region 事件

        /// <summary>
        /// Closes this window when the return button is clicked.
        /// </summary>
        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
