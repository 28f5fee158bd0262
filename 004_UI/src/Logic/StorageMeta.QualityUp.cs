/*
 * Validates and requests a quality upgrade of one item by spending one cost item, then shows the
 * result once the server acknowledges it. The cost item's config selects a quality-up config that
 * caps both the target item's tier and the quality it can reach; GetCanQualityUpItems in
 * StorageMeta.cs filters candidates by the same two rules.
 */
using alteria;
using DataModel;
using GameCommon;
using UI;
using static GameCommon.ErrCodeCommon;
namespace Logic
{
    public sealed partial class StorageMeta : PlayerMetaBase<StorageDatas>
    {
        public ErrorCode UpgradeItemQuality(long itemID, long costItemID)
        {
            var qualityUpdateConfig = GameCommon.Cfg.CQualityUpdateItem.I(ItemUtils.GetItemCfgID(costItemID));
            if(qualityUpdateConfig == null)
            {
                return ErrCode.ErrCodeItemQualityUpCfgNotExist;
            }

            if(!System.Enum.IsDefined(typeof(ItemQualityType),qualityUpdateConfig.ItemQuality))
            {
                return ErrCode.ErrCodeItemQualityUpErrorQuality;
            }
            var itemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(itemID));
            if (itemCfg == null)
            {
                return ErrCode.ErrCodeItemCfgIDNotExisted;
            }
            // Only items whose tier is at or below the config's ItemLevel qualify, so tier 3
            // against ItemLevel 2 is refused.
            if(itemCfg.Tier > qualityUpdateConfig.ItemLevel)
            {
                return ErrCode.ErrCodeItemQualityUpMaxLimitLevel;
            }
            // The item's current quality must be strictly below the config's quality, so an item
            // already at that quality is refused.
            if((int)ItemUtils.GetItemQualityType(itemID) >=  qualityUpdateConfig.ItemQuality)
            {
                return ErrCode.ErrCodeItemQualityUpMaxLimit;
            }
            var errCode = CheckItemEnoughByID(costItemID, 1);
            if(!errCode)
            {
                return errCode;
            }
            UpgradeItemQualityReq req = new UpgradeItemQualityReq()
            {
                itemID = itemID,
                costItemID = costItemID
            };
            // Success here only means the request was sent; local storage changes later through
            // OnUpdateItemsNtf and the result arrives in OnUpgradeItemQualityAck.
            SendGameMsg(req);
            
            return ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.PlayerSelf)]
        void OnUpgradeItemQualityAck(UpgradeItemQualityAck ack)
        {
            if(ack.errCode != ErrCodeSuccess)
            {
                return;
            }
            // The collect window receives itemIDAfter from the acknowledgement, not the ID that
            // was sent.
            WndMgr.Push<UIManufactureCollect>(new UIManufactureCollectData(){itemID = ack.itemIDAfter,from = ManufactureCollectFrom.UpgradeItemQuality});
        }
    }
}
