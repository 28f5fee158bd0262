/*
 * Reads every occurrence of string field 1 into Vals, in the order encoded. Each string is passed
 * through string.Intern, so equal strings share one instance. The values are copied out of the
 * pooled list with ToArray.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CListStringInnerMessage : ICfgProtoBase
    {
        public IReadOnlyList<string> Vals { get; }


        public CListStringInnerMessage(CodedInputStream reader)
        {
            using (ListPool<string>.Get(out List<string> vals))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Repeated strings are never packed, so each occurrence of tag 10 carries
                        // one string.
                        case 10:
                            {
                                string value = string.Intern(reader.ReadString());
                                vals.Add(value);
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
