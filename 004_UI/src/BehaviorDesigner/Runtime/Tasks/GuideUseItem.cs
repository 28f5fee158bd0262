/*
 * Opens the warehouse on the storage tab for an item's type with that item selected, then writes
 * the UI path of the player's item into itemPath for a later guide node. It fails when the
 * player's storage meta, the item config or the owned item is missing.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导使用道具")]
    [TaskCategory("Custom/Action")]
    public class GuideUseItem : Action
    {
        [SerializeField]
        private SharedInt itemCfgID;

        [SerializeField]
        private string path;

        [SerializeField]
        private SharedString itemPath;

        public override TaskStatus OnUpdate()
        {
            var storageMeta = G.Player?.GetMeta<StorageMeta>();
            if (storageMeta == null)
            {
                return TaskStatus.Failure;
            }

            var itemCfg = CItem.I(itemCfgID.Value);
            if (itemCfg == null)
            {
                return TaskStatus.Failure;
            }

            // Any exception from the type mapping, the window or the item lookup is caught, and
            // the method then returns Failure.
            try
            {
                var storageType = StorageConst.ItemType2StorageType(itemCfg.Type);

                WndMgr.Show<UIWarehouse>(new UIWarehouseData
                {
                    selectType = storageType,
                    selectItemCfgID = itemCfgID.Value
                });

                // The window is already open at this point, so it stays open when the player owns
                // none of the item.
                var itemData = storageMeta.GetItemDataByConfigID(itemCfgID.Value);
                if (itemData == null)
                {
                    return TaskStatus.Failure;
                }
                
                // The item data ID, not the config ID, names the node. For example, path
                // "Root/Grid" with data ID 42 gives "Root/Grid/Item_42".
                itemPath.Value = $"{path}/Item_{itemData.ID}";
               
                return TaskStatus.Success;
            }
            catch (Exception)
            {
            }
            return TaskStatus.Failure;
        }
    }
}
