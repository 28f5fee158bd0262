/*
 * Parses one territory colour row: an integer ID and two strings. Each string is interned, so
 * identical colour strings across rows share one instance.
 */
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKTerritoryColorCfg : ICfgProtoBase {

        public int ID { get; }
        [ClientOnly]
        public string Color { get; } = "";
        [ClientOnly]
        public string FailureColor { get; } = "";
        public CKVKTerritoryColorCfg(CodedInputStream reader) {
            ID = 0;
            // Both strings start as empty, never null, so a row without field 2 or 3 yields "".
            // Tags 18 and 26 are fields 2 and 3 with the length-delimited wire type.
            Color = "";
            FailureColor = "";
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    //ClientOnly
                    case 18:
                        Color = string.Intern(reader.ReadString());
                        break;
                    //ClientOnly
                    case 26:
                        FailureColor = string.Intern(reader.ReadString());
                        break;
                }
            }
        }
    }
}
