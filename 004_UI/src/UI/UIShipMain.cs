/*
 * Drives the ship main window: one ship is picked from a slot group, and the window shows its
 * level, rolling power/troop/load/speed numbers, part slots, hero slots, suit bonuses, model and
 * feature buttons. OnLoad resolves widgets and builds helpers; OnShown fills the tabs and
 * reselects the recorded ship. OnClickSlot is the only place that loads the selected ship's data,
 * and every later refresh reads it. Game events registered against this window call narrow refresh
 * methods, mostly for the current ship only, and UnregisterEvent drops them all by owner.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Utils;
using Random = UnityEngine.Random;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-1264868772), UIDescribe("Assets/Res/UI/Prefab/Ship/UIShipMain.prefab")]
    public class UIShipMain : UIBase
    {
        #region 自动生成代码
        /// <summary>
        /// Widgets are resolved first because every line after OnAutoLoad reads fields it assigns;
        /// moving them above it would hit null references.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Selecting a ship in the slot group calls OnClickSlot, which loads that ship and
            // redraws the window.
            m_slotGroup = WidgetContainer.AddSingle<ShipSlotGroup>(mGoShipSlotGroup);
            m_slotGroup.mOnClickSlot = OnClickSlot;
            mGroupComponentList.AddRefreshBarEvent<UIShipPartUnit>(OnRefreshShipPartBar);
            mChildGroupControllerHeroNum.AddRefreshBarEvent<UIShipHeroUnLockUnit>(OnRefreshHeroNumBar);

            // Power is cast to long and troop and load capacity to int before comma grouping, so
            // any fraction in the rolled value is dropped.
            m_powerRollUnit = new UITextNumberRollUnit(mTextPower, p => $"{UIHelper.ThreeDigitsCommaSeparated((long)p)}");
            m_soldierRollUnit = new UITextNumberRollUnit(mTextSoldierCapacity,
                p => $"{UIHelper.ThreeDigitsCommaSeparated((int)p)}");
            m_loadRollUnit = new UITextNumberRollUnit(mTextLoadCapacity,
                p => $"{UIHelper.ThreeDigitsCommaSeparated((int)p)}");
            // Speed is scaled by 10000 and rounded up before formatting with attribute id 1013: a
            // rolled 1.25 becomes 12500, and 0.00001 becomes 1.
            m_speedRollUnit = new UITextNumberRollUnit(mTextMoveSpeed,
                    p => $"{UIHelper.GetAttrShowVal(1013, Mathf.CeilToInt((float)p * 10000f), false)}");
            m_suitAttribute = new UIShipAttribute(mGoEffectGroup);
        
            // 红点
            mBtnEquipTask.AddRedPoint(RedPointType.ShipEquipTask,Red.RedPointMode.Point,true);
            // Unlike the upgrade and parts buttons, these red points do not depend on a ship id,
            // so they are attached once at load.
            mBtnShipPack.AddRedPoint(RedPointType.ShipPack,Red.RedPointMode.Point,true);
            mBtnShipSkill.AddRedPoint(RedPointType.ShipSkillUpgrade,Red.RedPointMode.Point,true);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The tab list is rebuilt before switching, so the recorded tab index is applied to
            // the current set of ships.
            RefreshTab();
            // PanelTabRecord.TabIndex.ShipTab holds the ship last chosen in OnClickSlot, so the
            // window reopens on that ship.
            m_slotGroup.SwitchTab(PanelTabRecord.TabIndex.ShipTab);
            // 四个属性roll滚动组件Show
            m_powerRollUnit.Show();
            m_soldierRollUnit.Show();
            m_loadRollUnit.Show();
            m_speedRollUnit.Show();
            
            // Opening this window marks these three red point types as read.
            RedPointManager.Instance.Read(RedPointType.ShipUpgradeView);
            RedPointManager.Instance.Read(RedPointType.ShipEquipItemView);
            RedPointManager.Instance.Read(RedPointType.ShipPartWearView);
        }

        protected override void OnHidden()
        {
            // The roll units are hidden here and shown again in OnShown, so they only run while
            // the window is visible.
            base.OnHidden();
            // 四个属性roll滚动组件Hide
            m_powerRollUnit.Hide();
            m_soldierRollUnit.Hide();
            m_loadRollUnit.Hide();
            m_speedRollUnit.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this window as owner so UnregisterEvent can remove
            // all of them in one call.
            EventMgr.I.RegisterEvent<int, string>(TEventType.OnShipChangeName, OnShipChangeName, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnShipUpgradeComplete, OnShipUpgradeComplete, this);
            EventMgr.I.RegisterEvent<int, int, int>(TEventType.OnShipPartChangeDrawing, OnShipPartChangeDrawing, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnShipChangeSkin, OnShipChangeSkin, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnShipUnlock, OnShipUnlock, this);
            EventMgr.I.RegisterEvent<long, int, int>(TEventType.TakeOffShipEquipSuccess, OnTakeOffShipEquipSuccess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.PutOnShipEquipSuccess, OnPutOnShipEquipSuccess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RepairShipEquipSuccess, OnRepairShipEquipSuccess, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.StrengthenShipEquipResult, OnStrengthenShipEquipResult, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.OnShipSkinUnlock, OnShipSkinUnlock, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnShipAssemblySkillReplaced, OnOnShipAssemblySkillReplaced, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.OnShipHeroSlotUnlock, OnShipHeroSlotUnlock, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removal is by owner, so any handler later added to RegisterEvent is covered without
            // changing this method.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region 界面刷新
        /// <summary>
        /// Redraws every section for the selected ship; smooth only reaches the upgrade info, where
        /// it lets the number roll units animate instead of jumping. The part, name, hero and model
        /// refreshes read m_shipDetailData, so this must run only after OnClickSlot has set it.
        /// </summary>
        private void RefreshAllUI(bool smooth = false)
        {
            RefreshPartCount();
            RefreshUpgradeInfo(smooth);
            RefreshHeroNum();
            RefreshName();
            RefreshModel();
            RefreshShipEquipBtn();
            RefreshShipPackBtn();
            RefreshShipPartsModificationBtn();
            RefreshShipSkillBtn();
            RefreshShipRepairBtn();
        }

        /// <summary>
        /// 刷新战船名字
        /// </summary>
        private void RefreshName()
        {
            UIHelper.RefreshShipNameLabel(m_shipDetailData.ID, mGARBEZOTextShipName);
        }

        /// <summary>
        /// 刷新模型
        /// </summary>
        private void RefreshModel()
        {
            // The model follows the skin, not the ship: skin id gives a troop config id, whose
            // display key is set on the ModelDisplayConfig, which is added to the model object if
            // absent.
            int unitConfigTroopId = CShipSkin.I(m_shipDetailData.skinId).UnitTroopID;
            var unitConfigTroopCfg = CUnitConfigTroop.I(unitConfigTroopId);
            var modelDisplayConfig = UIHelper.GetAddComponent<ModelDisplayConfig>(mGoShipModel);
            modelDisplayConfig.DisplayKey = unitConfigTroopCfg.DKPrefab;
        }

        /// <summary>
        /// 刷新战船穿戴按钮 
        /// </summary>
        private void RefreshShipEquipBtn()
        {
            // Only the first part id in the config is checked; FirstOrDefault yields 0 when the
            // list is empty. The suit button shows only once that part is unlocked on the current
            // ship.
            int firstUnLockPartId = CShipPart.Instance.AllIDs.FirstOrDefault();
            bool isShipPartUnLock = G.Player.GetMeta<ShipMeta>().IsShipPartUnlock(m_slotGroup.CurShipId, firstUnLockPartId);
            mBtnBtnSuit.SetActive(isShipPartUnLock);
        }

        /// <summary>
        /// 刷新战船礼包
        /// </summary>
        private void RefreshShipPackBtn()
        {
            mBtnShipPack.SetActive(G.Player.GetMeta<GiftMeta>().ShowShipGift());
        }

        /// <summary>
        /// 刷新战船配件改造系统
        /// </summary>
        private void RefreshShipPartsModificationBtn()
        {
            mBtnShipParts.SetActive(G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.ShipPartsModification));
        }

        /// <summary>
        /// 刷新战船技能详情按钮
        /// </summary>
        private void RefreshShipSkillBtn()
        {
            mBtnShipSkill.SetActive(G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.ShipSkill));
            // A skill id above zero means a skill is equipped; zero or less shows the empty-skill
            // state.
            bool showSkillBgFlag = m_shipDetailData.equippedShipSkillId > 0;
            mGoNotHaveSkill.SetActive(!showSkillBgFlag);
            mGoHadSkill.SetActive(showSkillBgFlag);
            if (showSkillBgFlag)
            {
                var cfg = CHeroSkillInfo.I(m_shipDetailData.equippedShipSkillId);
                // If the skill id has no config, the icon keeps whatever image it had.
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageSkillIcon, cfg.DKIcon);
                }
            }
        }

        private void RefreshTab()
        {
            m_slotGroup.Show(true, RedPointType.Ship);
        }

        /// <summary>
        /// 刷新修理按钮
        /// </summary>
        private void RefreshShipRepairBtn()
        {
            // The repair button and its hint share one condition: the ship has paid hero slots and
            // not all are unlocked. With PayMaxHeroNum 3 and 1 unlocked slot both show; with 3
            // unlocked, or with PayMaxHeroNum 0, both hide.
            ShipID shipID = (ShipID)m_slotGroup.CurShipId;
            int payShipHeroMaxNum = shipID.PayMaxHeroNum;
            int unlockShipHeroNum = G.Player.GetMeta<ShipMeta>().GetShipData((int)shipID).heroSlots.Count;
            mBtnShipRepair.SetActive(payShipHeroMaxNum > 0 && unlockShipHeroNum < payShipHeroMaxNum);
            mGoHeroUnlockTips.SetActive(payShipHeroMaxNum > 0 && unlockShipHeroNum < payShipHeroMaxNum);
        }

        // 刷新配件数量
        private void RefreshPartCount()
        {
            // One child unit is created per configured part; the child at index i shows the part
            // at AllIDs[i] in OnRefreshShipPartBar.
            mGroupComponentList.RefreshChildCount(CShipPart.Instance.AllIDs.Count);
            RefreshSuitAttribute();
        }

        private void OnRefreshShipPartBar(int index, UIShipPartUnit unit)
        {
            // Index follows AllIDs order, so the part list order on screen is the config order.
            int partId = CShipPart.Instance.AllIDs[index];
            ShipEquipData shipEquipData = G.Player.GetMeta<ShipMeta>().GetShipPartEquipData(m_shipDetailData.ID, partId);
            unit.Refresh(shipEquipData, m_shipDetailData.ID, partId);
            unit.AddRedPoint();

            // Callbacks are assigned, not added, so refreshing a reused unit many times leaves one
            // handler each.
            unit.OnClick = OnClickPart;
            unit.OnEquip = OnEquipPart;
        }

        private void RefreshSuitAttribute()
        {
            // Bonuses come from the suits marked active on the selected ship's data.
            IReadOnlyDictionary<int, int> suitAffix =
                ShipUtils.GetShipEquipSuitAffix(G.Player.GetMeta<ShipMeta>().GetShipData(m_shipDetailData.ID).ActivateSuitIds);
            m_suitAttribute.Refresh(suitAffix, false);
        }

        /// <summary>
        /// 刷新升级信息
        /// </summary>
        private void RefreshUpgradeInfo(bool smooth = false)
        {
            // This uses the slot group's current ship id rather than m_shipDetailData, and reloads
            // the data so the level is current after an upgrade.
            int shipId = m_slotGroup.CurShipId;
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();
            ShipDetailData shipData = shipMeta.GetShipData(shipId);
            mTextLevel.text = LocalizationMgr.Format("Text_Title_Level", shipData.lv);
            long power = shipMeta.GetShipPowerCap(shipId);
            long soldierCapacity = shipMeta.GetShipTroopCapacity(shipId);
            long loadCapacity = shipMeta.GetShipLoadCapacity(shipId);
            float marchSpeed = shipMeta.GetShipTroopMarchSpd(shipId);
            // The null checks make this callable before OnLoad has built the roll units.
            m_powerRollUnit?.Set(power, smooth);
            m_soldierRollUnit?.Set(soldierCapacity, smooth);
            m_loadRollUnit?.Set(loadCapacity, smooth);
            m_speedRollUnit?.Set(marchSpeed, smooth);

            // 酒馆等级限制
            int minLockLvl = CBuilding.Instance.ShipLvLimits.Last(); // 解锁最高等级
            // Picks the first limit in list order that is above the ship level, or keeps the last
            // one if none is. With limits 10, 20, 30: level 15 gives 20, level 35 gives 30.
            foreach (int lvLimit in CBuilding.Instance.ShipLvLimits)
            {
                if (shipData.lv >= lvLimit) continue;
                minLockLvl = lvLimit;
                break;
            }
            // If the limit has no mapping, tavenLvl stays 0 and the text shows 0.
            CBuilding.Instance.ShipUpgradeUnlockLevel.TryGetValue(minLockLvl, out int tavenLvl);
            mTavernLevelLimit.text = LocalizationMgr.Format("Text_Ship_Level_Locked", tavenLvl);
            
            // Two caps apply: the ship's own maximum level and the current level limit from
            // BuildingMeta. The upgrade button shows only when the ship is below both.
            bool isMaxLv = shipData.lv >= shipData.ShipID.MaxLevel;
            bool isLimitLv = shipData.lv >= G.Player.GetMeta<BuildingMeta>().GetCurShipLVLimit();
            mBtnUpgrade.SetActive(!isMaxLv && !isLimitLv);
            // The upgrade red point is bound to the current ship id, so it is re-attached on every
            // refresh to follow ship switches.
            mBtnUpgrade.AddRedPoint(RedPointType.ShipUpgrade,shipId,Red.RedPointMode.Point,true);
            mGoMaxLv.SetActive(isMaxLv);
            mGoNotHave.SetActive((isLimitLv && !isMaxLv));//目前升级只有mGoNotHave表示的酒馆等级限制这个场景

            // The cost shown is for reaching the next level; when no config exists for lv + 1,
            // such as at max level, the need item keeps its previous contents.
            CShipLevelCfg config = shipData.ShipID.GetShipLevelCfg(shipData.lv + 1);
            if (config != null)
            {
                mUpgradeNeedItem.Refresh(config.Item, config.Num);
            }
        }

        /// <summary>
        /// 刷新解锁格子数量
        /// </summary>
        private void RefreshHeroNum()
        {
            // One unit is built per maximum hero slot, locked or not.
            mChildGroupControllerHeroNum.RefreshChildCount(m_shipDetailData.ShipID.MaxHeroNum);
        }

        private void OnRefreshHeroNumBar(int index, UIShipHeroUnLockUnit unit)
        {
            // The unit gets a 1-based slot number: child index 0 is slot 1.
            unit.Refresh(m_shipDetailData, index + 1);
        }
        #endregion

        #region 事件
        private void OnClickSlot(int shipId)
        {
            // Saves the choice so OnShown reopens on this ship next time.
            PanelTabRecord.TabIndex.ShipTab = shipId;
            // This is the only assignment of m_shipDetailData; every refresh that reads it depends
            // on a slot having been clicked first.
            m_shipDetailData = G.Player.GetMeta<ShipMeta>().GetShipData(shipId);
            // refresh red point
            mBtnShipParts.AddRedPoint(RedPointType.ShipStarLevelUpgrade, shipId, RedPointMode.Point, true);
            
            RefreshAllUI();
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnClothesTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipPersonalization>(new UIShipPersonalizationData
            {
                shipId = m_slotGroup.CurShipId,
            });
        }

        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            // Only sends the request and reports a failed error code; the window redraws when
            // OnShipUpgradeComplete arrives.
            ErrorCode err = G.Player.GetMeta<ShipMeta>().OnShipUpgradeReq(m_slotGroup.CurShipId);
            UIHelper.CheckErrorCode(err);
        }

        private void OnClickPart(UIShipPartUnit unit)
        {
            int shipId = m_slotGroup.CurShipId;
            // A locked part shows a tip with the level that unlocks it instead of opening the
            // equip view.
            if (G.Player.GetMeta<ShipMeta>().IsShipPartUnlock(shipId, unit.ShipPartId))
            {
                WndMgr.Show<UIShipEquipMain>(new UIShipEquipMainData
                {
                    shipId = shipId,
                    shipPartId = unit.ShipPartId,
                });
            }
            else
            {
                int levelLimit = CShipPart.I(unit.ShipPartId).UnlockLevel;
                UIHelper.PopTips(LocalizationMgr.Format("Text_ShipEquip_SlotLockedTips", levelLimit));
            }
        }

        private void OnEquipPart(UIShipPartUnit unit, RectTransform rect)
        {
            // Opens as a sub window of this one and passes the clicked unit's rect along with the
            // ship and part ids.
            WndMgr.ShowAsSub<UIShipMain, UIShipPartEquipOpration>(new UIShipPartEquipOprationData()
            {
                rectTransform = rect,
                shipId = m_shipDetailData.ID,
                shipPartId = unit.ShipPartId,
            });
        }

        private void OnBtnBtnSuitTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIShipEquipSuit>(new UIShipEquipSuitData
            {
                shipId = m_shipDetailData.ID,
            });
        }

        private void OnBtnEquipTaskTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIShipEquipTask>();
        }

        private void OnBtnShipPackTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIShipPack>();
        }

        private void OnBtnShipPartsTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipAssemblyPartLevelUp>(new UIShipAssemblyPartLevelUpData
            {
                shipId = m_shipDetailData.ID,
            });
        }

        private void OnBtnShipSkillTrigger(GameObject go, PointerEventData data)
        {
            // With a skill equipped, the strengthen view opens with exchange allowed; without one,
            // the exchange view opens directly.
            if (m_shipDetailData.equippedShipSkillId > 0)
            {
                WndMgr.Show<UIShipSkillStrengthen>(new UIShipSkillStrengthenData
                {
                    shipId = m_shipDetailData.ID,
                    skillCfgId = m_shipDetailData.equippedShipSkillId,
                    showExchange = true
                });
            }
            else
            {
                WndMgr.Show<UIShipSkillExchange>(new UIShipSkillExchangeData
                    {
                        shipId = m_shipDetailData.ID,
                        skillCfgId = m_shipDetailData.equippedShipSkillId
                    });
            }
        }

        private void OnBtnShipSkillRemoveTrigger(GameObject go, PointerEventData data)
        {
            // Removing does nothing when no skill is equipped.
            if (m_shipDetailData.equippedShipSkillId > 0)
            {
                // A ship in a troop cannot have its skill removed; the tip is shown and no dialog
                // opens.
                if (G.Player.GetMeta<TroopMeta>().ShipIsInTroop(m_shipDetailData.ID))
                {
                    UIHelper.PopTips("Text_ErrCodeShipInTroop");
                    return;
                }

                // If the skill has no config the name stays empty, and the dialog is shown with an
                // empty name.
                var skillName = string.Empty;
                var cfg = CHeroSkillInfo.I(m_shipDetailData.equippedShipSkillId);
                if (cfg != null)
                {
                    skillName = LocalizationMgr.Get(cfg.Name);
                }

                string desc =
                    LocalizationMgr.Format("Text_Ship_Skill_Remove_Desc", skillName); //是否确定卸载技能{0}？(卸载后，技能将返还给你)
                UIHelper.ShowMsgBoxOptions("Text_Ship_Skill_Remove_Title", desc, () =>
                {
                    // The request is sent only after the player confirms; replacing with skill id
                    // 0 is how removal is requested. The skill button redraws on
                    // OnShipAssemblySkillReplaced.
                    ErrorCode errorCode = G.Player.GetMeta<ShipMeta>()
                        .ReqReplaceShipAssemblySkill(0, m_shipDetailData.ID);
                    // The failure tip shows when the result fails the ErrorCode ! check.
                    if (!errorCode)
                    {
                        UIHelper.PopErrCodeTips(errorCode);
                    }
                });
            }
        }

        private void OnBtnShipRepairTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIShipRepairPop>(new UIShipRepairPopData
            {
                shipId = m_shipDetailData.ID
            });
        }

        private void OnShipChangeName(int shipId, string name)
        {
            // Events for other ships are ignored, so renaming one ship does not redraw this one.
            if (shipId != m_shipDetailData.ID) return;
            RefreshName();
        }

        private void OnShipUpgradeComplete(int shipId)
        {
            if (shipId != m_shipDetailData.ID) return;
            // Refreshes with smooth rolling, then shows the upgrade effect; Stop before Play
            // restarts the particle if it is still running from an earlier upgrade.
            RefreshAllUI(true);
            mGoUpgradeEffect.SetActive(true);
            mUIParticleUpgrade.Stop();
            mUIParticleUpgrade.Play();
        }

        /// <summary>
        /// Part and equip changes alter stats and suits, so both the part list and the stat numbers
        /// are redrawn without animation, whatever ship the event refers to.
        /// </summary>
        private void OnShipPartChangeDrawing(int arg1, int arg2, int arg3)
        {
            RefreshPartCount();
            RefreshUpgradeInfo();
        }

        private void OnRepairShipEquipSuccess(long equipId)
        {
            RefreshPartCount();
            RefreshUpgradeInfo();
        }

        private void OnShipChangeSkin(int obj)
        {
            // Any skin change reloads the model from m_shipDetailData's skin id.
            RefreshModel();
        }

        /// <summary>
        /// Any resource change only refreshes the next-level cost, since the owned count shown in
        /// it may change.
        /// </summary>
        private void OnResChanged(int arg1, long arg2, string arg3)
        {
            int shipId = m_slotGroup.CurShipId;
            // Skipped when no ship is selected, i.e. the current id is not positive.
            if (shipId > 0)
            {
                var cfg = G.Player.GetMeta<ShipMeta>().GetShipData(shipId);
                CShipLevelCfg levelCfg = cfg.ShipID.GetShipLevelCfg(cfg.lv + 1);
                if (levelCfg != null)
                {
                    mUpgradeNeedItem.Refresh(levelCfg.Item, levelCfg.Num);
                }
            }
        }

        private void OnShipUnlock()
        {
            // A new ship adds a slot, so the tab list is rebuilt; the selected ship is not changed
            // here.
            RefreshTab();
        }

        private void OnTakeOffShipEquipSuccess(long arg1, int arg2, int arg3)
        {
            RefreshPartCount();
            RefreshUpgradeInfo();
        }

        private void OnPutOnShipEquipSuccess(long arg1)
        {
            RefreshPartCount();
            // Putting equipment on is the only equip event that rolls the numbers smoothly.
            RefreshUpgradeInfo(true);
        }

        private void OnStrengthenShipEquipResult(long arg1, bool arg2)
        {
            RefreshPartCount();
            RefreshUpgradeInfo();
        }

        private void OnShipSkinUnlock(Dictionary<int, long> obj)
        {
            RefreshModel();
        }

        private void OnBuyGiftSuccess(long arg1, int arg2)
        {
            // A purchase can change whether the ship gift button should show.
            RefreshShipPackBtn();
        }

        /// <summary>
        /// The open flag is not used; each button re-reads its unlock state from
        /// FunctionUnlockMeta.
        /// </summary>
        private void OnFunctionStateChange(int functionID, bool open)
        {
            if (functionID == (int)FunctionType.ShipPartsModification)
            {
                RefreshShipPartsModificationBtn();
            }
            if (functionID == (int)FunctionType.ShipSkill)
            {
                RefreshShipSkillBtn();
            }
        }

        private void OnOnShipAssemblySkillReplaced(int skillCfgId)
        {
            // The equipped skill id is read from m_shipDetailData, so the button shows that
            // object's current skill state.
            RefreshShipSkillBtn();
        }

        private void OnShipHeroSlotUnlock(int shipID, int slotId)
        {
            // Only the selected ship's slot unlocks matter; both the hero slot list and the repair
            // button depend on the unlocked slot count.
            if (shipID != m_shipDetailData.ID) return;
            RefreshHeroNum();
            RefreshShipRepairBtn();
        }
        #endregion

        #region 变量

        #region 自动生成变量

        protected GameObject mGoMaxLv;
        protected GameObject mGoUIShipHeroUnLockUnit;
        protected GameObject mGoComponentList;
        protected GameObject mGoUIShipPartUnit;
        protected GameObject mGoNormal;
        protected GameObject mGoLock0;
        protected GameObject mGoShipModel;
        protected GameObject mGoUpgradeEffect;
        protected GameObject mGoNotHave;
        protected GameObject mGoEffectGroup;
        protected GameObject mGoHadSkill;
        protected GameObject mGoNotHaveSkill;
        protected GameObject mGoShipSlotGroup;
        protected GameObject mGoHeroUnlockTips;
        protected ChildGroupController mChildGroupControllerHeroNum;
        protected ChildGroupController mGroupComponentList;
        protected GARBEZOText mTextPower;
        protected GARBEZOText mTextMoveSpeed;
        protected GARBEZOText mTextLoadCapacity;
        protected GARBEZOText mTextSoldierCapacity;
        protected GARBEZOText mTextLevel;
        protected GARBEZOText mGARBEZOTextShipName;
        protected ItemUnitView mUpgradeNeedItem;
        protected Coffee.UIExtensions.UIParticle mUIParticleUpgrade;
        protected GARBEZOText mTavernLevelLimit;
        protected GARBEZOImage mImageSkillIcon;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUpgrade;
        protected GameObject mBtnBtnClothes;
        protected GameObject mBtnBtnSuit;
        protected GameObject mBtnEquipTask;
        protected GameObject mBtnShipPack;
        protected GameObject mBtnShipParts;
        protected GameObject mBtnShipSkill;
        protected GameObject mBtnShipSkillRemove;
        protected GameObject mBtnShipRepair;


        /// <summary>
        /// Finds every widget by its path under this window's root; renaming or moving a node in
        /// the prefab leaves the matching field null. The mBtn fields are filled through the out
        /// parameters of AddListener, which also binds each click handler.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoMaxLv = gameObject.FindByFullPath("Root/Animation/Bottom/MaxLv");
            mGoUIShipHeroUnLockUnit = gameObject.FindByFullPath("Root/Animation/Middle/Attribute/HeroNum/UIShipHeroUnLockUnit");
            mGoComponentList = gameObject.FindByFullPath("Root/Animation/Middle/ComponentList");
            mGoUIShipPartUnit = gameObject.FindByFullPath("Root/Animation/Middle/ComponentList/UIShipPartUnit");
            mGoNormal = gameObject.FindByFullPath("Root/Animation/Middle/ComponentList/UIShipPartUnit/Normal");
            mGoLock0 = gameObject.FindByFullPath("Root/Animation/Middle/ComponentList/UIShipPartUnit/Lock/Lock");
            mGoShipModel = gameObject.FindByFullPath("Root/Animation/ShipModel");
            // The effect object and mUIParticleUpgrade refer to the same node, so activating one
            // and playing the other drive the same effect.
            mGoUpgradeEffect = gameObject.FindByFullPath("Root/Animation/Bottom/FX_Hero_Upgrade");
            mGoNotHave = gameObject.FindByFullPath("Root/Animation/Bottom/NotHave");
            mGoEffectGroup = gameObject.FindByFullPath("Root/Animation/Middle/EffectGroup");
            mGoHadSkill = gameObject.FindByFullPath("Root/Animation/Top/BtnShipSkill/HadSkill");
            mGoNotHaveSkill = gameObject.FindByFullPath("Root/Animation/Top/BtnShipSkill/NotHaveSkill");
            mGoShipSlotGroup = gameObject.FindByFullPath("Root/Animation/ShipSlotGroup");
            mGoHeroUnlockTips = gameObject.FindByFullPath("Root/Animation/Middle/Attribute/HeroUnlockTips");
            mChildGroupControllerHeroNum =gameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/Attribute/HeroNum");
            mGroupComponentList =gameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/ComponentList");
            mTextPower =gameObject.GetComponent<GARBEZOText>("Root/Animation/Power/Text");
            mTextMoveSpeed =gameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Attribute/MoveSpeed/Text");
            mTextLoadCapacity =gameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Attribute/LoadCapacity/Text");
            mTextSoldierCapacity =gameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Attribute/SoldierCap/Text");
            mTextLevel =gameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Attribute/Level/Text");
            mGARBEZOTextShipName =gameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Name/ShipName");
            mUpgradeNeedItem =gameObject.GetComponent<ItemUnitView>("Root/Animation/Bottom/BtnUpgrade/NeedItem");
            mUIParticleUpgrade =gameObject.GetComponent<Coffee.UIExtensions.UIParticle>("Root/Animation/Bottom/FX_Hero_Upgrade");
            mTavernLevelLimit =gameObject.GetComponent<GARBEZOText>("Root/Animation/Bottom/NotHave/TavernLevelLimit");
            mImageSkillIcon =gameObject.GetComponent<GARBEZOImage>("Root/Animation/Top/BtnShipSkill/HadSkill/SkillIcon");
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Common/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Common/BtnClothes", OnBtnBtnClothesTrigger, out mBtnBtnClothes);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Bottom/BtnUpgrade", OnBtnUpgradeTrigger, out mBtnUpgrade);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Common/BtnSuit", OnBtnBtnSuitTrigger, out mBtnBtnSuit);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Common/EquipTask", OnBtnEquipTaskTrigger, out mBtnEquipTask);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/ShipPack", OnBtnShipPackTrigger, out mBtnShipPack);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Top/BtnShipParts", OnBtnShipPartsTrigger, out mBtnShipParts);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Top/BtnShipSkill", OnBtnShipSkillTrigger, out mBtnShipSkill);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/Top/BtnShipSkill/HadSkill/UIBtn", OnBtnShipSkillRemoveTrigger, out mBtnShipSkillRemove);
            UIHelper.AddListener(EventTriggerType.PointerClick, gameObject, "Root/Animation/ShipRepair", OnBtnShipRepairTrigger, out mBtnShipRepair);
        }
        #endregion
        /// <summary>
        /// The selected ship's data, loaded in OnClickSlot; most refresh methods and button
        /// handlers read its ID, level and equipped skill.
        /// </summary>
        private ShipDetailData m_shipDetailData;

        /// <summary>
        /// roll动画组件
        /// </summary>
        private UITextNumberRollUnit m_powerRollUnit;
        /// <summary>
        /// Like the power unit, created in OnLoad and shown or hidden with the window.
        /// </summary>
        private UITextNumberRollUnit m_soldierRollUnit;
        private UITextNumberRollUnit m_loadRollUnit;
        private UITextNumberRollUnit m_speedRollUnit;
        
        /// <summary>
        /// Draws the suit bonus list inside mGoEffectGroup; filled by RefreshSuitAttribute.
        /// </summary>
        private UIShipAttribute m_suitAttribute;
        
        /// <summary>
        /// The ship selector; its CurShipId is read by the upgrade, repair, equip and resource
        /// handlers instead of m_shipDetailData.
        /// </summary>
        private ShipSlotGroup m_slotGroup;
        
        #endregion
    }
}
