/*
 * Shows the strengthen window for one ship assembly skill: the next strengthen level's effect, the
 * upgrade material held against what that level needs, the stock of common exchange pieces, and a
 * separate max-level state. OnLoad binds the prefab nodes and wraps the skill info node in a
 * UIShipSkillInfo widget. Showing the window, an upgrade event, or a change to one of the upgrade
 * material resources reruns RefreshView. RefreshView stores mIsMaxLevel and ends by calling
 * RefreshPreview, which combines that flag with the widget's ShowMaxPreview flag to choose which
 * bottom blocks are visible. The preview-toggle event reruns only RefreshPreview, and a
 * skill-replaced event closes the window.
 */
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GameCommon;
using GARBEZO.Localization;
using EventTriggerType = GARBEZO.EventTriggerType;
using System.Linq;

namespace UI
{
    /// <summary>
    /// Binds the window to its prefab path and places it on the Window layer.
    /// </summary>
    [Identifier(258815320), UIDescribe("Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillStrengthen.prefab", nameof(UILayer.Window))]
  public class UIShipSkillStrengthen : UIBase<UIShipSkillStrengthenData>
    {
        protected GameObject mGoUIShipSkillInfo;
        protected GameObject mGoMaxStar;
        protected GameObject mGoSkilldec;
        protected GameObject mGoFXShipEquipUpgrade;
        protected GameObject mGoPreMaxLevel;
        protected GARBEZOText mTextNextSkillLevel;
        protected GARBEZOText mTextNextSkillDesc;
        protected GARBEZOImage mImageSkillPieceIcon;
        protected GARBEZOText mTextPieceNum;
        protected GARBEZOImage mImagePieceBar;
        protected GARBEZOImage mImageExchangeIcon;
        protected GARBEZOText mTextExchangeNum;
        protected GameObject mBtnUpStar;
        protected GameObject mBtnExchange;
        protected GameObject mBtnSkillAtlas;
        protected GameObject mBtnPiecesAdd;
        protected GameObject mBtnReturn;
        private UIShipSkillInfo mUIShipSkillInfo;
        /// <summary>
        /// Resolves each child node by its full path under the window root and wires the click
        /// handlers. The out parameters keep the button objects so RefreshView can toggle them and
        /// attach red points to them.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIShipSkillInfo = GameObject.FindByFullPath("Root/UIShipSkillInfo");
            mGoMaxStar = GameObject.FindByFullPath("Root/Bottom/MaxStar");
            mGoSkilldec = GameObject.FindByFullPath("Root/skilldec");
            mGoFXShipEquipUpgrade = GameObject.FindByFullPath("Root/skilldec/FX_ShipEquip_Upgrade");
            mGoPreMaxLevel= GameObject.FindByFullPath("Root/Bottom/PreMaxLevel");
            mTextNextSkillLevel = GameObject.GetComponent<GARBEZOText>("Root/skilldec/Title");
            mTextNextSkillDesc = GameObject.GetComponent<GARBEZOText>("Root/skilldec/Ultimate/Txt");
            mImageSkillPieceIcon = GameObject.GetComponent<GARBEZOImage>("Root/skilldec/PiecesBar/Bg/Icon");
            mTextPieceNum = GameObject.GetComponent<GARBEZOText>("Root/skilldec/PiecesBar/Bg/Text");
            mImagePieceBar = GameObject.GetComponent<GARBEZOImage>("Root/skilldec/PiecesBar/Bg/Bar");
            mImageExchangeIcon = GameObject.GetComponent<GARBEZOImage>("Root/Bottom/BtnExchange/Icon");
            mTextExchangeNum = GameObject.GetComponent<GARBEZOText>("Root/Bottom/BtnExchange/Num");

            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/Btn_UpStar", OnBtnUpStarTrigger, out mBtnUpStar);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/BtnExchange", OnBtnExchangeTrigger, out mBtnExchange);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Bottom/SkillAtlas", OnBtnSkillAtlasTrigger, out mBtnSkillAtlas);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/skilldec/PiecesBar/Bg/PiecesAdd", OnBtnPiecesAddTrigger, out mBtnPiecesAdd);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The info widget is built after OnAutoLoad because it needs the node that OnAutoLoad
            // has just resolved.
            mUIShipSkillInfo = new UIShipSkillInfo(mGoUIShipSkillInfo);
        }
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            // The embedded info widget is hidden together with the window.
            mUIShipSkillInfo.Hide();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.OnShipAssemblySkillUpgraded, OnShipAssemblySkillUpgraded, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShipAssemblySkillReplaced, OnShipAssemblySkillReplaced, this);
            GameEvent.EventMgr.I.RegisterEvent<bool>(GameEvent.TEventType.ChangeMaxPreview, OnChangeMaxPreview, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregisters by owner, so the four handlers registered above are removed in one call.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnShipAssemblySkillUpgraded(int skillCfgId, int level)
        {
            // Replays the upgrade effect, then redraws for the new level; both event arguments are
            // ignored.
            mGoFXShipEquipUpgrade.Reactivate();
            RefreshView();
        }

        private void OnShipAssemblySkillReplaced(int skillID)
        {
            // Any skill replacement closes the window; the replaced skill ID is not compared with
            // Data.
            CloseSelf();
        }

        private void OnChangeMaxPreview(bool showMaxPreview)
        {
            RefreshPreview();
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            // Only resources listed in CShipSkill's UpItemIDs trigger a redraw; other resource
            // changes are ignored.
            if (GameCommon.Cfg.CShipSkill.Instance.UpItemIDs.Contains(resID))
            {
                RefreshView();
            }
        }

        void RefreshView()
        {
            mBtnSkillAtlas.AddRedPoint(Red.RedPointType.ShipSkillUpgrade, redPointMode: Red.RedPointMode.Point);
            mBtnUpStar.AddRedPoint(Red.RedPointType.ShipSkillUpgrade, Data.skillCfgId, redPointMode: Red.RedPointMode.Point);
            var shipMeta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
            var skillShipLevel = shipMeta.GetShipAssemblySkillUpLevel(Data.skillCfgId);
            // The skill counts as maxed once its strengthen level reaches the configured MaxLevel;
            // with MaxLevel 5, level 5 is maxed and level 4 still shows the next-level block.
            var maxLevel = skillShipLevel >= GameCommon.Cfg.CShipSkillStrengthenLevel.Instance.MaxLevel;
            // Stored for RefreshPreview, which also runs on its own after a preview toggle and
            // does not recompute the level.
            mIsMaxLevel = maxLevel;
            mBtnUpStar.SetActive(!maxLevel);
            mGoSkilldec.SetActive(!maxLevel);
            if (!maxLevel)
            {
                // The base skill level is looked up by ship ID and the strengthen level by skill
                // config ID.
                var skillLevel = shipMeta.GetShipAssemblySkillLevel(Data.shipId);
                int nextLevel = skillShipLevel + 1;
                mTextNextSkillLevel.text = LocalizationMgr.Format("Text_ShipSkill_Next_Level_Desc", nextLevel);
                // The two levels are summed to choose the hero skill whose upgrade text is shown;
                // base level 3 plus strengthen level 2 gives GenHeroSkillID(skillCfgId, 5).
                var totalSkillLevel = skillLevel + skillShipLevel;
                var skillID = GameCommon.Hero.HeroUtils.GenHeroSkillID(Data.skillCfgId, totalSkillLevel);
                mTextNextSkillDesc.text = UIHelper.GetHeroSkillUpDesc(skillID, "#488E28");
                var cfg = GameCommon.Cfg.CShipSkill.I(Data.skillCfgId);
                if (cfg != null)
                {
                    // Counts only the White quality stack of the skill's upgrade item.
                    var haveNum = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(cfg.UpItem, alteria.ItemQualityType.White);
                    // The requirement comes from the next level's config, not the current one.
                    var ssslCfg = GameCommon.Cfg.CShipSkillStrengthenLevel.I(nextLevel);
                    if (ssslCfg != null)
                    {
                        mTextPieceNum.text = UIHelper.ThreeDigitsCommaSeparated(haveNum) + "/" + UIHelper.ThreeDigitsCommaSeparated(
                                                 ssslCfg.ItemNum);
                        // The float cast keeps the ratio fractional: 30 held of 50 needed gives a
                        // fill of 0.6.
                        mImagePieceBar.fillAmount = (float)haveNum / ssslCfg.ItemNum;
                    }
                    var itemCfg = GameCommon.Cfg.CItem.I(cfg.UpItem);
                    if (itemCfg != null)
                    {
                        UIHelper.SetImageWithDisplayKey(mImageSkillPieceIcon, itemCfg.DKIcon);
                    }
                }
            }
            // The exchange-piece count is refreshed whether or not the skill is maxed.
            var itemExchangeCfg = GameCommon.Cfg.CItem.I(GameCommon.Cfg.CConstCfg.Instance.ShipSkillCommonPieces);
            if (itemExchangeCfg != null)
            {var exchangeNum = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(GameCommon.Cfg.CConstCfg.Instance.ShipSkillCommonPieces, alteria.ItemQualityType.White);
                mTextExchangeNum.text = UIHelper.ThreeDigitsCommaSeparated(exchangeNum);
            UIHelper.SetImageWithDisplayKey(mImageExchangeIcon, itemExchangeCfg.DKIcon);
            }
            mUIShipSkillInfo.ShowSkill(Data.shipId, Data.skillCfgId, Data.showExchange);
            // Runs last so its visibility rules override the plain max-level toggles set earlier
            // in this method.
            RefreshPreview();
        }

        /// <summary>
        /// While the max preview is on, only the PreMaxLevel block shows. Otherwise a maxed skill
        /// shows MaxStar, and an unmaxed skill shows the description block and the up-star button.
        /// </summary>
        private void RefreshPreview()
        {
            var preview = mUIShipSkillInfo.ShowMaxPreview;
            mGoPreMaxLevel.SetActive(preview);
            mGoSkilldec.SetActive(!preview && !mIsMaxLevel);
            mGoMaxStar.SetActive(!preview && mIsMaxLevel);
            mBtnUpStar.SetActive(!preview && !mIsMaxLevel);
        }
        void OnBtnUpStarTrigger(GameObject go, PointerEventData data)
        {
            // The error code is tested as a bool; only a failure shows tips here, and the view
            // redraws when the upgrade event arrives.
            var eCode = Logic.G.Player.GetMeta<Logic.ShipMeta>().ReqUpgradeShipAssemblySkillLevel(Data.skillCfgId);
            if (!eCode)
            {
                UIHelper.PopErrCodeTips(eCode);
            }
        }

        void OnBtnExchangeTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowPieceExchange(alteria.ExchangeType.ShipSkillPiece, Data.skillCfgId);
        }

        void OnBtnSkillAtlasTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipSkillLibrary>(new UIShipSkillLibraryData() { shipId = Data.shipId });
        }

        void OnBtnPiecesAddTrigger(GameObject go, PointerEventData data)
        {
            var cfg = GameCommon.Cfg.CShipSkill.I(Data.skillCfgId);
            if (cfg == null) return;
            var skillShipLevel = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipAssemblySkillUpLevel(Data.skillCfgId);
            // Uses the next level's config, or the current level's once maxed: with MaxLevel 5,
            // level 2 reads config 3 and level 5 reads config 5.
            var ssslCfg = GameCommon.Cfg.CShipSkillStrengthenLevel.I(skillShipLevel >=
                                                                     GameCommon.Cfg.CShipSkillStrengthenLevel.Instance
                                                                         .MaxLevel
                ? skillShipLevel
                : skillShipLevel + 1);
            if (ssslCfg != null)
            {
                // Opens the obtain popup for the upgrade item with the required amount.
                UIHelper.ShowItemObtain(cfg.UpItem, ssslCfg.ItemNum);
            }
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Set by RefreshView and read by RefreshPreview.
        /// </summary>
        private bool mIsMaxLevel;
    }
}
