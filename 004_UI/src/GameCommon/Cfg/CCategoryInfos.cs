/*
 * Decodes one category record. Field 1 repeats once per RowInfos entry, each a nested message
 * pairing an int key with a CListInt32InnerMessage, and fields 2 and 3 are the varints MinRow and
 * MaxRow. CCategoryTypeInfos constructs these objects inside its own nested sections, so the scan
 * here ends where that section ends.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CCategoryInfos.cs
    /// 对应 CCategoryInfos
    /// </summary>
    public sealed class CCategoryInfos : ICfgProtoBase
    {
        /// <summary>
        /// 行信息
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> RowInfos { get; }
        /// <summary>
        /// 最小行数
        /// </summary>
        public int MinRow { get; }
        /// <summary>
        /// 最大行数
        /// </summary>
        public int MaxRow { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CCategoryInfos(CodedInputStream reader)
        {
            // The dictionary is handed straight to RowInfos after the scan, so it is not pooled.
            var tempV2 = new Dictionary<int, CListInt32InnerMessage>();
            // Both default to 0; the loader does not compare them with each other or with the
            // RowInfos keys.
            MinRow = 0;
            MaxRow = 0;
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    // Tag 10 is field 1, length-delimited: one RowInfos entry with key in its
                    // field 1 and a nested value in its field 2. A missing key is 0 and a missing
                    // value is default.
                    if (reader.ReadMessageStart())
                    {
                        var key = 0;
                        var value = default(CListInt32InnerMessage);

                        // Runs until ReadTag returns 0 at the entry's end; the outer loop reads
                        // its own next tag afterwards.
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
                                            value = new CListInt32InnerMessage(reader);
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
                        // Add throws ArgumentException on a repeated row key, failing the whole
                        // record.
                        tempV2.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else if (tag == 16)
                {
                    // Tags 16 and 24 are fields 2 and 3 with varint wire type; the later
                    // occurrence wins if one repeats.
                    MinRow = reader.ReadInt32();
                }
                else if (tag == 24)
                {
                    MaxRow = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            RowInfos = tempV2;
        }
    }
}
