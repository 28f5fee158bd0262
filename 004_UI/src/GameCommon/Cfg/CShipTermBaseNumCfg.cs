/*
 * Parses one row from a protobuf stream: an int ID (field 1) and a list of int-list messages
 * (field 2). The list is gathered in a pooled List and frozen into an array before the pooled list
 * is released.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermBaseNumCfg : ICfgProtoBase
    {
        #region 成员变量

        public int ID
        {
            get;
        }
        
        public IReadOnlyList<CListInt32InnerMessage> RandomList
        {
            get;
        }
        
        #endregion
        
        public CShipTermBaseNumCfg(CodedInputStream reader)
        {
            ID = default(int);
            // The pooled list is only scratch space; RandomList receives its own array copy before
            // the using block ends.
            using (ObjectPool<List<CListInt32InnerMessage>>.PooledObject pool_RandomList = ListPool<CListInt32InnerMessage>.Get(out List<CListInt32InnerMessage> cache_RandomList))
            {
                uint tag;
                while((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                        case 18:
                        {
                            // Each field-2 occurrence (tag 18) adds exactly one element, in stream
                            // order. If ReadMessageStart returns false, the element added is null.
                            CListInt32InnerMessage temp_RandomList = default(CListInt32InnerMessage);
                            bool limit = reader.ReadMessageStart();
                            if (limit)
                            {
                                temp_RandomList = new CListInt32InnerMessage(reader);
                                reader.ReadMessageEnd(false);
                            }
                            cache_RandomList.Add(temp_RandomList);
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                // With no field-2 data this yields an empty array, not null.
                RandomList = cache_RandomList.ToArray();
            }
        }
    }
}
