/*
 * Loads the slider-bubble table from SliderBubble.bytes and exposes it through a singleton created
 * on first use. The CSliderBubble constructor walks the top-level message. An optional count sets
 * the starting size of Configs, and repeated map entries fill Configs (ID to CSliderBubbleCfg) and
 * Item2Ids (key to CListInt32InnerMessage); unknown tags are skipped. Each CSliderBubbleCfg is
 * decoded from the same reader while that reader sits inside its entry's value block. The static
 * helpers I, Count and ContainsKey all go through Instance, so whichever runs first triggers
 * loading, and Reload puts a freshly built instance in its place.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 滑动礼包
    /// </summary>
    public sealed class CSliderBubble : ConfigBase<CSliderBubble, CSliderBubbleCfg, int>, IConfig<CSliderBubbleCfg, int>
    {
        /// <summary>
        /// Instance and Reload pass this path to CreateInstance; FileName names the same file
        /// without the folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/SliderBubble.bytes";
        public const string FileName = "SliderBubble.bytes";


        /// <summary>
        /// In this constructor the count only sets the starting size of Configs; nothing here
        /// compares it with the number of entries actually read.
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CSliderBubbleCfg> Configs { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> Item2Ids { get; }

        public CSliderBubble(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            CfgCount = 0;
            var Configs_Temp = new Dictionary<int, CSliderBubbleCfg>();
            var Item2Ids_Temp = new Dictionary<int, CListInt32InnerMessage>();

            uint t;
            while ((t = reader.ReadTag()) != 0)
            {

                switch (t) 
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is resized only when the count is positive and no entry
                        // has been added yet. For example, a CfgCount of 50 read first gives a
                        // dictionary with room for 50, while a count that arrives after some
                        // entries is stored but leaves the dictionary as it is.
                        if (CfgCount > 0 && Configs_Temp.Count == 0)
                        {
                            Configs_Temp = new Dictionary<int, CSliderBubbleCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {

                            // Entry defaults: a missing key becomes 0, and a missing value puts
                            // null into the dictionary.
                            int Configs_TempKey = 0;
                            CSliderBubbleCfg Configs_TempVal = null;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        Configs_TempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The nested constructor reads fields until ReadTag
                                            // returns 0 at the end of the value block.
                                            // ReadMessageEnd then closes that block, so the entry
                                            // loop goes on with the next field of the entry.
                                            Configs_TempVal = new CSliderBubbleCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key makes Add throw, so a duplicate ID in the data aborts
                            // loading.
                            Configs_Temp.Add(Configs_TempKey, Configs_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 26:
                        if (reader.ReadMessageStart())
                        {

                            // Item2Ids entries follow the same key/value layout as Configs, but
                            // their values are decoded as CListInt32InnerMessage.
                            int Item2Ids_TempKey = 0;
                            CListInt32InnerMessage Item2Ids_TempVal = null;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        Item2Ids_TempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            Item2Ids_TempVal = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // As with Configs, a duplicate key throws, and an entry without a
                            // value stores null.
                            Item2Ids_Temp.Add(Item2Ids_TempKey, Item2Ids_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // The dictionaries are exposed only through read-only interfaces, and no code here
            // changes them after this point.
            Configs = Configs_Temp;
            Item2Ids = Item2Ids_Temp;
            #endregion 默认值初始化赋值
        }
        
        private static CSliderBubble sInstance;
        /// <summary>
        /// Built from AssetPath on first access. Reload replaces it, but any reference already
        /// taken to the old instance or to its configs keeps the old data.
        /// </summary>
        public static CSliderBubble Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null instead of throwing when the ID is not in Configs, so callers have to check
        /// the result.
        /// </summary>
        public static CSliderBubbleCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID, out var value))
                return value;
                
            return null;
        }
        
    
        /// <summary>
        /// Counts the entries actually decoded, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Rebuilds the table every time it is called; the next Instance access returns the new
        /// object.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// One slider-bubble row, decoded from the value block of a Configs entry; every property is
    /// fixed after construction.
    /// </summary>
    public sealed class CSliderBubbleCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        #pragma warning disable 0169 // CS0169   警告消除
        [ClientOnly]
        public string DKHead { get; }
        #pragma warning restore 0169 //   CS0169   警告消除
        
        public int ItemID { get; }
        
        #pragma warning disable 0169 // CS0169   警告消除
        [ClientOnly]
        public string DKItemImg { get; }
        #pragma warning restore 0169 //   CS0169   警告消除
        
        public int JumpType { get; }
        
        public int UnlockType { get; }
        
        /// <summary>
        /// Read from packed field 7 (tag 58). When the field is absent this is an empty array, not
        /// null.
        /// </summary>
        public IReadOnlyList<int> UnlockCondition { get; }
        
        public int SliderMax { get; }
        
        
        public CSliderBubbleCfg(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            // Strings start as "" so that absent DK fields read as empty rather than null.
            DKHead = "";
            DKItemImg = "";
            ID = 0;
            DKHead = "";
            ItemID = 0;
            DKItemImg = "";
            JumpType = 0;
            UnlockType = 0;

            using (GameCommon.Pool.ListPool<int>.Get(out var UnlockCondition_Input))
            {
                SliderMax = 0;
                uint t;
                // Tags follow (field << 3) | wire type: 18 and 34 are the string fields 2 and 4,
                // 58 is the packed field 7, and the rest are varint ints. The loop stops when
                // ReadTag returns 0 at the end of this row's block.
                while ((t = reader.ReadTag()) != 0)
                {
                
                    switch (t) 
                    {
                        case 8:
                            ID = reader.ReadInt32();
                            break;
                        case 18:
                            DKHead = string.Intern(reader.ReadString());
                            break;
                        case 24:
                            ItemID = reader.ReadInt32();
                            break;
                        case 34:
                            DKItemImg = string.Intern(reader.ReadString());
                            break;
                        case 40:
                            JumpType = reader.ReadInt32();
                            break;
                        case 48:
                            UnlockType = reader.ReadInt32();
                            break;
                        case 58:
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var UnlockCondition_pooledValue = reader.ReadInt32();
                                    
                                    UnlockCondition_Input.Add(UnlockCondition_pooledValue);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        case 64:
                            SliderMax = reader.ReadInt32();
                            break;
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }

                // Taken while the pooled list is still inside its using block, before the list is
                // disposed.
                UnlockCondition = UnlockCondition_Input.ToArray();
            }
            #endregion 默认值初始化赋值
        }
    }
    
    
}
