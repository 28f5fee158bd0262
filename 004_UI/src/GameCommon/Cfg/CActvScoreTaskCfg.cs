/*
 * Decodes one score-task row from a protobuf stream into get-only properties and serves it through
 * the task interface. The interface members that the row has no columns for return fixed values.
 * The description text is looked up lazily from a key built from ID.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvScoreTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {

        public CActvScoreTaskCfg(CodedInputStream reader)
        {
            // Every property starts at its default, so a field the stream never carries stays 0 or
            // false.
            ID = 0;
            Score = 0;
            Group = 0;
            TaskType = 0;
            Parameter1 = 0;
            IsHide = false;
            uint tag;
            // A tag is the field number shifted left by three, plus wire type 0 for varints: 8 is
            // field 1, 24 is field 3 and 56 is field 7. Field 2 has no case, so it falls to
            // SkipLastField like any unknown tag, and reading goes on.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        Score = reader.ReadInt32();
                        break;
                    case 32:
                        Group = reader.ReadInt32();
                        break;
                    case 40:
                        TaskType = reader.ReadInt32();
                        break;
                    case 48:
                        Parameter1 = reader.ReadInt32();
                        break;
                    case 56:
                        IsHide = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        private string mTaskDesc;
        public int ID { get; }

        public int Score { get; }

        public int Group { get; }

        public int TaskType { get; }

        public int Parameter1 { get; }
        [ClientOnly]
        public bool IsHide { get; }
        public string TaskDesc
        {
            get
            {
                // The key for ID 12 is TXT_ActvScoreTask_TaskDesc_12. The converted text is stored
                // after the first read, and it is only fetched again if the helper returned null.
                if (mTaskDesc == null)
                    mTaskDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvScoreTask_TaskDesc_{ID}"));
                return mTaskDesc;
            }
        }

        /// <summary>
        /// Count, PreTrace and Parameter2 are constants for every row of this table: int.MaxValue,
        /// 1 and 0.
        /// </summary>
        public int Count => int.MaxValue;

        public int PreTrace => 1;

        public int Parameter2 => 0;
    }
}
