/*
 * Holds one pack-task config row decoded from protobuf wire format. The constructor reads tags
 * until the stream ends and stores each int field by its tag. Repeated gift config IDs are
 * gathered into a list, and any field absent from the data stays 0.
 */
using GameCommon.Task;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using IConfig = GameCommon.Cfg.ICfgProtoBase;

namespace GameCommon.Cfg
{
    public sealed class CPackTaskCfg : ICfgProtoBase, ITaskCfg
    {
        public int ID { get; }
        public int TaskType { get; }
        public int Count { get; }
        public int Parameter1 { get; }
        public int Parameter2 { get; }
        public int PreTrace { get; }
        public int Reward { get; }
        public IReadOnlyList<int> GiftCfgIds { get; }
        public CPackTaskCfg(CodedInputStream reader)
        {
            {ID = 0; TaskType = 0; Count = 0; Parameter1 = 0; Parameter2 = 0; PreTrace = 0; Reward = 0; var tmpGiftCfgIds = new List<int>(); uint t;
            // Each tag is the field number times 8 plus the wire type, so 8 is field 1 and 56 is
            // field 7. ReadTag returns 0 at the end of input, which ends the loop.
            while ((t = reader.ReadTag()) != 0)  {switch (t)  {
case 8:
ID = reader.ReadInt32();
break;
case 16:
TaskType = reader.ReadInt32();
break;
case 24:
Count = reader.ReadInt32();
break;
case 32:
Parameter1 = reader.ReadInt32();
break;
case 40:
Parameter2 = reader.ReadInt32();
break;
case 48:
PreTrace = reader.ReadInt32();
break;
case 56:
Reward = reader.ReadInt32();
break;
// 66 is field 8 with wire type 2, a length-delimited packed list; each int is appended in the
// order read.
case 66:
reader.ReadRepeated(listr => { var kt1 = listr.ReadInt32();tmpGiftCfgIds.Add(kt1); });
break;
                // Unknown tags are skipped, so data with extra fields still loads.
                default:
                    reader.SkipLastField();
                    break;
            } }
GiftCfgIds = tmpGiftCfgIds;
 } }
    }
}
