/*
 * Holds one task row decoded from a nested protobuf message, which CFunctionUnlockTask consumes
 * when it reads its Configs entries. It also provides a localized description looked up by ID on
 * first use. Scalars default to 0 and are overwritten only when their tag appears. GiftCfgIds is
 * read as a packed list and published as an array.
 */
using System.Collections.Generic;
using GameCommon.Task;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFunctionUnlockTaskCfg : ICfgProtoBase, ITaskCfg
    {
        private string mSpecialContentDesc;
        public int ID { get; }
        public int TaskType { get; }
        public int Count { get; }
        public int Parameter1 { get; }
        public int Parameter2 { get; }
        public int PreTrace { get; }
        public int Reward { get; }
        public IReadOnlyList<int> GiftCfgIds { get; }

        /// <summary>
        /// Tags 8 through 56 are fields 1 to 7 as varints, and 74 is field 9, length-delimited.
        /// Field 8 and any other unlisted field goes to SkipLastField.
        /// </summary>
        public CFunctionUnlockTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            using var tmp_GiftCfgIds = Pool.ListPool<int>.Get(out var tmp_listGiftCfgIds);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //ID
                        ID = reader.ReadInt32();
                        break;
                    case 16: //TaskType
                        TaskType = reader.ReadInt32();
                        break;
                    case 24: //Count
                        Count = reader.ReadInt32();
                        break;
                    case 32: //Parameter1
                        Parameter1 = reader.ReadInt32();
                        break;
                    case 40: //Parameter2
                        Parameter2 = reader.ReadInt32();
                        break;
                    case 48: //PreTrace
                        PreTrace = reader.ReadInt32();
                        break;
                    case 56: //Reward
                        Reward = reader.ReadInt32();
                        break;
                    case 74: //GiftCfgIds
                        if (reader.ReadMessageStart())
                        {
                            // Packed varints are read until the nested message limit. The values
                            // are copied to an array before the pooled handle is disposed at
                            // constructor exit.
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listGiftCfgIds.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // An absent GiftCfgIds field yields an empty array rather than null.
            GiftCfgIds = tmp_listGiftCfgIds.ToArray();
        }

        /// <summary>
        /// Key example: ID 300 gives TXT_FunctionUnlockTask_SpecialContentDesc_300. Only a non-null
        /// helper result stays cached in mSpecialContentDesc.
        /// </summary>
        public string SpecialContentDesc => mSpecialContentDesc ?? (mSpecialContentDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FunctionUnlockTask_SpecialContentDesc_{ID}")));
    }
}
