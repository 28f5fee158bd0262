/*
 * Shows a full-screen preview of the hero skin given by Data.SkinID, with its name, animated
 * spine, optional affix attributes and skill slots. OnLoad wraps the prefab children in widgets
 * once. Each OnShown shows the attribute widget, then RefreshView reads the skin config, swaps the
 * spine and copies the skin's skill IDs into mSkinSkillIDs for RefreshSkinSkillItems to lay out.
 * Clicking a skill slot opens a skill bubble whose level depends on whether the player can already
 * use the skin. mSpineHandler is shared between RefreshView and OnHidden, and both release it.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Services.Effect;
using System.Collections.Generic;
using GameCommon.Hero;
using GameEvent;

namespace UI
{
    /// <summary>
    /// UI定义，文件由实用工具生成，请不要直接编辑此文件
    /// 在Res/Tools目录下使用GenUI BID 生成
    /// BID看UIdefine.xls
    /// </summary>
    /// <summary>
    /// 需手动挂接脚本UIHeroSkinPreviewBehaviour
    /// </summary>
    [Identifier(1697726280)]
    [UIDescribe(FilePath = "Assets/Res/UI/Prefab/Role/UIHeroSkinPreview.prefab",
    LayerDesc = "Window", Label = UILabel.FullScreen)]
    public class UIHeroSkinPreview : UIBase<UIHeroSkinPreviewData>
    {
        //Auto Generate Code Start
        protected UnityEngine.GameObject mGoUIHeroName;
        protected UnityEngine.GameObject mGoHeroSpine;
        protected UnityEngine.GameObject mGoSpEffect;
        protected UnityEngine.GameObject mGoUICommonAttribute;
        protected UnityEngine.GameObject mGoHeroSkinSkill1;
        protected GARBEZO.UI.GARBEZOImage mImageRole;
        protected UnityEngine.GameObject mBtnOK;
        /// <summary>
        /// All paths are resolved from the window root, and the out parameter hands back the button
        /// object that received the click listener.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIHeroName = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Top/UIHeroName");
            mGoHeroSpine = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Hero/HeroSpine");
            mGoSpEffect = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Sp_Effect");
            mGoUICommonAttribute = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Sp_Effect/UICommonAttribute");
            mGoHeroSkinSkill1 = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/HeroSkill/HeroMainSkillTemplate");
            mImageRole = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(GameObject, "Root/Hero/RoleImg");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnUse", OnBtnOKTrigger, out mBtnOK);
        }
        protected override void OnLoad()
        {
            // Must run before the widget wrappers below, because they are built on the objects it
            // finds.
            OnAutoLoad();
            mUIHeroName = (UIHeroName)WidgetContainer.AddSingle<UIHeroName>(mGoUIHeroName);
            mAttribute = (UICommonAttribute)WidgetContainer.AddSingle<UICommonAttribute>(mGoUICommonAttribute);
            // Only one slot template is registered, so mSkinSkillItems holds a single item, and
            // any further skill IDs are reported as an error by RefreshSkinSkillItems.
            mSkinSkillItems.Add((HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroSkinSkill1));
            foreach (var item in mSkinSkillItems)
            {
                // Each slot passes itself to OnBtnSkinSkillItem, which reads the slot's
                // SkillCfgID.
                item.onClickAction = OnBtnSkinSkillItem;
            }
        }
        //Auto Generate Code End
        
        private List<HeroMainSkillTemplate> mSkinSkillItems = new List<HeroMainSkillTemplate>();
        /// <summary>
        /// Rebuilt from the skin config on every RefreshView and read by index in
        /// RefreshSkinSkillItems.
        /// </summary>
        private List<int> mSkinSkillIDs = new List<int>();
        private UIHeroName mUIHeroName;
        
        /// <summary>
        /// Handle to the spine currently on screen; RefreshView releases it before creating the
        /// next one, and OnHidden releases it when the window closes.
        /// </summary>
        private EffectManager.EffectHandler mSpineHandler;
        private UICommonAttribute mAttribute;
        protected override void OnShown()
        {
            base.OnShown();
            mAttribute.Show();
            RefreshView();
        }
        protected override void OnHidden()
        {
            mSpineHandler.Release();
            base.OnHidden();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops every EventMgr registration keyed to this instance, after the base cleanup.
            EventMgr.I.UnregisterEvent(this);
        }
        private void RefreshView()
        {
            var heroSkinCfg = CHeroSkin.I(Data.SkinID);
            // An unknown skin ID leaves the view exactly as it was last drawn.
            if(heroSkinCfg == null)
            {
                return;
            }
            mUIHeroName.Show(heroSkinCfg.Group, Data.SkinID);
            // 骨骼
            mSpineHandler.Release();
            mSpineHandler = UIHelper.CreateHeroSkinSpine(Data.SkinID, mGoHeroSpine, mImageRole);
            //属性
            var hasAttr = heroSkinCfg.AffixInfos.Count > 0;
            mGoSpEffect.SetActive(hasAttr);
            if (hasAttr)
            {
                mAttribute.Refresh(heroSkinCfg.AffixInfos, true);
            }

            // Cleared first so skill IDs from the previously previewed skin cannot remain.
            mSkinSkillIDs.Clear();
            mSkinSkillIDs.AddRange(heroSkinCfg.SkillList);
            RefreshSkinSkillItems();
        }
        
        private void RefreshSkinSkillItems()
        {
            foreach (var item in mSkinSkillItems)
            {
                item.Hide();
            }

            var items = mSkinSkillItems.Count;
            var skillIDs = mSkinSkillIDs.Count;
            // Overflow is only logged; for example, with 1 slot and 3 skill IDs, only the first
            // skill is shown.
            if (skillIDs > items)
            {
                D.I?.ErrorFormat("RefreshSkinSkillItems Error heroSkinID {0}, skin skill count {1} exceed item count {2}", Data.SkinID, skillIDs, items);
            }
            
            // The skin's Group is used as the hero config ID, falling back to 0 when the skin
            // config is missing.
            var groupID = CHeroSkin.I(Data.SkinID)?.Group ?? 0;
            // Uses the player's own hero when owned, otherwise HeroUtils' max-level hero data, so
            // skills still render for heroes the player lacks.
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(groupID) ?? HeroUtils.GetMaxHeroData(groupID);
            for (var i = 0; i < items; i++)
            {
                if (i < skillIDs)
                {
                    mSkinSkillItems[i].ShowSkill(mSkinSkillIDs[i], heroData, 1, true);
                    mSkinSkillItems[i].ShowNew(true);
                }
                else
                {
                    mSkinSkillItems[i].Hide();
                }
            }
        }
        
        private void OnBtnSkinSkillItem(HeroMainSkillTemplate model)
        {
            var heroSkinCfg = CHeroSkin.I(Data.SkinID);
            if(heroSkinCfg == null)
            {
                return;
            }

            // 是否已解锁英雄皮肤
            var canUseHeroSkinIDs = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(heroSkinCfg.Group);
            // 技能等级规则，已解锁皮肤取技能原英雄等级，未解锁皮肤取满级
            var level = 1;
            // Set only on the locked branch, where the bubble is shown at max level.
            var isMaxLevel = false;
            // Unlocked skin: the level stays 1 unless the owned hero has that skill above 0 (for
            // example, skill level 3 gives 3). A locked skin takes HeroUtils' max skill level.
            if (canUseHeroSkinIDs.Contains(Data.SkinID))
            {
                var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroSkinCfg.Group);
                if (heroData != null)
                {
                    var heroLevel = HeroUtils.GetHeroSkillLevelBySkillID(model.SkillCfgID, heroData);
                    if (heroLevel > 0)
                    {
                        level = heroLevel;
                    }
                }
            }
            else
            {
                isMaxLevel = true;
                level = HeroUtils.GetMaxSkillLevel(model.SkillCfgID);
            }
            // The bubble is anchored to the clicked slot's RectTransform with a downward arrow;
            // the skill ID is built from the config ID plus the chosen level.
            UIHelper.ShowUIHeroSkillBubble(HeroUtils.GenHeroSkillID(model.SkillCfgID, level), ArrowDir.Down, model.GameObject.transform as RectTransform, BubbleType.SkillWithoutUp, isMaxLevel);
        }
        private void OnBtnOKTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
