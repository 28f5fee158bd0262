/*
 * Tracks newly obtained items per storage type and reports them as a red-point count. Init
 * subscribes to storage-change events and DeInit drops the subscription, so the two must be
 * paired. Added items go through UpdateNewItemID, which opens the skin-acquired window and keeps
 * only items whose storage type is 3; removed items are taken out of their list. Read empties one
 * storage type's list, Clear drops everything, and CheckRedCount sums either all lists or a single
 * storage type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using UI;

namespace Red
{
    public class ReadDataNewItem : ReadDataBase
    {
        /// <summary>
        /// Maps a storage type to the IDs of items still marked new; after Read a list may be left
        /// empty rather than removed.
        /// </summary>
        private readonly Dictionary<int, List<long>> mNewItemIDs =  new Dictionary<int, List<long>>();
        
        public override void Init()
        {
            GameEvent.EventMgr.I.RegisterEvent<Dictionary<long, ItemData>, UpdateItemOpType>(TEventType.OnStorageDetailChanged, OnStorageDetailChanged, this);
        }
        
        // 这里处理存储变更，统一标记变更为脏标记
        private void OnStorageDetailChanged(Dictionary<long, ItemData> itemDatas, UpdateItemOpType op)
        {
            switch (op)
            {
                // Add and Remove each process their items and then jump to the Update case, so
                // every handled op ends by setting BDirty.
                case UpdateItemOpType.Add:
                    foreach (var data in itemDatas)
                    {
                        UpdateNewItemID(data.Value);
                    }
                    goto case UpdateItemOpType.Update;
                case UpdateItemOpType.Remove:
                    foreach (var data in itemDatas)
                    {
                        DeleteNewItemID(data.Value);
                    }
                    goto case UpdateItemOpType.Update;
                case UpdateItemOpType.Update:
                    BDirty = true;
                    break;
                default:
                    // Any other op value throws instead of being ignored.
                    throw new ArgumentOutOfRangeException(nameof(op), op, null);
            }
        }
        
        public override void DeInit()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        
        public override void Record(RedPointParamBase paramBase)
        {
            // Here param2 true removes the item and false adds it; other parameter types are
            // ignored.
            if (paramBase is RedPointParam<ItemData, bool> param)
            {
                if (param.param2)
                {
                    DeleteNewItemID(param.param1);
                }
                else
                {
                    UpdateNewItemID(param.param1);
                }
                BDirty = true;
            }
        }
        
        public override void Read(RedPointParamBase paramBase)
        {
            // 用具体值进行读取某个id
            if (paramBase is RedPointParam<int> param)
            {
                // param1 is a storage type, not an item ID; its list is emptied but stays in the
                // dictionary.
                if (mNewItemIDs.TryGetValue(param.param1, out var list))
                {
                    list.Clear();
                }
                BDirty = true;
            }
        }
        
        public override void Clear(RedPointParamBase param)
        {
            mNewItemIDs.Clear();
            BDirty = true;
            base.Clear(param);
        }
        
        private void UpdateNewItemID(ItemData item)
        {
            var itemCfg = CItem.I(item.cfgID);
            // 弹出获得皮肤界面
            UIGetSkin.Open(item.ID);

            int storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            // Only storage type 3 is tracked; an item mapping to any other storage type is not
            // recorded.
            if(storageType != 3)
            {
                return;
            }
            
            if (!mNewItemIDs.TryGetValue(storageType, out var list))
            {
                list = new List<long>();
                mNewItemIDs.Add(storageType, list);
            }
            
            // An ID already in the list is not added again, so repeated Add events for one item
            // count once.
            if (list.Contains(item.ID))
            {
                return;
            }
            
            list.Add(item.ID);
        }
        
        private void DeleteNewItemID(ItemData item)
        {
            var itemCfg = CItem.I(item.cfgID);
            int storageType = StorageConst.ItemType2StorageType(itemCfg.Type);
            // Uses the same config lookup as UpdateNewItemID, so the item is searched in the list
            // it would have been added to.
            if (!mNewItemIDs.TryGetValue(storageType, out var list))
            {
                return;
            }
            list.Remove(item.ID);
        }
        
        private int NewItemCount()
        {
            return mNewItemIDs.Sum(itemType => itemType.Value.Count);
        }
        
        private int NewItemCountByType(int itemType)
        {
            if (!mNewItemIDs.TryGetValue(itemType, out var list))
            {
                return 0;
            }
            return list.Count;
        }

        public override ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            if(paramBase == null || paramBase is RedPointParam)
            {
                redCount += NewItemCount();
                return ConditionResult.Pass;
            }
            else if(paramBase is RedPointParam<int> param)
            {
                redCount += NewItemCountByType(param.param1);
                return ConditionResult.Pass;
            }
            return ConditionResult.None;
        }
    }
}
