/*
 * Shows one hero equipment slot. An equipped item is shown through a nested HeroEquipTemplate;
 * otherwise lock or add markers are chosen by comparing the player level with the slot's unlock
 * level. The slot icon and a red point are set as well. Refresh stores HeroId, PartId and
 * mHeroEquip, and the handlers pass this unit to onClickEmptyPart when the root is clicked and to
 * onClickWearEquip when the equipped item is clicked. Share mode hides the lock, the add marker
 * and the red point.
 */
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(typeof(HeroPartUnit),
            "Assets/Res/UI/Prefab/Role/HeroPartUnit.prefab")]
    public class HeroPartUnit : UIWidget
    {
        public long HeroId { get; private set; }
        public int PartId { get; private set; }

        #region NodePath
        GameObject mGoHeroEquipTemplate;
        GameObject mGoLock;
        GameObject mGoAdd;
        GameObject mGoRed;
        GARBEZOImage mGARBEZOImageIconClip;
        GameObject mBtnRoot;
        #endregion

        #region Event
        public System.Action<HeroPartUnit> onClickEmptyPart;
        public System.Action<HeroPartUnit> onClickWearEquip;

        #endregion

        /// <summary>
        /// Created in OnLoad over the child template node; its click is forwarded as
        /// onClickWearEquip.
        /// </summary>
        private HeroEquipTemplate mEquipTemplate;

        public IIDVal mHeroEquip;

        public HeroPartUnit()
        {
        }

        public HeroPartUnit(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoHeroEquipTemplate = mGo.FindByFullPath("Root/HeroEquipTemplate");
            mGoLock = mGo.FindByFullPath("Root/Lock");
            mGoAdd = mGo.FindByFullPath("Root/Add");
            mGoRed = mGo.FindByFullPath("Root/Red");
            mGARBEZOImageIconClip = mGo.GetComponent<GARBEZOImage>("Root/Mask/IconClip");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must follow OnAutoLoad, because it wraps the node found there.
            mEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
            mEquipTemplate.onClick = OnClickHeroEquip;
        }

        /// <summary>
        /// partd is the slot config ID; a null heroEquip hides the equipment template.
        /// </summary>
        public void Refresh(long heroId, int partd, IIDVal heroEquip, bool needRedPoint = false, bool isShare = false)
        {
            this.mHeroEquip = heroEquip;
            PartId = partd;
            HeroId = heroId;
            
            mGoHeroEquipTemplate.SetActive(heroEquip != null);
            if (heroEquip != null)
            {
                mEquipTemplate.Refresh(heroEquip, true, isShare);
                mEquipTemplate.ResetVisible(false);
            }

            var level = G.Player.GetMeta<BasicMeta>().Level;
            var cHeroEquipSlot = GameCommon.Cfg.CHeroEquipSlot.I(partd);
            // If the slot config is missing, it returns after the equipment update and leaves the
            // lock, add, icon and red point as they were.
            if (cHeroEquipSlot == null)
                return;
            // For example, at player level 10 with an unlock condition of 15 the lock shows; at
            // level 15 with nothing equipped the add marker shows.
            bool unlock = level >= cHeroEquipSlot.UnlockCondition;
            mGoLock.SetActive(!unlock && !isShare);
            mGoAdd.SetActive(unlock && heroEquip == null && !isShare);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIconClip, cHeroEquipSlot.DKicon);

            AddRedPoint(needRedPoint && !isShare);
        }

        /// <summary>
        /// When no red point is wanted or either ID is not positive, the node is bound with type
        /// None in count mode. Otherwise it is bound to HeroEquipPart, keyed by the hero's config
        /// ID (looked up from HeroId) and the part ID.
        /// </summary>
        private void AddRedPoint(bool need)
        {
            if (!need || HeroId <= 0 || PartId <= 0)
            {
                RedPointComponentHelper.AddRedPoint(mGoRed, Red.RedPointType.None, redPointMode: Red.RedPointMode.Count);
                return;
            }

            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(HeroId);
            RedPointComponentHelper.AddRedPoint(mGoRed, Red.RedPointType.HeroEquipPart, heroData.cfgID, PartId);
        }

        private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            onClickEmptyPart?.Invoke(this);
        }

        private void OnClickHeroEquip(HeroEquipTemplate obj)
        {
            onClickWearEquip?.Invoke(this);
        }
    }
}
