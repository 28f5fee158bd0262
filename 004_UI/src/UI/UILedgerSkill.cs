/*
 * Lists the hero skill triggers of both sides of a battle mail. Show stores the mail and calls
 * RefreshView, which takes each side's trigger list from the replay fight info: the own side is
 * picked by isAttacker and the enemy by its negation. RefreshView then sizes that side's child
 * group to the list and shows the side's NullTips when the list is empty. The child groups call
 * BindItemData and BindItemDataEnemy for each row, and these unpack the tuple into
 * SkillItem.BindData to show the unit portrait, trigger count and description.
 */
using System.Collections.Generic;
using System.Linq;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    public class UILedgerSkill : UIWidget
    {
        /// <summary>
        /// One skill row: a hero square portrait, a description label and a trigger count label.
        /// </summary>
        class SkillItem : UIWidget
        {
            public SkillItem() : base() { }
            public SkillItem(GameObject go) : base(go) { }

            GameObject mGoHeroSquareTemplate;
            public GameObject GoHeroSquareTemplate
            {
                get
                {
                    return mGoHeroSquareTemplate;
                }
            }


            GARBEZOText mTextSkillDesc;
            public GARBEZOText TextSkillDesc
            {
                get
                {
                    return mTextSkillDesc;
                }
            }


            GARBEZOText mTextSkillNum;
            public GARBEZOText TextSkillNum
            {
                get
                {
                    return mTextSkillNum;
                }
            }


            UIHeroSquareUnit mUIHeroSquareUnit;

            void OnAutoLoad()
            {
                mGoHeroSquareTemplate = mGo.FindByFullPath("HeroSquareTemplate");
                mTextSkillDesc = mGo.GetComponent<GARBEZOText>("SkillDesc");
                mTextSkillNum = mGo.GetComponent<GARBEZOText>("SkillNum");

            }
            protected sealed override void OnLoad()
            {
                OnAutoLoad();
                // The portrait widget wraps the template node, so it exists only after OnLoad;
                // BindData relies on it being there.
                mUIHeroSquareUnit = new(mGoHeroSquareTemplate);
            }

            /// <summary>
            /// The portrait is chosen by precedence: hero data wins; otherwise a monster unit with
            /// a non-zero typeId shows that monster; anything else, including null unit data, hides
            /// the square.
            /// </summary>
            public void BindData(int skillCfgID, long num, string desc, alteria.ReplayFightInfo.ReplayMapUnitData mapUnitData)
            {
                var mapHeroData = mapUnitData?.mapHeroData;
                //这里没有判断是否是血脉单位，因为血脉单位走的是英雄单位
                if (mapHeroData != null)
                {
                    mUIHeroSquareUnit.Show();
                    mUIHeroSquareUnit.RefreshHero(mapHeroData.cfgID, mapHeroData.level, mapHeroData.starLevel, mapHeroData.starStep, 
                        showStart: true, 
                        dressID: mapHeroData.dressCfgID);
                }
                else if (mapUnitData is { unitType: GameCommon.Const.CUnitType.MONSTER, typeId: not 0 })
                {
                    mUIHeroSquareUnit.RefreshMonster(mapUnitData.typeId);
                }
                else
                {
                    mUIHeroSquareUnit.Hide();
                }
                // A count of 0 shows the placeholder text instead of a number.
                if (num == 0)
                {
                    mTextSkillNum.text = "Text_Hero_Skill_Null";
                }
                else
                {
                    UIHelper.SetLongText(mTextSkillNum, num);
                }
                mTextSkillDesc.text = desc;
            }
        }

        public UILedgerSkill() : base() { }

        public UILedgerSkill(GameObject go) : base(go) { }

        GameObject mGoNullTips;
        GameObject mGoItem;
        GameObject mGoEnemyNullTips;
        ChildGroupController mChildGroupSkillEnemy;
        ChildGroupController mChildGroupSkill;

        void OnAutoLoad()
        {
            mGoNullTips = mGo.FindByFullPath("Content/NullTips");
            mGoItem = mGo.FindByFullPath("Content/Content/Item");
            mGoEnemyNullTips = mGo.FindByFullPath("ContentEnemy/NullTips");
            mChildGroupSkillEnemy = mGo.GetComponent<ChildGroupController>("ContentEnemy/Content");
            mChildGroupSkill = mGo.GetComponent<ChildGroupController>("Content/Content");
        }

        protected override sealed void OnLoad()
        {
            OnAutoLoad();
            mChildGroupSkill.AddRefreshBarEvent<SkillItem>(BindItemData);
            mChildGroupSkillEnemy.AddRefreshBarEvent<SkillItem>(BindItemDataEnemy);
        }

        TGS.MailDataEx mMailData;
        /// <summary>
        /// Each tuple holds the skill config id, trigger count, description text and triggering
        /// unit, in the same order as BindData's parameters.
        /// </summary>
        List<(int, long, string, alteria.ReplayFightInfo.ReplayMapUnitData)> mMailHeroDatas = new();
        List<(int, long, string, alteria.ReplayFightInfo.ReplayMapUnitData)> mMailHeroDatasEnemy = new();

        public void Show(TGS.MailDataEx mailDataEx)
        {
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        private void RefreshView()
        {
            var cfgMailType = GameCommon.Cfg.CMailType.I(mMailData.MailType);
            if (cfgMailType == null)
            {
                return;
            }
            // Both early returns leave the previous lists, rows and NullTips as they were.
            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }
            //侦察池塘的侦察详情 没有战斗信息
            var battleExtraInfoPlayer = mMailData.MailTypeDetailInfo.battleExtraInfo?.playerBattleInfo;
            // Starts from a fresh empty list, so a mail without player battle info shows zero rows
            // and its NullTips.
            mMailHeroDatas = new();
            if (battleExtraInfoPlayer != null)
            {
                var replayFightInfo = mMailData.MailTypeDetailInfo.GetReplayFightInfo(mMailData.MailTypeDetailInfo.battleExtraInfo.isAttacker);
                if (replayFightInfo != null)
                {
                    // The list object is replaced here, not cleared, as it is the fight info's own
                    // cached list. If the mail has no fight info for this side, the list stays empty.
                    mMailHeroDatas = replayFightInfo.GetShowHeroSkillTriggerInfos();
                }
            }

            // The child group is sized only after the list is chosen, because the row callback
            // reads that same list by index.
            mChildGroupSkill.RefreshChildCount(mMailHeroDatas.Count);
            mGoNullTips.SetActive(mMailHeroDatas.Count == 0);
            
            //有的邮件没有敌方战斗信息
            var battleExtraInfoEnemy = mMailData.MailTypeDetailInfo.battleExtraInfo?.enemyBattleInfo;
            mMailHeroDatasEnemy = new();
            if (battleExtraInfoEnemy != null)
            {
                // The enemy list comes from the fight info for the opposite side, hence the
                // negated isAttacker.
                var replayFightInfoEnemy = mMailData.MailTypeDetailInfo.GetReplayFightInfo(!mMailData.MailTypeDetailInfo.battleExtraInfo.isAttacker);
                if (replayFightInfoEnemy != null)
                {
                    mMailHeroDatasEnemy = replayFightInfoEnemy.GetShowHeroSkillTriggerInfos();
                }
            }

            mChildGroupSkillEnemy.RefreshChildCount(mMailHeroDatasEnemy.Count);
            mGoEnemyNullTips.SetActive(mMailHeroDatasEnemy.Count == 0);
        }

        /// <summary>
        /// Row callback: unpacks the tuple at the row's index into BindData's four arguments.
        /// </summary>
        void BindItemData(int index, SkillItem model)
        {
            model.BindData(mMailHeroDatas[index].Item1, mMailHeroDatas[index].Item2, mMailHeroDatas[index].Item3, mMailHeroDatas[index].Item4);
        }

        /// <summary>
        /// The enemy row callback does the same from mMailHeroDatasEnemy.
        /// </summary>
        void BindItemDataEnemy(int index, SkillItem model)
        {
            model.BindData(mMailHeroDatasEnemy[index].Item1, mMailHeroDatasEnemy[index].Item2, mMailHeroDatasEnemy[index].Item3, mMailHeroDatasEnemy[index].Item4);
        }
    }
}
