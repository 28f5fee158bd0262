/*
 * Defines the login request and its acknowledgement, both encoded to and decoded from the tagged
 * protobuf-style stream. LoginReq carries credentials, server and player identifiers, nested
 * client info and an account type, and its ResponseType attribute pairs it with LoginAck. LoginAck
 * returns an error code, nested server and command info and a new-player flag. Each Encode writes
 * only non-default fields, and each Decode clears all fields before reading tags until ReadTag
 * yields 0, so absent fields come back as their defaults. Reset puts an instance back into that
 * same default state.
 */
using Newtonsoft.Json;
using GARBEZO.Google.Protobuf;

namespace alteria
{
	[ResponseType("LoginAck")]
	public sealed class LoginReq : IRequest, IMessage
	{
		/// <summary>
		/// JsonIgnore keeps accountToken, and jwt below, out of Newtonsoft JSON output, but Encode
		/// still writes both to the binary stream when they are non-empty.
		/// </summary>
		[JsonIgnore]
		public string accountToken { get; set; } = "";
		public long accountID { get; set; }
		[JsonIgnore]
		public string jwt { get; set; } = "";
		public int serverID { get; set; }
		public long playerID { get; set; }
		public ClientInfo cInfo { get; set; }
		public BIAccountType biAccountType { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// Null and empty strings are treated alike and omitted, and Decode then restores an
			// omitted string as "" rather than null.
			if (!string.IsNullOrEmpty(this.accountToken))
			{
				writer.WriteTag(10);
				writer.WriteString(this.accountToken);
			}
			if (this.accountID != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.accountID);
			}
			if (!string.IsNullOrEmpty(this.jwt))
			{
				writer.WriteTag(26);
				writer.WriteString(this.jwt);
			}
			if (this.serverID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.serverID);
			}
			if (this.playerID != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.playerID);
			}
			if (this.cInfo != null)
			{
				writer.WriteTag(50);
				writer.WriteMessageStart();
				if (this.cInfo != null)
				{
					this.cInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// The account type is written only when it differs from Default, as its integer value;
			// Decode casts back whatever integer arrives, so values without a named enum member
			// still pass through.
			if (this.biAccountType != BIAccountType.Default)
			{
				writer.WriteTag(64);
				writer.WriteEnum((int)this.biAccountType);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.accountToken = "";
			this.accountID = 0L;
			this.jwt = "";
			this.serverID = 0;
			this.playerID = 0L;
			this.cInfo = null;
			this.biAccountType = BIAccountType.Default;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 10:
						this.accountToken = reader.ReadString();
						break;
					case 16:
						this.accountID = reader.ReadInt64();
						break;
					case 26:
						this.jwt = reader.ReadString();
						break;
					case 32:
						this.serverID = reader.ReadInt32();
						break;
					case 40:
						this.playerID = reader.ReadInt64();
						break;
					case 50:
						this.cInfo = new ClientInfo();
						if (reader.ReadMessageStart())
						{
							this.cInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 64:
						this.biAccountType = (BIAccountType)reader.ReadEnum();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.accountToken = "";
			this.accountID = 0L;
			this.jwt = "";
			this.serverID = 0;
			this.playerID = 0L;
			this.cInfo = null;
			this.biAccountType = BIAccountType.Default;
		}
	}

	public sealed class LoginAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public ServerInfo serverInfo { get; set; }
		public GMCommandInfos cmdInfos { get; set; }
		public bool isNewPlayer { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.errCode != 0)
			{
				// 8032 is field 1004 with the varint wire type (1004 × 8 + 0), so the error code
				// sits far from the low field numbers 1 to 3 used by the payload fields.
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (this.serverInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (this.serverInfo != null)
				{
					this.serverInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.cmdInfos != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (this.cmdInfos != null)
				{
					this.cmdInfos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.isNewPlayer)
			{
				writer.WriteTag(24);
				// isNewPlayer is written only when true, because false is the default that Decode
				// restores.
				writer.WriteBool(this.isNewPlayer);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = 0;
			this.serverInfo = null;
			this.cmdInfos = null;
			this.isNewPlayer = false;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 10:
						this.serverInfo = new ServerInfo();
						if (reader.ReadMessageStart())
						{
							this.serverInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 18:
						this.cmdInfos = new GMCommandInfos();
						if (reader.ReadMessageStart())
						{
							this.cmdInfos.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 24:
						this.isNewPlayer = reader.ReadBool();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.errCode = 0;
			this.serverInfo = null;
			this.cmdInfos = null;
			this.isNewPlayer = false;
		}
	}
}
