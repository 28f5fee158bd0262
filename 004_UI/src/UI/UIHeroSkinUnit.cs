/*
 * Draws one tile in a hero skin list, showing the skin's card, an optional frame and collect mark,
 * and whether the skin is in use, locked or selected. Refresh(cfgID) stores the ID and draws it
 * from the skin config and the player's hero data. Selection runs through the shared
 * HeroSkinSelect event: a clicked tile invokes onClick, then fires the event with its ID. Every
 * registered tile compares that ID with its own and toggles its highlight, so picking one tile
 * deselects the rest without the tiles knowing about each other.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using GameEvent;

namespace UI
{
    /// <summary>
    /// UI定义，文件由实用工具生成，请不要直接编辑此文件
    /// 在Res/Tools目录下使用GenUI BID 生成
    /// BID看UIdefine.xls
    /// </summary>
    /// <summary>
    /// 需手动挂接脚本UIHeroSkinTemplateBehaviour
    /// </summary>
    [UINodeDescribe(FilePath = "Assets/Res/UI/Prefab/Role/UIHeroSkinTemplate.prefab")]
    public class UIHeroSkinUnit : UIWidget
    {
        // Auto Generate Code vSE53z2wAdsM5GElFd1HEBly1MWFa3pH Start
        private UnityEngine.GameObject mGoHeroSkinLocked;
        private UnityEngine.GameObject mGoHeroSkinSelect;
        private UnityEngine.GameObject mGoOnUse;
        private GARBEZO.UI.GARBEZOImage mImageBg;
        private GARBEZO.UI.GARBEZOImage mImageHeroSkin;
        private GARBEZO.UI.GARBEZOImage mImageMark;
        private GARBEZO.UI.GARBEZOText mTextMark;
        public UIHeroSkinUnit()
        {
        }
        public UIHeroSkinUnit(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoHeroSkinLocked = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "locked");
            mGoHeroSkinSelect = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Select");
            mGoOnUse = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "OnUse");
            mImageBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "bg");
            mImageHeroSkin = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "mask/Img_head");
            mImageMark = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Mark");
            mTextMark = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Mark/txt");
        }
        // Auto Generate Code vSE53z2wAdsM5GElFd1HEBly1MWFa3pH End
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The listener sits on the tile root, so a click anywhere on the tile counts.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnHeroSkinUnitTrigger);
        }

        /// <summary>
        /// Assigned before the config lookup, so even an unknown ID updates the value used for
        /// selection matching.
        /// </summary>
        public int HeroSkinCfgID { get; private set; }
        
        public Action<UIHeroSkinUnit> onClick;
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this as the owner, which lets UnregisterEvent(this) remove it in one
            // call.
            EventMgr.I.RegisterEvent<int>(TEventType.HeroSkinSelect, OnHeroSkinSelect, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnHeroSkinSelect(int cfgID)
        {
            RefreshSelected(cfgID == HeroSkinCfgID);
        }
        
        public void Refresh(int cfgID)
        {
            HeroSkinCfgID = cfgID;
            
            var cfg = CHeroSkin.I(cfgID);
            if (cfg == null)
            {
                return;
            }

            UIHelper.SetImageWithDisplayKey(mImageHeroSkin, cfg.DKHeroCard);
            // An empty frame key hides the background instead of leaving an earlier frame visible.
            if (!string.IsNullOrEmpty(cfg.DKSkinListFrame))
            {
                mImageBg.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageBg, cfg.DKSkinListFrame);
            }
            else
            {
                mImageBg.gameObject.SetActive(false);
            }
            
            if (!string.IsNullOrEmpty(cfg.DKCollectIcon))
            {
                mImageMark.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageMark, cfg.DKCollectIcon);
                // The caption is only written when the mark is shown.
                mTextMark.text = cfg.CollectTxt;
            }
            else
            {
                mImageMark.gameObject.SetActive(false);
            }

            // 皮肤使用状态
            var heroDatas = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(cfg.Group);
            // In use only when the hero's DressID equals this skin; if the player lacks the hero,
            // heroDatas is null and the comparison is false.
            RefreshOnUse(HeroSkinCfgID == heroDatas?.DressID);
            // 是否已解锁
            var canUseHeroSkinIDs = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(cfg.Group);
            // Locked when the skin ID is absent from the usable skin list for its hero group.
            var isHeroSkinLocked = !canUseHeroSkinIDs.Contains(cfgID);
            RefreshLocked(isHeroSkinLocked);
        }

        public void RefreshOnUse(bool onUse)
        {
            mGoOnUse.SetActive(onUse);
        }
        
        public void RefreshLocked(bool locked)
        {
            mGoHeroSkinLocked.SetActive(locked);
        }

        public void RefreshSelected(bool selected)
        {
            mGoHeroSkinSelect.SetActive(selected);
            // The selected tile is enlarged to 110%; deselecting restores scale 1.
            GameObject.transform.localScale = selected ? Vector3.one * 1.1f : Vector3.one;
        }
        
        private void OnBtnHeroSkinUnitTrigger(GameObject go, PointerEventData data)
        {
            // The callback runs first, then the broadcast that updates every tile's highlight,
            // including this one.
            onClick?.Invoke(this);
            EventMgr.I.FireEvent(TEventType.HeroSkinSelect, HeroSkinCfgID);
        }
    }
}
