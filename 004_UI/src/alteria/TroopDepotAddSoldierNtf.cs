/*
 * Encodes and decodes a notification with three int-to-int dictionaries and a 64-bit start time
 * and end time. Encode writes each pair of addSoldierDict, soldierNumDict and cureSoldierInfo as a
 * separate entry under fields 1, 2 and 3. It then writes the two times as fields 4 and 5. Decode
 * empties all five members and rebuilds them, sending each entry to the matching dictionary by its
 * outer tag.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class TroopDepotAddSoldierNtf : GARBEZO.Google.Protobuf.IMessage {
    public long startTime { get; set; }

    public long endTime { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      // Tag 10 is field 1, length-delimited ((1 << 3) | 2). Inside each entry the key is field 1
      // (tag 8) and the value is field 2 (tag 16), each omitted when 0.
      foreach (var item in addSoldierDict) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
      // Tag 18 is field 2 and uses the same entry layout. Only the outer tag tells the decoder
      // which dictionary an entry belongs to.
      foreach (var item in soldierNumDict) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
      // Tag 26 is field 3, again with the same key/value layout.
      foreach (var item in cureSoldierInfo) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
      // The times are varint fields 4 and 5 (tags 32 and 40) and are written after the
      // dictionaries. Decode's switch accepts all fields in any order.
      if (startTime != 0L) {
        writer.WriteTag(32);
        writer.WriteInt64(startTime);
      }
      if (endTime != 0L) {
        writer.WriteTag(40);
        writer.WriteInt64(endTime);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      addSoldierDict.Clear();
      soldierNumDict.Clear();
      cureSoldierInfo.Clear();
      startTime = 0L;
      endTime = 0L;
      uint key;
      // Entries for different dictionaries may be interleaved. Each entry is added as soon as its
      // nested fields are read.
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 10U: {
            // When ReadMessageStart returns false, no entry is added and ReadMessageEnd is not
            // called.
            if (reader.ReadMessageStart()) {
              int mapKey = 0;
              int mapValue = 0;
              uint k;
              while ((k = reader.ReadTag()) != 0) {
                switch (k) {
                  case 8: {
                    mapKey = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    mapValue = reader.ReadInt32();
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // A missing key or value is added as 0. Add throws if the key was already added to
              // this dictionary during this call.
              addSoldierDict.Add(mapKey, mapValue);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 18U: {
            if (reader.ReadMessageStart()) {
              int mapKey = 0;
              int mapValue = 0;
              uint k;
              while ((k = reader.ReadTag()) != 0) {
                switch (k) {
                  case 8: {
                    mapKey = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    mapValue = reader.ReadInt32();
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Same rules as the field-1 branch, but the entry goes into soldierNumDict.
              soldierNumDict.Add(mapKey, mapValue);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 26U: {
            if (reader.ReadMessageStart()) {
              int mapKey = 0;
              int mapValue = 0;
              uint k;
              while ((k = reader.ReadTag()) != 0) {
                switch (k) {
                  case 8: {
                    mapKey = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    mapValue = reader.ReadInt32();
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Same rules again, with the entry going into cureSoldierInfo.
              cureSoldierInfo.Add(mapKey, mapValue);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 32U: {
            startTime = reader.ReadInt64();
            break;
          }
          case 40U: {
            endTime = reader.ReadInt64();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      addSoldierDict.Clear();
      soldierNumDict.Clear();
      cureSoldierInfo.Clear();
      startTime = 0L;
      endTime = 0L;
    }

    /// <summary>
    /// The three dictionaries are created once per instance and have private setters. Decode and
    /// Reset empty them in place.
    /// </summary>
    public Dictionary<int, int> addSoldierDict { get; private set; } = new Dictionary<int, int>();

    public Dictionary<int, int> soldierNumDict { get; private set; } = new Dictionary<int, int>();

    public Dictionary<int, int> cureSoldierInfo { get; private set; } = new Dictionary<int, int>();
  }
}
