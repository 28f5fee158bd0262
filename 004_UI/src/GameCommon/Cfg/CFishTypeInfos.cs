using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Reads field 1 of a protobuf message as a packed repeated int32 and exposes it as the IDs
    /// list. The values are gathered in a list from ListPool and then copied with ToArray, so IDs
    /// holds its own array and not the pooled list. An absent field gives an empty array.
    /// </summary>
    public sealed class CFishTypeInfos : ICfgProtoBase
    {
        public IReadOnlyList<int> IDs { get; }


        public CFishTypeInfos(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> iDs))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is field 1 with the length-delimited wire type, which is the
                        // packed form. The varints are read until ReachedLimit. A payload of the
                        // varints 4, 9 and 4 gives IDs [4, 9, 4], keeping order and duplicates.
                        case 10:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        iDs.Add(value);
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

                IDs = iDs.ToArray();
            }
        }
    }
}
