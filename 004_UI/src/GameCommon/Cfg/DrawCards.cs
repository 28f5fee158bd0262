/*
 * Loads the DrawCards table from a protobuf-encoded asset. Alongside the row map keyed by ID, it
 * reads several lookup tables. Two map an integer to a CListInt32InnerMessage list (CardPoolIDs,
 * TimeCycleIndexIds), MaxStartCount maps an integer to an integer, and CardPoolTypes,
 * AllTicketItemIDs and AllTimeCycleIDs are flat integer lists. The CDrawCards constructor routes
 * each top-level tag into a temporary collection and publishes them all once the stream is
 * exhausted, sending row bytes to CDrawCardsCfg and list bytes to CListInt32InnerMessage. Each
 * CDrawCardsCfg row reads scalars, strings, six packed integer lists and an integer map, and
 * resolves its display texts lazily from its ID.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDrawCards : ConfigBase<CDrawCards, CDrawCardsCfg, int>, IConfig<CDrawCardsCfg, int>
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DrawCards.bytes";
        public const string FileName = "DrawCards.bytes";
        private static CDrawCards sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CDrawCardsCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> CardPoolIDs { get; }
        public IReadOnlyList<int> CardPoolTypes { get; }
        public IReadOnlyList<int> AllTicketItemIDs { get; }
        public IReadOnlyDictionary<int, int> MaxStartCount { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TimeCycleIndexIds { get; }
        public IReadOnlyList<int> AllTimeCycleIDs { get; }
        /// <summary>
        /// Top-level fields by tag are: 8 count, 18 rows, 26 CardPoolIDs entries, 34 CardPoolTypes,
        /// 42 AllTicketItemIDs, 50 MaxStartCount entries, 58 TimeCycleIndexIds entries, 66
        /// AllTimeCycleIDs. Each tag is the field number times 8 plus the wire type, so 58 = 7 × 8
        /// + 2. Any other tag is skipped.
        /// </summary>
        public CDrawCards(CodedInputStream reader)
        {
            CfgCount = default(int);
            Dictionary<int, CDrawCardsCfg> tempConfigs = new Dictionary<int, CDrawCardsCfg>();        
            Dictionary<int, CListInt32InnerMessage> tempCardPoolIDs = new Dictionary<int, CListInt32InnerMessage>();     
            // These pooled lists collect the packed fields during parsing. Their handles are
            // disposed when the constructor returns, after ToArray has copied the contents into
            // the published properties.
            using var luacardPoolTypesPool_ = ListPool<int>.Get(out List<int> cardPoolTypesPool_);
            using var luaallTicketItemIDsPool_ = ListPool<int>.Get(out List<int> allTicketItemIDsPool_);
            Dictionary<int, int> tempMaxStartCount = new Dictionary<int, int>();    
            Dictionary<int, CListInt32InnerMessage> tempTimeCycleIndexIds = new Dictionary<int, CListInt32InnerMessage>();     
            using var luaallTimeCycleIDsPool_ = ListPool<int>.Get(out List<int> allTimeCycleIDsPool_);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Only the row dictionary is presized, and only while it is still empty. A
                        // count of 200 read first gives capacity 200, while the other collections
                        // grow as entries arrive.
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new Dictionary<int, CDrawCardsCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CDrawCardsCfg value = default(CDrawCardsCfg);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CDrawCardsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A row entry with no key lands under 0, and one with no value is
                            // stored as null. A duplicate key throws from Add and ends the load.
                            tempConfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        // CardPoolIDs entry: the key is in field 1, and the value is a nested
                        // message parsed by CListInt32InnerMessage and closed by ReadMessageEnd.
                        // An entry without a value maps its key to null.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CListInt32InnerMessage value = default(CListInt32InnerMessage);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tempCardPoolIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // Reads int32 values until the packed block ends. A second block for
                            // the same field appends after the first.
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                cardPoolTypesPool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                allTicketItemIDsPool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 50:
                        // MaxStartCount entries hold two varints, the key in field 1 and the value
                        // in field 2 (tag 16). Either one missing reads as 0, so an entry carrying
                        // only key 5 becomes 5 → 0.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            int value = default(int);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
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
                            // A duplicate key throws here, as it does for the row map.
                            tempMaxStartCount.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 58:
                        // Same entry layout as CardPoolIDs, but filling TimeCycleIndexIds.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CListInt32InnerMessage value = default(CListInt32InnerMessage);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tempTimeCycleIndexIds.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 66:
                        if (reader.ReadMessageStart())
                        {
                            // AllTimeCycleIDs is field 8, read in the same packed form as
                            // CardPoolTypes.
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                allTimeCycleIDsPool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Properties are set only after the loop ends. Dictionaries are exposed as built,
            // while the list fields are copied into arrays because their pooled lists are released
            // when the constructor returns.
            Configs = tempConfigs;
            CardPoolIDs = tempCardPoolIDs;
            CardPoolTypes = cardPoolTypesPool_.ToArray();
            AllTicketItemIDs = allTicketItemIDsPool_.ToArray();
            MaxStartCount = tempMaxStartCount;
            TimeCycleIndexIds = tempTimeCycleIndexIds;
            AllTimeCycleIDs = allTimeCycleIDsPool_.ToArray();
        }
        /// <summary>
        /// Loaded from AssetPath on first use and cached in sInstance.
        /// </summary>
        public static CDrawCards Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 静态
        /// </summary>
        public static CDrawCardsCfg I(int typeID)
        {
            // A missing ID returns null rather than throwing.
            if (!Instance.Configs.TryGetValue(typeID, out CDrawCardsCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Swaps in a newly created instance. Rows already handed out keep referring to the old
            // data.
            sInstance = CreateInstance(AssetPath);
        }
    }

    ///DrawCards表源定义:
    ///抽卡
    public sealed class CDrawCardsCfg : ICfgProtoBase
    {
        ///主键
        public int ID { get; }
        ///本类型最大抽卡次数
        public int Time { get; }
        ///英雄ID
        public int Hero { get; }
        [ClientOnly]
        ///动画
        public string Spine { get; } = "";
        [ClientOnly]
        ///界面背景图片
        public string BgImg { get; } = "";
        ///主题图片
        public string ThemeImg { get; }
        ///抽取消耗类型1指定2列表
        public int CostType { get; }
        ///列表类型抽取消耗数量跟折扣后数量相同指定类型抽取消耗数量只取这里策划配置和打折后的数量取高
        public int CostNum { get; }
        ///UTC+0免费时间UTC
        public long TimeFree { get; }
        ///指定移除列表数量不足移除后可以打折的次数移除后无法打折169无限次0不限制的话客户端拿的是0-无限次
        public int Sale { get; }
        ///卡池个数0无卡池组件
        public int CardPools { get; }
        ///奖池类型1奖池消耗卡池无保底2奖池消耗卡池不消耗保底计数3奖池消耗卡池有自己不同于玩法的保底
        public int PoolsType { get; }
        ///较前保底次数重置
        public int StartCount { get; }
        [ClientOnly]
        ///单次抽取概率
        public int Odds { get; }
        ///卡池组ID
        public int PoolGroup { get; }
        ///大保底抽卡组第一段
        public IReadOnlyList<int> Floors1 { get; }
        ///大保底抽卡组概率重置第一段
        public IReadOnlyList<int> FloorsReset1 { get; }
        ///大保底抽卡组第二段
        public IReadOnlyList<int> Floors2 { get; }
        ///大保底抽卡组概率重置第二段
        public IReadOnlyList<int> FloorsReset2 { get; }
        ///大保底抽卡组第三段
        public IReadOnlyList<int> Floors3 { get; }
        ///大保底抽卡组概率重置第三段
        public IReadOnlyList<int> FloorsReset3 { get; }
        ///展示ID
        public int ShowID { get; }
        ///关联活动ID
        public int ActvID { get; }
        ///首次打开对话ID客户端显示用服务端无打开抽卡界面点击记录
        public int FirstDiaLogue { get; }
        /// <summary>
        /// Read from field 28 (tag 224), and 0 when the row lacks it.
        /// </summary>
        public int NormalDiaLogue { get; }
        ///时间周期对应概率重置
        public IReadOnlyDictionary<int, int> ServerTimeCycles { get; }
        /// <summary>
        /// Read from field 30 (tag 240), and 0 when absent.
        /// </summary>
        public int NextStartCount { get; }
        /// <summary>
        /// Every property is reset to a default before reading, so a field missing from a row comes
        /// out as 0, an empty string, an empty list or an empty map. Fields 2, 8 and 9 have no case
        /// and are skipped along with any other unknown field.
        /// </summary>
        public CDrawCardsCfg(CodedInputStream reader)
        {
            Spine = "";
            BgImg = "";
            // ThemeImg has no initializer, unlike Spine and BgImg, so this assignment is what
            // keeps it non-null when field 7 is absent.
            ThemeImg = "";
            ID = default(int);
            Time = default(int);
            Hero = default(int);
            Spine = "";
            BgImg = "";
            ThemeImg = "";
            CostType = default(int);
            CostNum = default(int);
            TimeFree = default(long);
            Sale = default(int);
            CardPools = default(int);
            PoolsType = default(int);
            StartCount = default(int);
            Odds = default(int);
            PoolGroup = default(int);
            // Six pooled lists gather the packed Floors and FloorsReset fields. Each is copied to
            // an array at the end, and its handle is disposed when the constructor returns.
            using var luafloors1Pool_ = ListPool<int>.Get(out List<int> floors1Pool_);
            using var luafloorsReset1Pool_ = ListPool<int>.Get(out List<int> floorsReset1Pool_);
            using var luafloors2Pool_ = ListPool<int>.Get(out List<int> floors2Pool_);
            using var luafloorsReset2Pool_ = ListPool<int>.Get(out List<int> floorsReset2Pool_);
            using var luafloors3Pool_ = ListPool<int>.Get(out List<int> floors3Pool_);
            using var luafloorsReset3Pool_ = ListPool<int>.Get(out List<int> floorsReset3Pool_);
            ShowID = default(int);
            ActvID = default(int);
            FirstDiaLogue = default(int);
            NormalDiaLogue = default(int);
            // ServerTimeCycles is built in a plain dictionary and exposed as is.
            Dictionary<int, int> tempServerTimeCycles = new Dictionary<int, int>();      
            NextStartCount = default(int);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        Time = reader.ReadInt32();
                        break;
                    case 32:
                        Hero = reader.ReadInt32();
                        break;
                    case 42:
                        // String fields 5 to 7 are interned, so rows naming the same asset share
                        // one string instance.
                        Spine = string.Intern(reader.ReadString());
                        break;
                    case 50:
                        BgImg = string.Intern(reader.ReadString());
                        break;
                    case 58:
                        ThemeImg = string.Intern(reader.ReadString());
                        break;
                    case 80:
                        CostType = reader.ReadInt32();
                        break;
                    case 88:
                        CostNum = reader.ReadInt32();
                        break;
                    case 96:
                        // TimeFree is the only 64-bit field in the row.
                        TimeFree = reader.ReadInt64();
                        break;
                    case 104:
                        Sale = reader.ReadInt32();
                        break;
                    case 112:
                        CardPools = reader.ReadInt32();
                        break;
                    case 120:
                        PoolsType = reader.ReadInt32();
                        break;
                    case 128:
                        // From field 16 on, tags are 128 or more and take two bytes as varints.
                        // ReadTag returns the decoded number, so the cases still compare against
                        // plain values such as 128 = 16 × 8 + 0.
                        StartCount = reader.ReadInt32();
                        break;
                    case 136:
                        Odds = reader.ReadInt32();
                        break;
                    case 144:
                        PoolGroup = reader.ReadInt32();
                        break;
                    // Tags 154 to 194 step by 8, which covers fields 19 to 24. Each is a packed
                    // int32 block, filling Floors1, FloorsReset1, Floors2, FloorsReset2, Floors3
                    // and FloorsReset3 in that order.
                    case 154:
                        if (reader.ReadMessageStart())
                        {
                            // Reads until the packed block is used up. Repeated blocks of one
                            // field append, so [1, 2] followed by [3] gives Floors1 [1, 2, 3].
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floors1Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 162:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floorsReset1Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 170:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floors2Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 178:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floorsReset2Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 186:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floors3Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 194:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value_ = default(int);                           
                                value_ = reader.ReadInt32();
                                floorsReset3Pool_.Add(value_);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 200:
                        ShowID = reader.ReadInt32();
                        break;
                    case 208:
                        ActvID = reader.ReadInt32();
                        break;
                    case 216:
                        FirstDiaLogue = reader.ReadInt32();
                        break;
                    case 224:
                        NormalDiaLogue = reader.ReadInt32();
                        break;
                    case 234:
                        // Field 29 entry with the key in field 1 and the value in field 2, both
                        // varints. A missing part reads as 0, and a duplicate key throws from Add.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            int value = default(int);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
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
                            tempServerTimeCycles.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 240:
                        NextStartCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // ToArray copies each pooled list, so the arrays outlive the lists' return to the
            // pool. A field never present gives an empty array.
            Floors1 = floors1Pool_.ToArray();
            FloorsReset1 = floorsReset1Pool_.ToArray();
            Floors2 = floors2Pool_.ToArray();
            FloorsReset2 = floorsReset2Pool_.ToArray();
            Floors3 = floors3Pool_.ToArray();
            FloorsReset3 = floorsReset3Pool_.ToArray();
            ServerTimeCycles = tempServerTimeCycles;
        }
        /// <summary>
        /// PoolsName is resolved from ID on first read. ID 3 gives the key
        /// TXT_DrawCards_PoolsName_3, which is passed through
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is cached in this field.
        /// </summary>
        private string mPoolsName;
        ///抽卡名称
        public string PoolsName => mPoolsName ?? (mPoolsName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_DrawCards_PoolsName_{this.ID}")));
        /// <summary>
        /// Same lazy lookup as PoolsName, built on the TXT_DrawCards_Slogan_ prefix.
        /// </summary>
        private string mSlogan;
        ///宣传语
        public string Slogan => mSlogan ?? (mSlogan = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_DrawCards_Slogan_{this.ID}")));
    }
}
