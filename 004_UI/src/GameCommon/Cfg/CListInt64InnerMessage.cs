using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Reads field 1 of a protobuf message as a packed repeated int64 and exposes it as Vals. The
    /// outer loop ends when ReadTag returns 0, at the end of the input or the current limit. The
    /// values are copied out of the pooled list with ToArray, so Vals keeps its own array.
    /// </summary>
    public sealed class CListInt64InnerMessage : ICfgProtoBase
    {
        public IReadOnlyList<long> Vals { get; }


        public CListInt64InnerMessage(CodedInputStream reader)
        {
            using (ListPool<long>.Get(out List<long> vals))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        case 10:
                            {
                                // Tag 10 is the packed form of field 1. ReadInt64 is called until
                                // ReachedLimit, and an empty payload gives an empty array. An
                                // unpacked encoding of field 1, which would use tag 8, goes to
                                // SkipLastField.
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        long value = reader.ReadInt64();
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
