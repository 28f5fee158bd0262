/*
 * Opens a window that breaks one affix value of a hero down by source: level, star, skill, favor,
 * skin, equipment, season, champion road and building. The header shows the total. OnShown works
 * out the hero from the player's data, or from a hero shared in chat when one is given. It then
 * calls GetAffixVal for each listed source and keeps each positive value as a row in
 * mCurShowSourceTypes. Refresh sets the list's child count to that list's size and fills the
 * header unit. The list controller then draws each row through OnRefreshAffixInfoUnit. GetAffixVal
 * is the single place that turns a source and an affix id into a number.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Numeric;
using GameCommon.Pool;
using Logic;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1716173442)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroPower.prefab", "Window", default(UILabel))]
    public class UIHeroPower : UIBase<UIHeroPowerData>
    {
        /// <summary>
        /// Total feeds only the header unit. The other members can become list rows.
        /// </summary>
        public enum SourceType
        {
            Total,
            Level,
            Star,
            Skill,
            Favor,
            Skin,
            Equip,
            Season,
            ChampionRoad,
            Building
        }

        /// <summary>
        /// Rows for the current show, as source, affix id and value. OnShown fills it before
        /// calling Refresh, and OnRefreshAffixInfoUnit reads it by index.
        /// </summary>
        private List<(SourceType sourceType, int affixId, long affixVal)> mCurShowSourceTypes =
            new List<(SourceType sourceType, int affixId, long affixVal)>();


        protected GameObject mGoUIHeroAffixInfoUnit;

        protected ChildGroupController mChildGroupControllerList;

        protected GARBEZOText mGARBEZOTextTitleText;

        protected GameObject mBtnCloseBtn;

        /// <summary>
        /// Header unit that shows the total. It wraps the template object directly, so it is not
        /// one of the list's children.
        /// </summary>
        private UIHeroAffixInfoUnit mTotalPowerUnit;

        /// <summary>
        /// Localization format keys by source. GetTitle indexes this table directly, so every
        /// SourceType needs an entry here. All ten members currently have one.
        /// </summary>
        private static Dictionary<SourceType, string> mSourceDesc = new Dictionary<SourceType, string>
        {
            { SourceType.Total, "Text_HeroAttrInfo_HeroSum" },
            { SourceType.Level, "Text_HeroAttrInfo_HeroLevel" },
            { SourceType.Star, "Text_HeroAttrInfo_HeroStar" },
            { SourceType.Skill, "Text_HeroAttrInfo_HeroSkillLevel" },
            { SourceType.Favor, "Text_HeroAttrInfo_HeroFavor" },
            { SourceType.Skin, "Text_HeroAttrInfo_HeroSkin" },
            { SourceType.Equip, "Text_HeroAttrInfo_HeroEquip" },
            { SourceType.Season, "Text_HeroAttr_SeasonHero" },
            { SourceType.ChampionRoad, "Text_HeroAttr_Hero_Champion_Road" },
            { SourceType.Building, "Text_HeroAttrInfo_Building" },
        };

        /// <summary>
        /// Sets the order in which rows are shown. Total is left out because the header shows it.
        /// </summary>
        private static readonly List<SourceType> sShowSourceTypes = new List<SourceType>()
        {
            SourceType.Level,
            SourceType.Star,
            SourceType.Skill,
            SourceType.Favor,
            SourceType.Skin,
            SourceType.Equip,
            SourceType.Season,
            SourceType.ChampionRoad,
            SourceType.Building
        };

        private void OnAutoLoad()
        {
            mGoUIHeroAffixInfoUnit = GameObject.FindByFullPath("Root/UIHeroAffixInfoUnit");
            mChildGroupControllerList = GameObject.GetComponent<ChildGroupController>("Root/List");
            mGARBEZOTextTitleText = GameObject.GetComponent<GARBEZOText>("Root/titleText");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/CloseBtn",
                OnBtnCloseBtnTrigger, out mBtnCloseBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The callback gets a row index and indexes mCurShowSourceTypes, so the child count
            // set in Refresh has to match that list's Count.
            mChildGroupControllerList.AddRefreshBarEvent<UIHeroAffixInfoUnit>(OnRefreshAffixInfoUnit);

            mTotalPowerUnit = new UIHeroAffixInfoUnit(mGoUIHeroAffixInfoUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Cleared on every show, so rows from an earlier hero or affix do not stay.
            mCurShowSourceTypes.Clear();
            int seasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            HeroData heroData = heroMeta.GetHeroWithID(Data.heroID);
            // When the hero is not found, the lookup uses cfgID 0.
            HeroExtraInfo heroExtraInfo = heroMeta.GetHeroExtraInfo(heroData?.cfgID ?? 0);

            // When chat-shared info is present, it replaces the hero, the season id and the extra
            // info together. The lookups above are then discarded.
            if (Data.chatShareHeroInfo != null)
            {
                heroData = Data.chatShareHeroInfo.heroInfo;
                seasonCfgID = Data.chatShareHeroInfo.seasonNum;
                heroExtraInfo = Data.chatShareHeroInfo.heroExtraInfo;
            }

            // With no hero there are no rows. Refresh also returns early here, so the header is
            // not redrawn.
            if (heroData == null)
            {
                Refresh();
                return;
            }

            int soldierType = heroData.SoldierType;
            int affixId = Data.affixId;
            // For 220000 and 220010, each source is queried twice: once with the id plus the
            // hero's soldier type, and once with the bare id. Each positive result adds its own
            // row, so one source can give two rows.
            if (affixId == 220000 || affixId == 220010)
            {
                foreach (SourceType sourceType in sShowSourceTypes)
                {
                    int newAffixId = Data.affixId;
                    if (sourceType == SourceType.Season)
                    {
                        // The Season source swaps in the ids 9220000 and 9220010. For example,
                        // with affix 220000 and soldier type 2, Season queries 9220002 and
                        // 9220000, while Star queries 220002 and 220000.
                        newAffixId = newAffixId switch
                        {
                            220000 => 9220000,
                            220010 => 9220010,
                            _ => newAffixId,
                        };
                    }

                    long atk = GetAffixVal(sourceType, newAffixId + soldierType, heroData,
                        Data.chatShareHeroInfo?.heroEquipDatas, heroExtraInfo, seasonCfgID);
                    if (atk > 0)
                    {
                        mCurShowSourceTypes.Add((sourceType, newAffixId + soldierType, atk));
                    }

                    long power = GetAffixVal(sourceType, newAffixId, heroData,
                        Data.chatShareHeroInfo?.heroEquipDatas, heroExtraInfo, seasonCfgID);

                    if (power > 0)
                    {
                        mCurShowSourceTypes.Add((sourceType, newAffixId, power));
                    }
                }
            }
            else
            {
                foreach (SourceType sourceType in sShowSourceTypes)
                {
                    // Star and Season share one computation in GetAffixVal. With an unchanged id,
                    // a Season row for 11007 would repeat the Star row, so it is skipped.
                    if (Data.affixId == 11007 && sourceType == SourceType.Season)
                    {
                        continue;
                    }

                    long val = GetAffixVal(sourceType, Data.affixId, heroData,
                        Data.chatShareHeroInfo?.heroEquipDatas, heroExtraInfo, seasonCfgID);
                    if (val > 0)
                    {
                        mCurShowSourceTypes.Add((sourceType, Data.affixId, val));
                    }
                }
            }

            Refresh();
        }

        private void OnRefreshAffixInfoUnit(int index, UIHeroAffixInfoUnit unit)
        {
            (SourceType sourceType, int affixId, long affixVal) data = mCurShowSourceTypes[index];
            unit.Refresh(data.sourceType, data.affixId, data.affixVal);
        }

        private void Refresh()
        {
            // Works out the hero, season and extra info again on its own. Here the override
            // applies only when the shared heroInfo is not null.
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            HeroData heroData = heroMeta.GetHeroWithID(Data.heroID);
            int seasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            HeroExtraInfo heroExtraInfo = heroMeta.GetHeroExtraInfo(heroData?.cfgID ?? 0);

            if (Data.chatShareHeroInfo?.heroInfo != null)
            {
                heroData = Data.chatShareHeroInfo.heroInfo;
                seasonCfgID = Data.chatShareHeroInfo.seasonNum;
                heroExtraInfo = Data.chatShareHeroInfo.heroExtraInfo;
            }

            if (heroData == null)
            {
                return;
            }

            // Only the Total case's four ids give a number. Any other affix id leaves the header
            // value at 0.
            long totalVal = GetAffixVal(SourceType.Total, Data.affixId, heroData,
                Data.chatShareHeroInfo?.heroEquipDatas, heroExtraInfo, seasonCfgID);
            // One child per row collected in OnShown. This triggers OnRefreshAffixInfoUnit for
            // each of them.
            mChildGroupControllerList.RefreshChildCount(mCurShowSourceTypes.Count);
            int affixId = Data.affixId;
            // For 220000 and 220010 the header's name and icon use the soldier-specific id, for
            // example 220000 plus soldier type 1 gives 220001. totalVal above was read with the
            // bare id.
            switch (affixId)
            {
                case 220000:
                    affixId = Data.affixId + heroData.SoldierType;
                    break;
                case 220010:
                    affixId = Data.affixId + heroData.SoldierType;
                    break;
                default:
                    break;
            }

            mTotalPowerUnit.Refresh(SourceType.Total, affixId, totalVal);
            // The title is built by inserting the localized affix name into the title format.
            mGARBEZOTextTitleText.text = LocalizationMgr.Format("Text_HeroAttrInfo_Title",
                LocalizationMgr.Get(UIHelper.GetAffixName(affixId)));
        }

        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private static long GetAffixVal(SourceType sourceType, int affixId, HeroData heroData,
            Dictionary<long, HeroEquipData> equipDatas, HeroExtraInfo heroExtraInfo, int seasonCfgID)
        {
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            long val = 0;
            TroopCalcNumericExtraData extraData = null;
            // For a hero the player owns, the extra numeric data comes from HeroMeta. Otherwise it
            // comes from the supplied extra info, which may be null. Only the Skill case reads it.
            extraData = !heroMeta.IsHaveHero(heroData.id)
                ? heroExtraInfo?.extraData
                : heroMeta.GetTroopCalcNumericExtraData(heroData.id);

            switch (sourceType)
            {
                // Reads values already stored on HeroData. Ids other than 11007, 220000, 220010
                // and 11020 leave val at 0.
                case SourceType.Total:
                    switch (affixId)
                    {
                        case 11007:
                            val = heroData.PowerCap;
                            break;
                        case 220000:
                            val = heroData.AtkPct;
                            break;
                        case 220010:
                            val = heroData.DefPct;
                            break;
                        case 11020:
                            val = heroData.HeroNumeric.TroopCapacity;
                            break;
                    }

                    break;
                // Adds up the values of the player's HeroChampionRoad buffs whose template AttrID
                // matches a numeric type id built for the hero's group. StandardGroup is matched
                // for 220000 and StandardDefend for 220010. Any other id, including soldier-offset
                // ids such as 220003, stays 0.
                case SourceType.ChampionRoad:
                    long cAttrAtkNumericTypeID =
                        NumericUtils.NewNumericTypeID(0, NumericUtils.NumericIDGroupType.BuffAtkPct,
                            NumericUtils.NumericIDSubType.StandardGroup,
                            HeroUtils.GetHeroGroupIDByCfgID(heroData.cfgID));
                    long cAttrDefNumericTypeID =
                        NumericUtils.NewNumericTypeID(0, NumericUtils.NumericIDGroupType.BuffAtkPct,
                            NumericUtils.NumericIDSubType.StandardDefend,
                            HeroUtils.GetHeroGroupIDByCfgID(heroData.cfgID));
                    foreach (BuffNumericInfo buffNumericInfo in G.Player.GetMeta<BuffMeta>()
                                 .EnumerateBuffInfosByBuffSourceType(BuffSourceType.HeroChampionRoad))
                    {
                        foreach (KeyValuePair<int, int> keyValuePair in buffNumericInfo.buffs)
                        {
                            CBuffTemplateCfg cBuffTemplateCfg = CBuffTemplate.I(keyValuePair.Key);
                            if (affixId == 220000)
                            {
                                if (cAttrAtkNumericTypeID == cBuffTemplateCfg.AttrID)
                                {
                                    val += keyValuePair.Value;
                                }
                            }
                            else if (affixId == 220010)
                            {
                                if (cAttrDefNumericTypeID == cBuffTemplateCfg.AttrID)
                                {
                                    val += keyValuePair.Value;
                                }
                            }
                        }
                    }

                    break;
                case SourceType.Level:
                    val = HeroUtils.GetLevelAffixVal(heroData, affixId);
                    break;
                case SourceType.Star:
                // Star and Season run the same call. Only the affix id that OnShown passes in
                // tells them apart.
                case SourceType.Season:
                    val = HeroUtils.GetStarAffixVal(seasonCfgID, heroData, affixId);
                    break;
                case SourceType.Skill:
                    val = HeroUtils.GetSkillAffixVal(null, heroData, extraData, affixId);
                    break;
                case SourceType.Favor:
                    val = HeroUtils.GetFavorAffixVal(heroData, affixId);
                    break;
                case SourceType.Skin:
                    val = HeroUtils.GetSkinAffixVal(heroData, heroExtraInfo, affixId);
                    break;
                case SourceType.Equip:
                    // A shared hero's equipment, when given, is summed into a pooled dictionary,
                    // and a missing affix gives 0. Otherwise the player's own equipment value is
                    // read through HeroMeta.
                    if (equipDatas != null)
                    {
                        using (DictionaryPool<long, long>.Get(out var kv))
                        {
                            HeroUtils.GetHeroEquipAffixInfos(equipDatas, heroData, kv);
                            val = kv.GetValueOrDefault(affixId);
                        }
                    }
                    else
                    {
                        val = heroMeta.GetHeroEquipAffixVal(heroData.id, affixId);
                    }

                    break;
                case SourceType.Building:
                    // Takes the player's whole hero collection along with this hero.
                    val = HeroUtils.GetBuildAffixVal(seasonCfgID, heroMeta.GetHeroesData(), heroData, heroExtraInfo,
                        affixId);
                    break;
            }

            return val;
        }

        /// <summary>
        /// Builds a row or header title by putting the localized affix name into the source's
        /// format key. A SourceType missing from mSourceDesc would throw here.
        /// </summary>
        public static string GetTitle(SourceType sourceType, int affixId)
        {
            return LocalizationMgr.Format(mSourceDesc[sourceType],
                LocalizationMgr.Get(UIHelper.GetAffixName(affixId)));
        }

        /// <summary>
        /// One line of the breakdown: title, affix icon and formatted value. The same class serves
        /// the header and the list rows.
        /// </summary>
        private class UIHeroAffixInfoUnit : UIWidget
        {
            private GameObject mGoAffixIcon;

            private GARBEZOText mGARBEZOTextAffixVal;

            private GARBEZOText mGARBEZOTextTitle;

            private GARBEZOImage mGARBEZOImageAffixIcon;

            public UIHeroAffixInfoUnit()
            {
            }

            /// <summary>
            /// Wraps a GameObject that already exists. The header unit is built this way from the
            /// template object.
            /// </summary>
            public UIHeroAffixInfoUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoAffixIcon => mGoAffixIcon;

            public GARBEZOText GARBEZOTextAffixVal => mGARBEZOTextAffixVal;

            public GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;

            public GARBEZOImage GARBEZOImageAffixIcon => mGARBEZOImageAffixIcon;

            private void OnAutoLoad()
            {
                mGoAffixIcon = mGo.FindByFullPath("Root/AffixVal/AffixIcon");
                mGARBEZOTextAffixVal = mGo.GetComponent<GARBEZOText>("Root/AffixVal");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Root/Title");
                mGARBEZOImageAffixIcon = mGo.GetComponent<GARBEZOImage>("Root/AffixVal/AffixIcon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Sets the title through GetTitle, picks the icon from the affix id's display key, and
            /// formats the value through GetAffixShowVal, so the affix id controls both the icon
            /// and how the number is shown.
            /// </summary>
            public void Refresh(SourceType sourceType, int affixId, long affixVal)
            {
                mGARBEZOTextTitle.text = GetTitle(sourceType, affixId);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageAffixIcon, UIHelper.GetAffixIconDisplayKey(affixId));
                string val = UIHelper.GetAffixShowVal(affixId, affixVal);
                mGARBEZOTextAffixVal.text = val;
            }
        }
    }
}
