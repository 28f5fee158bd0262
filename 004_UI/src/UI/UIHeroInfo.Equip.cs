/*
 * Shows the equipment slots of one hero as a part of the hero info window. OnLoad finds the nodes
 * and binds RefreshPartUnit to the slot list controller. Each show reads the share flag from the
 * part data and sets the list to one child per configured slot, and the controller then calls
 * RefreshPartUnit for each child. Put-on, take-off, upgrade and enchant events for the shown hero
 * run RefreshPartCount again to redraw the slots. Tapping a worn item opens the equipment
 * operation sub window, and tapping an empty slot whose unlock level is met opens the warehouse
 * popup for that part.
 */
using System.Collections.Generic;
using Framework;
using Logic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Const;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using GARBEZO;
using alteria;
using GameEvent;

namespace UI
{
    public partial class UIHeroInfo
    {
        /// <summary>
        /// Part bound to the HeroEquip node of UIHeroInfo. UIHeroInfo.ChangeView shows it with a
        /// fresh UIHeroEquipUnitData each time the Equip tab is chosen, and hides it for every
        /// other tab.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroInfo), "Root/Animation/HeroEquip")]
        private class UIHeroEquipUnit : UIPart<UIHeroEquipUnitData>, IUIHeroChildPanel
        {
            /// <summary>
            /// Nodes and the list controller found by path in OnAutoLoad. The add, lock and
            /// warehouse button nodes are hidden while the part shows a shared hero.
            /// </summary>
            protected GameObject mGoAdd;
            protected GameObject mGoLock;
            protected ChildGroupController mChildGroupControllerSlotList;
            protected GameObject mBtnEquipWareHouseBtn;

            /// <summary>
            /// Copied from Data.isShare on every OnShown. While it is true, empty slot taps return
            /// early and the slot units are refreshed with the share flag set.
            /// </summary>
            private bool mIsShare;

            private void OnAutoLoad()
            {
                GameObject root = base.GameObject;
                mGoAdd = root.FindByFullPath("Middle/SlotList/HeroPartUnit/Root/Add");
                mGoLock = root.FindByFullPath("Middle/SlotList/HeroPartUnit/Root/Lock");
                mChildGroupControllerSlotList = root.GetComponent<ChildGroupController>("Middle/SlotList");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Middle/EquipWareHouseBtn",
                    OnBtnEquipWareHouseBtnTrigger, out mBtnEquipWareHouseBtn);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // RefreshChildCount makes the controller call this handler once per child, so it
                // has to be bound before the first OnShown sets the count.
                mChildGroupControllerSlotList.AddRefreshBarEvent<HeroPartUnit>(RefreshPartUnit);
            }

            protected override void OnShown()
            {
                base.OnShown();
                // The share flag is read before RefreshPartCount so that each unit refreshed by
                // the count change gets the current value.
                mIsShare = Data.isShare;
                mGoAdd.SetActive(!mIsShare);
                mGoLock.SetActive(!mIsShare);
                mBtnEquipWareHouseBtn.SetActive(!mIsShare);
                RefreshPartCount();
            }

            private void OnEquipWearStateChange(long equipId, long heroId, int partId)
            {
                // Wear events for any other hero are ignored, so only the shown hero's slots are
                // redrawn.
                if (heroId != Data.heroId)
                {
                    return;
                }

                RefreshPartCount();
            }

            private void OnHeroEquipUpgrade(long equipId)
            {
                // The upgrade event carries only the equipment id, so the owner is looked up.
                // Unknown equipment, or equipment worn by another hero, causes no redraw.
                HeroEquipData data = G.Player.GetMeta<HeroMeta>().GetEquipData(equipId);
                if (data == null || data.heroId != Data.heroId)
                {
                    return;
                }

                RefreshPartCount();
            }

            private void OnHeroEquipEnchantLevelUp(long equipId, int lv)
            {
                // Same owner check as the upgrade handler, for enchant level changes.
                HeroEquipData data = G.Player.GetMeta<HeroMeta>().GetEquipData(equipId);
                if (data == null || data.heroId != Data.heroId)
                {
                    return;
                }

                RefreshPartCount();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Put-on and take-off share one handler, because both only need the hero id to
                // decide whether to redraw.
                EventMgr.I.RegisterEvent<long, long, int>(TEventType.HeroEquipPutOn, OnEquipWearStateChange, this);
                EventMgr.I.RegisterEvent<long, long, int>(TEventType.HeroEquipTakeOff, OnEquipWearStateChange, this);
                EventMgr.I.RegisterEvent<long>(TEventType.HeroEquipUpgrade, OnHeroEquipUpgrade, this);
                EventMgr.I.RegisterEvent<long, int>(TEventType.HeroEquipEnchantLevelUp, OnHeroEquipEnchantLevelUp, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // Unregistering by owner drops all four handlers added in RegisterEvent with one
                // call.
                EventMgr.I.UnregisterEvent(this);
            }

            private void RefreshPartCount()
            {
                // The count comes from the configured slot ids, not from what the hero wears, so
                // empty slots are listed too. For example, six slot ids always give six units.
                int count = CHeroEquipSlot.Instance.IDs.Count;
                mChildGroupControllerSlotList.RefreshChildCount(count);
            }

            private void RefreshPartUnit(int index, HeroPartUnit unit)
            {
                // The child index is a position in the slot config order, and it gives the part
                // id. The first lookup finds the local player's item for this hero and part.
                int partId = CHeroEquipSlot.Instance.IDs[index];
                HeroEquipData equip =
                    G.Player.GetMeta<HeroMeta>().GetEquipDataByHeroPart(Data.heroId, partId);
                // For a chat share, the shared hero's part-to-item map and shared item map replace
                // the local lookup. A part missing from the share gives the default key, which is
                // then used for the second lookup.
                if (Data.chatShareHeroInfo != null)
                {
                    var cfgId = Data.chatShareHeroInfo.heroInfo.equips.GetValueOrDefault(partId);
                    equip = Data.chatShareHeroInfo.heroEquipDatas.GetValueOrDefault(cfgId);
                }

                // The callbacks are set on every refresh, so whichever unit the controller hands
                // over reports back to this part.
                unit.onClickEmptyPart = OnClickEmptySlot;
                unit.onClickWearEquip = OnClickWearEquip;
                unit.Refresh(Data.heroId, partId, equip, true, mIsShare);
            }

            /// <summary>
            /// Stores the new hero id in the part data and redraws the slots. The share flag and
            /// share info stay as they were.
            /// </summary>
            public void SwitchHero(int heroId)
            {
                Data.heroId = heroId;
                RefreshPartCount();
            }

            private void OnClickWearEquip(HeroPartUnit unit)
            {
                // Opens as a sub window of UIHeroInfo. The share flag and share info are passed
                // along so the operation window can show a shared hero's item.
                WndMgr.ShowAsSub<UIHeroInfo, UIHeroEquipOprate>(new UIHeroEquipOprateData()
                {
                    equipId = unit.mHeroEquip.ID,
                    heroId = Data.heroId,
                    partId = unit.PartId,
                    isShare = mIsShare,
                    chatShareHeroInfo = Data.chatShareHeroInfo
                });
            }

            private void OnClickEmptySlot(HeroPartUnit unit)
            {
                if (mIsShare)
                {
                    return;
                }

                // A slot without config is ignored.
                CHeroEquipSlotCfg slotCfg = CHeroEquipSlot.I(unit.PartId);
                if (slotCfg == null)
                {
                    return;
                }

                // When the player level check for the slot's unlock condition fails, a tip with
                // the unlock condition is shown and the warehouse does not open.
                if (!UIHelper.CheckErrorCode(G.Player.GetMeta<BasicMeta>().CheckLevelLimit(slotCfg.UnlockCondition), false))
                {
                    UIHelper.PopTips(LocalizationMgr.Format("Text_HeroInfo_EquipSlotNotOpen",
                        slotCfg.UnlockCondition));
                    return;
                }

                // The popup gets the hero and part ids of the tapped slot.
                WndMgr.Show<UIHeroEquipWareHousePop>(new UIHeroEquipWareHousePopData()
                {
                    heroId = Data.heroId,
                    partId = unit.PartId,
                    isOnlyEnchant = false,
                });
            }

            private void OnBtnEquipWareHouseBtnTrigger(GameObject go, PointerEventData data)
            {
                // The header warehouse button opens the same popup without a hero or part id,
                // unlike the empty slot path.
                WndMgr.Show<UIHeroEquipWareHousePop>(new UIHeroEquipWareHousePopData()
                {
                    isOnlyEnchant = false,
                });
            }
        }

        /// <summary>
        /// Input of UIHeroEquipUnit, built in ChangeView from the window's mViewHeroID, mIsShare
        /// and mChatShareHeroInfo.
        /// </summary>
        public class UIHeroEquipUnitData : UIData
        {
            public long heroId;
            public bool isShare;
            public ChatShareHeroInfo chatShareHeroInfo;
        }
    }
}
