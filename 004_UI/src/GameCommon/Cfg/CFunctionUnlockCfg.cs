/*
 * Holds one function-unlock row decoded from a nested protobuf message, plus two localized texts
 * built on demand from its ID. The constructor sets defaults, then overwrites each field whose tag
 * appears, so absent fields keep 0, false or an empty string. Types is collected from a packed
 * list and frozen into an array. CFunctionUnlock creates these while parsing its Configs entries.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFunctionUnlockCfg : ICfgProtoBase
    {
        private string mPrompt;
        private string mShowName;
        public int ID { get; }
        public bool SeverLimit { get; }
        public bool AllianceLimit { get; }
        public int TimeLimit { get; }
        public int PlayerLvLimit { get; }
        public int ChapterTaskLimit { get; }
        public int TaskLimit { get; }
        [ClientOnly]
        public int UpgradeShow { get; }
        [ClientOnly]
        public string ShowIcon { get; }
        public IReadOnlyList<int> Types { get; }

        /// <summary>
        /// Tag numbers encode field and wire type: 24 is field 3 as a varint, 98 is field 12
        /// length-delimited, and 106 is field 13 packed. Field numbers not listed here, such as 2
        /// or 9, fall through to SkipLastField.
        /// </summary>
        public CFunctionUnlockCfg(CodedInputStream reader)
        {
            ShowIcon = "";
            ID = 0;
            SeverLimit = false;
            AllianceLimit = false;
            TimeLimit = 0;
            PlayerLvLimit = 0;
            ChapterTaskLimit = 0;
            TaskLimit = 0;
            UpgradeShow = 0;
            ShowIcon = "";
            using var tmp_Types = Pool.ListPool<int>.Get(out var tmp_listTypes);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //ID
                        ID = reader.ReadInt32();
                        break;
                    case 24: //SeverLimit
                        SeverLimit = reader.ReadBool();
                        break;
                    case 32: //AllianceLimit
                        AllianceLimit = reader.ReadBool();
                        break;
                    case 40: //TimeLimit
                        TimeLimit = reader.ReadInt32();
                        break;
                    case 48: //PlayerLvLimit
                        PlayerLvLimit = reader.ReadInt32();
                        break;
                    case 56: //ChapterTaskLimit
                        ChapterTaskLimit = reader.ReadInt32();
                        break;
                    case 64: //TaskLimit
                        TaskLimit = reader.ReadInt32();
                        break;
                    case 80: //UpgradeShow
                        UpgradeShow = reader.ReadInt32();
                        break;
                    case 98: //ShowIcon
                        // Interning makes rows with the same icon name share one string instance.
                        ShowIcon = string.Intern(reader.ReadString());
                        break;
                    case 106: //Types
                        if (reader.ReadMessageStart())
                        {
                            // Reads packed int32 values until the nested limit. An absent or empty
                            // list yields an empty Types array, never null.
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listTypes.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Types = tmp_listTypes.ToArray();
        }

        /// <summary>
        /// The text key is built from ID; for example, ID 1005 gives
        /// TXT_FunctionUnlock_Prompt_1005, and the helper's result is cached in mPrompt. Because
        /// the cache test is a null check, a null result would be looked up again on every read.
        /// ShowName below follows the same pattern.
        /// </summary>
        public string Prompt => mPrompt ?? (mPrompt = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FunctionUnlock_Prompt_{ID}")));
        public string ShowName => mShowName ?? (mShowName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FunctionUnlock_ShowName_{ID}")));
    }
}
