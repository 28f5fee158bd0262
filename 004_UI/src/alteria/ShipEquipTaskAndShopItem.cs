/*
 * Defines and serializes the wire messages for ship equipment, equipment material composition,
 * ship equipment collection rewards, ship task and chapter rewards, shop unlock times, shop
 * purchases, shop refreshes and piece exchange. Each class stores its fields as properties and
 * offers Encode, Decode and Reset. Encode writes each scalar field only when it differs from its
 * default. Decode first restores every field to its default, then reads tags until ReadTag returns
 * 0, dispatches on the tag and skips any tag it does not know. Reset restores the same defaults
 * without reading anything. Request classes carry a ResponseType attribute naming their
 * acknowledgement class, every acknowledgement adds errCode under tag 8032, and nested messages
 * and packed lists are framed by WriteMessageStart/WriteMessageEnd and
 * ReadMessageStart/ReadMessageEnd.
 */
namespace alteria
{
  /// <summary>
  /// Acknowledgement that carries an error code and a list of 64-bit ids; the ids are packed
  /// together into one length-delimited block under tag 10 (field 1, wire type 2: 1 × 8 + 2).
  /// </summary>
  public sealed class DecomposeShipEquipAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // errCode is field 1004 with varint wire type (1004 × 8 + 0 = 8032). It is written only when
      // nonzero, so a zero code takes no bytes and reads back as the 0 that Decode sets before its
      // loop.
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      // Unlike the scalar fields, the ids block is written even when ids is empty: tag 10 followed
      // by a frame with nothing inside it. Decode then reads no values and leaves ids empty.
      writer.WriteTag(10u);
      writer.WriteMessageStart();
      // Values go back to back with no tag of their own, so the reader cannot find them by tag and
      // must read until the end of the block.
      foreach (var field in ids)
      {
        writer.WriteInt64(field);
      }
      writer.WriteMessageEnd();
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // ids has a private setter and the same list is reused, so it must be cleared here;
      // otherwise a second Decode on the same instance would append to the earlier values.
      errCode = 0;
      ids.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              // ReachedLimit stops the loop at the end of the block opened by ReadMessageStart,
              // and each pass reads exactly one int64. Only this packed form is read: a field-1
              // value sent under tag 8 falls through to the default branch and is skipped.
              if (reader.ReadMessageStart())
              {
                while(!reader.ReachedLimit)
                {
                  long field = reader.ReadInt64();
                  ids.Add(field);
                }
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    /// <summary>
    /// Sets the same defaults that Decode starts from. ids is cleared rather than replaced, so any
    /// code holding a reference to the list sees it empty.
    /// </summary>
    public void Reset()
    {
      errCode = 0;
      ids.Clear();
    }
    /// <summary>
    /// Created once per instance and not replaceable from outside, so callers fill it with Add
    /// instead of assigning a new list.
    /// </summary>
    public System.Collections.Generic.List<long> ids { get; private set; } = new System.Collections.Generic.List<long>();
  }
}

namespace alteria
{
  /// <summary>
  /// Request carrying an equipment id (int64, field 1), a ship id (field 2) and a part id (field
  /// 3). The attribute names the acknowledgement type that answers it.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("PutOnShipEquipAck")]
  public sealed class PutOnShipEquipReq : GARBEZO.Google.Protobuf.IRequest
  {
    public long id { get; set; }
    public int shipId { get; set; }
    public int partId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Each field is omitted when it is zero, so the receiver reads 0 for an unset field. On the
      // wire, a value of 0 cannot be told apart from a field that is absent.
      if (id != 0L)
      {
        writer.WriteTag(8u);
        writer.WriteInt64(id);
      }
      if (shipId != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(shipId);
      }
      if (partId != 0)
      {
        writer.WriteTag(24u);
        writer.WriteInt32(partId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Defaults are restored before the loop because zero fields are never written. A field
      // missing from the input therefore reads as 0, not as a value left over from an earlier
      // Decode.
      id = 0L;
      shipId = 0;
      partId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          // Tags 8, 16 and 24 are fields 1, 2 and 3 with varint wire type (field × 8 + 0).
          case 8:
            id = reader.ReadInt64();
            break;
          case 16:
            shipId = reader.ReadInt32();
            break;
          case 24:
            partId = reader.ReadInt32();
            break;
          // Skipping unknown tags lets a message carrying extra fields still decode into the known
          // ones.
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      id = 0L;
      shipId = 0;
      partId = 0;
    }
  }
  /// <summary>
  /// Reply that carries the request's three fields under the same tags, plus errCode under tag
  /// 8032.
  /// </summary>
  public sealed class PutOnShipEquipAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public long id { get; set; }
    public int shipId { get; set; }
    public int partId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // errCode is written first, but Decode matches by tag, so the order of fields on the wire
      // does not change the result.
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (id != 0L)
      {
        writer.WriteTag(8u);
        writer.WriteInt64(id);
      }
      if (shipId != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(shipId);
      }
      if (partId != 0)
      {
        writer.WriteTag(24u);
        writer.WriteInt32(partId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      id = 0L;
      shipId = 0;
      partId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            id = reader.ReadInt64();
            break;
          case 16:
            shipId = reader.ReadInt32();
            break;
          case 24:
            partId = reader.ReadInt32();
            break;
          // Although it is listed last in the switch, errCode is picked up wherever tag 8032
          // appears in the input.
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    /// <summary>
    /// Restores the four defaults that Decode also sets before reading.
    /// </summary>
    public void Reset()
    {
      errCode = 0;
      id = 0L;
      shipId = 0;
      partId = 0;
    }
  }
  /// <summary>
  /// Carries the same fields and tags as PutOnShipEquipReq, plus costGem as field 4 (tag 32 = 4 × 8
  /// + 0), a 64-bit value that its acknowledgement does not carry back.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("TakeOffShipEquipAck")]
  public sealed class TakeOffShipEquipReq : GARBEZO.Google.Protobuf.IRequest
  {
    public long id { get; set; }
    public int shipId { get; set; }
    public int partId { get; set; }
    public long costGem { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (id != 0L)
      {
        writer.WriteTag(8u);
        writer.WriteInt64(id);
      }
      if (shipId != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(shipId);
      }
      if (partId != 0)
      {
        writer.WriteTag(24u);
        writer.WriteInt32(partId);
      }
      // A costGem of 0 is not written, so the receiver reads the same 0 it would read if the field
      // had never been set.
      if (costGem != 0L)
      {
        writer.WriteTag(32u);
        writer.WriteInt64(costGem);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      id = 0L;
      shipId = 0;
      partId = 0;
      // costGem is reset along with the other fields, so a reused request does not carry an old
      // cost into the next decode.
      costGem = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            id = reader.ReadInt64();
            break;
          case 16:
            shipId = reader.ReadInt32();
            break;
          case 24:
            partId = reader.ReadInt32();
            break;
          case 32:
            costGem = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      id = 0L;
      shipId = 0;
      partId = 0;
      costGem = 0L;
    }
  }
  /// <summary>
  /// Same layout as PutOnShipEquipAck: errCode at tag 8032, and id, shipId and partId at tags 8, 16
  /// and 24.
  /// </summary>
  public sealed class TakeOffShipEquipAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public long id { get; set; }
    public int shipId { get; set; }
    public int partId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (id != 0L)
      {
        writer.WriteTag(8u);
        writer.WriteInt64(id);
      }
      if (shipId != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(shipId);
      }
      if (partId != 0)
      {
        writer.WriteTag(24u);
        writer.WriteInt32(partId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // All four fields return to 0 first, because a reply that omits a zero field still needs to
      // read as 0.
      errCode = 0;
      id = 0L;
      shipId = 0;
      partId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            id = reader.ReadInt64();
            break;
          case 16:
            shipId = reader.ReadInt32();
            break;
          case 24:
            partId = reader.ReadInt32();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      id = 0L;
      shipId = 0;
      partId = 0;
    }
  }
  /// <summary>
  /// Request carrying a config id (int32, field 1) and a 64-bit num (field 2).
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ComposeEquipMaterialAck")]
  public sealed class ComposeEquipMaterialReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int cfgId { get; set; }
    public long num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (cfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(cfgId);
      }
      if (num != 0L)
      {
        writer.WriteTag(16u);
        writer.WriteInt64(num);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      cfgId = 0;
      num = 0L;
      // Keep this local distinct from the num property. If it were named num, the assignment under
      // case 16 would write the local, and the property would stay 0.
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            cfgId = reader.ReadInt32();
            break;
          case 16:
            num = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      cfgId = 0;
      num = 0L;
    }
  }
  /// <summary>
  /// Reply that carries cfgId and num under the request's tags, plus errCode at tag 8032. Its
  /// Decode uses a local named tag for the same reason as the request.
  /// </summary>
  public sealed class ComposeEquipMaterialAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public int cfgId { get; set; }
    public long num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (cfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(cfgId);
      }
      if (num != 0L)
      {
        writer.WriteTag(16u);
        writer.WriteInt64(num);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      cfgId = 0;
      num = 0L;
      // Named tag, not num, so that case 16 assigns the num property.
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            cfgId = reader.ReadInt32();
            break;
          case 16:
            num = reader.ReadInt64();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      cfgId = 0;
      num = 0L;
    }
  }
  /// <summary>
  /// Same wire layout as ComposeEquipMaterialReq (cfgId at tag 8, num at tag 16); only the class
  /// and its response type differ.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("OneKeyComposeEquipMaterialAck")]
  public sealed class OneKeyComposeEquipMaterialReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int cfgId { get; set; }
    public long num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (cfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(cfgId);
      }
      if (num != 0L)
      {
        writer.WriteTag(16u);
        writer.WriteInt64(num);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      cfgId = 0;
      num = 0L;
      // As in ComposeEquipMaterialReq, this local must not be named num, or the property would
      // never be assigned.
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            cfgId = reader.ReadInt32();
            break;
          case 16:
            num = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      cfgId = 0;
      num = 0L;
    }
  }
  /// <summary>
  /// Same layout as ComposeEquipMaterialAck: errCode at tag 8032, cfgId at tag 8 and num at tag 16.
  /// </summary>
  public sealed class OneKeyComposeEquipMaterialAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public int cfgId { get; set; }
    public long num { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (cfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(cfgId);
      }
      if (num != 0L)
      {
        writer.WriteTag(16u);
        writer.WriteInt64(num);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      cfgId = 0;
      num = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            cfgId = reader.ReadInt32();
            break;
          case 16:
            num = reader.ReadInt64();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      cfgId = 0;
      num = 0L;
    }
  }
  /// <summary>
  /// Single-field request with rewardIndex as field 1. An index of 0 is not written, so the message
  /// is then empty on the wire and still reads back as 0.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveShipEquipCollectAck")]
  public sealed class ReceiveShipEquipCollectReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int rewardIndex { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (rewardIndex != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(rewardIndex);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      rewardIndex = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            rewardIndex = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      rewardIndex = 0;
    }
  }
  /// <summary>
  /// Reply carrying errCode at tag 8032 and the rewardIndex from the request at tag 8.
  /// </summary>
  public sealed class ReceiveShipEquipCollectAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public int rewardIndex { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (rewardIndex != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(rewardIndex);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      rewardIndex = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            rewardIndex = reader.ReadInt32();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      rewardIndex = 0;
    }
  }
  /// <summary>
  /// Notification implementing IMessage rather than IRequest or IResponse. It carries a task config
  /// id (field 1), a 64-bit progress value (field 2) and a completion flag (field 3).
  /// </summary>
  public sealed class UpdateShipTaskProgressNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public int taskCfgID { get; set; }
    public long progress { get; set; }
    public bool isCompleted { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (taskCfgID != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(taskCfgID);
      }
      if (progress != 0L)
      {
        writer.WriteTag(16u);
        writer.WriteInt64(progress);
      }
      // The flag is written only when it is true. False is sent by leaving tag 24 out, and Decode
      // turns that back into the false it sets before the loop.
      if (isCompleted)
      {
        writer.WriteTag(24u);
        writer.WriteBool(isCompleted);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      taskCfgID = 0;
      progress = 0L;
      isCompleted = false;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            taskCfgID = reader.ReadInt32();
            break;
          case 16:
            progress = reader.ReadInt64();
            break;
          case 24:
            isCompleted = reader.ReadBool();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      taskCfgID = 0;
      progress = 0L;
      isCompleted = false;
    }
  }
  /// <summary>
  /// Request naming one task config id under field 1; a 0 id leaves the message empty.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveShipTaskRewardAck")]
  public sealed class ReceiveShipTaskRewardReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int taskCfgId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (taskCfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(taskCfgId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      taskCfgId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            taskCfgId = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      taskCfgId = 0;
    }
  }
  /// <summary>
  /// Reply carrying errCode at tag 8032 and the taskCfgId at tag 8.
  /// </summary>
  public sealed class ReceiveShipTaskRewardAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public int taskCfgId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (taskCfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(taskCfgId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      taskCfgId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            taskCfgId = reader.ReadInt32();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      taskCfgId = 0;
    }
  }
  /// <summary>
  /// Request naming one chapter config id under field 1, written only when nonzero.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveShipChapterRewardAck")]
  public sealed class ReceiveShipChapterRewardReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int chapterCfgId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (chapterCfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(chapterCfgId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      chapterCfgId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            chapterCfgId = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      chapterCfgId = 0;
    }
  }
  /// <summary>
  /// Reply carrying errCode at tag 8032 and the chapterCfgId at tag 8.
  /// </summary>
  public sealed class ReceiveShipChapterRewardAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public int chapterCfgId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      if (chapterCfgId != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(chapterCfgId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      chapterCfgId = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            chapterCfgId = reader.ReadInt32();
            break;
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      errCode = 0;
      chapterCfgId = 0;
    }
  }
  /// <summary>
  /// Notification holding two maps from an int32 key to an int64 value, both sent in map-entry
  /// form: one length-delimited block per pair, with the key as field 1 and the value as field 2.
  /// </summary>
  public sealed class ShopIdTimeUpDateNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Each pair becomes its own tag-10 block. Entries appear on the wire in the dictionary's
      // enumeration order, which is not a defined order.
      foreach (var field in unlockShopStartTime)
      {
        writer.WriteTag(10u);
        writer.WriteMessageStart();
        // A zero key or a zero value is left out of its entry, and Decode starts both at 0, so the
        // pair still round-trips. For example, {5: 0} is written as a block holding only tag 8 and
        // the value 5, and it decodes back to key 5, value 0.
        if (field.Key != 0)
        {
          writer.WriteTag(8u);
          writer.WriteInt32(field.Key);
        }
        if (field.Value != 0L)
        {
          writer.WriteTag(16u);
          writer.WriteInt64(field.Value);
        }
        writer.WriteMessageEnd();
      }
      // The end-time map uses field 2 (tag 18 = 2 × 8 + 2) with the same entry layout as the
      // start-time map.
      foreach (var field in unlockShopEndTime)
      {
        writer.WriteTag(18u);
        writer.WriteMessageStart();
        if (field.Key != 0)
        {
          writer.WriteTag(8u);
          writer.WriteInt32(field.Key);
        }
        if (field.Value != 0L)
        {
          writer.WriteTag(16u);
          writer.WriteInt64(field.Value);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Both maps are cleared first because Decode only adds pairs; without this, pairs from an
      // earlier decode would stay mixed in.
      unlockShopStartTime.Clear();
      unlockShopEndTime.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              if (reader.ReadMessageStart())
              {
                // key and value start at 0 for every entry, so a missing subfield reads as 0
                // rather than the previous entry's value.
                int key = 0;
                long value = 0L;
                uint num1;
                // This inner loop runs until ReadTag returns 0 inside the entry's block. Unknown
                // subfields inside an entry are skipped the same way as top-level ones.
                while ((num1 = reader.ReadTag()) != 0U)
                {
                  switch (num1)
                  {
                    case 8:
                      key = reader.ReadInt32();
                      break;
                    case 16:
                      value = reader.ReadInt64();
                      break;
                    default:
                      reader.SkipLastField();
                      break;
                  }
                }
                // Dictionary.Add throws ArgumentException when the key is already present, so an
                // input that repeats a key within one map ends Decode with that exception instead
                // of keeping either value.
                unlockShopStartTime.Add(key, value);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 18:
            {
              if (reader.ReadMessageStart())
              {
                int key = 0;
                long value = 0L;
                uint num1;
                while ((num1 = reader.ReadTag()) != 0U)
                {
                  switch (num1)
                  {
                    case 8:
                      key = reader.ReadInt32();
                      break;
                    case 16:
                      value = reader.ReadInt64();
                      break;
                    default:
                      reader.SkipLastField();
                      break;
                  }
                }
                // Same rule as the start-time map: a repeated key here also makes Add throw.
                unlockShopEndTime.Add(key, value);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    /// <summary>
    /// Clears both maps in place and keeps the same dictionary instances.
    /// </summary>
    public void Reset()
    {
      unlockShopStartTime.Clear();
      unlockShopEndTime.Clear();
    }
    /// <summary>
    /// The setter is private, so the maps are filled only by Decode or by callers adding to the
    /// existing dictionary.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, long> unlockShopStartTime { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
    public System.Collections.Generic.Dictionary<int, long> unlockShopEndTime { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
  }
  /// <summary>
  /// Purchase request carrying an item id (field 1), a quantity (field 2), an optional nested
  /// ShopItemUseInfo (field 3) and a 64-bit discount item id (field 4).
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ShopItemBuyItemAck")]
  public sealed class ShopItemBuyItemReq : GARBEZO.Google.Protobuf.IRequest
  {
    public int shopItemID { get; set; }
    public int buyNum { get; set; }
    public ShopItemUseInfo shopItemUseInfo { get; set; }
    public long discountItemId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (shopItemID != 0)
      {
        writer.WriteTag(8u);
        writer.WriteInt32(shopItemID);
      }
      if (buyNum != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(buyNum);
      }
      // A null shopItemUseInfo means the field is absent, and nothing is written. A non-null one
      // is written as tag 26 (3 × 8 + 2) with its own Encode output inside a frame.
      if (null != shopItemUseInfo)
      {
        writer.WriteTag(26u);
        writer.WriteMessageStart();
        if (null != shopItemUseInfo)
        {
          shopItemUseInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (discountItemId != 0L)
      {
        writer.WriteTag(32u);
        writer.WriteInt64(discountItemId);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      shopItemID = 0;
      buyNum = 0;
      // Set to null so that input without tag 26 leaves the nested message absent, instead of
      // keeping one from an earlier Decode.
      shopItemUseInfo = null;
      discountItemId = 0L;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            shopItemID = reader.ReadInt32();
            break;
          case 16:
            buyNum = reader.ReadInt32();
            break;
          case 26:
            {
              // A new instance is assigned before ReadMessageStart is checked. After a tag 26, the
              // property is therefore non-null even if ReadMessageStart returns false and nothing
              // is decoded into it.
              shopItemUseInfo = new ShopItemUseInfo();
              if (reader.ReadMessageStart())
              {
                shopItemUseInfo.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 32:
            discountItemId = reader.ReadInt64();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      shopItemID = 0;
      buyNum = 0;
      shopItemUseInfo = null;
      discountItemId = 0L;
    }
  }
  /// <summary>
  /// Purchase reply carrying errCode and three optional nested messages at fields 1, 2 and 4 (tags
  /// 10, 18 and 34). There is no case for tag 26, so such a field would be skipped.
  /// </summary>
  public sealed class ShopItemBuyItemAck : GARBEZO.Google.Protobuf.IResponse
  {
    public int errCode { get; set; }
    public ShopItemUnitData shopItemUnitData { get; set; }
    public ShopItemUseInfo shopItemUseInfo { get; set; }
    public ShopItemBuyExtraInfo buyExtraInfo { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (errCode != 0)
      {
        writer.WriteTag(8032u);
        writer.WriteInt32(errCode);
      }
      // Each nested message is written only when it is non-null. Its own Encode runs between
      // WriteMessageStart and WriteMessageEnd, so it goes out as one length-delimited field.
      if (null != shopItemUnitData)
      {
        writer.WriteTag(10u);
        writer.WriteMessageStart();
        if (null != shopItemUnitData)
        {
          shopItemUnitData.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (null != shopItemUseInfo)
      {
        writer.WriteTag(18u);
        writer.WriteMessageStart();
        if (null != shopItemUseInfo)
        {
          shopItemUseInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
      if (null != buyExtraInfo)
      {
        writer.WriteTag(34u);
        writer.WriteMessageStart();
        if (null != buyExtraInfo)
        {
          buyExtraInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      errCode = 0;
      // All three nested messages start as null, and each is created only when its tag appears. A
      // null after Decode therefore means the sender left that message out.
      shopItemUnitData = null;
      shopItemUseInfo = null;
      buyExtraInfo = null;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              shopItemUnitData = new ShopItemUnitData();
              if (reader.ReadMessageStart())
              {
                shopItemUnitData.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 18:
            {
              shopItemUseInfo = new ShopItemUseInfo();
              if (reader.ReadMessageStart())
              {
                shopItemUseInfo.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 34:
            {
              // As with the other nested fields, a fresh object replaces any earlier one, so a
              // repeated tag 34 keeps only the contents of the last block.
              buyExtraInfo = new ShopItemBuyExtraInfo();
              if (reader.ReadMessageStart())
              {
                buyExtraInfo.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              break;
            }
          case 8032:
            errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    /// <summary>
    /// Drops the nested messages by setting them to null, which Encode then treats as absent.
    /// </summary>
    public void Reset()
    {
      errCode = 0;
      shopItemUnitData = null;
      shopItemUseInfo = null;
      buyExtraInfo = null;
    }
  }
  /// <summary>
  /// Notification carrying a list of ShopItemUnitData, with each element sent as its own tag-10
  /// block (repeated field 1).
  /// </summary>
  public sealed class ShopItemRefreshNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      foreach (var field in shopItemUnitDatas)
      {
        writer.WriteTag(10u);
        writer.WriteMessageStart();
        // A null element still produces an empty frame. Decode reads that frame back as a new
        // ShopItemUnitData, so the list length survives but a null comes back as a
        // default-constructed element.
        if (null != field)
        {
          field.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      shopItemUnitDatas.Clear();
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 10:
            {
              ShopItemUnitData field = null;
              // Every tag-10 block adds exactly one element. The element is created before
              // ReadMessageStart is checked, so it is added even if nothing is decoded into it,
              // and the list count always matches the number of tag-10 blocks read.
              field = new ShopItemUnitData();
              if (reader.ReadMessageStart())
              {
                field.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              shopItemUnitDatas.Add(field);
              break;
            }
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      shopItemUnitDatas.Clear();
    }
    /// <summary>
    /// Created once and cleared in place by Decode and Reset, never reassigned.
    /// </summary>
    public System.Collections.Generic.List<ShopItemUnitData> shopItemUnitDatas { get; private set; } = new System.Collections.Generic.List<ShopItemUnitData>();
  }
  /// <summary>
  /// Exchange request carrying an ExchangeType enum (field 1, written through WriteEnum as its int
  /// value), a config id (field 2) and a count (field 3).
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("PieceExchangeAck")]
  public sealed class PieceExchangeReq : GARBEZO.Google.Protobuf.IRequest
  {
    public ExchangeType exchangeType { get; set; }
    public int cfgID { get; set; }
    public int count { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // The enum is left out when its underlying value is 0.
      if (exchangeType != 0)
      {
        writer.WriteTag(8u);
        writer.WriteEnum((int)exchangeType);
      }
      if (cfgID != 0)
      {
        writer.WriteTag(16u);
        writer.WriteInt32(cfgID);
      }
      if (count != 0)
      {
        writer.WriteTag(24u);
        writer.WriteInt32(count);
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // When tag 8 is absent, the type falls back to ExchangeType.HeroPiece, which is also the
      // value Reset uses.
      exchangeType = ExchangeType.HeroPiece;
      cfgID = 0;
      count = 0;
      uint num;
      while ((num = reader.ReadTag()) != 0U)
      {
        switch (num)
        {
          case 8:
            // The int from ReadEnum is cast with no range check, so a value that matches no named
            // ExchangeType member is kept as that plain number.
            exchangeType = (ExchangeType)reader.ReadEnum();
            break;
          case 16:
            cfgID = reader.ReadInt32();
            break;
          case 24:
            count = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
          }
      }
    }
    public void Reset()
    {
      exchangeType = ExchangeType.HeroPiece;
      cfgID = 0;
      count = 0;
    }
  }
}
