using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Reads field 1 of a protobuf message as a packed repeated int32 and exposes it as Vals.
    /// CIntelligenceTaskGroupInfos calls this constructor on a reader whose limit is already set to
    /// the nested message, and it relies on ReadTag returning 0 at that limit. The values are
    /// copied out of the pooled list with ToArray, so Vals holds its own array.
    /// </summary>
    public sealed class CListInt32InnerMessage : ICfgProtoBase
    {
        public IReadOnlyList<int> Vals { get; }


        public CListInt32InnerMessage(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> vals))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        case 10:
                            {
                                // The packed payload is read as varints until ReachedLimit. A
                                // payload encoding 1, 2 and 3 gives Vals [1, 2, 3]. Only the
                                // length-delimited tag 10 is read, so an unpacked encoding of
                                // field 1, which would use tag 8, falls to SkipLastField.
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        vals.Add(value);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }

                Vals = vals.ToArray();
            }
        }
    }
}
