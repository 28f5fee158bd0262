/*
 * Holds one guide target row decoded from its nested message: ten values, four of them strings
 * (OwnerName, PrefixTargetPath, TargetPath, ExtraData) and the rest ints. Every property is reset
 * to 0 or an empty string first. The tag loop then fills the fields present and skips any other
 * field, so missing strings read as empty rather than null.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::GameCommon.Guide;

	public sealed class CGuideTargetCfg : ICfgProtoBase, IGuideTargetCfg
	{
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ObjectType
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string OwnerName
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string PrefixTargetPath
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string TargetPath
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Extra
		{
			get; private set;
		}

		public string ExtraData
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ArrowDelay
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ArrowOffset
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Delay
		{
			get; private set;
		}

		public CGuideTargetCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.ObjectType = 0;
			this.OwnerName = "";
			this.PrefixTargetPath = "";
			this.TargetPath = "";
			this.Extra = 0;
			this.ExtraData = "";
			this.ArrowDelay = 0;
			this.ArrowOffset = 0;
			this.Delay = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				// Tags that leave remainder 2 when divided by 8 are length-delimited strings: 26,
				// 34, 42 and 58 are fields 3, 4, 5 and 7. Tags 8, 16, 48, 64, 72 and 80 are varint
				// fields 1, 2, 6, 8, 9 and 10.
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 16:
						this.ObjectType = reader.ReadInt32();
						break;
					case 26:
						// Each string is interned, so rows that repeat the same owner or path text
						// share one instance.
						this.OwnerName = string.Intern(reader.ReadString());
						break;
					case 34:
						this.PrefixTargetPath = string.Intern(reader.ReadString());
						break;
					case 42:
						this.TargetPath = string.Intern(reader.ReadString());
						break;
					case 48:
						this.Extra = reader.ReadInt32();
						break;
					case 58:
						this.ExtraData = string.Intern(reader.ReadString());
						break;
					case 64:
						this.ArrowDelay = reader.ReadInt32();
						break;
					case 72:
						this.ArrowOffset = reader.ReadInt32();
						break;
					case 80:
						this.Delay = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
