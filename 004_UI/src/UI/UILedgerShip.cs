/*
 * Fills a mail's two ship panels: the own side under Content and the enemy side under
 * ContentEnemy. Show stores the mail and calls RefreshView, which first resets both panels to
 * their Null placeholder. It then reads each side's ship data from the part of the mail detail
 * that matches the mail type's UIType, and collects that ship's equipment in ship-part config
 * order. Each side that has data gets its name, level, power, icon and ship skill, and both
 * equipment child groups are sized. The child groups call back into OnRefreshShipPartBar and
 * OnRefreshEnemyShipPartBar, which read the lists built during that pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Mail/UILedgerShip.prefab")]
    public class UILedgerShip : UIWidget
    {
        public UILedgerShip() : base() { }

        public UILedgerShip(GameObject go) : base(go) { }
        /// <summary>
        /// Node references resolved by path in OnAutoLoad. Names without Enemy point into the
        /// Content subtree, and names with Enemy point into ContentEnemy.
        /// </summary>
        GameObject mGoInfo;
        GameObject mGoNull;
        GameObject mGoInfoEnemy;
        GameObject mGoContent;
        GameObject mGoContentEnemy;
        GameObject mGoNullEnemy;
        GameObject mGoTop;
        GameObject mGoTopEnemy;
        GameObject mGoSkill;
        GameObject mGoSkillEnemy;
        GameObject mGoEquipEnemy;
        GameObject mGoEquip;
        GARBEZOImage mImageShipIcon;
        GARBEZOText mTextShipName;
        GARBEZOText mTextShipLevel;
        GARBEZOText mTextShipPower;
        ChildGroupController mChildGroupEquip;
        GARBEZOImage mImageShipIconEnemy;
        GARBEZOText mTextShipNameEnemy;
        GARBEZOText mTextShipLevelEnemy;
        GARBEZOText mTextShipPowerEnemy;
        ChildGroupController mChildGroupEquipEnemy;
        GARBEZOImage mImageSkillIcon;
        GARBEZOText mTextSkillDesc;
        GARBEZOText mTextSkillNum;
        GARBEZOImage mImageSkillIconEnemy;
        GARBEZOText mTextSkillDescEnemy;
        GARBEZOText mTextSkillNumEnemy;

        void OnAutoLoad()
        {
            mGoInfo = mGo.FindByFullPath("Content/Info");
            mGoNull = mGo.FindByFullPath("Content/Null");
            mGoInfoEnemy = mGo.FindByFullPath("ContentEnemy/Info");
            mGoContent = mGo.FindByFullPath("Content");
            mGoContentEnemy = mGo.FindByFullPath("ContentEnemy");
            mGoNullEnemy = mGo.FindByFullPath("ContentEnemy/Null");
            mGoTop = mGo.FindByFullPath("Content/Top");
            mGoTopEnemy = mGo.FindByFullPath("ContentEnemy/Top");
            mGoSkill = mGo.FindByFullPath("Content/Info/Skill");
            mGoSkillEnemy = mGo.FindByFullPath("ContentEnemy/Info/Skill");
            mGoEquipEnemy = mGo.FindByFullPath("ContentEnemy/Info/Equip");
            mGoEquip = mGo.FindByFullPath("Content/Info/Equip");
            mImageShipIcon = mGo.GetComponent<GARBEZOImage>("Content/Top/ShipIcon");
            mTextShipName = mGo.GetComponent<GARBEZOText>("Content/Top/Name");
            mTextShipLevel = mGo.GetComponent<GARBEZOText>("Content/Top/Level");
            mTextShipPower = mGo.GetComponent<GARBEZOText>("Content/Top/Power/Txt");
            mChildGroupEquip = mGo.GetComponent<ChildGroupController>("Content/Info/Equip/Content");
            mImageShipIconEnemy = mGo.GetComponent<GARBEZOImage>("ContentEnemy/Top/ShipIcon");
            mTextShipNameEnemy = mGo.GetComponent<GARBEZOText>("ContentEnemy/Top/Name");
            mTextShipLevelEnemy = mGo.GetComponent<GARBEZOText>("ContentEnemy/Top/Level");
            mTextShipPowerEnemy = mGo.GetComponent<GARBEZOText>("ContentEnemy/Top/Power/Txt");
            mChildGroupEquipEnemy = mGo.GetComponent<ChildGroupController>("ContentEnemy/Info/Equip/Content");
            mImageSkillIcon = mGo.GetComponent<GARBEZOImage>("Content/Info/Skill/Content/SkillIcon/SkillIcon");
            mTextSkillDesc = mGo.GetComponent<GARBEZOText>("Content/Info/Skill/Content/SkillDesc");
            mTextSkillNum = mGo.GetComponent<GARBEZOText>("Content/Info/Skill/Content/SkillNum");
            mImageSkillIconEnemy = mGo.GetComponent<GARBEZOImage>("ContentEnemy/Info/Skill/Content/SkillIcon/SkillIcon");
            mTextSkillDescEnemy = mGo.GetComponent<GARBEZOText>("ContentEnemy/Info/Skill/Content/SkillDesc");
            mTextSkillNumEnemy = mGo.GetComponent<GARBEZOText>("ContentEnemy/Info/Skill/Content/SkillNum");
        }

        protected override sealed void OnLoad()
        {
            OnAutoLoad();

            // The row callbacks are registered once at load; RefreshView later only changes the
            // child counts.
            mChildGroupEquip.AddRefreshBarEvent<UIWarehouseEquipItem>(OnRefreshShipPartBar);
            mChildGroupEquipEnemy.AddRefreshBarEvent<UIWarehouseEquipItem>(OnRefreshEnemyShipPartBar);
        }

        TGS.MailDataEx mMailData;
        /// <summary>
        /// Equipment shown in each side's child group, rebuilt on every RefreshView. The row
        /// callbacks index straight into these lists, so each count passed to RefreshChildCount
        /// must be the count of the matching list.
        /// </summary>
        List<alteria.ShipMapEquipData> mShipEquipDataList = new();
        List<alteria.ShipMapEquipData> mShipEquipDataListEnemy = new();

        public void Show(TGS.MailDataEx mailDataEx)
        {
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        private void RefreshView()
        {
            //战斗类型，直接读取战报数据
            //探索，侦查类型，通过带兵信息

            var cfgMailType = GameCommon.Cfg.CMailType.I(mMailData.MailType);
            // Without a mail type config it returns before any reset, so the panels keep what the
            // previous mail showed.
            if (cfgMailType == null)
            {
                return;
            }
            alteria.ShipMapData shipMapData = null;
            alteria.ShipMapData shipMapDataEnemy = null;
            // Both lists are cleared and every block is hidden, with both Null placeholders shown.
            // A side therefore appears only if a case below enables its root, and shows details
            // only if ship data is found; a UIType with no case leaves both roots hidden.
            mShipEquipDataList.Clear();
            mShipEquipDataListEnemy.Clear();
            mGoContent.SetActive(false);
            mGoContentEnemy.SetActive(false);
            mGoTop.SetActive(false);
            mGoTopEnemy.SetActive(false);
            mGoInfo.SetActive(false);
            mGoInfoEnemy.SetActive(false);
            mGoNull.SetActive(true);
            mGoNullEnemy.SetActive(true);
            // UIType decides which side roots are enabled and where their ship data is read from.
            // An enabled side that ends up without data keeps its Null placeholder.
            switch (cfgMailType.UIType)
            {
                //侦察邮件比较特殊，不走战斗类型
                case 1:
                // Battle-style mails show both sides. Each side's ship comes from its battle
                // info's total troop, with every step null-checked, so any missing link leaves
                // that side on its placeholder.
                case 11:
                case 12:
                case 18://遗迹后邮件
                    {
                        mGoContent.SetActive(true);
                        mGoContentEnemy.SetActive(true);
                        shipMapData = mMailData.MailTypeDetailInfo?.battleExtraInfo?.playerBattleInfo?.totalTroop?.shipData;
                        shipMapDataEnemy = mMailData.MailTypeDetailInfo?.battleExtraInfo?.enemyBattleInfo?.totalTroop?.shipData;
                        if (shipMapData != null)
                        {
                            // Walks every ship-part config id in order and keeps only the ids
                            // present in equips. Equipment rows therefore follow config id order,
                            // and missing parts leave no gap: AllIDs 1, 2, 3 with equips for 1 and
                            // 3 give two rows, part 1 then part 3.
                            foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                            {
                                if (shipMapData.equips.TryGetValue(id, out var equip))
                                {
                                    mShipEquipDataList.Add(equip);
                                }
                            }
                        }

                        if (shipMapDataEnemy != null)
                        {
                            foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                            {
                                if (shipMapDataEnemy.equips.TryGetValue(id, out var equip))
                                {
                                    mShipEquipDataListEnemy.Add(equip);
                                }
                            }
                        }

                        break;
                    }
                // Only the own side is enabled, and its ship is taken from the player's battle
                // info total troop.
                case 2:
                    {
                        mGoContent.SetActive(true);
                        var troopBattleInfo = mMailData.MailTypeDetailInfo.battleExtraInfo?.playerBattleInfo;
                        if (troopBattleInfo?.totalTroop != null)
                        {
                            shipMapData = troopBattleInfo.totalTroop.shipData;
                            if (shipMapData != null)
                            {
                                foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                                {
                                    if (shipMapData.equips.TryGetValue(id, out var equip))
                                    {
                                        mShipEquipDataList.Add(equip);
                                    }
                                }
                            }
                        }

                        break;
                    }
                // Only the own side is enabled, and its ship is taken from the exploration troop
                // rather than from battle info.
                case 3:
                    mGoContent.SetActive(true);
                    var exploreInfo = mMailData.MailTypeDetailInfo.exploreInfo;
                    if (exploreInfo?.troop != null)
                    {
                        shipMapData = exploreInfo.troop.shipData;
                        if (shipMapData != null)
                        {
                            foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                            {
                                if (shipMapData.equips.TryGetValue(id, out var equip))
                                {
                                    mShipEquipDataList.Add(equip);
                                }
                            }
                        }
                    }

                    break;
                // Only the enemy side is enabled, and its ship is taken from the first scouted
                // troop, whatever that troop's playerID is.
                case 7:
                    mGoContentEnemy.SetActive(true);
                    var scoutInfo = mMailData.MailTypeDetailInfo?.scoutInfo;
                    if (scoutInfo?.troops is { Count: > 0 })
                    {
                        shipMapDataEnemy = scoutInfo.troops[0].shipData;
                        if (shipMapDataEnemy != null)
                        {
                            foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                            {
                                if (shipMapDataEnemy.equips.TryGetValue(id, out var equip))
                                {
                                    mShipEquipDataListEnemy.Add(equip);
                                }
                            }
                        }
                    }

                    break;
                // Only the enemy side is enabled, and its ship is taken from the first scouted
                // troop whose playerID is non-zero. If no troop qualifies, the enemy panel keeps
                // its placeholder.
                case 8:
                {
                    mGoContentEnemy.SetActive(true);
                    var scoutInfo2 = mMailData.MailTypeDetailInfo.scoutInfo;
                    if (scoutInfo2?.troops is { Count: > 0 })
                    {
                        var troopInfo = scoutInfo2.troops.Find(t => t.playerID != 0);
                        if (troopInfo != null)
                        {
                            shipMapDataEnemy = troopInfo.shipData;
                            if (shipMapDataEnemy != null)
                            {
                                foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                                {
                                    if (shipMapDataEnemy.equips.TryGetValue(id, out var equip))
                                    {
                                        mShipEquipDataListEnemy.Add(equip);
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
                // Uses the same troop selection as case 8: the first scouted troop with a non-zero
                // playerID.
                case 9:
                {
                    mGoContentEnemy.SetActive(true);
                    var scoutInfo3 = mMailData.MailTypeDetailInfo?.scoutInfo;
                    if (scoutInfo3?.troops is { Count: > 0 })
                    {
                        var troopInfo = scoutInfo3.troops.Find(t => t.playerID != 0);
                        if (troopInfo != null)
                        {
                            shipMapDataEnemy = troopInfo.shipData;
                            if (shipMapDataEnemy != null)
                            {
                                foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                                {
                                    if (shipMapDataEnemy.equips.TryGetValue(id, out var equip))
                                    {
                                        mShipEquipDataListEnemy.Add(equip);
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
                // Both sides are enabled and read from the battle info total troops, the same
                // sources as the first battle case.
                case 10:
                case 13:
                {
                    mGoContent.SetActive(true);
                    mGoContentEnemy.SetActive(true);
                    shipMapData = mMailData.MailTypeDetailInfo?.battleExtraInfo?.playerBattleInfo?.totalTroop.shipData;
                    shipMapDataEnemy = mMailData.MailTypeDetailInfo?.battleExtraInfo?.enemyBattleInfo?.totalTroop.shipData;
                    if (shipMapData != null)
                    {
                        foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                        {
                            if (shipMapData.equips.TryGetValue(id, out var equip))
                            {
                                mShipEquipDataList.Add(equip);
                            }
                        }
                    }
                    
                    if (shipMapDataEnemy != null)
                    {
                        foreach (var id in GameCommon.Cfg.CShipPart.Instance.AllIDs)
                        {
                            if (shipMapDataEnemy.equips.TryGetValue(id, out var equip))
                            {
                                mShipEquipDataListEnemy.Add(equip);
                            }
                        }
                    }

                    break;
                }
            }


            // Own side found: hides the placeholder and shows Top and Info. The skill block starts
            // hidden and is shown only once a skill is confirmed below.
            if (shipMapData != null)
            {
                mGoNull.SetActive(false);
                mGoTop.SetActive(true);
                mGoInfo.SetActive(true);
                mGoSkill.SetActive(false);
                mTextShipName.text = UIHelper.GetShipName(shipMapData.ID, shipMapData.name);
                mTextShipLevel.text = LocalizationMgr.Format("Text_Title_Level", shipMapData.lv);
                UIHelper.SetLongText(mTextShipPower, shipMapData.powerCap);
                // The icon is set only when the skin config is found; otherwise the image keeps
                // whatever sprite it already had.
                var cfg = GameCommon.Cfg.CShipSkin.I(shipMapData.skinId);
                //有概率战报没有跟着皮肤变动
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageShipIcon, cfg.DKIcon);
                }

                // FirstOrDefault gives 0 for an empty skill list. A ship without skills, or a mail
                // without battle extra info, therefore leaves the skill block hidden.
                var shipSkillId = shipMapData.skillIds.FirstOrDefault();
                if (shipSkillId > 0 && mMailData.MailTypeDetailInfo.battleExtraInfo != null)
                {
                    mGoSkill.SetActive(true);
                    mTextSkillDesc.text = UIHelper.GetHeroSkillDesc(shipSkillId);
                    // The placeholder text stays unless a positive trigger count replaces it
                    // below.
                    mTextSkillNum.text = "Text_Hero_Skill_Null";
                    // The own side's fight info is looked up with isAttacker; the enemy block
                    // below passes its negation to reach the other side.
                    var replayFightInfo = mMailData.MailTypeDetailInfo.GetReplayFightInfo(mMailData.MailTypeDetailInfo.battleExtraInfo.isAttacker);
                    if (replayFightInfo != null)
                    {
                        // Only the first trigger entry is read. With no entries, the default tuple
                        // yields 0, so the count text stays as the placeholder.
                        var triggerCount = replayFightInfo.GetShowShipSkillTriggerInfos().FirstOrDefault().Item2;
                        if (triggerCount > 0)
                        {
                            UIHelper.SetLongText(mTextSkillNum, triggerCount);
                        }

                        // The skill icon comes from the first element of the parsed skill id, and
                        // the second element is discarded. Both the icon and the count are set
                        // only when fight info exists, so without it the block shows just the
                        // description and placeholder.
                        var (id, _) = GameCommon.Hero.HeroUtils.ParseHeroSkillID(shipSkillId);
                        CHeroSkillInfoCfg skillInfoCfg = CHeroSkillInfo.I(id);
                        if (skillInfoCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageSkillIcon, skillInfoCfg.DKIcon);
                        }
                    }
                }
            }

            // Enemy side: the same steps as the own side, writing to the Enemy nodes and reading
            // fight info with the negated isAttacker.
            if (shipMapDataEnemy != null)
            {
                mGoNullEnemy.SetActive(false);
                mGoTopEnemy.SetActive(true);
                mGoInfoEnemy.SetActive(true);
                mGoSkillEnemy.SetActive(false);
                mTextShipNameEnemy.text = UIHelper.GetShipName(shipMapDataEnemy.ID, shipMapDataEnemy.name);
                mTextShipLevelEnemy.text = LocalizationMgr.Format("Text_Title_Level", shipMapDataEnemy.lv);
                UIHelper.SetLongText(mTextShipPowerEnemy, shipMapDataEnemy.powerCap);
                var cfg = GameCommon.Cfg.CShipSkin.I(shipMapDataEnemy.skinId);
                //有概率战报没有跟着皮肤变动
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageShipIconEnemy, cfg.DKIcon);
                }

                // The skill block is gated on the mail's battle extra info as well, so scout mails
                // that lack it show no enemy ship skill.
                var shipSkillId = shipMapDataEnemy.skillIds.FirstOrDefault();
                if (shipSkillId > 0 && mMailData.MailTypeDetailInfo.battleExtraInfo != null)
                {
                    mGoSkillEnemy.SetActive(true);
                    mTextSkillDescEnemy.text = UIHelper.GetHeroSkillDesc(shipSkillId);
                    mTextSkillNumEnemy.text = "Text_Hero_Skill_Null";
                    var replayFightInfo = mMailData.MailTypeDetailInfo.GetReplayFightInfo(!mMailData.MailTypeDetailInfo.battleExtraInfo.isAttacker);
                    if (replayFightInfo != null)
                    {
                        var triggerCount = replayFightInfo.GetShowShipSkillTriggerInfos().FirstOrDefault().Item2;
                        if (triggerCount > 0)
                        {
                            UIHelper.SetLongText(mTextSkillNumEnemy, triggerCount);
                        }

                        var (id, _) = GameCommon.Hero.HeroUtils.ParseHeroSkillID(shipSkillId);
                        CHeroSkillInfoCfg skillInfoCfg = CHeroSkillInfo.I(id);
                        if (skillInfoCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageSkillIconEnemy, skillInfoCfg.DKIcon);
                        }
                    }
                }
            }

            // Each equipment block is shown only when its list has entries, but RefreshChildCount
            // still receives the count, 0 included, for both groups.
            mGoEquip.SetActive(mShipEquipDataList.Count>0);
            mChildGroupEquip.RefreshChildCount(mShipEquipDataList.Count);
            mGoEquipEnemy.SetActive(mShipEquipDataListEnemy.Count>0);
            mChildGroupEquipEnemy.RefreshChildCount(mShipEquipDataListEnemy.Count);
        }

        /// <summary>
        /// Row callback for the own equipment group. The index addresses mShipEquipDataList as
        /// built by the last RefreshView, and true is passed as Refresh's second argument for every
        /// row.
        /// </summary>
        void OnRefreshShipPartBar(int index, UIWarehouseEquipItem model)
        {
            var equipInfo = mShipEquipDataList[index];
            model.Refresh(equipInfo, true);
        }


        /// <summary>
        /// Row callback for the enemy equipment group, reading mShipEquipDataListEnemy in the same
        /// way.
        /// </summary>
        void OnRefreshEnemyShipPartBar(int index, UIWarehouseEquipItem model)
        {
            var equipInfo = mShipEquipDataListEnemy[index];
            model.Refresh(equipInfo, true);
        }
    }
}
