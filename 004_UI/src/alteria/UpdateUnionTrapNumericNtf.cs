/*
 * Message carrying a map from string keys to MapNumericData as field 1 of the outer message. Each
 * entry is framed with its own tag 10, and inside it the key again uses tag 10 and the value uses
 * tag 18. The values are nested a second time, so MapNumericData encodes and decodes its own
 * content. The entry layout is the same as the map in UnionTrapStartBattleReq, but at field 1
 * instead of field 3.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;
//// 推送联盟陷阱属性数值表

namespace alteria
{
    public sealed class UpdateUnionTrapNumericNtf : IMessage
    {
        public Dictionary<string, MapNumericData> numericDatas { get; private set; } = new Dictionary<string, MapNumericData>();

        public void Encode(CodedOutputStream writer)
        {

            foreach (KeyValuePair<string, MapNumericData> item in numericDatas)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                // This tag 10 belongs to the entry frame, not the outer message, so it does not
                // clash with the outer tag 10.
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

            // Cleared first because entries are added with Add.
            this.numericDatas.Clear();


            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 10u)
                {
                    if (reader.ReadMessageStart())
                    {
                        string key = "";
                        // The value stays null when the entry has no tag 18, and null is then
                        // stored under that key.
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
                        // Dictionary.Add throws ArgumentException if a key repeats within one
                        // message.
                        numericDatas.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }


        }

        public void Reset()
        {



            this.numericDatas.Clear();


        }


    }

}
