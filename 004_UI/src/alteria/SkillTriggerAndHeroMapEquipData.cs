/*
 * Holds three messages that are encoded to and decoded from the tagged protobuf-style stream.
 * SkillTriggerData holds skill ids, times and counters, SpecialSkillExtraData holds an optional
 * teleport position and target mailbox, and HeroMapEquipData holds a config id and three levels.
 * Their Encode methods skip zero or null fields, and their Decode methods reset every field before
 * reading tags until ReadTag returns 0, so omitted values come back as defaults. HeroMapEquipData
 * also implements Logic.IIDVal through computed properties that MongoDB's BSON serializer ignores
 * and that Encode does not write.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class SkillTriggerData : IMessage
	{
		public int skillID { get; set; }
		public int skillCfgID { get; set; }
		public long cdEndTime { get; set; }
		public int effectTime { get; set; }
		public int maxEffectTimes { get; set; }
		public long durationEndTime { get; set; }
		public int leftUseSkillCount { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.skillID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.skillID);
			}
			if (this.skillCfgID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.skillCfgID);
			}
			// The two end-time fields are 64-bit and written with WriteInt64 under tags 24 and 48,
			// while ids and counts stay 32-bit; a zero time is treated as unset and omitted.
			if (this.cdEndTime != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.cdEndTime);
			}
			if (this.effectTime != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.effectTime);
			}
			if (this.maxEffectTimes != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(this.maxEffectTimes);
			}
			if (this.durationEndTime != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(this.durationEndTime);
			}
			if (this.leftUseSkillCount != 0)
			{
				writer.WriteTag(56);
				writer.WriteInt32(this.leftUseSkillCount);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.skillID = 0;
			this.skillCfgID = 0;
			this.cdEndTime = 0L;
			this.effectTime = 0;
			this.maxEffectTimes = 0;
			this.durationEndTime = 0L;
			this.leftUseSkillCount = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.skillID = reader.ReadInt32();
						break;
					case 16:
						this.skillCfgID = reader.ReadInt32();
						break;
					case 24:
						this.cdEndTime = reader.ReadInt64();
						break;
					case 32:
						this.effectTime = reader.ReadInt32();
						break;
					case 40:
						this.maxEffectTimes = reader.ReadInt32();
						break;
					case 48:
						this.durationEndTime = reader.ReadInt64();
						break;
					case 56:
						this.leftUseSkillCount = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.skillID = 0;
			this.skillCfgID = 0;
			this.cdEndTime = 0L;
			this.effectTime = 0;
			this.maxEffectTimes = 0;
			this.durationEndTime = 0L;
			this.leftUseSkillCount = 0;
		}
	}

	public sealed class SpecialSkillExtraData : IMessage
	{
		public Coord teleportPos { get; set; }
		public EntityMailBox targetPlayer { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// Both fields are nested messages (wire type 2: tag 10 is field 1, tag 18 is field 2).
			// Either may be absent independently, so a decoded instance may have one, both or
			// neither set.
			if (this.teleportPos != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (this.teleportPos != null)
				{
					this.teleportPos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.targetPlayer != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (this.targetPlayer != null)
				{
					this.targetPlayer.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.teleportPos = null;
			this.targetPlayer = null;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 10:
						// A present tag always yields a new object, even if ReadMessageStart
						// returns false and leaves it undecoded.
						this.teleportPos = new Coord();
						if (reader.ReadMessageStart())
						{
							this.teleportPos.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 18:
						this.targetPlayer = new EntityMailBox();
						if (reader.ReadMessageStart())
						{
							this.targetPlayer.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.teleportPos = null;
			this.targetPlayer = null;
		}
	}

	/// <summary>
	/// Implements Logic.IIDVal on top of the four encoded integers; the interface members below are
	/// computed, not stored.
	/// </summary>
	public sealed class HeroMapEquipData : IMessage, Logic.IIDVal
	{
		public int cfgId { get; set; }
		public int normalLevel { get; set; }
		public int specialLevel { get; set; }
		public int enchantLevel { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.cfgId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.cfgId);
			}
			if (this.normalLevel != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.normalLevel);
			}
			if (this.specialLevel != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.specialLevel);
			}
			if (this.enchantLevel != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.enchantLevel);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.cfgId = 0;
			this.normalLevel = 0;
			this.specialLevel = 0;
			this.enchantLevel = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.cfgId = reader.ReadInt32();
						break;
					case 16:
						this.normalLevel = reader.ReadInt32();
						break;
					case 24:
						this.specialLevel = reader.ReadInt32();
						break;
					case 32:
						this.enchantLevel = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.cfgId = 0;
			this.normalLevel = 0;
			this.specialLevel = 0;
			this.enchantLevel = 0;
		}

		/// <summary>
		/// Val is fixed at 0 regardless of the levels, and Typ below is fixed at 19.
		/// </summary>
		[BsonIgnore]
		public long Val
		{
			get
			{
				return 0L;
			}
		}

		[BsonIgnore]
		public int Typ
		{
			get
			{
				return 19;
			}
		}

		/// <summary>
		/// CfgID and ID both widen cfgId to long, so an item with cfgId 1203 reports 1203 for each,
		/// and two items with the same cfgId report the same ID.
		/// </summary>
		[BsonIgnore]
		public long CfgID
		{
			get
			{
				return (long)this.cfgId;
			}
		}

		[BsonIgnore]
		public long ID
		{
			get
			{
				return (long)this.cfgId;
			}
		}
	}
}
