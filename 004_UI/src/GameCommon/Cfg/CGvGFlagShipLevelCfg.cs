/*
 * Reads one flagship level row from a protobuf message: two integer fields and a map of integer
 * pairs. The constructor loops over tags until ReadTag returns 0, assigns the matching field, adds
 * each map entry to a dictionary and skips unknown tags. Once the loop ends, the dictionary is
 * exposed through a read-only interface.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGFlagShipLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 升级条件
        /// </summary>
        public int UpdateCondition				{get;}

        /// <summary>
        /// Filled from the entries of map field 3 (tag 26), one key/value pair per entry.
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos				{get;}
        
        public CGvGFlagShipLevelCfg(CodedInputStream reader)
        {
            ID = 0;
            UpdateCondition = 0;
            // Starts empty, so a row with no map entries still gets a non-null, empty dictionary.
            var AffixInfos_dict = new Dictionary<int, int>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    /// <summary>
                    /// ID
                    /// </summary>
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 升级条件
                    /// </summary>
                    case 16:
                    {
                        this.UpdateCondition = reader.ReadInt32();
                        break;
                    }


                    case 26:
                    {
                        // Each occurrence of tag 26 (3 << 3 | 2) is one entry message whose key is
                        // tag 8 and value is tag 16, both varints. A missing key or value defaults
                        // to 0, e.g. an entry holding only a value of 5 is stored as key 0 with
                        // value 5.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            int dict_value = 0;
                            uint dict_tag;
                            while ((dict_tag = reader.ReadTag()) != 0)
                            {
                                switch (dict_tag)
                                {
                                    case 8:
                                    {
                                        dict_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        dict_value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Add throws if the same key appears in two entries, so each key may
                            // occur once per row.
                            AffixInfos_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    default:
                    {
                        // Unknown tags are skipped, so extra fields in the data do not stop the
                        // row from loading.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            AffixInfos = AffixInfos_dict;
        }
    }
}
