/*
 * Three messages in the protobuf wire format: the Ack for deleting map troops, a notification
 * wrapping one created unit, and a temple activity state with two maps. Encode writes non-default
 * scalars, writes nested messages only when they are non-null, and writes each map entry as its
 * own tag-50 or tag-82 record. Decode resets everything, then dispatches on tags until ReadTag
 * returns 0 and skips unknown ones. Map entries are decoded into locals and added to the
 * dictionary only after the entry's inner tag loop ends, so a key and its value can arrive in
 * either order.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace alteria
{
  public class DeleteMapTroopAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }

    public List<long> IDs { get; private set; } = new List<long>();
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != default(int))
      {
        // errCode is field 1004 (8032 = 1004 << 3) and is omitted when 0, while the IDs block at
        // tag 10 is always written.
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }

      {
        writer.WriteTag(10);
        writer.WriteRepeated((listw) =>
        {
          foreach (var v in this.IDs)
          {
            listw.WriteInt64(v);
          }
        });
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = default(int);
      // Both fields are reset first; IDs is cleared in place, because its setter is private and
      // the same list object is kept.
      this.IDs.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 10:
            reader.ReadRepeated((listr) =>
            {
              var v = listr.ReadInt64();
              this.IDs.Add(v);
            });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.errCode = default(int);
      this.IDs.Clear();
      
    }
  }

  public class CreateUnitNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public global::alteria.UnitInfo entity { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (entity != null)
      {
        // Tag 10 here is field 1, length-delimited; the UnitInfo body is written inside it only
        // when entity is non-null.
        writer.WriteTag(10);
        writer.WriteMessage((msrw) =>
        {
          if (entity != null)
          {
            entity.Encode(msrw);
          }
        });
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.entity = default(global::alteria.UnitInfo);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            // A new UnitInfo is made for each tag 10, so a repeated field keeps only the last one.
            this.entity = new alteria.UnitInfo();
            reader.ReadMessage((msgr) =>
            { this.entity.Decode(msgr); });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    public void Reset()
    {
      this.entity = default(global::alteria.UnitInfo);
    }
  }

  public class KvkTempleUnitInfo : global::GARBEZO.Google.Protobuf.IMessage
  {
    public int activityCfgId { get; set; }

    public long activityId { get; set; }

    public long startTime { get; set; }

    public long endTime { get; set; }

    public global::alteria.KvkBattleState status { get; set; }

    public Dictionary<string, alteria.MapRankData> ranks { get; private set; } = new Dictionary<string, alteria.MapRankData>();

    public bool sendMailReward { get; set; }

    public long winnerPlayerId { get; set; }

    public long winnerUnionId { get; set; }

    /// <summary>
    /// ArrayOfArrays keeps the int keys in MongoDB as [key, value] pairs, because the default
    /// document form needs string keys.
    /// </summary>
    [global::MongoDB.Bson.Serialization.Attributes.BsonDictionaryOptions(MongoDB.Bson.Serialization.Options.DictionaryRepresentation.ArrayOfArrays)]
    public Dictionary<int, int> serverRanks { get; private set; } = new Dictionary<int, int>();
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (activityCfgId != default(int))
      {
        writer.WriteTag(8);
        writer.WriteInt32(activityCfgId);
      }

      if (activityId != default(long))
      {
        writer.WriteTag(16);
        writer.WriteInt64(activityId);
      }

      if (startTime != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(startTime);
      }

      if (endTime != default(long))
      {
        writer.WriteTag(32);
        writer.WriteInt64(endTime);
      }

      // Tag 40 is field 5, varint; the enum is sent as its int value, and the default value is
      // omitted.
      if (status != default(alteria.KvkBattleState))
      {
        writer.WriteTag(40);
        writer.WriteEnum((int)status);
      }

      {
        // Every entry becomes a separate field-6 record (tag 50 = 6 << 3 | 2) holding the key as
        // field 1 and the value as field 2; an empty dictionary writes nothing.
        foreach (var itor in this.ranks)
        {
          writer.WriteTag(50);
          writer.WriteMapItor((mapw) =>
          {
            if (itor.Key != "")
            {
              mapw.WriteTag(10);
              mapw.WriteString(itor.Key);
            }

            // A null value writes no field 2, and Decode then adds the key with a null
            // MapRankData.
            if (itor.Value != null)
            {
              mapw.WriteTag(18);
              mapw.WriteMessage((mapmstw) =>
              {
                if (itor.Value != null)
                {
                  itor.Value.Encode(mapmstw);
                }
              });
            }

          });
        }
      }
      if (sendMailReward != default(bool))
      {
        writer.WriteTag(56);
        writer.WriteBool(sendMailReward);
      }

      if (winnerPlayerId != default(long))
      {
        writer.WriteTag(64);
        writer.WriteInt64(winnerPlayerId);
      }

      if (winnerUnionId != default(long))
      {
        writer.WriteTag(72);
        writer.WriteInt64(winnerUnionId);
      }

      {
        // serverRanks entries use tag 82, which is field 10. A zero key or zero value is left out
        // of the entry, and the decoder's locals default to 0, so the entry round-trips.
        foreach (var itor in this.serverRanks)
        {
          writer.WriteTag(82);
          writer.WriteMapItor((mapw) =>
          {
            if (itor.Key != default(int))
            {
              mapw.WriteTag(8);
              mapw.WriteInt32(itor.Key);
            }

            if (itor.Value != default(int))
            {
              mapw.WriteTag(16);
              mapw.WriteInt32(itor.Value);
            }

          });
        }
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityCfgId = default(int);
      this.activityId = default(long);
      this.startTime = default(long);
      this.endTime = default(long);
      this.status = default(alteria.KvkBattleState);
      // The maps are cleared in place because their setters are private; without this, a reused
      // instance would meet keys it already holds and Add would throw.
      this.ranks.Clear();
      this.sendMailReward = default(bool);
      this.winnerPlayerId = default(long);
      this.winnerUnionId = default(long);
      this.serverRanks.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityCfgId = reader.ReadInt32();
            break;
          case 16:
            this.activityId = reader.ReadInt64();
            break;
          case 24:
            this.startTime = reader.ReadInt64();
            break;
          case 32:
            this.endTime = reader.ReadInt64();
            break;
          case 40:
            // The cast accepts any int, so a state number unknown to KvkBattleState is kept as it
            // is instead of being rejected.
            this.status = (KvkBattleState)reader.ReadEnum();
            break;
          case 50:
            reader.ReadMapItor((mapr) =>
            {
              // The locals start at the map field defaults, so an entry missing its key or its
              // value still adds one entry with the default.
              string key = "";
              alteria.MapRankData value = default(alteria.MapRankData);
              uint tag;
              while ((tag = mapr.ReadTag()) != 0)
              {
                switch (tag)
                {
                  case 10:
                    key = mapr.ReadString();
                    break;
                  case 18:
                    // The value message is decoded into a fresh MapRankData inside the entry's
                    // nested block.
                    value = new alteria.MapRankData();
                    mapr.ReadMessage((mapmstr) =>
                    { value.Decode(mapmstr); });
                    break;
                  default:
                    mapr.SkipLastField();
                    break;
                }
              }

              // A key repeated within one message makes Add throw ArgumentException, which leaves
              // ranks holding only the entries added before it.
              this.ranks.Add(key, value);
            });
            break;
          case 56:
            this.sendMailReward = reader.ReadBool();
            break;
          case 64:
            this.winnerPlayerId = reader.ReadInt64();
            break;
          case 72:
            this.winnerUnionId = reader.ReadInt64();
            break;
          case 82:
            reader.ReadMapItor((mapr) =>
            {
              int key = default(int);
              int value = default(int);
              uint tag;
              while ((tag = mapr.ReadTag()) != 0)
              {
                switch (tag)
                {
                  case 8:
                    key = mapr.ReadInt32();
                    break;
                  case 16:
                    value = mapr.ReadInt32();
                    break;
                  default:
                    mapr.SkipLastField();
                    break;
                }
              }

              // Same rule as ranks: a repeated key throws instead of overwriting the earlier
              // entry.
              this.serverRanks.Add(key, value);
            });
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }

    }

    /// <summary>
    /// Reset mirrors Decode's opening resets and clears both maps in place.
    /// </summary>
    public void Reset()
    {
      this.activityCfgId = default(int);
      this.activityId = default(long);
      this.startTime = default(long);
      this.endTime = default(long);
      this.status = default(alteria.KvkBattleState);
      this.ranks.Clear();
      this.sendMailReward = default(bool);
      this.winnerPlayerId = default(long);
      this.winnerUnionId = default(long);
      this.serverRanks.Clear();
    }
  }
}
