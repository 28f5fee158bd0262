/*
 * Decodes one research row made of scalar fields 1 to 6, five packed int lists in fields 7 to 11,
 * and two int-to-int maps in fields 12 and 13. The lists are collected in pooled List<int> buffers
 * while the tag loop runs. They are copied into arrays at the end, because the pooled wrappers are
 * disposed when the constructor exits. The maps are plain dictionaries handed straight to the
 * properties, and unknown fields are skipped.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
    //研究订单表
    public sealed class CResearchCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        public int ResearchID { get; }
        
        public int Level { get; }
        
        /// <summary>
        /// Read with ReadInt64 from field 4 (tag 32), so values beyond the int range are kept.
        /// </summary>
        public long GoldValue { get; }
        
        public int Power { get; }
        
        /// <summary>
        /// Field 6 (tag 48), also 64-bit; the shown code attaches no unit to it.
        /// </summary>
        public long UpgradeTime { get; }
        
        public IReadOnlyList<int> ResearchParameter { get; }
        
        public IReadOnlyList<int> RequireTech { get; }
        
        public IReadOnlyList<int> RequireBuilding { get; }
        
        public IReadOnlyList<int> UpItem { get; }
        
        /// <summary>
        /// Kept as a separate list from UpItem; the shown code does not pair the two or check that
        /// their lengths match.
        /// </summary>
        public IReadOnlyList<int> ItemNum { get; }
        
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        
        /// <summary>
        /// Built from field 13 entries; like AffixInfos, it is not derived from UpItem and ItemNum.
        /// </summary>
        public IReadOnlyDictionary<int, int> UpItemInfos { get; }
        

        /// <summary>
        /// Scalar fields left out of the data keep the 0 they are set to here.
        /// </summary>
        public CResearchCfg(CodedInputStream reader)
        {
            ID = 0;
            ResearchID = 0;
            Level = 0;
            GoldValue = 0;
            Power = 0;
            UpgradeTime = 0;
            // Each using declaration disposes its wrapper at the end of the constructor, after the
            // ToArray copies below, so the lists themselves must not be handed to the properties.
            using var researchParameterWrapper = ListPool<int>.Get(out var researchParameter);
            using var requireTechWrapper = ListPool<int>.Get(out var requireTech);
            using var requireBuildingWrapper = ListPool<int>.Get(out var requireBuilding);
            using var upItemWrapper = ListPool<int>.Get(out var upItem);
            using var itemNumWrapper = ListPool<int>.Get(out var itemNum);
            var affixInfos = new Dictionary<int, int>();
            var upItemInfos = new Dictionary<int, int>();
            

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ResearchID = reader.ReadInt32();
                        break;
                    case 24:
                        Level = reader.ReadInt32();
                        break;
                    case 32:
                        GoldValue = reader.ReadInt64();
                        break;
                    case 40:
                        Power = reader.ReadInt32();
                        break;
                    case 48:
                        UpgradeTime = reader.ReadInt64();
                        break;
                    
                    case 58:
                        // Packed encoding: field 7 arrives as one length-delimited block (tag 58 =
                        // 7<<3 | 2) of varints, read until the block's limit is reached. Example:
                        // block bytes 03 0A 64 give 3, 10, 100. A field 7 sent unpacked (tag 56)
                        // falls to the default branch and is skipped.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                // A repeated field 7 block appends to the same list rather than
                                // replacing it.
                                researchParameter.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                        
                    
                    case 66:
                        // Field 8 (tag 66), read with the same packed method as field 7.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                requireTech.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                        
                    
                    case 74:
                        // Field 9 (tag 74), packed like the others.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                requireBuilding.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                        
                    
                    case 82:
                        // Field 10 (tag 82), packed; elements keep the order in which they appear
                        // in the data.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                upItem.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                        
                    
                    case 90:
                        // Field 11 (tag 90), packed and read into its own list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element = reader.ReadInt32();
                                itemNum.Add(element);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                        
                    
                    case 98:
                        // Map entry for field 12: the key is entry field 1 and the value entry
                        // field 2, both defaulting to 0. A repeated key throws from
                        // Dictionary.Add.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                        
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            affixInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 106:
                        // Field 13 entries use the same layout and rules as field 12.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                        
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            upItemInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        // Unknown tags are skipped, so rows carrying extra columns still decode.
                        reader.SkipLastField();
                        break;
                }
            }
            // ToArray copies the pooled contents into fresh arrays; an absent list field yields an
            // empty array, not null.
            this.ResearchParameter = researchParameter.ToArray();
            this.RequireTech = requireTech.ToArray();
            this.RequireBuilding = requireBuilding.ToArray();
            this.UpItem = upItem.ToArray();
            this.ItemNum = itemNum.ToArray();
            // The dictionaries are not pooled, so they are assigned as built.
            this.AffixInfos = affixInfos;
            this.UpItemInfos = upItemInfos;
        }
    }
}
