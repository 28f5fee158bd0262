/*
 * Describes one bubble with an ID, an enum type, a position, a float radius and two optional
 * nested records, and converts it to and from the wire. Encode leaves out scalars equal to their
 * defaults and null nested records. Decode restores those defaults first, so missing fields come
 * back as zero, SERVER or null. Coord, ServerBubbleServerInfo and ServerBubbleKvkRoomInfo encode
 * and decode their own bodies inside the nested entries written here.
 */
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ServerBubble : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long id {
        get;
        set;
      }
    
      public ServerBubbleType type {
        get;
        set;
      }
    
      public Coord pos {
        get;
        set;
      }
    
      public float radius {
        get;
        set;
      }
    
      public ServerBubbleServerInfo serverInfo {
        get;
        set;
      }
      public ServerBubbleKvkRoomInfo kvkRoomInfo {
        get;
        set;
      }
    
      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.id != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.id);
        }

        // SERVER is treated as the default and is not written, so Decode's reset to SERVER
        // reproduces it when tag 16 is absent.
        if (this.type != ServerBubbleType.SERVER)
        {
          writer.WriteTag(16);
          writer.WriteEnum((int)this.type);
        }

        if (this.pos != null)
        {
          writer.WriteTag(26);
          writer.WriteMessageStart();
          if (this.pos != null)
          {
            this.pos.Encode(writer);
          }
          writer.WriteMessageEnd();
        }

        // Tag 37 is field 4 with wire type 5, the fixed 32-bit type used for floats. Because -0.0f
        // equals 0.0f, a negative zero radius is dropped and reads back as positive zero. NaN
        // compares unequal to zero, so it is written.
        if (this.radius != 0.0f)
        {
          writer.WriteTag(37);
          writer.WriteFloat(this.radius);
        }

        if (this.serverInfo != null)
        {
          writer.WriteTag(42);
          writer.WriteMessageStart();
          if (this.serverInfo != null)
          {
            this.serverInfo.Encode(writer);
          }
          writer.WriteMessageEnd();
        }

        if (this.kvkRoomInfo != null)
        {
          writer.WriteTag(50);
          writer.WriteMessageStart();
          if (this.kvkRoomInfo != null)
          {
            this.kvkRoomInfo.Encode(writer);
          }
          writer.WriteMessageEnd();
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.id       = 0L;
        this.type     = ServerBubbleType.SERVER;
        this.pos      = null;
        this.radius   = 0f;
        this.serverInfo = null;
        this.kvkRoomInfo = null;
    
        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              {
                this.id = reader.ReadInt64();
                continue;
              }
            case 16:
              {
                // The cast keeps any integer read, including ones that match no named
                // ServerBubbleType member, because C# enum casts do not check range.
                this.type = (ServerBubbleType)reader.ReadEnum();
                continue;
              }
            case 26:
              {
                // The nested object is created before ReadMessageStart, so a tag 26 always leaves
                // pos non-null even when no body is read. Tags 42 and 50 behave the same way for
                // their fields.
                this.pos = new Coord();
                if (reader.ReadMessageStart())
                {
                  this.pos.Decode(reader);
                  reader.ReadMessageEnd(false);
                }
                continue;
              }
            case 37:
              {
                this.radius = reader.ReadFloat();
                continue;
              }
            case 42:
              {
                this.serverInfo = new ServerBubbleServerInfo();
                if (reader.ReadMessageStart())
                {
                  this.serverInfo.Decode(reader);
                  reader.ReadMessageEnd(false);
                }
                continue;
              }
            case 50:
              {
                this.kvkRoomInfo = new ServerBubbleKvkRoomInfo();
                if (reader.ReadMessageStart())
                {
                  this.kvkRoomInfo.Decode(reader);
                  reader.ReadMessageEnd(false);
                }
                continue;
              }
            default:
              reader.SkipLastField();
              break;
          }
        }
      }
    
      public void Reset()
      {
        this.id       = 0L;
        this.type     = ServerBubbleType.SERVER;
        this.pos      = null;
        this.radius   = 0f;
        this.serverInfo = null;
        this.kvkRoomInfo = null;
      }
    }
}
