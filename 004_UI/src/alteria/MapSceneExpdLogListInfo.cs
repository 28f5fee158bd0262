/*
 * Wraps a union ID and a list of MapSceneExpdLogInfo records for the wire, passing each record's
 * body to that class's own Encode and Decode. The list instance is kept across Decode and Reset,
 * which only clear it.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class MapSceneExpdLogListInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long unionID {
        get;
        set;
      }

      public List<MapSceneExpdLogInfo> expdLogInfos { get; private set; } = new List<MapSceneExpdLogInfo>();

      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.unionID != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.unionID);
        }

        // Each record gets tag 18 (field 2, wire type 2) and its own nested entry. A null item
        // still writes an empty entry, which Decode turns into a new record with all fields zero.
        foreach (MapSceneExpdLogInfo item in expdLogInfos)
        {
          writer.WriteTag(18);
          writer.WriteMessageStart();

          if (item != null)
          {
            item.Encode(writer);
          }

          writer.WriteMessageEnd();
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.unionID = 0L;
        expdLogInfos.Clear();
        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
            {
              this.unionID = reader.ReadInt64();
              continue;
            }
            case 18:
            {
              // A new record is added for every tag 18, even when ReadMessageStart returns false,
              // so the list count equals the number of tag 18 entries read.
              MapSceneExpdLogInfo item = null;
              item         = new MapSceneExpdLogInfo();
              if (reader.ReadMessageStart())
              {
                item.Decode(reader);
                reader.ReadMessageEnd(false);
              }

              expdLogInfos.Add(item);
              continue;
            }
            default:
            {
              reader.SkipLastField();
              continue;
            }
          }
        }
      }
    
      public void Reset()
      {
        this.unionID = 0L;
        expdLogInfos.Clear();
      }
    }
}
