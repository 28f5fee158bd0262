/*
 * Maps a sold item to dining behaviour settings. The item id resolves to its item config, then to
 * that config's blueprint, and the blueprint's Type selects the Category with the same type.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;

namespace Render.AI
{
    [CreateAssetMenu(menuName = "Assets/X3/AI/DiningConfig", fileName = "DiningConfig", order = 0)]
    public class DiningConfig : ScriptableObject
    {
        /// <summary>
        /// Settings for one blueprint type. type is matched against the blueprint Type, and the
        /// list fields start empty on new instances.
        /// </summary>
        [Serializable]
        public class Category
        {
            public int type;
            public bool putDownProp;
            public string moveAnimName;
            public string sitDownAnimName;
            public string standUpAnimName;
            public float eatDuration;
            public List<GARBEZO.DisplayKeyRef> foodDisplayKeys = new List<GARBEZO.DisplayKeyRef>();
            public List<string> eatAnimNames = new List<string>();
        }

        [SerializeField] private List<Category> categories = new List<Category>();
        [SerializeField] private List<int> diningTableCfgIDs = new List<int>();

        public IReadOnlyList<int> DiningTableCfgIDs => diningTableCfgIDs;

        /// <summary>
        /// Returns null when the item config is missing, when the blueprint config is missing, or
        /// when no category has that type.
        /// </summary>
        public Category GetCategoryWithItemID(long itemID)
        {
            CItemCfg itemCfg = CItem.I(ItemUtils.GetItemCfgID(itemID));
            if (itemCfg != null)
            {
                CBlueprintsCfg blueprintCfg = CBlueprints.I(itemCfg.Blueprint);
                if (blueprintCfg != null)
                {
                    return GetCategoryWithType(blueprintCfg.Type);
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan in list order, so when two categories share a type the first one listed
        /// wins.
        /// </summary>
        public Category GetCategoryWithType(int type)
        {
            foreach (Category category in categories)
            {
                if (category.type == type)
                {
                    return category;
                }
            }

            return null;
        }
    }
}
