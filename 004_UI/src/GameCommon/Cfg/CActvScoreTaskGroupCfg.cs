/*
 * Decodes one score-task group row: ID from field 1 and Order from field 3. The group name is
 * derived lazily from a text key built on ID.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvScoreTaskGroupCfg : ICfgProtoBase
    {

        public CActvScoreTaskGroupCfg(CodedInputStream reader)
        {
            ID = 0;
            Order = 0;
            uint tag;
            // Field 2 has no case here, so it is skipped by SkipLastField along with any unknown
            // tag.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        Order = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        private string mGroupName;
        public int ID { get; }
        [ClientOnly]
        public int Order { get; }
        public string GroupName
        {
            get
            {
                // For ID 3 the key is TXT_ActvScoreTaskGroup_GroupName_3. The result is cached
                // once it is non-null.
                if (mGroupName == null)
                    mGroupName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvScoreTaskGroup_GroupName_{ID}"));
                return mGroupName;
            }
        }
    }
}
