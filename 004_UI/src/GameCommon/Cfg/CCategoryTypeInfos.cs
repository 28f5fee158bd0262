/*
 * Decodes a map from int to CCategoryInfos. Each field 1 occurrence is a nested entry with a
 * varint key and a further nested message that is handed to the CCategoryInfos constructor, so
 * decoding goes one level deeper per value. The finished dictionary is exposed as CategoryInfos.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CCategoryTypeInfos.cs
    /// 对应 CCategoryTypeInfos
    /// </summary>
    public sealed class CCategoryTypeInfos : ICfgProtoBase
    {
        /// <summary>
        /// 配置数据, 对应 CCategoryInfos
        /// </summary>
        public IReadOnlyDictionary<int, CCategoryInfos> CategoryInfos { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CCategoryTypeInfos(CodedInputStream reader)
        {
            var tempV2 = new Dictionary<int, CCategoryInfos>();
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        var key = 0;
                        // CCategoryInfos is a class, so an entry without a value field stores null
                        // under its key.
                        var value = default(CCategoryInfos);

                        while ((tag = reader.ReadTag()) != 0)
                        {
                            switch (tag)
                            {
                                case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }

                                case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The CCategoryInfos constructor scans only the nested
                                            // value section, and ReadMessageEnd then returns to
                                            // the entry level.
                                            value = new CCategoryInfos(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                            }
                        }
                        // Add throws ArgumentException when two entries share a key, so the whole
                        // map fails to build.
                        tempV2.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else
                {
                    // Top-level fields other than 1 are skipped.
                    reader.SkipLastField();
                }
            }
            CategoryInfos = tempV2;
        }
    }
}
