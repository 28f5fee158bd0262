/*
 * Defines the wire messages for activity progress rewards, revive potions, revives and
 * server-pushed activity updates, each able to write and read itself with protobuf-style tags.
 * Request types carry a ResponseType attribute that names the acknowledgement type paired with
 * them. Acknowledgements implement IResponse and add an errCode. Notification types implement only
 * IMessage. Every Encode writes a field only when it differs from its default, and every Decode
 * first resets the fields, then loops over tags until ReadTag returns 0 and skips tags it does not
 * know. Nested messages, and lists of them, are framed with WriteMessageStart/WriteMessageEnd when
 * written and ReadMessageStart/ReadMessageEnd when read.
 */
namespace alteria
{
  /// <summary>
  /// Names ReceiveActivityProgressRewardAck as the paired response. The link is a plain string, so
  /// the compiler will not catch a mismatch if either class is renamed.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveActivityProgressRewardAck")]
  public sealed class ReceiveActivityProgressRewardReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Sent as field 1. An id of 0 is never written, so it cannot be told apart from an absent id
    /// on the receiving side.
    /// </summary>
    public long activityId { get; set; }
    public int progressId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Tag 8 is field 1 with wire type 0 (1 << 3 | 0 = 8), and tag 16 is field 2 (2 << 3 | 0 =
      // 16). A field equal to 0 is skipped entirely, so a request with both fields at 0 encodes to
      // an empty body.
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.progressId != 0) { writer.WriteTag(16); writer.WriteInt32(this.progressId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      // Fields are cleared before reading. A field missing from the input, which Encode omits when
      // it is zero, then comes out as 0 instead of keeping a value from an earlier Decode on this
      // same instance.
      this.activityId = 0L;
      this.progressId = 0;
      // ReadTag returning 0 ends the loop. If the same tag appears twice, the later value
      // overwrites the earlier one.
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.progressId = reader.ReadInt32(); break;
            // Unknown tags, including known field numbers arriving with another wire type, are
            // passed to SkipLastField. Input carrying extra fields is therefore read without
            // failing.
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    /// <summary>
    /// Puts the message back into the state Decode starts from, without reading any input.
    /// </summary>
    public void Reset()
    {
      this.activityId = 0L;
      this.progressId = 0;
    }
  }
  /// <summary>
  /// Echoes the request's activityId and progressId on the same field numbers 1 and 2, and adds
  /// errCode.
  /// </summary>
  public sealed class ReceiveActivityProgressRewardAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    public int progressId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Tag 8032 is field 1004 with wire type 0 (1004 * 8 = 8032). Every acknowledgement in this
      // namespace puts errCode on this number. A zero code is not sent, so a decoded 0 means no
      // code was present.
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.progressId != 0) { writer.WriteTag(16); writer.WriteInt32(this.progressId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      this.progressId = 0;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        // The case order need not follow the write order in Encode, because fields are matched by
        // tag value alone and may arrive in any order.
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.progressId = reader.ReadInt32(); break;
        case 8032: this.errCode = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.progressId = 0;
    }
  }
  /// <summary>
  /// Asks for every progress reward of one activity in a single request. Only the activity id
  /// travels, and an id of 0 produces an empty body.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveActivityAllProgressRewardAck")]
  public sealed class ReceiveActivityAllProgressRewardReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
    }
  }
  /// <summary>
  /// Same layout as the single-reward acknowledgement, without progressId: errCode on field 1004
  /// and activityId on field 1.
  /// </summary>
  public sealed class ReceiveActivityAllProgressRewardAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      // If both values are 0, nothing is written and the decoded object is all defaults.
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 8032: this.errCode = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
    }
  }
  /// <summary>
  /// Pairs with BuyRevivePotionAck by name. The bool use travels alongside the purchase count in
  /// the same request.
  /// </summary>
  [GARBEZO.Google.Protobuf.ResponseType("BuyRevivePotionAck")]
  public sealed class BuyRevivePotionReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int buyNum { get; set; }
    public bool use { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      // buyNum is a signed int32. A value of 0 is omitted, and Decode then restores 0.
      if (this.buyNum != 0) { writer.WriteTag(16); writer.WriteInt32(this.buyNum); }
      // use goes out on field 3 (tag 24 = 3 << 3) only when true. False is the default and is not
      // written, and Decode sets false again when the tag is absent.
      if (this.use == true) { writer.WriteTag(24); writer.WriteBool(this.use); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.buyNum = 0;
      this.use = false;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.buyNum = reader.ReadInt32(); break;
        case 24: this.use = reader.ReadBool(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
      this.buyNum = 0;
      this.use = false;
    }
  }
  /// <summary>
  /// Acknowledgement for a potion purchase: it echoes activityId and buyNum and reports usedCount
  /// and curReviveRate.
  /// </summary>
  public sealed class BuyRevivePotionAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    public int buyNum { get; set; }
    public int usedCount { get; set; }
    public int curReviveRate { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.buyNum != 0) { writer.WriteTag(16); writer.WriteInt32(this.buyNum); }
      // Field 3 is not used in this message. usedCount and curReviveRate take fields 4 and 5 (tags
      // 32 = 4 << 3 and 40 = 5 << 3), so the tags jump from 16 to 32.
      if (this.usedCount != 0) { writer.WriteTag(32); writer.WriteInt32(this.usedCount); }
      if (this.curReviveRate != 0) { writer.WriteTag(40); writer.WriteInt32(this.curReviveRate); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      this.buyNum = 0;
      this.usedCount = 0;
      this.curReviveRate = 0;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        // errCode is matched first here, unlike the other acknowledgements; case order has no
        // effect on the result.
        case 8032: this.errCode = reader.ReadInt32(); break;
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.buyNum = reader.ReadInt32(); break;
        case 32: this.usedCount = reader.ReadInt32(); break;
        case 40: this.curReviveRate = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.buyNum = 0;
      this.usedCount = 0;
      this.curReviveRate = 0;
    }
  }
  [GARBEZO.Google.Protobuf.ResponseType("UseRevivePotionAck")]
  public sealed class UseRevivePotionReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int useNum { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.useNum != 0) { writer.WriteTag(16); writer.WriteInt32(this.useNum); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.useNum = 0;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.useNum = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
      this.useNum = 0;
    }
  }
  public sealed class UseRevivePotionAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    public int useNum { get; set; }
    public int curReviveRate { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      // In this acknowledgement useNum is field 3 (tag 24) and curReviveRate is field 4 (tag 32),
      // unlike the request where useNum is field 2. The tag 24 in Encode and the case 24 in Decode
      // must change together.
      if (this.useNum != 0) { writer.WriteTag(24); writer.WriteInt32(this.useNum); }
      if (this.curReviveRate != 0) { writer.WriteTag(32); writer.WriteInt32(this.curReviveRate); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      this.useNum = 0;
      this.curReviveRate = 0;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8032: this.errCode = reader.ReadInt32(); break;
        case 8: this.activityId = reader.ReadInt64(); break;
        case 24: this.useNum = reader.ReadInt32(); break;
        case 32: this.curReviveRate = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.useNum = 0;
      this.curReviveRate = 0;
    }
  }
  [GARBEZO.Google.Protobuf.ResponseType("ReviveAck")]
  public sealed class ReviveReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
    }
  }
  public sealed class ReviveAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    /// <summary>
    /// Nested message on field 2. It stays null unless tag 18 is read.
    /// </summary>
    public alteria.ActivityReviveData reviveData { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      // Written as tag 18 (field 2, wire type 2 = 2 << 3 | 2) followed by a framed block. When
      // reviveData is null, nothing at all is written for field 2, so Decode leaves it null.
      if (this.reviveData != null) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (this.reviveData!=null) this.reviveData.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      this.reviveData = null;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 18:
        {
          // A new object is created as soon as tag 18 is seen. reviveData is therefore non-null
          // after this case even when ReadMessageStart returns false and nothing is decoded into
          // it. A second tag 18 replaces the first object rather than merging into it.
          this.reviveData = new alteria.ActivityReviveData();
          if (reader.ReadMessageStart())
          {
            this.reviveData.Decode(reader);
            // ReadMessageEnd is called only on the branch where ReadMessageStart returned true, so
            // start and end stay paired.
            reader.ReadMessageEnd(false);
          }
          break;
        }
        case 8032: this.errCode = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.reviveData = null;
    }
  }
  [GARBEZO.Google.Protobuf.ResponseType("ReceiveActivityProgressPackFinalRewardAck")]
  public sealed class ReceiveActivityProgressPackFinalRewardReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
    }
  }
  /// <summary>
  /// Carries errCode on field 1004 and the echoed activityId on field 1.
  /// </summary>
  public sealed class ReceiveActivityProgressPackFinalRewardAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    public long activityId { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(this.errCode); }
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.errCode = 0;
      this.activityId = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 8032: this.errCode = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
    }
  }
  /// <summary>
  /// A notification: it has no ResponseType attribute and implements only IMessage. It carries
  /// helpedTimes for one activity on field 2.
  /// </summary>
  public sealed class UpdateReviveActivityInfoNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int helpedTimes { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.helpedTimes != 0) { writer.WriteTag(16); writer.WriteInt32(this.helpedTimes); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.helpedTimes = 0;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.helpedTimes = reader.ReadInt32(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
      this.helpedTimes = 0;
    }
  }
  public sealed class UpdateStageSubActivityProgressNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int stage { get; set; }
    public long progress { get; set; }
    /// <summary>
    /// The list has a private setter and is created once. Decode and Reset empty this same instance
    /// with Clear, so callers fill it with Add rather than assigning a new list.
    /// </summary>
    public System.Collections.Generic.List<ActivitySubItem> finishItems { get; private set; } = new System.Collections.Generic.List<ActivitySubItem>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.stage != 0) { writer.WriteTag(16); writer.WriteInt32(this.stage); }
      if (this.progress != 0) { writer.WriteTag(24); writer.WriteInt64(this.progress); }
      // Each item gets its own tag 34 (field 4, wire type 2 = 4 << 3 | 2) and framed block, one
      // per element. A null entry still writes the tag and an empty block, which decodes back as a
      // default ActivitySubItem, not as null.
      foreach (var v in finishItems)
      {
        writer.WriteTag(34);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.stage = 0;
      this.progress = 0L;
      // Emptied before reading, because Decode appends items.
      this.finishItems.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.stage = reader.ReadInt32(); break;
        case 24: this.progress = reader.ReadInt64(); break;
        case 34:
        {
          ActivitySubItem v_ = null;
          v_=new alteria.ActivitySubItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          // The item is added even when ReadMessageStart returns false. The list length therefore
          // equals the number of tag-34 entries read.
          this.finishItems.Add(v_);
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
      this.activityId = 0L;
      this.stage = 0;
      this.progress = 0L;
      this.finishItems.Clear();
    }
  }
  public sealed class UpdateActivityDatasNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Field 1 of this notification, written as one tag 10 block per activity.
    /// </summary>
    public System.Collections.Generic.List<ActivityItem> activities { get; private set; } = new System.Collections.Generic.List<ActivityItem>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      foreach (var v in activities)
      {
        // Tag 10 is field 1 with wire type 2 (1 << 3 | 2). An empty list writes nothing, and the
        // message body is then empty.
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activities.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 10:
        {
          ActivityItem v_ = null;
          v_=new alteria.ActivityItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          this.activities.Add(v_);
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
      this.activities.Clear();
    }
  }
  public sealed class UpdateActivityStateNtf : GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Field 1, one tag 10 block per opened activity, read the same way as the list in
    /// UpdateActivityDatasNtf.
    /// </summary>
    public System.Collections.Generic.List<ActivityItem> openActivities { get; private set; } = new System.Collections.Generic.List<ActivityItem>();
    /// <summary>
    /// Field 2, stored packed rather than as one tag per id.
    /// </summary>
    public System.Collections.Generic.List<long> removeActivityIds { get; private set; } = new System.Collections.Generic.List<long>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      foreach (var v in openActivities)
      {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
      // removeActivityIds is written packed: a single tag 18 and one framed block holding every id
      // back to back. The tag and block are written even when the list is empty, and Decode reads
      // that as a block with no ids.
      writer.WriteTag(18);
      writer.WriteMessageStart();
      foreach (var v in removeActivityIds)
      {
        writer.WriteInt64(v);
      }
      writer.WriteMessageEnd();
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.openActivities.Clear();
      this.removeActivityIds.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 10:
        {
          ActivityItem v_ = null;
          v_=new alteria.ActivityItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          this.openActivities.Add(v_);
          break;
        }
        case 18:
        {
          if (reader.ReadMessageStart())
          {
            // Reads int64 values until ReachedLimit reports the end of the framed block. Ids are
            // appended, so two tag-18 blocks in one input are joined into one list. Only this
            // packed form is read; an id sent as a single tag 16 varint would go to the skip
            // branch.
            while (!reader.ReachedLimit)
            {
long v_ = reader.ReadInt64();
              this.removeActivityIds.Add(v_);
            }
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
    public void Reset()
    {
      this.openActivities.Clear();
      this.removeActivityIds.Clear();
    }
  }
  public sealed class UpdateSubActivityInfoNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    /// <summary>
    /// Field 3. Field 2 is not used in this message.
    /// </summary>
    public System.Collections.Generic.List<ActivitySubItem> subItemInfos { get; private set; } = new System.Collections.Generic.List<ActivitySubItem>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      foreach (var v in subItemInfos)
      {
        // Tag 26 is field 3 with wire type 2 (3 << 3 | 2). Entries are written one block each, in
        // list order.
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.subItemInfos.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 26:
        {
          ActivitySubItem v_ = null;
          v_=new alteria.ActivitySubItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          // Added even if the block could not be opened, as in the other message lists here.
          this.subItemInfos.Add(v_);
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
      this.activityId = 0L;
      this.subItemInfos.Clear();
    }
  }
  public sealed class UpdateActivityProgressScoreNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    /// <summary>
    /// A 64-bit score on field 2. A score of 0 is omitted and decodes as 0.
    /// </summary>
    public long progressScore { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.progressScore != 0) { writer.WriteTag(16); writer.WriteInt64(this.progressScore); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.progressScore = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.progressScore = reader.ReadInt64(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
      this.progressScore = 0L;
    }
  }
  public sealed class UpdateSubActivityProgressNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    /// <summary>
    /// Field 2, one tag 18 block per sub-progress entry.
    /// </summary>
    public System.Collections.Generic.List<ActivitySubProgressItem> subProgressInfos { get; private set; } = new System.Collections.Generic.List<ActivitySubProgressItem>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      foreach (var v in subProgressInfos)
      {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.subProgressInfos.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 18:
        {
          ActivitySubProgressItem v_ = null;
          v_=new alteria.ActivitySubProgressItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          // The entry is appended unconditionally, so a failed ReadMessageStart leaves a default
          // ActivitySubProgressItem in the list.
          this.subProgressInfos.Add(v_);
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
      this.activityId = 0L;
      this.subProgressInfos.Clear();
    }
  }
  public sealed class UpdateActivityFinishProgressNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    /// <summary>
    /// Field 2, one tag 18 block per progress entry.
    /// </summary>
    public System.Collections.Generic.List<ActivityProgressItem> progressItemInfos { get; private set; } = new System.Collections.Generic.List<ActivityProgressItem>();
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      foreach (var v in progressItemInfos)
      {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (v!=null) v.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.progressItemInfos.Clear();
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 18:
        {
          ActivityProgressItem v_ = null;
          v_=new alteria.ActivityProgressItem();
          if (reader.ReadMessageStart())
          {
            v_.Decode(reader);
            reader.ReadMessageEnd(false);
          }
          // The entry is appended unconditionally, so a failed ReadMessageStart leaves a default
          // ActivityProgressItem in the list.
          this.progressItemInfos.Add(v_);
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
      this.activityId = 0L;
      this.progressItemInfos.Clear();
    }
  }
  public sealed class UpdateActivityStageNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int stage { get; set; }
    /// <summary>
    /// Optional nested message on field 3 (tag 26). Null means the field was absent.
    /// </summary>
    public alteria.ActivityStageItem stageItem { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.stage != 0) { writer.WriteTag(16); writer.WriteInt32(this.stage); }
      // Nothing is written for field 3 when stageItem is null, so decoding leaves it null.
      if (this.stageItem != null) {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (this.stageItem!=null) this.stageItem.Encode(writer);
        writer.WriteMessageEnd();
      }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.stage = 0;
      this.stageItem = null;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.stage = reader.ReadInt32(); break;
        case 26:
        {
          // Created on sight of tag 26, so stageItem is non-null afterwards even if the block
          // could not be opened. A repeated tag 26 replaces the earlier object.
          this.stageItem = new alteria.ActivityStageItem();
          if (reader.ReadMessageStart())
          {
            this.stageItem.Decode(reader);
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
    public void Reset()
    {
      this.activityId = 0L;
      this.stage = 0;
      this.stageItem = null;
    }
  }
  public sealed class UpdateActivityStageProgressNtf : GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    public int stage { get; set; }
    /// <summary>
    /// A 64-bit value on field 3 (tag 24), read with ReadInt64 to match the WriteInt64 in Encode.
    /// </summary>
    public long progress { get; set; }
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0) { writer.WriteTag(8); writer.WriteInt64(this.activityId); }
      if (this.stage != 0) { writer.WriteTag(16); writer.WriteInt32(this.stage); }
      if (this.progress != 0) { writer.WriteTag(24); writer.WriteInt64(this.progress); }
    }
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      this.activityId = 0L;
      this.stage = 0;
      this.progress = 0L;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
        case 8: this.activityId = reader.ReadInt64(); break;
        case 16: this.stage = reader.ReadInt32(); break;
        case 24: this.progress = reader.ReadInt64(); break;
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
      this.activityId = 0L;
      this.stage = 0;
      this.progress = 0L;
    }
  }
  [GARBEZO.Google.Protobuf.ResponseType("GetActivityProgressScoresAck")]
  public sealed class GetActivityProgressScoresReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
  {
    /// <summary>
    /// Has no fields, so Encode writes nothing and the request body is empty.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
    }
    /// <summary>
    /// Still walks the input, skipping every tag, so a body that carries fields is read through to
    /// the end instead of being left unread.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      uint tag;
      while ((tag=reader.ReadTag())!=0)
      {
        switch(tag)
        {
            default:
                reader.SkipLastField();
                break;
        }
      }
    }
    public void Reset()
    {
    }
  }
}
