/*
 * Carries the ship plunder, revenge and escort-reward exchanges as protobuf messages: request
 * classes name their reply class through ResponseType, ack classes carry the replies, and one
 * notification carries a troop id and an end time. Encode writes each non-default field as a tag
 * followed by its value, and nested objects go between WriteMessageStart and WriteMessageEnd.
 * Decode first resets every field to the value Reset also uses, then reads tags until ReadTag
 * returns 0 and dispatches on them. Because of this, one instance can be reused for many messages.
 * Tags with no matching case go to SkipLastField and are not stored.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	/// <summary>
	/// Tags follow the protobuf rule tag = field &lt;&lt; 3 | wire type. So 8, 16, 40 and 56 are
	/// varint fields 1, 2, 5 and 7. 26, 34 and 50 are length-delimited fields 3, 4 and 6.
	/// </summary>
	[ResponseType("PlunderShipIdAck")]
	public sealed class PlunderShipIdReq : IRequest {
		
		/// <summary>
		/// Only the initializer assigns this list. Decode and Reset clear it in place, so a caller
		/// holding the reference sees the emptied and refilled contents.
		/// </summary>
		public List<long> heroIDs { get; private set; } = new List<long>();
		
		/// <summary>
		/// Each pair goes on the wire as its own field-4 entry, a nested message with the key as
		/// field 1 and the value as field 2.
		/// </summary>
		public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
		
		public long activityId { get; set; }
		
		public long troopId { get; set; }
		
		public int shipID { get; set; }
		
		/// <summary>
		/// Null means absent. Encode then skips field 6, and Decode leaves it null unless tag 50
		/// arrives.
		/// </summary>
		public TroopInfoData troopData { get; set; }
		
		public bool isRevenge { get; set; }
		
		/// <summary>
		/// Scalars equal to their default are left out. A zero activityId or a false isRevenge
		/// sends nothing, and the reader still ends up with the same value because Decode resets
		/// first.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  if (this.troopId != default(long)) {
		    writer.WriteTag(16);
		    writer.WriteInt64(this.troopId);
		  }
		  // Hero ids are written as one packed field 3, values back to back with no per-value
		  // tags. This block runs even when the list is empty, so the tag and an empty payload are
		  // still sent.
		  writer.WriteTag(26);
		  writer.WriteMessageStart();
		  foreach (var e in heroIDs) {
		    writer.WriteInt64(e);
		  }
		  writer.WriteMessageEnd();
		  // One field-4 entry is written per pair, in the dictionary's enumeration order. A zero
		  // key or value drops that subfield. For example, the pair {0: 5} writes only tag 16 and
		  // the value 5 inside its entry, and Decode rebuilds the key as 0.
		  foreach (var kv in this.soldiers)
		  {
		    writer.WriteTag(34);
		    writer.WriteMessageStart();
		    if (kv.Key != default(int))
		    {
		      writer.WriteTag(8);
		      writer.WriteInt32(kv.Key);
		    }
		    if (kv.Value != default(int))
		    {
		      writer.WriteTag(16);
		      writer.WriteInt32(kv.Value);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.shipID != default(int)) {
		    writer.WriteTag(40);
		    writer.WriteInt32(this.shipID);
		  }
		  // troopData encodes itself inside the field-6 frame. Nothing is written for it when it
		  // is null.
		  if (this.troopData != null) {
		    writer.WriteTag(50);
		    writer.WriteMessageStart();
		    if (this.troopData != null) {
		      this.troopData.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.isRevenge != default(bool)) {
		    writer.WriteTag(56);
		    writer.WriteBool(this.isRevenge);
		  }
		}
		
		/// <summary>
		/// Every field is reset before reading. Any field that does not appear in the input keeps
		/// its reset value, and nothing from a previous decode survives.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.activityId = default(long);
		  this.troopId = default(long);

		  this.heroIDs.Clear();
		  this.soldiers.Clear();
		  this.shipID = default(int);
		  this.troopData = null;
		  this.isRevenge = default(bool);

		  var tag = default(uint);
		  // A tag of 0 ends the loop. Field order in the input does not matter, and a scalar that
		  // appears twice keeps its last value.
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 16:
		        this.troopId = reader.ReadInt64();
		        break;
		      case 26:
		        // Packed ids are read until the nested section's limit is reached. If field 3
		        // appears more than once, each occurrence appends to the same list, since the list
		        // is only cleared before the loop.
		        if (reader.ReadMessageStart())
		        {
		          while (!reader.ReachedLimit)
		          {
		            var heroID = reader.ReadInt64();
		            this.heroIDs.Add(heroID);
		          }
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 34:
		        if (reader.ReadMessageStart()) {
		          // key and value restart at 0 for every entry, so an entry missing either
		          // subfield stores 0 for it.
		          var key = default(int);
		          var value = default(int);
		          var tag1 = default(uint);
		          while ((tag1 = reader.ReadTag()) != 0) {
		            switch(tag1) {
		              case 8:
		                key = reader.ReadInt32();
		                break;
		              case 16:
		                value = reader.ReadInt32();
		                break;
		              default:
		                // Unknown subfields inside an entry are skipped, and reading of that entry
		                // continues.
		                reader.SkipLastField();
		                break;
		            }
		          }
		          // Dictionary.Add throws ArgumentException when a key is already present. So two
		          // entries with the same key stop decoding with an exception instead of
		          // overwriting.
		          this.soldiers.Add(key, value);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 40:
		        this.shipID = reader.ReadInt32();
		        break;
		      case 50:
		        // The object is created before ReadMessageStart is checked. Whenever tag 50 is
		        // present, troopData ends up non-null, even if its payload is not decoded.
		        this.troopData = new TroopInfoData();
		        if (reader.ReadMessageStart()) {
		          this.troopData.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 56:
		        this.isRevenge = reader.ReadBool();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		/// <summary>
		/// Leaves the instance in the same state Decode starts from. The list and dictionary are
		/// cleared, not replaced.
		/// </summary>
		public void Reset() {
			this.activityId = default(long);
			this.troopId = default(long);
			this.heroIDs.Clear();
			this.soldiers.Clear();
			this.shipID = default(int);
			this.troopData = null;
			this.isRevenge = default(bool);
		}
	}

	/// <summary>
	/// This is the reply class named by PlunderShipIdReq's ResponseType. Its field numbers are
	/// independent of the request's: tag 8 here is reportId, not activityId.
	/// </summary>
	public sealed class PlunderShipIdAck : IResponse {
		
		public List<ServerActivityTransportPlayerTroopInfo> troopInfos { get; private set; } = new List<ServerActivityTransportPlayerTroopInfo>();
		
		/// <summary>
		/// errCode is field 1004, varint (tag 8032 = 1004 &lt;&lt; 3), and Encode writes it first.
		/// Every ack class here uses the same number for it.
		/// </summary>
		public int errCode { get; set; }
		
		public long reportId { get; set; }
		
		/// <summary>
		/// replayInfos is field 2, length-delimited (tag 18). Null means it is not sent.
		/// </summary>
		public ReplayInfos replayInfos { get; set; }
		
		public long targetPlayerId { get; set; }
		
		public long activityId { get; set; }
		
		public int plunderNum { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.errCode != default(int)) {
		    writer.WriteTag(8032);
		    writer.WriteInt32(this.errCode);
		  }
		  if (this.reportId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.reportId);
		  }
		  if (this.replayInfos != null) {
		    writer.WriteTag(18);
		    writer.WriteMessageStart();
		    if (this.replayInfos != null) {
		      this.replayInfos.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.targetPlayerId != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.targetPlayerId);
		  }
		  if (this.activityId != default(long)) {
		    writer.WriteTag(32);
		    writer.WriteInt64(this.activityId);
		  }
		  if (this.plunderNum != default(int)) {
		    writer.WriteTag(40);
		    writer.WriteInt32(this.plunderNum);
		  }
		  // Each troop info is a separate field-6 occurrence. A null element still writes the tag
		  // and an empty payload, and Decode turns that into a default-constructed instance, not
		  // null.
		  foreach (var e in troopInfos) {
		    writer.WriteTag(50);
		    writer.WriteMessageStart();
		    if (e != null) {
		      e.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		}
		
		/// <summary>
		/// The reset order here does not affect the result, because each case assigns only its own
		/// field.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.errCode = default(int);
		  this.reportId = default(long);
		  this.replayInfos = null;
		  this.targetPlayerId = default(long);
		  this.activityId = default(long);
		  this.plunderNum = default(int);

		  this.troopInfos.Clear();

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8032:
		        this.errCode = reader.ReadInt32();
		        break;
		      case 8:
		        this.reportId = reader.ReadInt64();
		        break;
		      case 18:
		        this.replayInfos = new ReplayInfos();
		        if (reader.ReadMessageStart()) {
		          this.replayInfos.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 24:
		        this.targetPlayerId = reader.ReadInt64();
		        break;
		      case 32:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 40:
		        this.plunderNum = reader.ReadInt32();
		        break;
		      case 50:
		        // A new object is made for each occurrence and added to the list even when
		        // ReadMessageStart reports false. In that case a default instance takes its slot.
		        ServerActivityTransportPlayerTroopInfo _troopInfo = null;
		        _troopInfo = new ServerActivityTransportPlayerTroopInfo();
		        if (reader.ReadMessageStart()) {
		          _troopInfo.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        this.troopInfos.Add(_troopInfo);
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		/// <summary>
		/// Restores the starting state of Decode, clearing troopInfos in place.
		/// </summary>
		public void Reset() {
			this.errCode = default(int);
			this.reportId = default(long);
			this.replayInfos = null;
			this.targetPlayerId = default(long);
			this.activityId = default(long);
			this.plunderNum = default(int);
			this.troopInfos.Clear();
		}
	}

	/// <summary>
	/// Its reply class is PlunderShipIdServerAck. Fields 1 to 6 are varints, and replayInfos is
	/// field 7, length-delimited (tag 58).
	/// </summary>
	[ResponseType("PlunderShipIdServerAck")]
	public sealed class PlunderShipIdServerReq : IRequest {
		
		public long troopId { get; set; }
		
		public long playerId { get; set; }
		
		public long power { get; set; }
		
		public bool isWin { get; set; }
		
		public long mailId { get; set; }
		
		public long unionId { get; set; }
		
		public ReplayInfos replayInfos { get; set; }
		
		/// <summary>
		/// Fields are written in ascending field number. Zero ids, zero power and a false isWin are
		/// left out, and the reader treats a left-out field as that same default.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
		  if (this.troopId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.troopId);
		  }
		  if (this.playerId != default(long)) {
		    writer.WriteTag(16);
		    writer.WriteInt64(this.playerId);
		  }
		  if (this.power != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.power);
		  }
		  if (this.isWin != default(bool)) {
		    writer.WriteTag(32);
		    writer.WriteBool(this.isWin);
		  }
		  if (this.mailId != default(long)) {
		    writer.WriteTag(40);
		    writer.WriteInt64(this.mailId);
		  }
		  if (this.unionId != default(long)) {
		    writer.WriteTag(48);
		    writer.WriteInt64(this.unionId);
		  }
		  if (this.replayInfos != null) {
		    writer.WriteTag(58);
		    writer.WriteMessageStart();
		    if (this.replayInfos != null) {
		      this.replayInfos.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		}
		
		/// <summary>
		/// Each value read replaces the reset default. Because replayInfos is created per tag 58, a
		/// repeated field 7 keeps only the last nested message.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.troopId = default(long);
		  this.playerId = default(long);
		  this.power = default(long);
		  this.isWin = default(bool);
		  this.mailId = default(long);
		  this.unionId = default(long);
		  this.replayInfos = null;

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.troopId = reader.ReadInt64();
		        break;
		      case 16:
		        this.playerId = reader.ReadInt64();
		        break;
		      case 24:
		        this.power = reader.ReadInt64();
		        break;
		      case 32:
		        this.isWin = reader.ReadBool();
		        break;
		      case 40:
		        this.mailId = reader.ReadInt64();
		        break;
		      case 48:
		        this.unionId = reader.ReadInt64();
		        break;
		      case 58:
		        this.replayInfos = new ReplayInfos();
		        if (reader.ReadMessageStart()) {
		          this.replayInfos.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.troopId = default(long);
			this.playerId = default(long);
			this.power = default(long);
			this.isWin = default(bool);
			this.mailId = default(long);
			this.unionId = default(long);
			this.replayInfos = null;
		}
	}

	/// <summary>
	/// The reply holds a single troop info (field 1), a nested battle-result ack (field 2) and a
	/// repeated list of refreshed troop infos (field 3).
	/// </summary>
	public sealed class PlunderShipIdServerAck : IResponse {
		
		public int errCode { get; set; }
		
		public ServerActivityTransportPlayerTroopInfo troopInfo { get; set; }
		
		/// <summary>
		/// This is the same class M2GCalcTransportBattleResultReq names as its reply. Embedded
		/// here, it is framed as field 2, and its own errCode at field 1004 travels inside that
		/// frame.
		/// </summary>
		public M2GCalcTransportBattleResultAck transportBattleResultAck { get; set; }
		
		public List<ServerActivityTransportPlayerTroopInfo> refreshTroopInfos { get; private set; } = new List<ServerActivityTransportPlayerTroopInfo>();
		
		public void Encode(CodedOutputStream writer) {
		  if (this.errCode != default(int)) {
		    writer.WriteTag(8032);
		    writer.WriteInt32(this.errCode);
		  }
		  if (this.troopInfo != null) {
		    writer.WriteTag(10);
		    writer.WriteMessageStart();
		    if (this.troopInfo != null) {
		      this.troopInfo.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.transportBattleResultAck != null) {
		    writer.WriteTag(18);
		    writer.WriteMessageStart();
		    if (this.transportBattleResultAck != null) {
		      this.transportBattleResultAck.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  // As with the other lists, a null element is written as an empty field-3 payload and
		  // comes back as a default instance.
		  foreach (var e in refreshTroopInfos) {
		    writer.WriteTag(26);
		    writer.WriteMessageStart();
		    if (e != null) {
		      e.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.errCode = default(int);
		  this.troopInfo = null;
		  this.transportBattleResultAck = null;
		  this.refreshTroopInfos.Clear();

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8032:
		        this.errCode = reader.ReadInt32();
		        break;
		      case 10:
		        // Created before ReadMessageStart is checked, so a present tag 10 always leaves
		        // troopInfo non-null.
		        this.troopInfo = new ServerActivityTransportPlayerTroopInfo();
		        if (reader.ReadMessageStart()) {
		          this.troopInfo.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 18:
		        this.transportBattleResultAck = new M2GCalcTransportBattleResultAck();
		        if (reader.ReadMessageStart()) {
		          this.transportBattleResultAck.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 26:
		        // Each field-3 occurrence appends one new instance. The list is cleared once at
		        // the start of Decode, not per tag.
		        ServerActivityTransportPlayerTroopInfo _refreshTroopInfos = null;
		        _refreshTroopInfos = new ServerActivityTransportPlayerTroopInfo();
		        if (reader.ReadMessageStart()) {
		          _refreshTroopInfos.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        this.refreshTroopInfos.Add(_refreshTroopInfos);
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.errCode = default(int);
			this.troopInfo = null;
			this.transportBattleResultAck = null;
			this.refreshTroopInfos.Clear();
		}
	}

	/// <summary>
	/// Implements IMessage instead of IRequest or IResponse and carries no ResponseType attribute.
	/// It has only two varint fields.
	/// </summary>
	public sealed class UpdateTransportShipEndTimeNtf : IMessage {
		
		public long troopId { get; set; }
		
		public long endTime { get; set; }
		
		/// <summary>
		/// A zero troopId or endTime is not written, and Decode reads a missing one back as 0.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
		  if (this.troopId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.troopId);
		  }
		  if (this.endTime != default(long)) {
		    writer.WriteTag(16);
		    writer.WriteInt64(this.endTime);
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.troopId = default(long);
		  this.endTime = default(long);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.troopId = reader.ReadInt64();
		        break;
		      case 16:
		        this.endTime = reader.ReadInt64();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.troopId = default(long);
			this.endTime = default(long);
		}
	}

	/// <summary>
	/// Its reply class is M2GCalcTransportBattleResultAck. Tag 18 carries replayInfos as field 2,
	/// and the two player ids are fields 3 and 4.
	/// </summary>
	[ResponseType("M2GCalcTransportBattleResultAck")]
	public sealed class M2GCalcTransportBattleResultReq : IRequest {
		
		public long reportId { get; set; }
		
		public ReplayInfos replayInfos { get; set; }
		
		public long playerId { get; set; }
		
		public long enemyPlayerId { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.reportId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.reportId);
		  }
		  if (this.replayInfos != null) {
		    writer.WriteTag(18);
		    writer.WriteMessageStart();
		    if (this.replayInfos != null) {
		      this.replayInfos.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.playerId != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.playerId);
		  }
		  if (this.enemyPlayerId != default(long)) {
		    writer.WriteTag(32);
		    writer.WriteInt64(this.enemyPlayerId);
		  }
		}
		
		/// <summary>
		/// replayInfos stays null unless tag 18 appears. When it does appear, it is never null
		/// afterwards.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.reportId = default(long);
		  this.replayInfos = null;
		  this.playerId = default(long);
		  this.enemyPlayerId = default(long);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.reportId = reader.ReadInt64();
		        break;
		      case 18:
		        this.replayInfos = new ReplayInfos();
		        if (reader.ReadMessageStart()) {
		          this.replayInfos.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 24:
		        this.playerId = reader.ReadInt64();
		        break;
		      case 32:
		        this.enemyPlayerId = reader.ReadInt64();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.reportId = default(long);
			this.replayInfos = null;
			this.playerId = default(long);
			this.enemyPlayerId = default(long);
		}
	}

	/// <summary>
	/// Reports the outcome of a transport battle: power values for both sides, an optional mail
	/// extra-info message, a round count and a durability loss. Fields are numbered 1 to 9, plus
	/// errCode at 1004.
	/// </summary>
	public sealed class M2GCalcTransportBattleResultAck : IResponse {
		
		public int errCode { get; set; }
		
		public long reportId { get; set; }
		
		/// <summary>
		/// When tag 16 is missing, Decode and Reset leave this at BattleResult.Lose. Encode skips
		/// it only when it equals default(BattleResult), the enum member with value 0.
		/// </summary>
		public BattleResult battleResult { get; set; }
		
		public long attackerMaxPower { get; set; }
		
		public long defenderMaxPower { get; set; }
		
		public long attackerCurPower { get; set; }
		
		public long defenderCurPower { get; set; }
		
		public MailTypeExtraInfo mailExtraInfo { get; set; }
		
		public int roundCount { get; set; }
		
		public int loseShipDurability { get; set; }
		
		/// <summary>
		/// The four power values are written as independent fields 3 to 6. Any of them that is 0 is
		/// left out and reads back as 0.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
		  if (this.errCode != default(int)) {
		    writer.WriteTag(8032);
		    writer.WriteInt32(this.errCode);
		  }
		  if (this.reportId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.reportId);
		  }
		  if (this.battleResult != default(BattleResult)) {
		    writer.WriteTag(16);
		    writer.WriteEnum((int)this.battleResult);
		  }
		  if (this.attackerMaxPower != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.attackerMaxPower);
		  }
		  if (this.defenderMaxPower != default(long)) {
		    writer.WriteTag(32);
		    writer.WriteInt64(this.defenderMaxPower);
		  }
		  if (this.attackerCurPower != default(long)) {
		    writer.WriteTag(40);
		    writer.WriteInt64(this.attackerCurPower);
		  }
		  if (this.defenderCurPower != default(long)) {
		    writer.WriteTag(48);
		    writer.WriteInt64(this.defenderCurPower);
		  }
		  if (this.mailExtraInfo != null) {
		    writer.WriteTag(58);
		    writer.WriteMessageStart();
		    if (this.mailExtraInfo != null) {
		      this.mailExtraInfo.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		  if (this.roundCount != default(int)) {
		    writer.WriteTag(64);
		    writer.WriteInt32(this.roundCount);
		  }
		  if (this.loseShipDurability != default(int)) {
		    writer.WriteTag(72);
		    writer.WriteInt32(this.loseShipDurability);
		  }
		}
		
		/// <summary>
		/// Resetting battleResult to Lose, not to the zero default, decides what a reply without
		/// field 2 decodes to.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.errCode = default(int);
		  this.reportId = default(long);
		  this.battleResult = BattleResult.Lose;
		  this.attackerMaxPower = default(long);
		  this.defenderMaxPower = default(long);
		  this.attackerCurPower = default(long);
		  this.defenderCurPower = default(long);
		  this.mailExtraInfo = null;
		  this.roundCount = default(int);
		  this.loseShipDurability = default(int);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8032:
		        this.errCode = reader.ReadInt32();
		        break;
		      case 8:
		        this.reportId = reader.ReadInt64();
		        break;
		      case 16:
		        // The int from ReadEnum is cast without a range check. A number with no matching
		        // BattleResult member is kept as that raw value.
		        this.battleResult = (BattleResult)reader.ReadEnum();
		        break;
		      case 24:
		        this.attackerMaxPower = reader.ReadInt64();
		        break;
		      case 32:
		        this.defenderMaxPower = reader.ReadInt64();
		        break;
		      case 40:
		        this.attackerCurPower = reader.ReadInt64();
		        break;
		      case 48:
		        this.defenderCurPower = reader.ReadInt64();
		        break;
		      case 58:
		        // mailExtraInfo is field 7, length-delimited (tag 58). It is created before
		        // ReadMessageStart is checked, so a present tag leaves it non-null.
		        this.mailExtraInfo = new MailTypeExtraInfo();
		        if (reader.ReadMessageStart()) {
		          this.mailExtraInfo.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 64:
		        this.roundCount = reader.ReadInt32();
		        break;
		      case 72:
		        this.loseShipDurability = reader.ReadInt32();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.errCode = default(int);
			this.reportId = default(long);
			this.battleResult = BattleResult.Lose;
			this.attackerMaxPower = default(long);
			this.defenderMaxPower = default(long);
			this.attackerCurPower = default(long);
			this.defenderCurPower = default(long);
			this.mailExtraInfo = null;
			this.roundCount = default(int);
			this.loseShipDurability = default(int);
		}
	}

	/// <summary>
	/// Its reply class is CheckPlunderShipAck. troopIds is packed field 2, and needRefresh is the
	/// only bool, at field 3.
	/// </summary>
	[ResponseType("CheckPlunderShipAck")]
	public sealed class CheckPlunderShipReq : IRequest {
		
		public List<long> troopIds { get; private set; } = new List<long>();
		
		public long activityId { get; set; }
		
		public bool needRefresh { get; set; }
		
		public long playerId { get; set; }
		
		public long power { get; set; }
		
		public long unionId { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  // The packed troopIds block is always written, even for an empty list, so the reader
		  // always receives field 2.
		  writer.WriteTag(18);
		  writer.WriteMessageStart();
		  foreach (var e in troopIds) {
		    writer.WriteInt64(e);
		  }
		  writer.WriteMessageEnd();
		  if (this.needRefresh != default(bool)) {
		    writer.WriteTag(24);
		    writer.WriteBool(this.needRefresh);
		  }
		  if (this.playerId != default(long)) {
		    writer.WriteTag(32);
		    writer.WriteInt64(this.playerId);
		  }
		  if (this.power != default(long)) {
		    writer.WriteTag(40);
		    writer.WriteInt64(this.power);
		  }
		  if (this.unionId != default(long)) {
		    writer.WriteTag(48);
		    writer.WriteInt64(this.unionId);
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.activityId = default(long);
		  this.troopIds.Clear();
		  this.needRefresh = default(bool);
		  this.playerId = default(long);
		  this.power = default(long);
		  this.unionId = default(long);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 18:
		        if (reader.ReadMessageStart())
		        {
		          // Ids are read until the nested limit is reached. Repeated field-2 blocks append
		          // to troopIds.
		          while (!reader.ReachedLimit)
		          {
		            var id = reader.ReadInt64();
		            this.troopIds.Add(id);
		          }
		          reader.ReadMessageEnd();
		        }
		        break;
		      case 24:
		        this.needRefresh = reader.ReadBool();
		        break;
		      case 32:
		        this.playerId = reader.ReadInt64();
		        break;
		      case 40:
		        this.power = reader.ReadInt64();
		        break;
		      case 48:
		        this.unionId = reader.ReadInt64();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.activityId = default(long);
			this.troopIds.Clear();
			this.needRefresh = default(bool);
			this.playerId = default(long);
			this.power = default(long);
			this.unionId = default(long);
		}
	}

	/// <summary>
	/// Carries errCode, activityId as field 1, and the troop infos as repeated field 2.
	/// </summary>
	public sealed class CheckPlunderShipAck : IResponse {
		
		public List<ServerActivityTransportPlayerTroopInfo> troopInfos { get; private set; } = new List<ServerActivityTransportPlayerTroopInfo>();
		
		public int errCode { get; set; }
		
		public long activityId { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.errCode != default(int)) {
		    writer.WriteTag(8032);
		    writer.WriteInt32(this.errCode);
		  }
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  // One field-2 occurrence is written per element, in list order. Decode appends them back
		  // in the order they arrive.
		  foreach (var e in troopInfos) {
		    writer.WriteTag(18);
		    writer.WriteMessageStart();
		    if (e != null) {
		      e.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.errCode = default(int);
		  this.activityId = default(long);

		  this.troopInfos.Clear();

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 18:
		        ServerActivityTransportPlayerTroopInfo _troopInfo = null;
		        _troopInfo = new ServerActivityTransportPlayerTroopInfo();
		        if (reader.ReadMessageStart()) {
		          _troopInfo.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        this.troopInfos.Add(_troopInfo);
		        break;
		      default:
		        // errCode has no case of its own here. The default branch catches tag 8032 and
		        // reads it, which gives the same result as a dedicated case, and every other
		        // unknown tag is skipped.
		        if(tag == 8032)
		          this.errCode = reader.ReadInt32();
		        else
		          reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		/// <summary>
		/// Restores errCode, activityId and the emptied list, the same state Decode starts from.
		/// </summary>
		public void Reset() {
			this.errCode = default(int);
			this.activityId = default(long);
			this.troopInfos.Clear();
		}
	}

	/// <summary>
	/// Its reply class is RevengePlayerAck. All four fields are 64-bit varints, numbered 1 to 4.
	/// </summary>
	[ResponseType("RevengePlayerAck")]
	public sealed class RevengePlayerReq : IRequest {
		
		public long activityId { get; set; }
		
		public long playerId { get; set; }
		
		public long targetPlayerId { get; set; }
		
		public long unionId { get; set; }
		
		/// <summary>
		/// Each id is sent only when non-zero. A request built with all ids at 0 encodes to no
		/// bytes at all.
		/// </summary>
		public void Encode(CodedOutputStream writer) {
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  if (this.playerId != default(long)) {
		    writer.WriteTag(16);
		    writer.WriteInt64(this.playerId);
		  }
		  if (this.targetPlayerId != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.targetPlayerId);
		  }
		  if (this.unionId != default(long)) {
		    writer.WriteTag(32);
		    writer.WriteInt64(this.unionId);
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.activityId = default(long);
		  this.playerId = default(long);
		  this.targetPlayerId = default(long);
		  this.unionId = default(long);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 16:
		        this.playerId = reader.ReadInt64();
		        break;
		      case 24:
		        this.targetPlayerId = reader.ReadInt64();
		        break;
		      case 32:
		        this.unionId = reader.ReadInt64();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.activityId = default(long);
			this.playerId = default(long);
			this.targetPlayerId = default(long);
			this.unionId = default(long);
		}
	}

	/// <summary>
	/// Reply to a revenge request: activityId (field 1), playerId (field 2), troop infos as
	/// repeated field 3 (tag 26), and errCode at 1004.
	/// </summary>
	public sealed class RevengePlayerAck : IResponse {
		
		public List<ServerActivityTransportPlayerTroopInfo> troopInfos { get; private set; } = new List<ServerActivityTransportPlayerTroopInfo>();
		
		public int errCode { get; set; }
		
		public long activityId { get; set; }
		
		public long playerId { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.errCode != default(int)) {
		    writer.WriteTag(8032);
		    writer.WriteInt32(this.errCode);
		  }
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  if (this.playerId != default(long)) {
		    writer.WriteTag(16);
		    writer.WriteInt64(this.playerId);
		  }
		  // A null element writes an empty field-3 payload, which decodes to a default-constructed
		  // instance.
		  foreach (var e in troopInfos) {
		    writer.WriteTag(26);
		    writer.WriteMessageStart();
		    if (e != null) {
		      e.Encode(writer);
		    }
		    writer.WriteMessageEnd();
		  }
		}
		
		public void Decode(CodedInputStream reader) {
		  this.errCode = default(int);
		  this.activityId = default(long);
		  this.playerId = default(long);

		  this.troopInfos.Clear();

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8032:
		        this.errCode = reader.ReadInt32();
		        break;
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 16:
		        this.playerId = reader.ReadInt64();
		        break;
		      case 26:
		        // A new instance per occurrence is appended even if ReadMessageStart reports
		        // false.
		        ServerActivityTransportPlayerTroopInfo _troopInfo = null;
		        _troopInfo = new ServerActivityTransportPlayerTroopInfo();
		        if (reader.ReadMessageStart()) {
		          _troopInfo.Decode(reader);
		          reader.ReadMessageEnd();
		        }
		        this.troopInfos.Add(_troopInfo);
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		public void Reset() {
			this.errCode = default(int);
			this.activityId = default(long);
			this.playerId = default(long);
			this.troopInfos.Clear();
		}
	}

	/// <summary>
	/// Its reply class is GetEscortRewardAck. index is field 2 and is left out when 0, so index 0
	/// and a missing index decode alike.
	/// </summary>
	[ResponseType("GetEscortRewardAck")]
	public sealed class GetEscortRewardReq : IRequest {
		
		public long activityId { get; set; }
		
		public int index { get; set; }
		
		public long troopId { get; set; }
		
		public void Encode(CodedOutputStream writer) {
		  if (this.activityId != default(long)) {
		    writer.WriteTag(8);
		    writer.WriteInt64(this.activityId);
		  }
		  if (this.index != default(int)) {
		    writer.WriteTag(16);
		    writer.WriteInt32(this.index);
		  }
		  if (this.troopId != default(long)) {
		    writer.WriteTag(24);
		    writer.WriteInt64(this.troopId);
		  }
		}
		
		/// <summary>
		/// Fields arrive in any order. Only the last value seen for each tag is kept.
		/// </summary>
		public void Decode(CodedInputStream reader) {
		  this.activityId = default(long);
		  this.index = default(int);
		  this.troopId = default(long);

		  var tag = default(uint);
		  while ((tag = reader.ReadTag()) != 0)
		  {
		    switch(tag) {
		      case 8:
		        this.activityId = reader.ReadInt64();
		        break;
		      case 16:
		        this.index = reader.ReadInt32();
		        break;
		      case 24:
		        this.troopId = reader.ReadInt64();
		        break;
		      default:
		        reader.SkipLastField();
		        break;
		    }
		  }
		}
		
		/// <summary>
		/// Zeroes all three fields, matching the starting state Decode sets up before reading.
		/// </summary>
		public void Reset() {
			this.activityId = default(long);
			this.index = default(int);
			this.troopId = default(long);
		}
	}
}
