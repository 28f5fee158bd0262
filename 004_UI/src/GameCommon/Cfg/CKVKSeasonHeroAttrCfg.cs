/*
 * Builds one read-only row of season hero attributes from a protobuf-encoded stream. Scalar
 * integer fields are matched by tag. A repeated key/value entry field is collected into a
 * dictionary. Every property is set only in the constructor, so a row cannot change once parsed.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKSeasonHeroAttrCfg : ICfgProtoBase {

        public int ID { get; }
        public int DataGroup { get; }
        public int StarLevel { get; }
        public int StarStep { get; }
        public int Power { get; }
        public int TroopAttackAdd { get; }
        public int TroopDefenceAdd { get; }
        public IReadOnlyDictionary<int, int> AffixInfos { get; }

        public CKVKSeasonHeroAttrCfg(CodedInputStream reader) {
            ID = 0;
            DataGroup = 0;
            StarLevel = 0;
            StarStep = 0;
            Power = 0;
            TroopAttackAdd = 0;
            TroopDefenceAdd = 0;
            Dictionary<int, int> _AffixInfos_tmp = new Dictionary<int, int>();
            uint mTag;
            // Each tag packs the field number and wire type as (field << 3) | type. For example, 8
            // is field 1 as a varint, and 66 is field 8 (8 << 3 = 64) with type 2,
            // length-delimited. The loop ends when ReadTag yields 0.
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        // Unknown tags are skipped so the rest of the row still parses. So is a
                        // known field number arriving with another wire type: field 1 as type 2
                        // gives tag 10, not 8.
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        DataGroup = reader.ReadInt32();
                        break;
                    case 24:
                        StarLevel = reader.ReadInt32();
                        break;
                    case 32:
                        StarStep = reader.ReadInt32();
                        break;
                    case 40:
                        Power = reader.ReadInt32();
                        break;
                    case 48:
                        TroopAttackAdd = reader.ReadInt32();
                        break;
                    case 56:
                        TroopDefenceAdd = reader.ReadInt32();
                        break;
                    // Each map entry is its own nested message, with the key in field 1 and the
                    // value in field 2. An entry that lacks either part stores 0 for it.
                    case 66: {
                        if (reader.ReadMessageStart()) {
                            int ainfokey = 0;
                            int ainfovalue = 0;
                            uint aInfosTag;
                            while ((aInfosTag = reader.ReadTag()) != 0) {
                                switch (aInfosTag) {
                                    default:
                                    reader.SkipLastField();
                                    break;
                                    case 8: {
                                        ainfokey = reader.ReadInt32();
                                        break;
                                    }
                                    case 16: {
                                        ainfovalue = reader.ReadInt32();
                                        break;
                                    }
                                }
                            }
                            // Dictionary.Add throws ArgumentException when a key repeats, so two
                            // entries with the same affix key stop the whole row from loading.
                            _AffixInfos_tmp.Add(ainfokey, ainfovalue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }

            // The dictionary is exposed only as IReadOnlyDictionary. It is empty, not null, when
            // the stream has no entries.
            AffixInfos = _AffixInfos_tmp;
        }
    }
}
