/*
 * Decodes one skin record from a protobuf-encoded stream into an object whose properties cannot be
 * changed after construction. The constructor first gives every number 0 and every string "", then
 * loops over wire tags. It assigns each field it recognises and skips every other tag, so a field
 * missing from the data keeps its default. The two packed int lists are gathered in pooled lists
 * and turned into arrays before their using blocks end, and the map entries are collected into a
 * dictionary. Name and SourceDesc build a text key from ID on first read and cache what CfgHelper
 * returns.
 */
namespace GameCommon.Cfg
{
    using GameCommon.Pool;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 皮肤配置
    /// </summary>
    public sealed class CSkinCfg : ICfgProtoBase
    {
        public int ID { get; }

        /// <summary>
        /// Cache behind Name; null means the text has not been fetched yet.
        /// </summary>
        private string mName;

        public int SkinType { get; }

        public int Unlock { get; }

        [ClientOnly]
        public int Quality { get; }

        public int Power { get; }

        [ClientOnly]
        public string DKPrefab { get; }

        [ClientOnly]
        public string DKHead { get; }

        [ClientOnly]
        public int Order { get; }

        /// <summary>
        /// Cache behind SourceDesc; null means the text has not been fetched yet.
        /// </summary>
        private string mSourceDesc;

        /// <summary>
        /// Read from packed field 11 (tag 90). When the field is absent this is an empty array, not
        /// null.
        /// </summary>
        public IReadOnlyList<int> Reimburse { get; }

        public int PlayerLv { get; }

        /// <summary>
        /// Built from the entries of map field 13 (tag 106). A key that appears in two entries
        /// makes Dictionary.Add throw, which aborts decoding of the whole record.
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }

        public IReadOnlyList<int> AffixIDs { get; }

        public CSkinCfg(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            // Strings start as "" rather than null, so DKPrefab and DKHead need no null check when
            // the stream omits them.
            DKPrefab = "";
            DKHead = "";
            ID = 0;
            SkinType = 0;
            Unlock = 0;
            Quality = 0;
            Power = 0;
            DKPrefab = "";
            DKHead = "";
            Order = 0;

            using (ListPool<int>.Get(out var Reimburse_Input))
            {
                PlayerLv = 0;
                var AffixInfos_Temp = new Dictionary<int, int>();

                using (ListPool<int>.Get(out var AffixIDs_Input))
                {
                    uint t;
                    // Each tag is (field number << 3) | wire type; for example 66 = (8 << 3) | 2,
                    // the length-delimited field 8. ReadTag returns 0 at the end of the current
                    // block, which ends the loop.
                    while ((t = reader.ReadTag()) != 0)
                    {

                        switch (t)
                        {
                            case 8:
                                ID = reader.ReadInt32();
                                break;
                            case 24:
                                SkinType = reader.ReadInt32();
                                break;
                            case 32:
                                Unlock = reader.ReadInt32();
                                break;
                            case 40:
                                Quality = reader.ReadInt32();
                                break;
                            case 56:
                                Power = reader.ReadInt32();
                                break;
                            case 66:
                                // Interning lets records that hold the same text share one string
                                // instance.
                                DKPrefab = string.Intern(reader.ReadString());
                                break;
                            case 74:
                                DKHead = string.Intern(reader.ReadString());
                                break;
                            case 80:
                                Order = reader.ReadInt32();
                                break;
                            case 90:
                                // Packed repeated ints are read back to back until ReachedLimit
                                // reports that the length-prefixed block is used up, and then
                                // ReadMessageEnd closes the block. If ReadMessageStart returns
                                // false, this case adds nothing.
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        var Reimburse_pooledValue = reader.ReadInt32();

                                        Reimburse_Input.Add(Reimburse_pooledValue);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            case 96:
                                PlayerLv = reader.ReadInt32();
                                break;
                            case 106:
                                // Each map entry is its own sub-message, with the key in field 1
                                // (tag 8) and the value in field 2 (tag 16). Either one may be
                                // missing and then stays 0; for example, an entry holding only 7
                                // as its value is stored as 0 → 7.
                                if (reader.ReadMessageStart())
                                {

                                    int AffixInfos_TempKey = 0;
                                    int AffixInfos_TempVal = 0;
                                    uint t2;
                                    while ((t2 = (reader.ReadTag())) != 0)
                                    {
                                        switch (t2)
                                        {
                                            case 8:
                                                AffixInfos_TempKey = reader.ReadInt32();
                                                break;
                                            case 16:
                                                AffixInfos_TempVal = reader.ReadInt32();
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // Dictionary.Add throws ArgumentException if an earlier entry
                                    // already added this key.
                                    AffixInfos_Temp.Add(AffixInfos_TempKey, AffixInfos_TempVal);

                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            case 114:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        var AffixIDs_pooledValue = reader.ReadInt32();

                                        AffixIDs_Input.Add(AffixIDs_pooledValue);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            default:
                                // Tags with no case are skipped whole, and the following fields
                                // still decode.
                                reader.SkipLastField();
                                break;
                        }
                    }

                    // The arrays are taken while the pooled lists are still inside their using
                    // blocks, which dispose the lists when they end.
                    Reimburse = Reimburse_Input.ToArray();
                    AffixInfos = AffixInfos_Temp;
                    AffixIDs = AffixIDs_Input.ToArray();
                }
            }
            #endregion 默认值初始化赋值
        }

        /// <summary>
        /// Built lazily from ID: ID 1001 gives the key TXT_Skin_Name_1001, which is passed to
        /// CfgHelper. The result is cached unless it is null, in which case the next read repeats
        /// the lookup.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Skin_Name_{ID}"));
                return mName;
            }
        }

        /// <summary>
        /// Same lazy pattern as Name, using the key TXT_Skin_SourceDesc_{ID}.
        /// </summary>
        public string SourceDesc
        {
            get
            {
                if (mSourceDesc == null)
                    mSourceDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Skin_SourceDesc_{ID}"));
                return mSourceDesc;
            }
        }
    }


}
