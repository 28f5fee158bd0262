/*
 * Defines the buy and sell request/reply pairs for starfish, plus three notifications of starfish
 * state. Each request's ResponseType attribute names the reply class it expects. Each reply adds
 * errCode under tag 8032 (field 1004) to the same fields as its request. Every class writes only
 * nonzero or true fields. Its Decode first sets each field to its default, so omitted fields read
 * as 0 or false, and skips tags it does not know.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  [GARBEZO.Google.Protobuf.ResponseType("BuyStarfishAck")]
  public sealed class BuyStarfishReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// Sent as field 1 (tag 8). A count of 0 is not written, and the receiver reads 0 from the
    /// absent field.
    /// </summary>
    public int count { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (count != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(count);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      count = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 8U) {
          count = reader.ReadInt32();
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      count = 0;
    }
  }

  public sealed class BuyStarfishAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    /// <summary>
    /// Uses the request's tag 8 for count, so request and reply share the same layout apart from
    /// errCode.
    /// </summary>
    public int count { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
      if (count != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(count);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      count = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            count = reader.ReadInt32();
            break;
          }
          default: {
            // errCode is matched inside the default branch. Tag 8032 is read as an int, and any
            // other unknown tag is skipped.
            if (key == 8032U) {
              errCode = reader.ReadInt32();
            } else {
              reader.SkipLastField();
            }
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      count = 0;
    }
  }

  [GARBEZO.Google.Protobuf.ResponseType("SellStarfishAck")]
  public sealed class SellStarfishReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// playerID is field 1 (tag 8) and goes through the 64-bit WriteInt64 and ReadInt64 calls.
    /// count is field 2 (tag 16) as a 32-bit int.
    /// </summary>
    public long playerID { get; set; }

    public int count { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (playerID != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }
      if (count != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(count);
      }
    }

    /// <summary>
    /// Both fields are reset before the loop, so a message carrying only count leaves playerID at
    /// 0.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      playerID = 0L;
      count = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            playerID = reader.ReadInt64();
            break;
          }
          case 16U: {
            count = reader.ReadInt32();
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
      playerID = 0L;
      count = 0;
    }
  }

  public sealed class SellStarfishAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    /// <summary>
    /// The reply repeats the request's layout, field 1 for playerID and field 2 for count, with
    /// errCode added under tag 8032.
    /// </summary>
    public long playerID { get; set; }

    public int count { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
      if (playerID != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }
      if (count != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(count);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      playerID = 0L;
      count = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            playerID = reader.ReadInt64();
            break;
          }
          case 16U: {
            count = reader.ReadInt32();
            break;
          }
          default: {
            // As in BuyStarfishAck, errCode is handled in the default branch instead of its own
            // case.
            if (key == 8032U) {
              errCode = reader.ReadInt32();
            } else {
              reader.SkipLastField();
            }
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      playerID = 0L;
      count = 0;
    }
  }

  public sealed class UpdateStarfishBuyInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// buyCountInCycle is field 1 (tag 8) as a 32-bit int.
    /// </summary>
    public int buyCountInCycle { get; set; }

    /// <summary>
    /// costGoldsInCycle is field 2 (tag 16) and uses the 64-bit read and write calls.
    /// </summary>
    public long costGoldsInCycle { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (buyCountInCycle != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(buyCountInCycle);
      }
      if (costGoldsInCycle != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(costGoldsInCycle);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      buyCountInCycle = 0;
      costGoldsInCycle = 0L;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            buyCountInCycle = reader.ReadInt32();
            break;
          }
          case 16U: {
            costGoldsInCycle = reader.ReadInt64();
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
      buyCountInCycle = 0;
      costGoldsInCycle = 0L;
    }
  }

  public sealed class UpdateStarfishSellCountNtf : GARBEZO.Google.Protobuf.IMessage {
    public long playerID { get; set; }

    public int todaySellCount { get; set; }

    /// <summary>
    /// clear is field 3 (tag 24, varint). Only true is written, so false and an absent field both
    /// decode as false.
    /// </summary>
    public bool clear { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (playerID != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(playerID);
      }
      if (todaySellCount != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(todaySellCount);
      }
      if (clear) {
        writer.WriteTag(24);
        writer.WriteBool(clear);
      }
    }

    /// <summary>
    /// Defaults are set before the loop. A message that sent only playerID therefore leaves
    /// todaySellCount at 0 and clear at false.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      playerID = 0L;
      todaySellCount = 0;
      clear = false;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            playerID = reader.ReadInt64();
            break;
          }
          case 16U: {
            todaySellCount = reader.ReadInt32();
            break;
          }
          case 24U: {
            clear = reader.ReadBool();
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
      playerID = 0L;
      todaySellCount = 0;
      clear = false;
    }
  }

  public sealed class UpdateStarfishNpcInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    /// <summary>
    /// The two refresh times are 64-bit fields 1 and 3 (tags 8 and 24). sellPriceMultiple, a 32-bit
    /// int, sits between them as field 2 (tag 16).
    /// </summary>
    public long acquirerRefreshTime { get; set; }

    public int sellPriceMultiple { get; set; }

    public long fishermanRefreshTime { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (acquirerRefreshTime != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(acquirerRefreshTime);
      }
      if (sellPriceMultiple != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(sellPriceMultiple);
      }
      if (fishermanRefreshTime != 0L) {
        writer.WriteTag(24);
        writer.WriteInt64(fishermanRefreshTime);
      }
    }

    /// <summary>
    /// Each field is reset before reading, so a refresh time that was omitted because it was 0
    /// decodes back to 0.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      acquirerRefreshTime = 0L;
      sellPriceMultiple = 0;
      fishermanRefreshTime = 0L;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            acquirerRefreshTime = reader.ReadInt64();
            break;
          }
          case 16U: {
            sellPriceMultiple = reader.ReadInt32();
            break;
          }
          case 24U: {
            fishermanRefreshTime = reader.ReadInt64();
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
      acquirerRefreshTime = 0L;
      sellPriceMultiple = 0;
      fishermanRefreshTime = 0L;
    }
  }
}
