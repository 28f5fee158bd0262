/*
 * Holds story state for one hero: a config id and an int-to-bool map, carried as repeated map
 * entries in field 2, with the key in inner field 1 and the value in inner field 2. Encode writes
 * one nested entry per pair, leaving out a zero key and a false value. Decode starts each entry at
 * (0, false), so those omitted parts read back unchanged. Decode and Reset clear the map in place
 * because its setter is private.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class HeroStoryData : IMessage
    {
        public int cfgID { get; set; }

        public Dictionary<int, bool> levelRewards
        {
            get;
            private set;
        } = new Dictionary<int, bool>();

        public void Encode(CodedOutputStream writer)
        {
            if (cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32((int)cfgID);
            }
            foreach (var item in levelRewards)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                {
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32((int)item.Key);
                    }
                    // For the pair (3, false), the entry holds only tag 8 and 3, and Decode reads
                    // it back as (3, false).
                    if (item.Value)
                    {
                        writer.WriteTag(16);
                        writer.WriteBool(item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            cfgID = 0;
            levelRewards.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        cfgID = (int)reader.ReadInt32();
                        break;
                    case 18:
                        // When ReadMessageStart returns false, the block is not read and no entry
                        // is added.
                        if (reader.ReadMessageStart())
                        {
                            // Read map entries
                            int key = 0;
                            bool value = false;
                            
                            uint keyTag;
                            while ((keyTag = reader.ReadTag()) != 0)
                            {
                                switch (keyTag)
                                {
                                    case 8:
                                        key = (int)reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = (bool)reader.ReadBool();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // Add the key-value pair to the dictionary
                            levelRewards.Add(key, value);
                                
                            // The entry is added before its block is closed. A key that appears
                            // twice in the input makes Dictionary.Add throw.
                            reader.ReadMessageEnd (false);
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
            cfgID = 0;
            levelRewards.Clear();
        }
    }
}
