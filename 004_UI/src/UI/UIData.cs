/*
 * Small data holders handed to UI code; the affix improvement record orders by its priority field
 * alone, so sorting a list of them puts the lowest priority first.
 */
using GameCommon;
using Logic;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{

    public class AffixImproveData : IComparable<AffixImproveData>
    {
        public int affixId;
        public int attrId;
        public int fromValue;
        public int toValue;
        public int diff;
        public int priority;

        public int CompareTo(AffixImproveData other)
        {
            // Compares priority only, so equal priorities tie regardless of affix or value.
            return this.priority.CompareTo(other.priority);
        }
    }

    public class WorldTrendFunctionUnlockInfo
    {
        public string Name { set; get; }
        public string Desc { set; get; }
        public string DK { set; get; }
    }

    public class UIChestData : UIData
    {
        public int ChestID { get; set; }
        public int TabIdx { get; set; }
    }
}
