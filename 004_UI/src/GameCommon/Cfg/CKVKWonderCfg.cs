/*
 * Parses one wonder row with an ID, a template, a battle map and a packed list of open days. The
 * row's display name is built lazily from the ID.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKWonderCfg : ICfgProtoBase {

        private string mName;
        public int ID { get; }
        public int CellTemplateID { get; }
        public IReadOnlyList<int> OpenDayList { get; }
        public int BattleMap { get; }
        //TXT_KVKWonder_Name_#{ID}
        public string Name
        { 
            // Builds the text key from ID (ID 12 gives "TXT_KVKWonder_Name_12"), passes it through
            // CfgHelper.CheckAndConvertCfgTxtToEmpty and caches the result. If that call returns
            // null, the work repeats on the next read.
            get {
                if(mName == null) {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_KVKWonder_Name_{0}", ID)));
                }
                return mName;
            }
        }
        public CKVKWonderCfg(CodedInputStream reader) {
            ID = 0;
            CellTemplateID = 0;
            // The temporary list is disposed when the constructor ends, so its contents are copied
            // into an array before then.
            using var _2 = ListPool<int>.Get(out var OpenDayList_tmp);
            BattleMap = 0;
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        CellTemplateID = reader.ReadInt32();
                        break;
                    case 34: {
                        if (reader.ReadMessageStart()) {
                            // Tag 34 is field 4, packed: one length-delimited block of varints,
                            // read until the block limit is reached. Several blocks append to the
                            // same list.
                            while (!reader.ReachedLimit) {
                                int openDayList = reader.ReadInt32();
                                OpenDayList_tmp.Add(openDayList);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 40: {
                        BattleMap = reader.ReadInt32();
                        break;
                    }
                }
            }
            OpenDayList = OpenDayList_tmp.ToArray();
        }
    }
}
