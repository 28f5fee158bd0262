/*
 * Holds two long lists and a source-type code, and converts them to and from the protobuf wire
 * format. Each list is written in packed form: a single length-delimited field whose body is a run
 * of varints. Decode reads varints until the nested limit is reached. sourceType is a plain varint
 * under tag 24. Decode and Reset empty both lists and set sourceType to 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class NumericChangeSourceInfos : GARBEZO.Google.Protobuf.IMessage
    {
       
        /// <summary>
        /// The lists are created once and only cleared, because the setters are private. Nothing in
        /// the encoding ties their lengths together.
        /// </summary>
        public List<long> changeNumericTypes { get; private set; } = new List<long>();
        public List<long> changeNumericValues { get; private set; } = new List<long>();
        public int sourceType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Unlike the other fields, the two packed fields are written even when their lists are
        /// empty. That produces tag 10 and tag 18 with empty bodies, which decode back to empty
        /// lists.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            {
                // Values are written with no tags between them. A list [3, 5] becomes one tag-10
                // field whose body holds the varints 3 and 5.
                int i = 0;
                while (i < changeNumericTypes.Count)
                {
                    writer.WriteInt64(changeNumericTypes[i]);
                    i++;
                }
            }
            writer.WriteMessageEnd();
            writer.WriteTag(18);
            writer.WriteMessageStart();
            {
                int i = 0;
                while (i < changeNumericValues.Count)
                {
                    writer.WriteInt64(changeNumericValues[i]);
                    i++;
                }
            }
            writer.WriteMessageEnd();
            // sourceType is left out when 0, and Decode resets it to 0.
            if (sourceType != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(sourceType);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both lists are cleared first. A second tag-10 or tag-18 field in the same stream
            // appends to the list rather than replacing it.
            changeNumericTypes.Clear();
            changeNumericValues.Clear();
            sourceType = default;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Reads one varint per pass until the reader reports ReachedLimit,
                                // so the body's byte length, not a count, decides how many values
                                // are read.
                                while (!reader.ReachedLimit)
                                {
                                    long ele = reader.ReadInt64();
                                    changeNumericTypes.Add(ele);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    long ele = reader.ReadInt64();
                                    changeNumericValues.Add(ele);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 24:
                        {
                            sourceType = reader.ReadInt32();
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            changeNumericTypes.Clear();
            changeNumericValues.Clear();
            sourceType = default;
            
        }
    }
}
