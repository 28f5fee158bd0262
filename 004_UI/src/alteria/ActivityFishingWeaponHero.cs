/*
 * Defines the wire messages for binding a hero to a weapon in the fishing activity and for
 * removing that binding. Each request carries activityID and weaponID, plus heroID for the set
 * call, and names its reply class through the ResponseType attribute. Each reply repeats those
 * fields and adds errCode and an int-to-int weaponHeros map. Encode writes only non-zero fields
 * and one length-delimited entry per map pair. Decode zeroes and clears everything before reading
 * tags until ReadTag returns 0, and Reset restores that same empty state.
 */
using System;
using System.Collections.Generic;
namespace alteria
{
	/// <summary>
	/// The attribute names the reply class by a string, which a rename of that class does not
	/// update.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("SetActivityFishingWeaponHeroAck")]
	public sealed class SetActivityFishingWeaponHeroReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityID { get; set; }
		public int weaponID { get; set; }
		public int heroID { get; set; }


		/// <summary>
		/// Tags 8, 16 and 24 are fields 1 to 3 as varints. weaponID and heroID go through
		/// WriteInt32 despite the enum comments.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityID
			if (this.activityID != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityID);
			}
			// 7 EnumField weaponID
			if (this.weaponID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.weaponID);
			}
			// 7 EnumField heroID
			if (this.heroID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.heroID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// Fields are zeroed first because an absent field means zero on the wire.
			this.activityID = 0;
			this.weaponID = 0;
			this.heroID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8: // 11 LongField activityID
					{
						this.activityID = reader.ReadInt64();
						break;
					}
					case 16: // 7 EnumField weaponID
					{
						this.weaponID = reader.ReadInt32();
						break;
					}
					case 24: // 7 EnumField heroID
					{
						this.heroID = reader.ReadInt32();
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		public void Reset()
		{
			this.activityID = 0;
			this.weaponID = 0;
			this.heroID = 0;
		}
	}


	/// <summary>
	/// 实装武器装备将领
	/// 102_157
	/// </summary>
	public sealed class SetActivityFishingWeaponHeroAck : GARBEZO.Google.Protobuf.IResponse
	{


		/// <summary>
		/// Carried under tag 8032, which is field 1004 as a varint, and written only when non-zero.
		/// </summary>
		public int errCode { get; set; }
		public long activityID { get; set; }
		public int weaponID { get; set; }
		public int heroID { get; set; }
		/// <summary>
		/// 武器关联将领
		/// </summary>
		public System.Collections.Generic.Dictionary<System.Int32, System.Int32> weaponHeros { get; private set; } = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 7 EnumField errCode
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			// 11 LongField activityID
			if (this.activityID != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityID);
			}
			// 7 EnumField weaponID
			if (this.weaponID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.weaponID);
			}
			// 7 EnumField heroID
			if (this.heroID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.heroID);
			}
			// 21 MapField
			foreach (var kv in this.weaponHeros)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				// A zero key or value is omitted within the entry and read back as 0.
				if (kv.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kv.Key);
				}
				if (kv.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(kv.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityID = 0;
			this.weaponID = 0;
			this.heroID = 0;
			// The map must be cleared because Decode adds to it in place; its setter is private,
			// so it cannot be swapped for a new one.
			this.weaponHeros.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032: // 7 EnumField errCode
					{
						this.errCode = reader.ReadInt32();
						break;
					}
					case 8: // 11 LongField activityID
					{
						this.activityID = reader.ReadInt64();
						break;
					}
					case 16: // 7 EnumField weaponID
					{
						this.weaponID = reader.ReadInt32();
						break;
					}
					case 24: // 7 EnumField heroID
					{
						this.heroID = reader.ReadInt32();
						break;
					}
					case 34: // 21 MapField
					{
						// An entry is added only if its wrapper opens.
						if (reader.ReadMessageStart())
						{
							System.Int32 key_21 = 0;
							System.Int32 value_21 = 0;
							uint subTag;
							while ((subTag = reader.ReadTag()) != 0)
							{
								switch (subTag)
								{
									case 8:
									{
										key_21 = reader.ReadInt32();
										break;
									}
									case 16:
									{
										value_21 = reader.ReadInt32();
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							// Add throws on a key already seen earlier in the same message.
							this.weaponHeros.Add(key_21, value_21);
							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		public void Reset()
		{
			this.errCode = 0;
			this.activityID = 0;
			this.weaponID = 0;
			this.heroID = 0;
			this.weaponHeros.Clear();
		}
	}




	/// <summary>
	/// The reply class is named by a string here, so keep it in step with that class's name.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("UnSetActivityFishingWeaponHeroAck")]
	public sealed class UnSetActivityFishingWeaponHeroReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityID { get; set; }
		public int weaponID { get; set; }


		/// <summary>
		/// Sends only activityID and weaponID. There is no hero field, unlike the set request.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityID
			if (this.activityID != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityID);
			}
			// 7 EnumField weaponID
			if (this.weaponID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.weaponID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.activityID = 0;
			this.weaponID = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8: // 11 LongField activityID
					{
						this.activityID = reader.ReadInt64();
						break;
					}
					case 16: // 7 EnumField weaponID
					{
						this.weaponID = reader.ReadInt32();
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		public void Reset()
		{
			this.activityID = 0;
			this.weaponID = 0;
		}
	}



	/// <summary>
	/// 卸载武器关联将领
	/// 102_158
	/// </summary>
	public sealed class UnSetActivityFishingWeaponHeroAck : GARBEZO.Google.Protobuf.IResponse
	{


		/// <summary>
		/// Tag 8032, which is field 1004 as a varint, and omitted when 0.
		/// </summary>
		public int errCode { get; set; }
		public long activityID { get; set; }
		public int weaponID { get; set; }
		/// <summary>
		/// 武器关联将领
		/// </summary>
		public System.Collections.Generic.Dictionary<System.Int32, System.Int32> weaponHeros { get; private set; } = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 7 EnumField errCode
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			// 11 LongField activityID
			if (this.activityID != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityID);
			}
			// 7 EnumField weaponID
			if (this.weaponID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.weaponID);
			}
			// 21 MapField
			foreach (var kv in this.weaponHeros)
			{
				// Uses the same entry layout as the set reply: tag 34 wrapping the key at tag 8
				// and the value at tag 16.
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (kv.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kv.Key);
				}
				if (kv.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(kv.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityID = 0;
			this.weaponID = 0;
			// Cleared before reading because entries are appended as they arrive.
			this.weaponHeros.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032: // 7 EnumField errCode
					{
						this.errCode = reader.ReadInt32();
						break;
					}
					case 8: // 11 LongField activityID
					{
						this.activityID = reader.ReadInt64();
						break;
					}
					case 16: // 7 EnumField weaponID
					{
						this.weaponID = reader.ReadInt32();
						break;
					}
					case 34: // 21 MapField
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key_21 = 0;
							System.Int32 value_21 = 0;
							uint subTag;
							while ((subTag = reader.ReadTag()) != 0)
							{
								switch (subTag)
								{
									case 8:
									{
										key_21 = reader.ReadInt32();
										break;
									}
									case 16:
									{
										value_21 = reader.ReadInt32();
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							// Dictionary.Add throws if the key repeats within one message.
							this.weaponHeros.Add(key_21, value_21);
							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		public void Reset()
		{
			this.errCode = 0;
			this.activityID = 0;
			this.weaponID = 0;
			this.weaponHeros.Clear();
		}
	}
}
