/*
 * Decodes one activity-task row into get-only properties for the task interface, with a list of
 * int values in Privilege. The row's custom text is looked up lazily from a key built on ID.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {

        public CActvTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            ContentID = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            Order = 0;
            // The list comes from a pool and is handed back when m is disposed at the end of the
            // block. Privilege therefore keeps its own array copy, not the pooled list.
            using (var m = GameCommon.Pool.ListPool<int>.Get(out List<int> repeatedField))
            {
                uint tag;
                // Scalar tags are field number times 8 with wire type 0: 8 through 64 are fields 1
                // to 8, and 80 is field 10. Field 9 has no case and is skipped, like any unknown
                // tag.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                            ID = reader.ReadInt32();
                            break;
                        case 16:
                            ContentID = reader.ReadInt32();
                            break;
                        case 24:
                            TaskType = reader.ReadInt32();
                            break;
                        case 32:
                            Count = reader.ReadInt32();
                            break;
                        case 40:
                            Parameter1 = reader.ReadInt32();
                            break;
                        case 48:
                            Parameter2 = reader.ReadInt32();
                            break;
                        case 56:
                            PreTrace = reader.ReadInt32();
                            break;
                        case 64:
                            Reward = reader.ReadInt32();
                            break;
                        case 80:
                            Order = reader.ReadInt32();
                            break;
                        // Tag 90 is field 11 with wire type 2, a packed list. Int32 values are
                        // read until the nested limit is reached, so a field length of 3 varints
                        // of one byte each adds three numbers.
                        case 90:
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var temp2 = reader.ReadInt32();
                                    repeatedField.Add(temp2);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }
                // If field 11 never appears, Privilege is an empty array rather than null. Several
                // packed blocks are appended together in order.
                Privilege = repeatedField.ToArray();
            }
        }

        private string mCustomTaskText;
        public int ID { get; }

        public int ContentID { get; }

        public int TaskType { get; }

        public int Count { get; }

        public int Parameter1 { get; }

        public int Parameter2 { get; }

        public int PreTrace { get; }

        public int Reward { get; }
        [ClientOnly]
        public int Order { get; }

        public System.Collections.Generic.IReadOnlyList<int> Privilege { get; }
        public string CustomTaskText
        {
            get
            {
                // For ID 7 the key is TXT_ActvTask_CustomTaskText_7. The text is cached once it is
                // non-null.
                if (mCustomTaskText == null)
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvTask_CustomTaskText_{ID}"));
                return mCustomTaskText;
            }
        }
    }
}
