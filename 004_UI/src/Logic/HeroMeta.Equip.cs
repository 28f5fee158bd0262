/*
 * Keeps the client's hero equipment store (Data.storageEquips) and runs its queries, locking,
 * upgrading, decomposing, putting on, taking off and enchanting. Each public request runs a
 * private CheckCan method against local data and config. It sends a message only on success and
 * returns the error code; the matching Ack handler then updates the store and fires events.
 * Wearing is recorded on both sides, equipData.heroId on the item and heroData.equips (part id to
 * equip id) on the hero. Each put-on or take-off updates both, then UpdateHeroNumeric recomputes
 * the hero.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Hero;
    using GameCommon.Numeric;
    using GameCommon.Pool;
    using System.Collections.Generic;
    using System.Linq;
    using GameEvent;
    using Red;
    using UI;
    using GameCommon.Const;

    public sealed partial class HeroMeta
    {
        #region 数据相关
        //容量
        public long MaxCapacity => 2000;
        /// <summary>
        /// Capacity counts every stored equip, worn or not, so GetLeftCapacity is 2000 minus that
        /// count: with 1990 stored it returns 10, and it goes negative if more than 2000 are
        /// stored.
        /// </summary>
        public long Capacity => Data.storageEquips.Count;
        public long GetLeftCapacity() => MaxCapacity - Capacity;

        /// <summary>
        /// Exposes the live dictionary through a read-only interface, so later handlers that change
        /// the store are visible through it.
        /// </summary>
        public IReadOnlyDictionary<long, HeroEquipData> StorageEquips => Data.storageEquips;
        public HeroEquipData GetEquipData(long id)
        {
            // Returns null for an unknown id, which every CheckCan method below reports as
            // ErrCodeHeroEquipIsNotExisted.
            return Data.storageEquips.GetValueOrDefault(id);
        }
        #endregion

        #region 装备接口
        //是否有可以装备的装备
        public bool HaveFreeEquip(int soldierType, long partId)
        {
            // Stops at the first unworn equip (heroId 0) whose config exists, whose Part equals
            // partId and whose Soldier is soldierType or 0. A Soldier of 0 fits any soldier type.
            // An empty store returns false.
            foreach (var kv in Data.storageEquips)
            {
                var equip = kv.Value;
                if (equip == null || equip.heroId != 0)
                    continue;
                var cfg = CHeroEquip.I(equip.cfgId);
                if (cfg == null)
                    continue;
                if (cfg.Soldier != soldierType && cfg.Soldier != 0)
                    continue;
                if (cfg.Part != partId)
                    continue;
                return true;
            }

            return false;
        }

        public void FillEquipData(long heroId, int partId, Dictionary<long, HeroEquipData> equipDatas)
        {
            // Adds to the caller's dictionary without clearing it, keyed by equipId so repeated
            // calls overwrite instead of duplicating; an unknown hero leaves it untouched.
            HeroData heroData = Data.GetHeroWithID(heroId);
            if (heroData == null)
                return;

            // 选择已装备的将领的兵种
            int soldierType = heroData.SoldierType;
            // Unlike HaveFreeEquip this does not skip worn items, so matching equips already on
            // any hero are included.
            foreach (var kv in Data.storageEquips)
            {
                var equip = kv.Value;
                var cfg = CHeroEquip.I(equip.cfgId);
                if (cfg == null)
                    continue;
                int equipSoldierType = cfg.Soldier;
                if (cfg.Part != partId)
                    continue;
                if (equipSoldierType != soldierType && equipSoldierType != 0)
                    continue;
                equipDatas[equip.equipId] = equip;
            }
        }
        // 通过英雄和部位ID获取已经穿戴的数据，用id查找
        public HeroEquipData GetEquipDataByHeroPart(long heroID, int partId)
        {
            HeroData heroData = Data.GetHeroWithID(heroID);
            if (heroData == null)
                return null;

            // heroData.equips maps part id to equip id; an empty part yields 0, which finds
            // nothing unless an equip with id 0 is stored, so the result is null.
            long setupId = heroData.equips.GetValueOrDefault(partId);
            return GetEquipData(setupId);
        }

        /// <summary>
        /// Same lookup as GetEquipDataByHeroPart for callers that already hold the HeroData; a null
        /// hero gives null.
        /// </summary>
        public HeroEquipData GetEquipDataByHeroData(HeroData heroData, int partId)
        {
            if (heroData == null)
                return null;

            long setupId = heroData.equips.GetValueOrDefault(partId);
            return GetEquipData(setupId);
        }
        #endregion

        #region 添加装备
        [MsgHandler(MsgScopeType.Player, ignoreDungeon: false)]
        private void OnAddHeroEquipsNtf(AddHeroEquipsNtf ntf)
        {
            // Each pushed equip is inserted, or replaces the stored entry with the same equipId.
            foreach (var heroEquip in ntf.equips)
            {
                Data.storageEquips[heroEquip.equipId] = heroEquip;
            }

            // A non-empty rewards map becomes item rows for the receive window plus the overflow
            // tip; each key is an item id and each value its count.
            if (ntf.rewards.Count > 0)
            {
                List<EndowItemData> itemList = new List<EndowItemData>();
                foreach (var kv in ntf.rewards)
                {
                    EndowItemData endowItem = new EndowItemData
                    {
                        itemType = (int)ItemIDType.Item,
                        itemID = kv.Key,
                        num = kv.Value,
                    };
                    itemList.Add(endowItem);
                }

                WndMgr.Show<UIItemReceive>(new UIItemReceiveData { items = itemList });
                UIHelper.PopTips("Text_HeroEquipWareHousePop_OverflowTips");
            }

            // The events fire only when equips actually arrived, so a rewards-only notification
            // does not refresh the equip red point.
            if (ntf.equips.Count > 0)
            {
                EventMgr.I.FireEvent(TEventType.GetNewHeroEquip, ntf.equips);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroEquip);
            }
        }
        #endregion


        #region 锁定解锁
        /// <summary>
        /// locked is the desired state; asking for the state the equip already has is rejected
        /// locally as ErrCodeParamError and nothing is sent.
        /// </summary>
        public ErrorCode SetHeroEquipUnlockReq(long equipId, bool locked)
        {
            var errCode = CheckCanSetHeroEquipUnlock(equipId, locked);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new SetHeroEquipUnlockReq { id = equipId, locked = locked };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnSetHeroEquipUnlockAck(SetHeroEquipUnlockAck ack)
        {
            // A failed ack changes nothing; the lock flag is written only from the ack's values.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            HeroEquipData equipData = GetEquipData(ack.id);
            if (equipData == null)
                return;

            equipData.locked = ack.locked;
            EventMgr.I.FireEvent(TEventType.HeroEquipLockUpdate, equipData.equipId, equipData.locked);
        }

        private ErrorCode CheckCanSetHeroEquipUnlock(long id, bool locked)
        {
            HeroEquipData equipData = GetEquipData(id);
            if (equipData == null)
                return ErrCode.ErrCodeHeroEquipIsNotExisted;

            if (equipData.locked == locked)
                return ErrCodeCommon.ErrCodeParamError;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 装备升级
        public ErrorCode ReqUpgradeHeroEquip(long id)
        {
            // Validation covers existence, max level and the materials for the next level; the
            // local level is left alone until the ack arrives.
            var errCode = CheckCanUpgradeHeroEquip(id);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new UpgradeHeroEquipReq() { id = id };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnUpgradeHeroEquipAck(UpgradeHeroEquipAck ack)
        {
            // A failed upgrade leaves the stored equip untouched. On success CopyFrom writes the
            // ack's fields into the existing object instead of replacing the dictionary entry, so
            // anything holding that HeroEquipData reference sees the new level.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            //更新当前等级
            CopyFrom(ack.equipData, GetEquipData(ack.equipData.equipId));
            // 只更新数值
            var equipData = GetEquipData(ack.equipData.equipId);
            // Only a worn equip affects a hero's numerics; heroId 0 means the item is in storage.
            if (equipData.heroId > 0)
            {
                HeroData heroData = Data.GetHeroWithID(equipData.heroId);
                if (heroData != null)
                {
                    UpdateHeroNumeric(heroData);
                }
            }
            EventMgr.I.FireEvent(TEventType.HeroEquipUpgrade, ack.equipData.equipId);
        }

        /// <summary>
        /// Copies config id, owner, id, lock flag and normal level from the ack object (form) onto
        /// the stored object (to); other fields of the stored object keep their values.
        /// </summary>
        private void CopyFrom(HeroEquipData form, HeroEquipData to)
        {
            to.cfgId = form.cfgId;
            to.heroId = form.heroId;
            to.equipId = form.equipId;
            to.locked = form.locked;
            to.normalLevel = form.normalLevel;
            to.heroId = form.heroId;
        }

        private ErrorCode CheckCanUpgradeHeroEquip(long id)
        {
            HeroEquipData equipData = GetEquipData(id);
            if (equipData == null)
                return ErrCode.ErrCodeHeroEquipIsNotExisted;

            // 该装备已满级
            if (equipData.normalLevel >= HeroUtils.GetEquipNormalMaxLevel(equipData.cfgId))
                return ErrCode.ErrCodeHeroEquipLevelIsMaxLimit;

            // The cost comes from the level config for normalLevel + 1: an equip at level 4 is
            // checked against the CHeroEquipLevel entry built from its cfgId and 5.
            var cfg = CHeroEquipLevel.I(HeroUtils.GetEquipUpCfgId(equipData.cfgId, equipData.normalLevel + 1));
            //消耗材料不足
            Dictionary<int, long> materials = new();
            // CostItems is copied into a Dictionary<int, long> that is passed to StorageMeta; the
            // result of that check is returned as is.
            foreach (var kv in cfg.CostItems)
            {
                materials[kv.Key] = kv.Value;
            }
            return this.GetMeta<StorageMeta>().CheckItemEnoughForDict(materials);
        }
        #endregion

        #region 装备分解
        public ErrorCode DecomposeHeroEquipReq(List<long> ids)
        {
            // All ids are validated before anything is sent; one missing, locked or worn equip
            // fails the whole batch.
            var errCode = CheckCanDecomposeHeroEquip(ids);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var req = new DecomposeHeroEquipReq();
            req.ids.AddRange(ids);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnDecomposeHeroEquipAck(DecomposeHeroEquipAck req)
        {
            if ((ErrorCode)req.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            // Rewards are computed from the equip data before the entries are removed, since
            // GetEquipData can only find them while they are still stored. The pooled list and
            // dictionary go back to their pools when the using blocks end, so neither may be kept
            // after this method.
            using (ListPool<HeroEquipData>.Get(out var equipDatas))
            {
                foreach (var id in req.ids)
                {
                    equipDatas.Add(GetEquipData(id));
                }
                using (DictionaryPool<int, int>.Get(out var itemNums))
                {
                    // HeroUtils fills itemNums with item id to count; when nothing is granted, no
                    // window is pushed.
                    HeroUtils.GetEquipDecomposeItems(equipDatas, itemNums);
                    if (itemNums.Count > 0)
                    {
                        List<EndowItemData> itemList = new List<EndowItemData>();
                        foreach (var kv in itemNums)
                        {
                            itemList.Add(new EndowItemData { itemType = (int)ItemIDType.Item, itemID = kv.Key, num = kv.Value });
                        }

                        WndMgr.Push<UIItemReceive>(new UIItemReceiveData { source = UIItemReceiveData.Source.Endow, items = itemList });
                    }

                    // Removal comes after the reward window is prepared; the decompose and red
                    // point events fire last, once the store no longer holds the ids.
                    foreach (var id in req.ids)
                    {
                        Data.storageEquips.Remove(id);
                    }

                    EventMgr.I.FireEvent(TEventType.HeroEquipDecompose, req.ids);
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroEquip);
                }
            }
        }

        private ErrorCode CheckCanDecomposeHeroEquip(List<long> ids)
        {
            // A null or empty selection has its own error. Otherwise the first failing id decides
            // the code, checked in the order existence, lock, then whether it is worn.
            if (ids == null || ids.Count == 0)
                return ErrCode.ErrCodeHeroEquipNotSelected;
            foreach (var id in ids)
            {
                HeroEquipData equipData = GetEquipData(id);
                if (equipData == null)
                    return ErrCode.ErrCodeHeroEquipIsNotExisted;

                if (equipData.locked)
                    return ErrCode.ErrCodeHeroEquipIsLocked;

                if (equipData.heroId != 0)
                    return ErrCode.ErrCodeHeroEquipDecomposeEquipped;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 穿装备脱装备
        public ErrorCode PutOnHeroEquipReq(long equipId, long heroId, int partId)
        {
            // A heroId of 0 skips every hero-side check in CheckCanPutOnHeroEquip.
            var errCode = CheckCanPutOnHeroEquip(equipId, heroId, partId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new PutOnHeroEquipReq() { id = equipId, heroId = heroId, partId = partId };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnPutOnHeroEquipAck(PutOnHeroEquipAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            HeroEquipData equipData = GetEquipData(ack.id);
            if (equipData == null)
                return;

            // Both sides of the wearing link are set: the equip's heroId and the hero's part
            // entry. Dictionary.Add throws if the part is already filled; CheckCanPutOnHeroEquip
            // refuses an occupied part before the request is sent.
            equipData.heroId = ack.heroId;

            var heroData = Data.GetHeroWithID(ack.heroId);
            // The converted soldier type is sampled before UpdateHeroNumeric recomputes it from
            // equip special affixes. If it differs afterwards, this equip changed the hero's
            // conversion, and AutoTakeOffHeroEquip removes worn items that no longer pass the
            // check against the hero's SoldierType.
            int oldConvert = heroData?.convertedSoldierType ?? 0;
            heroData?.equips.Add((int)ack.partId, ack.id);
            UpdateHeroNumeric(heroData);

            EventMgr.I.FireEvent(TEventType.HeroEquipPutOn, equipData.equipId, ack.heroId, ack.partId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroEquip);

            int convert = heroData?.convertedSoldierType ?? 0;
            if (oldConvert != convert)
            {
                AutoTakeOffHeroEquip(ack.heroId);
            }
        }

        ErrorCode CheckCanPutOnHeroEquip(long id, long heroId, int partId)
        {
            HeroEquipData equipData = GetEquipData(id);
            if (equipData == null)
                return ErrCode.ErrCodeHeroEquipIsNotExisted;

            // An equip already on this hero and an equip on another hero both report
            // ErrCodeHeroEquipIsEquipped.
            if (equipData.heroId == heroId)
                return ErrCode.ErrCodeHeroEquipIsEquipped;

            if (equipData.heroId != 0)
                return ErrCode.ErrCodeHeroEquipIsEquipped;

            CHeroEquipCfg cfg = CHeroEquip.I(equipData.cfgId);
            if (cfg == null)
                return ErrCode.ErrCodeHeroEquipCfgIsNotExisted;

            // Hero checks run only for a non-zero heroId. The hero must exist and the part must be
            // empty. The equip's Soldier must pass HeroUtils.CanPutOnHeroEquip against the hero's
            // SoldierType, and partId must equal the config's Part and be a listed slot id.
            if (heroId != 0)
            {
                HeroData heroData = Data.GetHeroWithID(heroId);
                if (heroData == null)
                    return ErrCode.ErrCodeHeroCfgNotFound;

                if (heroData.equips.ContainsKey(partId))
                    return ErrCode.ErrCodeHeroEquipIsEquipped;

                if (!HeroUtils.CanPutOnHeroEquip(cfg.Soldier, heroData.SoldierType))
                    return ErrCode.ErrCodeHeroEquipSoldierNotMatch;

                if (cfg.Part != partId || !CHeroEquipSlot.Instance.IDs.Contains(partId))
                    return ErrCode.ErrCodeHeroEquipPartNotMatch;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode TakeOffHeroEquipReq(long id, long heroId, int partId)
        {
            // Only the owner recorded on the equip can take it off; if heroId differs from
            // equipData.heroId, the check reports the equip as not equipped.
            var errCode = CheckCanTakeOffHeroEquip(id, heroId, partId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new TakeOffHeroEquipReq() { id = id, heroId = heroId, partId = partId };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnTakeOffHeroEquipAck(TakeOffHeroEquipAck req)
        {
            if ((ErrorCode)req.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            // Same conversion check as OnPutOnHeroEquipAck: removing an equip can drop a
            // ConvertSoldierType affix, which changes the hero's soldier type and can make other
            // worn items unfit.
            var heroData = Data.GetHeroWithID(req.heroId);
            int oldConvert = heroData?.convertedSoldierType ?? 0;
            TakeOffHeroEquip(req.id, req.heroId, req.partId);
            int convert = heroData?.convertedSoldierType ?? 0;
            if (oldConvert != convert)
            {
                AutoTakeOffHeroEquip(req.heroId);
            }
        }

        void AutoTakeOffHeroEquip(long heroId)
        {
            HeroData heroData = Data.GetHeroWithID(heroId);
            if (heroData == null)
                return;
            int soldierType = heroData.SoldierType;
            // Items to remove are gathered into a separate dictionary first, because
            // TakeOffHeroEquip removes entries from heroData.equips and removing while iterating
            // that dictionary would throw.
            Dictionary<int, long> needTakeOffs = new Dictionary<int, long>();
            foreach (var kv in heroData.equips)
            {
                HeroEquipData equipData = GetEquipData(kv.Value);
                if (equipData == null)
                    continue;
                // An equip stays on when CanPutOnHeroEquip accepts its Soldier for the hero's
                // current SoldierType; part entries with no stored equip are skipped.
                if (HeroUtils.CanPutOnHeroEquip(CHeroEquip.I(equipData.cfgId).Soldier, soldierType))
                    continue;
                needTakeOffs[kv.Key] = kv.Value;
            }

            if (needTakeOffs.Count == 0)
                return;

            foreach (var kv in needTakeOffs)
            {
                TakeOffHeroEquip(kv.Value, heroId, kv.Key);
            }

            // The tip appears once per batch, only when at least one item came off.
            UIHelper.PopTips("Text_HeroTroopChange_EquipGetOffTips");
        }

        /// <summary>
        /// Local take-off used by both the ack and AutoTakeOffHeroEquip. It clears the owner,
        /// removes the part entry, recomputes numerics and fires the take-off and red point events,
        /// without sending any message of its own.
        /// </summary>
        void TakeOffHeroEquip(long id, long heroId, int partId)
        {
            HeroEquipData equipData = GetEquipData(id);
            if (equipData == null)
                return;

            equipData.heroId = 0;

            var heroData = Data.GetHeroWithID(heroId);
            heroData?.equips.Remove(partId);
            // UpdateHeroNumeric returns early for a null hero, so an unknown heroId only clears
            // the equip side.
            UpdateHeroNumeric(heroData);

            EventMgr.I.FireEvent(TEventType.HeroEquipTakeOff, equipData.equipId, heroId, partId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroEquip);
        }

        ErrorCode CheckCanTakeOffHeroEquip(long id, long heroId, int partId)
        {
            HeroEquipData equipData = GetEquipData(id);
            if (equipData == null)
                return ErrCode.ErrCodeHeroEquipIsNotExisted;

            if (equipData.heroId != heroId)
                return ErrCode.ErrCodeHeroEquipIsNotEquipped;

            HeroData heroData = Data.GetHeroWithID(heroId);
            if (heroData == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 装备附魔
        //装备附魔请求
        public ErrorCode OnHeroEquipEnchantLevelUpReq(long equipId)
        {
            var errCode = CheckCanEquipEnchantLevelUp(equipId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new HeroEquipEnchantLevelUpReq() { equipID = equipId };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        //附魔请求 检测是否能上转职附魔
        private ErrorCode CheckCanEquipEnchantLevelUp(long equipId)
        {
            // Enchanting depends on the season config id from ExpdMeta; zero or less is reported
            // as ErrCodeExpdSeasonNotOpen and also sets the max level and cost table used below.
            int heroCfgID = this.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            if (heroCfgID <= 0)
                return ErrCode.ErrCodeExpdSeasonNotOpen;

            HeroEquipData equipData = GetEquipData(equipId);
            if (equipData == null)
                return ErrCode.ErrCodeHeroEquipIsNotExisted;

            var cfg = CHeroEquip.I(equipData.cfgId);
            if (cfg == null)
                return ErrCode.ErrCodeHeroEquipCfgIsNotExisted;

            // Qualities listed in HeroConst.HeroEquipCanNotUpgradeQuality cannot be enchanted at
            // all.
            if (HeroConst.HeroEquipCanNotUpgradeQuality.Contains(cfg.Quality))
                return ErrCode.ErrCodeHeroEquipEnchantSpecialQuality;

            // Example: with a season max of 10, an equip at enchant level 10 is rejected, while
            // one at level 3 is checked against the cost config for level 4.
            int maxLevel = HeroUtils.GetMaxEnchantmentLevel(heroCfgID);
            if (equipData.enchantLevel >= maxLevel)
                return ErrCode.ErrCodeHeroEquipEnchantLevelIsMaxLimit;

            //下一级
            var nextEnchantment = HeroUtils.GetEnchantmentUpgradeCfg(heroCfgID, equipData.enchantLevel + 1);
            if (nextEnchantment == null)
                return ErrCode.ErrCodeHeroEquipEnchantGroupNotFound;

            return G.Player.GetMeta<StorageMeta>().CheckItemEnoughForDict(nextEnchantment.CostItems);
        }



        // 请求装备附魔等级提升回应
        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroEquipEnchantLevelUpAck(HeroEquipEnchantLevelUpAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            HeroEquipData equipData = GetEquipData(ack.equipID);
            if (equipData == null)
                return;
            // Only enchantLevel is taken from the ack; numerics are recomputed only if the equip
            // is worn.
            equipData.enchantLevel = ack.enchantLevel;

            UpdateHeroEquipEnchantNumeric(equipData);
            Event.FireEvent(TEventType.HeroEquipEnchantLevelUp, ack.equipID, ack.enchantLevel);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroEquipEnchant);
        }

        //更新装备强化的属性
        private void UpdateHeroEquipEnchantNumeric(HeroEquipData equip)
        {
            if (equip == null)
                return;
            
            if (equip.heroId > 0)
            {
                var heroData = Data.GetHeroWithID(equip.heroId);
                if (heroData != null)
                {
                    UpdateHeroNumeric(heroData);
                }
            }
        }

        ///获取特定装备的升级提示 刷新升级红点之类的
        public int RedPointEnchant(long equipId)
        {
            // Returns 1 when this equip could be enchanted now and 0 otherwise. It follows the
            // season, max-level and next-config steps of CheckCanEquipEnchantLevelUp but skips the
            // quality rule, and checks materials with showObtain false so no obtain prompt
            // appears.
            HeroEquipData equipData = GetEquipData(equipId);
            if (equipData == null)
                return 0;
            int heroCfgID = this.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            if (heroCfgID <= 0)
                return 0;

            int maxLevel = HeroUtils.GetMaxEnchantmentLevel(heroCfgID);
            if (equipData.enchantLevel >= maxLevel)
                return 0;

            //下一级
            var nextEnchantment = HeroUtils.GetEnchantmentUpgradeCfg(heroCfgID, equipData.enchantLevel + 1);
            if (nextEnchantment == null)
                return 0;

            ///检测原料
            var code = G.Player.GetMeta<StorageMeta>().CheckItemEnoughForDict(nextEnchantment.CostItems, showObtain: false);
            if (!(code == ErrCodeCommon.ErrCodeSuccess))
                return 0;
            else
                return 1;
        }
        #endregion
    }
}
