/*
 * One server entry, nested inside ServerListAck and GetServerAck, read and written in protobuf
 * wire format using fields 1 to 4, 6 and 7. A tag for field 5 has no case and is skipped like any
 * unknown tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class Server : IMessage
	{
		public int serverID { get; set; }
		public string serverName { get; set; } = "";
		public ServerStatus status { get; set; }
		public bool isRecommend { get; set; }
		public PlayerNumsState playerNums { get; set; }
		public long maintainEndTs { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.serverID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.serverID);
			}
			if (!string.IsNullOrEmpty(this.serverName))
			{
				writer.WriteTag(18);
				writer.WriteString(this.serverName);
			}
			// ServerStatusClosed is treated as the default and omitted. A Server without field 3
			// therefore decodes as closed.
			if (this.status != ServerStatus.ServerStatusClosed)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)this.status);
			}
			if (this.isRecommend)
			{
				writer.WriteTag(32);
				writer.WriteBool(this.isRecommend);
			}
			// PlayerNumsNormal is the omitted default and the value Decode falls back to.
			if (this.playerNums != PlayerNumsState.PlayerNumsNormal)
			{
				writer.WriteTag(48);
				writer.WriteEnum((int)this.playerNums);
			}
			if (this.maintainEndTs != 0L)
			{
				writer.WriteTag(56);
				writer.WriteInt64(this.maintainEndTs);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.serverID = 0;
			this.serverName = "";
			this.status = ServerStatus.ServerStatusClosed;
			this.isRecommend = false;
			this.playerNums = PlayerNumsState.PlayerNumsNormal;
			this.maintainEndTs = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.serverID = reader.ReadInt32();
						break;
					case 18:
						this.serverName = reader.ReadString();
						break;
					case 24:
						// The number read is cast directly, so a value with no named member of
						// ServerStatus is kept as that number.
						this.status = (ServerStatus)reader.ReadEnum();
						break;
					case 32:
						this.isRecommend = reader.ReadBool();
						break;
					case 48:
						this.playerNums = (PlayerNumsState)reader.ReadEnum();
						break;
					case 56:
						this.maintainEndTs = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.serverID = 0;
			this.serverName = "";
			this.status = ServerStatus.ServerStatusClosed;
			this.isRecommend = false;
			this.playerNums = PlayerNumsState.PlayerNumsNormal;
			this.maintainEndTs = 0L;
		}
	}
}
