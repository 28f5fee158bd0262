/*
 * Keeps manufacture orders and blueprints in persisted fields, plus caches that are not persisted:
 * the unlocked blueprints, the rare materials their components use, and how many blueprints are
 * skillful. BsonIgnore fields are not read back from storage, so after loading OnInit must run to
 * rebuild the caches from blueprintDatas. After that, AddBlueprintData keeps the dictionary and
 * the caches in step. Order helpers find tasks by orderID with linear scans over orderTaskDatas.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using MongoDB.Bson.Serialization.Attributes;
using GameCommon.Cfg;
using GameCommon.Const;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class ManufactureData
    {
        public int SlotCount;
        public int OrderSlot;        //最大排队数
        public int unlockSlotCount;  //已解锁队列数量
        public long LastCalculateTime;

        public List<ManufactureTaskData> orderTaskDatas = new();
        public Dictionary<int, BlueprintData> blueprintDatas = new();
        public Dictionary<int, int> guideMakeItems = new();
        public Dictionary<int, int> guideGetItems = new();


        /// <summary>
        /// Only materials whose item type counts as rare are added here, and only from the
        /// component costs of blueprints passed to AddUnlockBlueprint.
        /// </summary>
        [BsonIgnore]
        private HashSet<int> mUnlockMaterials = new HashSet<int>();
        [BsonIgnore]
        private List<BlueprintData> mUnlockBlueprints = new List<BlueprintData>();
        
        //熟练零件图纸数量
        [BsonIgnore]
        public int SkillfulBpCount;
        
        [BsonIgnore]
        public int OrderCount => orderTaskDatas.Count;
        /// <summary>
        /// Goes negative when more orders are held than OrderSlot allows, e.g. OrderSlot 2 with 3
        /// orders gives -1; IsQueueFull uses &lt;= 0 for that reason.
        /// </summary>
        [BsonIgnore] 
        public int LeftOrderCount => OrderSlot - orderTaskDatas.Count;
        
        public void OnInit()
        {
            mUnlockMaterials.Clear();
            mUnlockBlueprints.Clear();
            SkillfulBpCount = 0;
            // Only blueprints in the Unlocked or Skillful state go into the cache.
            foreach (var (_, bpData) in blueprintDatas)
            {
                var bpState = bpData.bpState;
                if (bpState == BlueprintState.Unlocked || bpState==BlueprintState.Skillful)
                {
                    AddUnlockBlueprint(bpData);
                }
            }
        }
        
        public void AddUnlockBlueprint(BlueprintData bpData)
        {
            // Blueprints are matched by cfgID, so adding one again replaces its entry in place
            // instead of listing it twice.
            int findIndex = mUnlockBlueprints.FindIndex(item => item.cfgID == bpData.cfgID);
            if (findIndex == -1)
            {
                mUnlockBlueprints.Add(bpData);
                if (bpData.bpState == BlueprintState.Skillful) 
                    SkillfulBpCount++;
            }
            else
            {
                // The count only ever rises: replacing an Unlocked entry with a Skillful one adds
                // 1, while replacing a Skillful entry with another Skillful one adds nothing.
                if (bpData.bpState == BlueprintState.Skillful && mUnlockBlueprints[findIndex].bpState != BlueprintState.Skillful)
                    SkillfulBpCount++;
                mUnlockBlueprints[findIndex] = bpData;
            }
            
            //蓝图中包含组件中有稀有的材料，这些材料不必一定解锁
            AddUnlockMaterial(bpData.cfgID);
        }
        
        private void AddUnlockMaterial(int bpCfgID)
        {
            // A missing blueprint config adds nothing; a component whose item config is missing is
            // skipped.
            var cfg = CBlueprints.I(bpCfgID);
            if (cfg == null)
                return;
            
            foreach (var componentConsume in cfg.ComponentCosts)
            {
                var materialCfg = CItem.I(componentConsume.Id);
                if (materialCfg == null)
                    continue;

                if (StorageConst.IsRareMaterial(materialCfg.Type))
                    mUnlockMaterials.Add(componentConsume.Id);
            }
        }
        
        public bool IsUnlockMaterial(int materialID)
        {
            return mUnlockMaterials.Contains(materialID);
        }

        public bool IsQueueFull()
        {
            var leftOrderCount = OrderSlot - orderTaskDatas.Count; 
            return leftOrderCount <= 0;
        }

        public bool ContainsOrderID(long orderID)
        {
            return orderTaskDatas.Any(taskData => taskData.orderID == orderID);
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the orderID is already present; queue
        /// capacity is not checked here.
        /// </summary>
        public bool AddOrderTask(ManufactureTaskData data)
        {
            if (ContainsOrderID(data.orderID))
            {
                return false;
            }

            orderTaskDatas.Add(data);
            return true;
        }

        public ManufactureTaskData GetOrderData(long orderID)
        {
            return orderTaskDatas.Find(taskData => taskData.orderID == orderID);
        }

        /// <summary>
        /// Unlike AddOrderTask, an existing order is replaced at the same index, so queue order is
        /// kept.
        /// </summary>
        public void TryAddOrSet(long orderID, ManufactureTaskData data)
        {
            int index = orderTaskDatas.FindIndex(item => item.orderID == orderID);
            if (index != -1)
            {
                orderTaskDatas.RemoveAt(index);
                orderTaskDatas.Insert(index, data);
            }
            else
                orderTaskDatas.Add(data);
        }

        public bool RemoveOrderTask(long orderID)
        {
            int index = orderTaskDatas.FindIndex(item => item.orderID == orderID);
            if (index != -1)
            {
                orderTaskDatas.RemoveAt(index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike OnInit, this adds the blueprint to the unlocked cache whatever its bpState is.
        /// </summary>
        public void AddBlueprintData(int bpID,BlueprintData bpData)
        {
            blueprintDatas[bpID] = bpData;

            AddUnlockBlueprint(bpData);
        }
        
        public BlueprintData GetBlueprintData(int bpID)
        {
            // Yields the type's default when bpID has no entry.
            blueprintDatas.TryGetValue(bpID, out var data);
            return data;
        }

        /// <summary>
        /// Returns the live cache, so it reflects later AddUnlockBlueprint calls.
        /// </summary>
        public IReadOnlyList<BlueprintData> GetAllUnlockedBlueprint()
        {
            return mUnlockBlueprints;
        }
    }
}
