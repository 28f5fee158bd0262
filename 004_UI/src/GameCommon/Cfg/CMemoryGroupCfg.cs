/*
 * Decodes one memory group record from a protobuf stream into read-only values: an ID, a list of
 * memory ints, a power value and two buff numbers. The constructor reads tags until ReadTag
 * returns 0, assigns each known field and skips any other field. Memory values are gathered in a
 * pooled list and turned into an array at the end. The localized Name is built from ID the first
 * time it is read.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region message

    public sealed class CMemoryGroupCfg : ICfgProtoBase
    {
        private string mName;

        public int ID { get; }

        public global::System.Collections.Generic.IReadOnlyList<int> Memories { get; }

        public int Power { get; }

        public int BuffTemplate { get; }

        public int BuffParam { get; }

        public CMemoryGroupCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            // The pooled list only lives inside this using block, so all reads that fill it and
            // the ToArray call at the end must stay inside it.
            using (var __proto__Memories = GameCommon.Pool.ListPool< int>.Get(out var __proto__rm_Memories))
            {
                Power = 0;
                BuffTemplate = 0;
                BuffParam = 0;
                global::System.UInt32 tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        default:
                            reader.SkipLastField();
                            break;
                        case 8:
                        {
                            ID = reader.ReadInt32();
                        }

                        break;
                        // Tag 24 is field 3 sent as a single varint (3 << 3 | 0). Tag 26 below is
                        // the same field sent as a packed, length-delimited run (3 << 3 | 2). Both
                        // encodings add to one list in stream order.
                        case 24:
                        {
                            __proto__rm_Memories.Add(reader.ReadInt32());
                        }

                        break;
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Reads varints until the packed run's limit is reached; a run
                                // holding 4 and then 9 adds 4, then 9.
                                while (!reader.ReachedLimit)
                                {
                                    int temp;
                                    temp = reader.ReadInt32();
                                    __proto__rm_Memories.Add(temp);
                                }

                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                        case 32:
                        {
                            Power = reader.ReadInt32();
                        }

                        break;
                        case 40:
                        {
                            BuffTemplate = reader.ReadInt32();
                        }

                        break;
                        case 48:
                        {
                            BuffParam = reader.ReadInt32();
                        }

                        break;
                    }
                }

                 Memories = __proto__rm_Memories.ToArray();
            }
        }


        /// <summary>
        /// 降序加成组名 </summary>
        public string Name
        {
            get
            {
                // Cached after the first build, so the key is formatted once. With ID 7 the key is
                // TXT_MemoryGroup_Name_7, which goes through CfgHelper before it is stored.
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                        string.Intern(string.Format("TXT_MemoryGroup_Name_{0}", ID)));
                }

                return mName;
            }
        }

    }

    #endregion
}
