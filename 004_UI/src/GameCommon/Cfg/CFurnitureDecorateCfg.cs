/*
 * Holds one furniture-decoration row decoded from a nested protobuf message; CFurnitureDecorate
 * creates one for each Configs entry. The constructor presets every property to 0 or an empty
 * string, then loops over tags. It overwrites each field present and collects three packed lists
 * and two int maps. When the stream ends, the lists are frozen into arrays and the maps are
 * published directly. Name, Desc and SourceDesc are looked up on first read from text keys built
 * with ID, then cached.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFurnitureDecorateCfg : ICfgProtoBase
    {
        private string mName;
        private string mDesc;
        private string mSourceDesc;
        public int ID { get; }
        public int Type { get; }
        public string DKPrefabs { get; }
        public IReadOnlyList<int> Size { get; }
        public string Icon { get; }
        public int ShowLevel { get; }
        public int UnlockLevel { get; }
        public int FunctionID { get; }
        public int CurrencyID { get; }
        public IReadOnlyList<long> CurrencyValue { get; }
        public int Prestige { get; }
        public int GiftId { get; }
        public int MaxVisitors { get; }
        public int Group { get; }
        public int Occupy { get; }
        public int NumMax { get; }
        /// <summary>
        /// The only float field, read as fixed32 from field 19.
        /// </summary>
        public float GainEnergy { get; }
        public int LikeNum { get; }
        public int Building { get; }
        public int BuildingLv { get; }
        public int EnergyCap { get; }
        public int UnlockPlot { get; }
        public int RewardID { get; }
        /// <summary>
        /// Read as a 64-bit varint from field 26, unlike the other scalars, which are int32.
        /// </summary>
        public long RewardTime { get; }
        public int RewardMax { get; }
        public int Power { get; }
        public int ShowTime { get; }
        public int ShowType { get; }
        public IReadOnlyList<int> FurnitureSkin { get; }
        public int PropType { get; }
        public int PropNum { get; }
        [ClientOnly]
        public string HeroShow { get; }
        public int Pack { get; }
        /// <summary>
        /// Per-row map from field 37. It is empty, not null, when the row has none.
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        public IReadOnlyDictionary<int, int> PowerAffixInfos { get; }

        /// <summary>
        /// Tags are (field &lt;&lt; 3) | wire type: 8 is field 1 as a varint, 42 is field 5 as a
        /// string, 157 is field 19 as fixed32, and 258 is field 32, length-delimited. Fields 2, 3,
        /// 29 and any other unlisted number fall through to SkipLastField.
        /// </summary>
        public CFurnitureDecorateCfg(CodedInputStream reader)
        {
            DKPrefabs = "";
            Icon = "";
            HeroShow = "";
            ID = 0;
            Type = 0;
            DKPrefabs = "";
            // The pooled lists live until the constructor exits. Their contents are copied into
            // arrays at the end.
            using var tmp_Size = Pool.ListPool<int>.Get(out var tmp_listSize);
            Icon = "";
            ShowLevel = 0;
            UnlockLevel = 0;
            FunctionID = 0;
            CurrencyID = 0;
            // CurrencyValue elements are read as int64, so this pool list is typed long.
            using var tmp_CurrencyValue = Pool.ListPool<long>.Get(out var tmp_listCurrencyValue);
            Prestige = 0;
            GiftId = 0;
            MaxVisitors = 0;
            Group = 0;
            Occupy = 0;
            NumMax = 0;
            GainEnergy = 0;
            LikeNum = 0;
            Building = 0;
            BuildingLv = 0;
            EnergyCap = 0;
            UnlockPlot = 0;
            RewardID = 0;
            RewardTime = 0;
            RewardMax = 0;
            Power = 0;
            ShowTime = 0;
            ShowType = 0;
            using var tmp_FurnitureSkin = Pool.ListPool<int>.Get(out var tmp_listFurnitureSkin);
            PropType = 0;
            PropNum = 0;
            HeroShow = "";
            Pack = 0;
            var tmp_AffixInfos = new Dictionary<int, int>();
            var tmp_PowerAffixInfos = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //ID
                        ID = reader.ReadInt32();
                        break;
                    case 32: //Type
                        Type = reader.ReadInt32();
                        break;
                    case 42: //DKPrefabs
                        // Interned so that rows naming the same prefab share one string.
                        DKPrefabs = string.Intern(reader.ReadString());
                        break;
                    case 50: //Size
                        if (reader.ReadMessageStart())
                        {
                            // Size is packed: varints are read until the nested limit. An absent
                            // field leaves an empty array.
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listSize.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 58: //Icon
                        Icon = string.Intern(reader.ReadString());
                        break;
                    case 64: //ShowLevel
                        ShowLevel = reader.ReadInt32();
                        break;
                    case 72: //UnlockLevel
                        UnlockLevel = reader.ReadInt32();
                        break;
                    case 80: //FunctionID
                        FunctionID = reader.ReadInt32();
                        break;
                    case 88: //CurrencyID
                        CurrencyID = reader.ReadInt32();
                        break;
                    case 98: //CurrencyValue
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                // Each element is a 64-bit varint. For example, a packed field
                                // holding 100 and 250 yields CurrencyValue [100, 250].
                                long tmp_val = reader.ReadInt64();
                                tmp_listCurrencyValue.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 104: //Prestige
                        Prestige = reader.ReadInt32();
                        break;
                    case 112: //GiftId
                        GiftId = reader.ReadInt32();
                        break;
                    case 120: //MaxVisitors
                        MaxVisitors = reader.ReadInt32();
                        break;
                    case 128: //Group
                        Group = reader.ReadInt32();
                        break;
                    case 136: //Occupy
                        Occupy = reader.ReadInt32();
                        break;
                    case 144: //NumMax
                        NumMax = reader.ReadInt32();
                        break;
                    // Tag 157 requires wire type 5. If field 19 were encoded as a varint, the tag
                    // would be 152, which no case matches, so GainEnergy would stay 0.
                    case 157: //GainEnergy
                        GainEnergy = reader.ReadFloat();
                        break;
                    case 160: //LikeNum
                        LikeNum = reader.ReadInt32();
                        break;
                    case 168: //Building
                        Building = reader.ReadInt32();
                        break;
                    case 176: //BuildingLv
                        BuildingLv = reader.ReadInt32();
                        break;
                    case 184: //EnergyCap
                        EnergyCap = reader.ReadInt32();
                        break;
                    case 192: //UnlockPlot
                        UnlockPlot = reader.ReadInt32();
                        break;
                    case 200: //RewardID
                        RewardID = reader.ReadInt32();
                        break;
                    case 208: //RewardTime
                        RewardTime = reader.ReadInt64();
                        break;
                    case 216: //RewardMax
                        RewardMax = reader.ReadInt32();
                        break;
                    case 224: //Power
                        Power = reader.ReadInt32();
                        break;
                    case 240: //ShowTime
                        ShowTime = reader.ReadInt32();
                        break;
                    case 248: //ShowType
                        ShowType = reader.ReadInt32();
                        break;
                    // From field 32 onward the tags exceed 255 but still fit the uint tag; 258 is
                    // field 32, packed.
                    case 258: //FurnitureSkin
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listFurnitureSkin.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 264: //PropType
                        PropType = reader.ReadInt32();
                        break;
                    case 272: //PropNum
                        PropNum = reader.ReadInt32();
                        break;
                    case 282: //HeroShow
                        // HeroShow is interned like the other strings; it stays empty when field
                        // 35 is absent.
                        HeroShow = string.Intern(reader.ReadString());
                        break;
                    case 288: //Pack
                        Pack = reader.ReadInt32();
                        break;
                    case 298: //AffixInfos
                        if (reader.ReadMessageStart())
                        {
                            // A missing Key or Value reads as 0. Dictionary.Add throws if the same
                            // affix key appears twice in one row, failing the whole table load.
                            int tmp_keyAffixInfos = 0;
                            int tmp_valAffixInfos = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keyAffixInfos = reader.ReadInt32();
                                        break;
                                    case 16: //Value
                                        tmp_valAffixInfos = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmp_AffixInfos.Add(tmp_keyAffixInfos, tmp_valAffixInfos);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 306: //PowerAffixInfos
                        if (reader.ReadMessageStart())
                        {
                            // Same entry layout and duplicate rule as AffixInfos, read from field
                            // 38.
                            int tmp_keyPowerAffixInfos = 0;
                            int tmp_valPowerAffixInfos = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keyPowerAffixInfos = reader.ReadInt32();
                                        break;
                                    case 16: //Value
                                        tmp_valPowerAffixInfos = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmp_PowerAffixInfos.Add(tmp_keyPowerAffixInfos, tmp_valPowerAffixInfos);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Copies into arrays before the pooled lists are disposed. The maps are assigned
            // without copying.
            Size = tmp_listSize.ToArray();
            CurrencyValue = tmp_listCurrencyValue.ToArray();
            FurnitureSkin = tmp_listFurnitureSkin.ToArray();
            AffixInfos = tmp_AffixInfos;
            PowerAffixInfos = tmp_PowerAffixInfos;
        }

        /// <summary>
        /// Example: ID 42 gives the key TXT_FurnitureDecorate_Name_42. The helper result is cached
        /// in mName, and a null result would be looked up again on every read.
        /// </summary>
        public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureDecorate_Name_{ID}")));
        /// <summary>
        /// Same lazy, null-checked cache as Name, keyed by the Desc text key and ID.
        /// </summary>
        public string Desc => mDesc ?? (mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureDecorate_Desc_{ID}")));
        /// <summary>
        /// Same lazy pattern with the SourceDesc key, cached in mSourceDesc.
        /// </summary>
        public string SourceDesc => mSourceDesc ?? (mSourceDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureDecorate_SourceDesc_{ID}")));
    }
}
