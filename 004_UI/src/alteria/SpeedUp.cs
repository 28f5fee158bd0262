/*
 * Defines a speed-up request and its reply. SpeedUpReq sends a type (field 1), a dictionary from
 * 64-bit keys to int counts (field 2) and an optional nested SpeedUpExtraInfo (field 3).
 * SpeedUpAck returns an error code, an item id, an item count and the same optional extra info.
 * Nested data is written by calling SpeedUpExtraInfo.Encode between WriteMessageStart and
 * WriteMessageEnd. It is read back by SpeedUpExtraInfo.Decode between ReadMessageStart and
 * ReadMessageEnd.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  [GARBEZO.Google.Protobuf.ResponseType("SpeedUpAck")]
  public sealed class SpeedUpReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    public int speedUpType { get; set; }

    /// <summary>
    /// The setter is private, so callers fill this instance; Decode and Reset clear it in place.
    /// </summary>
    public Dictionary<long, int> usedItems { get; private set; } = new Dictionary<long, int>();

    public SpeedUpExtraInfo extraInfo { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (speedUpType != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(speedUpType);
      }
      // Each pair is written as its own entry under tag 18, field 2, length-delimited ((2 << 3) |
      // 2). Inside, the key is a 64-bit field 1 and the count is field 2. A zero part is omitted,
      // so the pair (7, 0) writes only the key.
      foreach (var item in usedItems) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (item.Key != 0L) {
          writer.WriteTag(8);
          writer.WriteInt64(item.Key);
        }
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
      // A null extraInfo writes nothing under tag 26. Decode sets extraInfo to null before
      // reading, so an absent field 3 decodes back to null.
      if (extraInfo != null) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (extraInfo != null) {
          extraInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      speedUpType = 0;
      usedItems.Clear();
      extraInfo = null;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            speedUpType = reader.ReadInt32();
            break;
          }
          case 18U: {
            // When ReadMessageStart returns false, no entry is added and ReadMessageEnd is not
            // called.
            if (reader.ReadMessageStart()) {
              long mapKey = 0L;
              int mapValue = 0;
              uint k;
              while ((k = reader.ReadTag()) != 0) {
                switch (k) {
                  case 8: {
                    mapKey = reader.ReadInt64();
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
              // A key or count missing from the entry stays 0. Add throws if the key was already
              // added during this Decode call.
              usedItems.Add(mapKey, mapValue);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 26U: {
            // The object is created before ReadMessageStart. If the start read returns false,
            // extraInfo is still non-null but undecoded.
            extraInfo = new alteria.SpeedUpExtraInfo();
            if (reader.ReadMessageStart()) {
              extraInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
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
      speedUpType = 0;
      usedItems.Clear();
      extraInfo = null;
    }
  }

  public sealed class SpeedUpAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    public int returnItemCfgId { get; set; }

    public int returnItemCount { get; set; }

    public SpeedUpExtraInfo extraInfo { get; set; }

    /// <summary>
    /// Fields are written in the order errCode, returnItemCfgId, returnItemCount, extraInfo, each
    /// only when it is nonzero or non-null.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
      if (returnItemCfgId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(returnItemCfgId);
      }
      if (returnItemCount != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(returnItemCount);
      }
      if (extraInfo != null) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (extraInfo != null) {
          extraInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      returnItemCfgId = 0;
      returnItemCount = 0;
      // Setting extraInfo to null first means a reply without tag 26 keeps no object left over
      // from an earlier decode.
      extraInfo = null;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          // Tag 8032 is field 1004 as a varint and is matched here as an ordinary case.
          case 8032U: {
            errCode = reader.ReadInt32();
            break;
          }
          case 8U: {
            returnItemCfgId = reader.ReadInt32();
            break;
          }
          case 16U: {
            returnItemCount = reader.ReadInt32();
            break;
          }
          case 26U: {
            // As in the request, the object exists even when ReadMessageStart returns false.
            extraInfo = new alteria.SpeedUpExtraInfo();
            if (reader.ReadMessageStart()) {
              extraInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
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
      errCode = 0;
      returnItemCfgId = 0;
      returnItemCount = 0;
      extraInfo = null;
    }
  }
}
