/*
 * Keeps the expedition tiles of a map scene in a dictionary keyed by tile id and moves that
 * dictionary over protobuf. Each pair travels as a map entry under field 1. Inside an entry, the
 * key is inner field 1 and the ExpdTileInfo value is inner field 2, nested as its own message.
 * Decode and Reset clear the dictionary in place rather than replacing it, so Tiles and tileInfos
 * keep pointing at the same object throughout.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    [Bson.BsonModel]
    public sealed class MapSceneExpdTileData : GARBEZO.Google.Protobuf.IMessage
    {
		/// <summary>
		/// Tiles and tileInfos return the same dictionary; only tileInfos carries BsonIgnore.
		/// </summary>
		public Dictionary<int, ExpdTileInfo> Tiles { get => tileInfos; }
		[BsonIgnore]
		public Dictionary<int, ExpdTileInfo> tileInfos { get; private set; } = new Dictionary<int, ExpdTileInfo>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each pair becomes a separate length-delimited entry. A key of 0 is not written and
            // decodes back as 0, and a null value writes an entry holding only the key.
            foreach (KeyValuePair<int, ExpdTileInfo> current in this.tileInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (current.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(current.Key);
                }
                if (current.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (current.Value != null) current.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileInfos.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                if (num == 10u)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Fresh locals per entry mean a missing key gives 0 and a missing value
                        // gives null. A value tag builds a new ExpdTileInfo even if
                        // ReadMessageStart returns false.
                        int key = 0;
                        ExpdTileInfo tileInfo = null;
                        uint num2;
                        while ((num2 = reader.ReadTag()) != 0u)
                        {
                            if (num2 != 8u)
                            {
                                if (num2 != 18u)
                                {
                                    reader.SkipLastField();
                                }
                                else
                                {
                                    tileInfo = new ExpdTileInfo();
                                    if (reader.ReadMessageStart())
                                    {
                                        tileInfo.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }
                                }
                            }
                            else
                            {
                                key = reader.ReadInt32();
                            }
                        }
                        // Dictionary.Add throws ArgumentException when one stream holds the same
                        // key twice. Keys left over from earlier content cannot collide because
                        // the dictionary was cleared at the start.
                        this.tileInfos.Add(key, tileInfo);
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
            this.tileInfos.Clear();
        }
    }
}
