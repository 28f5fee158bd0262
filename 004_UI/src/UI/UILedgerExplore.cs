/*
 * Fills a mail's exploration section: the target's name and avatar, the exploration time and map
 * position, then the hero and soldier rows. Show stores the mail and calls RefreshView.
 * RefreshView copies the troop's heroes and soldiers into mHeroDatas and mTroopSoldierDetailInfos
 * and sets each child group's count. The callbacks registered in OnLoad read those lists by row
 * index to draw each row.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using alteria;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.UI;
    using TGS;

    public class UILedgerExplore : UIWidget
    {

        GameObject mGoUIPlayerAvatar;
        GARBEZOText mTextName;
        GARBEZOText mTextPosition;
        GARBEZOText mTextTime;
        ChildGroupController mChildGroupHero;
        ChildGroupController mChildGroupSoldier;

        MailDataEx mMailData;
        UIPlayerAvatar mPlayerAvatar;
        /// <summary>
        /// Copies of the current troop, kept so the row callbacks can index them after RefreshView
        /// returns.
        /// </summary>
        List<MapHeroData> mHeroDatas = new List<MapHeroData>();
        List<TroopSoldierDetailInfo> mTroopSoldierDetailInfos = new List<TroopSoldierDetailInfo>();


        public UILedgerExplore() { }
        public UILedgerExplore(GameObject go) => GameObject = go;


        #region UI Base

        void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Top/UIPlayerAvatar");
            mTextName = mGo.GetComponent<GARBEZOText>("Top/Name");
            mTextPosition = mGo.GetComponent<GARBEZOText>("Top/Position");
            mTextTime = mGo.GetComponent<GARBEZOText>("Top/Time");
            mChildGroupHero = mGo.GetComponent<ChildGroupController>("Info/Hero/Content");
            mChildGroupSoldier = mGo.GetComponent<ChildGroupController>("Info/Soldier/Content");
        }


        /// <summary>
        /// The avatar widget and both row callbacks are set up once here, not on every Show.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mChildGroupHero.AddRefreshBarEvent<UIHeroSquareUnit>(BindHeroUnitData);
            mChildGroupSoldier.AddRefreshBarEvent<UITroopSoldierItem>(BindSoldierItemData);
        }

        #endregion

        #region Open Window

        public void Show(MailDataEx mailDataEx)
        {
            base.Show();

            mMailData = mailDataEx;
            RefreshView();
        }
        #endregion
        /// <summary>
        /// With no detail info or no explore info the method returns at once, and the texts and
        /// rows keep their previous values.
        /// </summary>
        void RefreshView()
        {
            if (mMailData.MailTypeDetailInfo == null)
                return;

            var infoOp = mMailData.MailTypeDetailInfo.exploreInfo;
            if (infoOp == null)
            {
                return;
            }

            var target = mMailData.MailTypeDetailInfo.targetInfo;
            // The name and avatar need a unit config, but the time and position need only the
            // target. Without a target, those three texts keep their earlier values.
            if (target != null)
            {
                var cfgor = UIHelper.GetUnitCfg(target.unitType, target.typeID);
                if (cfgor != null)
                {
                    mTextName.text = cfgor.Name;
                    mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(cfgor.DKHead,0));
                }
                mTextTime.text = UIHelper.GetFormatTime(infoOp.exploreTime, true, true);
                // The Y label shows targetPos.z; the position's y value is not displayed.
                mTextPosition.text = $"X:{UIHelper.MapInt(target.targetPos.x)} Y:{UIHelper.MapInt(target.targetPos.z)}";
            }

            // Each list is refilled before its count is set, so row indexes from 0 to Count−1
            // always point into the current mail's troop.
            mHeroDatas.Clear();
            mHeroDatas.AddRange(infoOp.troop.heroDatas);
            mChildGroupHero.RefreshChildCount(mHeroDatas.Count);

            mTroopSoldierDetailInfos.Clear();
            mTroopSoldierDetailInfos.AddRange(infoOp.troop.soldierInfos);
            mChildGroupSoldier.RefreshChildCount(mTroopSoldierDetailInfos.Count);
        }
        void BindHeroUnitData(int index, UIHeroSquareUnit model)
        {
            var data = mHeroDatas[index];
            // The flag arguments and dressCfgID are passed through to RefreshHero as they are.
            model.RefreshHero(data.cfgID, data.level, data.starLevel, data.starStep, true, true,true,false, data.dressCfgID);
        }


        void BindSoldierItemData(int index, UITroopSoldierItem model)
        {
            // Each row shows the soldier id and its total count; the false flag is passed through
            // as it is.
            model.Refresh(mTroopSoldierDetailInfos[index].soldierId, mTroopSoldierDetailInfos[index].totalCount, false);
        }

    }

}
