/*
 * Answers chest and key questions for the UI and starts chest opening. Chest configs are looked up
 * by ID, and chest and key counts come from the storage meta, so a chest's own ID is also counted
 * as a storage item. OpenChest checks everything on the client and then sends a request to the
 * server. The opened tally in Data only changes when the acknowledgement arrives, and that handler
 * also fires the open event for listeners.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using GARBEZO;
using UI;

namespace Logic
{
    [GameCommon.Name("chest")]
    public sealed class ChestMeta : PlayerMetaBase<DataModel.ChestData>
    {
        /// <summary>
        /// Returns 0 both when the config is missing and when no keys are held, so callers cannot
        /// tell these cases apart.
        /// </summary>
        public long GetKeyCount(int chestID)
        {
            var chest = CChest.I(chestID);
            if (chest == null)
            {
                D.I?.DebugFormat("Chest cfg not found:{0}", chestID);
                return 0;
            }
            return GetMeta<StorageMeta>().GetItemNum(chest.KeyID);
        }

        public CItemCfg GetKeyItemCfg(int chestID)
        {
            var chest = CChest.I(chestID);
            if (chest == null)
            {
                D.I?.DebugFormat("Chest cfg not found:{0}", chestID);
                return null;
            }

            return CItem.I(chest.KeyID);
        }

        /// <summary>
        /// Reuses the caller's list by clearing it first. Only chest items with a stored count
        /// above zero are added, in the order of the config list.
        /// </summary>
        public void GetAllOwnedChestIDs(List<int> chestIDs)
        {
            chestIDs.Clear();
            var storageMeta = GetMeta<StorageMeta>();
            foreach (var chestId in CItem.Instance.ChestItemIDs)
            {
                if (storageMeta.GetItemNum(chestId) > 0)
                {
                    chestIDs.Add(chestId);
                }
            }
        }

        public void GetAllOpenedChestIDs(List<int> chestIDs)
        {
            chestIDs.Clear();

            foreach (var chestID in Data.opened)
            {
                chestIDs.Add(chestID.Key);
            }
        }

        /// <summary>
        /// The checks run in a fixed order: config, then chest count, then gems or key. Success
        /// only means the request was sent, because no item or count changes here.
        /// </summary>
        public ErrorCode OpenChest(int chestID, bool useGem)
        {
            var chestCfg = CChest.I(chestID);
            if (chestCfg == null)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeChestCfgNotFound);
                return ErrCode.ErrCodeChestCfgNotFound;
            }

            var storageMeta = GetMeta<StorageMeta>();

            // The chest itself must be in storage, and this check comes before any gem or key
            // cost.
            if (storageMeta.GetItemNum(chestID) <= 0)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeChestNotEnough);
                return ErrCode.ErrCodeChestNotEnough;
            }

            ErrorCode ret = ErrCodeCommon.ErrCodeSuccess;
            if (useGem)
            {
                ret = GetMeta<ResMeta>().IsResEnough(GameCommon.Const.ResID.GEM,
                    chestCfg.DiaCost);
                if (!UIHelper.CheckErrorCode(ret)) return ret; 
            }
            else
            {
                // Without gems, exactly one key is needed, whatever the chest's DiaCost is.
                ret = storageMeta.CheckItemEnough(chestCfg.KeyID, 1);
                if (!UIHelper.CheckErrorCode(ret)) return ret; 
            }

            SendGameMsg(new OpenChestReq
            {
                chestID = chestID,
                useGem = useGem
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnOpenChestAck(OpenChestAck ack)
        {
            // Counts one open for each acknowledgement, keyed by the chest ID that the server
            // returned.
            Data.AddOpened(ack.chestID, 1);
            EventMgr.I.FireEvent<int>(TEventType.OnOpenChest,ack.chestID);
        }
    }
}
