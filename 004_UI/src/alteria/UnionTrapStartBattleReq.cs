/*
 * Request to start a trap battle for a unit, holding the unit ID (field 1), the player ID (field
 * 2) and a map from string keys to MapNumericData (field 3), paired with UnionTrapStartBattleAck.
 * Each map entry is a nested message whose key is a string in field 1 and whose value is another
 * nested message in field 2. A value is therefore framed twice: once for the entry and once for
 * MapNumericData itself. The map belongs to the request and is cleared rather than replaced.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;
//// 陷阱开启战争请求

namespace alteria
{
    [ResponseType("UnionTrapStartBattleAck")]
    public sealed class UnionTrapStartBattleReq : IRequest
    {
        public long unitID { get; set; }

        public long playerID { get; set; }

        public Dictionary<string, MapNumericData> numericDatas { get; private set; } = new Dictionary<string, MapNumericData>();

        public void Encode(CodedOutputStream writer)
        {

            if (unitID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unitID);
            }
            if (playerID != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.playerID);
            }

            // Each entry gets one tag 26 frame. Inside it, the key is written only when it differs
            // from the decoder's starting key, and the value only when it is not null.
            foreach (KeyValuePair<string, MapNumericData> item in numericDatas)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10u);
                    writer.WriteString(item.Key);
                }
                if (item.Value != null)
                {
                    writer.WriteTag(18u);
                    writer.WriteMessageStart();
                    if (item.Value != null)
                    {
                        item.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }

        }

        public void Decode(CodedInputStream reader)
        {

            // The map is cleared before reading because entries are appended with Add.
            this.numericDatas.Clear();

            this.unitID = 0L;
            this.playerID = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 8u:
                        unitID = reader.ReadInt64();
                        break;
                    case 16u:
                        playerID = reader.ReadInt64();
                        break;
                    case 26u:


                        if (reader.ReadMessageStart())
                        {
                            string key = "";
                            // The value stays null if the entry has no field 2, so the map can
                            // hold null values.
                            MapNumericData value = null;
                            uint num2;
                            while ((num2 = reader.ReadTag()) != 0u)
                            {
                                switch (num2)
                                {
                                    case 10u:
                                        key = reader.ReadString();
                                        break;
                                    case 18u:
                                        // The MapNumericData instance is created before
                                        // ReadMessageStart. If that call returns false, an
                                        // undecoded instance is stored.
                                        value = new MapNumericData();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }


                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same key, or two entries with no key field, make
                            // the decode throw.
                            numericDatas.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }


                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {

            this.unitID = 0L;
            this.playerID = 0L;
            this.numericDatas.Clear();


        }


    }

}
