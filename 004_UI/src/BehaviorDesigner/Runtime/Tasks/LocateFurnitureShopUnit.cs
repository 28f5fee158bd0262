/*
 * Switches the build system to edit mode, opens the furniture home and shop windows, and writes
 * one furniture entry's item path into overrideFurnitureItemPath for later guide nodes. With
 * useCfgID, the shop selects that config and the task succeeds only if the player has it unlocked.
 * Otherwise the shop selects the furniture type, and the first config FurnitureShop.GetShowConfig
 * returns for that type is used. Edit mode and the windows remain even when the task fails.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using EasyBuildSystem.Features;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("显示家具商店界面并选中指定家具")]
    [TaskCategory("Custom/Action")]
    public class LocateFurnitureShopUnit : Action
    {
        [SerializeField]
        [Tooltip("true:使用furnitureCfgID, false:使用furnitureType")]
        private bool useCfgID;

        [SerializeField]
        private SharedInt furnitureCfgID;

        [SerializeField]
        private SharedInt furnitureType;

        [SerializeField]
        private string furnitureItemPathFormat;

        [SerializeField]
        private SharedString overrideFurnitureItemPath;

        public override TaskStatus OnUpdate()
        {
            var furnitureMeta = G.Player?.GetMeta<FurnitureMeta>();
            if (furnitureMeta == null)
            {
                return TaskStatus.Failure;
            }
            // Edit mode is entered before either window opens.
            BuildManager.ChangeBuildMode(BuildMode.Edit);
            WndMgr.Show<FurnitureHome>();

            if (useCfgID)
            {
                WndMgr.Show<FurnitureShop>(new UIFurnitureShopData()
                {
                    selectFurnitureCfgID = furnitureCfgID.Value,
                });
                // Locked furniture still opens the shop with it selected, but the path is left
                // unchanged and the method returns Failure.
                if (furnitureMeta.IsUnlockFurniture(furnitureCfgID.Value))
                {
                    overrideFurnitureItemPath.Value = string.Format(furnitureItemPathFormat, furnitureCfgID.Value.ToString());
                    return TaskStatus.Success;
                }
            }
            else
            {
                WndMgr.Show<FurnitureShop>(new UIFurnitureShopData()
                {
                    selectFurnitureType = furnitureType.Value,
                });
                // The pooled list is returned when the using block ends.
                using (ListPool<CFurnitureDecorateCfg>.Get(out var itemList))
                {
                    // The first entry in the order GetShowConfig fills the list is used. An empty
                    // result means Failure.
                    UI.FurnitureShop.GetShowConfig(new List<int>() { furnitureType.Value }, itemList);
                    if (itemList.Count > 0)
                    {
                        var firstFurnitureCfg = itemList[0];
                        var furnitureCfgID = firstFurnitureCfg.ID;
                        // furnitureItemPathFormat receives the config ID as {0}. For example,
                        // "Content/Item_{0}" with ID 2001 gives "Content/Item_2001".
                        overrideFurnitureItemPath.Value = string.Format(furnitureItemPathFormat, furnitureCfgID.ToString());
                        return TaskStatus.Success;
                    }
                }
            }

            return TaskStatus.Failure;
        }
    }
}
