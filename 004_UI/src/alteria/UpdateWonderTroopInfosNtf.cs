/*
 * Notification of a wonder's troop state: defending and attacking troop ID lists, plus the defend
 * leader, attack index, defending union, start time and two capacities. Encode always writes both
 * list blocks, then only the non-default scalars. Decode clears both lists and resets each scalar
 * before reading tags until ReadTag returns 0.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace alteria
{
  public class UpdateWonderTroopInfosNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Both lists have private setters and are cleared in place, so a reference taken from one
    /// stays the same object across Decode and Reset and sees the new contents.
    /// </summary>
    public List<long> defendTroopIds { get; private set; } = new List<long>();
    public List<long> attackTroopIds { get; private set; } = new List<long>();
    public long defendLeaderTroopID { get; set; }

    public int attackIndex { get; set; }

    public long defendUnionId { get; set; }

    public long defendStartTime { get; set; }

    public long soldierCapacity { get; set; }

    public int memberCapacity { get; set; }
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      {
        // Tag 10 (field 1, wire type 2) is written even for an empty list; field 2 below uses tag
        // 18.
        writer.WriteTag(10);
        writer.WriteRepeated((listw) =>
        {
          foreach (var v in this.defendTroopIds)
          {
            listw.WriteInt64(v);
          }
        });
      }
      {
        writer.WriteTag(18);
        writer.WriteRepeated((listw) =>
        {
          foreach (var v in this.attackTroopIds)
          {
            listw.WriteInt64(v);
          }
        });
      }
      // Scalar fields 3 to 8 use the varint tags 24 to 64, each equal to field << 3; for example,
      // attackIndex is field 4, tag 32.
      if (defendLeaderTroopID != default(long))
      {
        writer.WriteTag(24);
        writer.WriteInt64(defendLeaderTroopID);
      }

      if (attackIndex != default(int))
      {
        writer.WriteTag(32);
        writer.WriteInt32(attackIndex);
      }

      if (defendUnionId != default(long))
      {
        writer.WriteTag(40);
        writer.WriteInt64(defendUnionId);
      }

      if (defendStartTime != default(long))
      {
        writer.WriteTag(48);
        writer.WriteInt64(defendStartTime);
      }

      if (soldierCapacity != default(long))
      {
        writer.WriteTag(56);
        writer.WriteInt64(soldierCapacity);
      }

      if (memberCapacity != default(int))
      {
        writer.WriteTag(64);
        writer.WriteInt32(memberCapacity);
      }
    }

    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.defendTroopIds.Clear();
      this.attackTroopIds.Clear();
      this.defendLeaderTroopID = default(long);
      this.attackIndex = default(int);
      this.defendUnionId = default(long);
      this.defendStartTime = default(long);
      this.soldierCapacity = default(long);
      this.memberCapacity = default(int);
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 10:
            // Each tag-10 block appends, so a second block in the same message extends
            // defendTroopIds instead of replacing it.
            reader.ReadRepeated((listr) =>
            {
              var v = listr.ReadInt64();
              this.defendTroopIds.Add(v);
            });
            break;
          case 18:
            reader.ReadRepeated((listr) =>
            {
              var v = listr.ReadInt64();
              this.attackTroopIds.Add(v);
            });
            break;
          case 24:
            this.defendLeaderTroopID = reader.ReadInt64();
            break;
          case 32:
            // Since Encode omits 0, a missing tag 32 and an attackIndex of 0 decode the same way.
            this.attackIndex = reader.ReadInt32();
            break;
          case 40:
            this.defendUnionId = reader.ReadInt64();
            break;
          case 48:
            this.defendStartTime = reader.ReadInt64();
            break;
          case 56:
            this.soldierCapacity = reader.ReadInt64();
            break;
          case 64:
            this.memberCapacity = reader.ReadInt32();
            break;
          default:
            // Unknown tags are skipped, so new fields from a sender leave these eight fields
            // untouched.
            reader.SkipLastField();
            break;
        }
      }

    }

    /// <summary>
    /// Reset matches Decode's initial state: empty lists and zero scalars.
    /// </summary>
    public void Reset()
    {
      this.defendTroopIds.Clear();
      this.attackTroopIds.Clear();
      this.defendLeaderTroopID = default(long);
      this.attackIndex = default(int);
      this.defendUnionId = default(long);
      this.defendStartTime = default(long);
      this.soldierCapacity = default(long);
      this.memberCapacity = default(int);
    }
  }
}
