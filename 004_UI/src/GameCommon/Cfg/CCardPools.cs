/*
 * Decodes the card pool table from protobuf bytes into a lazily created singleton. The constructor
 * reads a row count, rows keyed by ID, and a GroupIDs map whose values are nested int-list
 * messages. Each row is a CCardPoolsCfg holding six int fields. I, Count and ContainsKey all load
 * the table on first use through Instance, and Reload replaces it.
 */
#region ////////////////////////////// cfg message begin ///////////////////////////

#pragma warning disable 1591, 0612, 3021, 8981

using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

/// <summary>
/// CCardPools
/// </summary>
namespace GameCommon.Cfg
{
    public sealed partial class CCardPools : ConfigBase<CCardPools, CCardPoolsCfg, int>, IConfig<CCardPoolsCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/CardPools.bytes";
        public const string FileName = "CardPools.bytes";
        
        /// <summary>
        /// Null until the first Instance access or Reload; Reload replaces it wholesale.
        /// </summary>
        private static CCardPools sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 所有配置
        /// </summary>
        public IReadOnlyDictionary<int, CCardPoolsCfg> Configs { get; }
        /// <summary>
        /// <para>Type_2_GroupIDs</para>
        /// <para>例：Type 2  Group 101   内部即为101池子的ID返回列表</para>
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIDs { get; }
        
        /// <summary>
        /// Tag 8 is field 1 (row count), tag 18 is field 2 (row entries) and tag 26 is field 3
        /// (GroupIDs entries). Any other tag is skipped.
        /// </summary>
        public CCardPools(CodedInputStream reader)
        {
            CfgCount = default(int);
            var configs = new Dictionary<int, CCardPoolsCfg>();
            var groupIDs = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizes the row dictionary only when the count is positive and no row
                        // has been added yet; for example, a count of 50 read first gives capacity
                        // 50.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CCardPoolsCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Row entry: the ID key is at tag 8 and the nested row at tag 18. A
                        // missing key stays 0, and a missing row is stored as null.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CCardPoolsCfg);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
										{
											value = new CCardPoolsCfg(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated ID, which aborts the whole load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 26:
                        // GroupIDs entry: an int key at tag 8 and a CListInt32InnerMessage value
                        // at tag 18. The value stays null if tag 18 is missing.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CListInt32InnerMessage);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
										{
											value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key makes Add throw here too.
                            groupIDs.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Exposed only after the loop, as read-only views of the dictionaries built above.
            Configs = configs;
            GroupIDs = groupIDs;
        }

        /// <summary>
        /// Built on first access from AssetPath and then cached until Reload.
        /// </summary>
        public static CCardPools Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null for an unknown ID rather than throwing.
        /// </summary>
        public static CCardPoolsCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CCardPoolsCfg value))
            {
                return null;
            }
            return value;
        }
        
        public static int Count => Instance.Configs.Count;
        
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Hides the base Reload with 'new'; the next static call reads the freshly loaded table.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed partial class CCardPoolsCfg : ICfgProtoBase
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 池子组Group
        /// </summary>
        public int Group { get; }
        /// <summary>
        /// 道具类型
        /// </summary>
        public int Type { get; }
        /// <summary>
        /// 道具ID
        /// </summary>
        public int Item { get; }
        /// <summary>
        /// 道具数量
        /// </summary>
        public int Num { get; }
        /// <summary>
        /// 池子内权重
        /// </summary>
        public int Weights { get; }
        
        /// <summary>
        /// The six fields are varints at tags 8, 16, 24, 32, 40 and 48 (fields 1 to 6). Absent
        /// fields stay 0, and unknown ones are skipped.
        /// </summary>
        public CCardPoolsCfg(CodedInputStream reader)
        {
            ID = default(int);
            Group = default(int);
            Type = default(int);
            Item = default(int);
            Num = default(int);
            Weights = default(int);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        Type = reader.ReadInt32();
                        break;
                    case 32:
                        Item = reader.ReadInt32();
                        break;
                    case 40:
                        Num = reader.ReadInt32();
                        break;
                    case 48:
                        Weights = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
    }
}

#pragma warning restore 1591, 0612, 3021, 8981

#endregion ////////////////////////////// cfg message end ///////////////////////////
