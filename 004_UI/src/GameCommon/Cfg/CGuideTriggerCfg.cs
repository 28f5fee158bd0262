/*
 * Holds one guide trigger row decoded from its nested message: the ints ID, TriggerType and
 * ActionID and the interned TriggerParam string. Each is reset to 0 or an empty string before
 * parsing, so absent fields keep those values.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideTriggerCfg : ICfgProtoBase
	{
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int TriggerType
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string TriggerParam
		{
			get; private set;
		} = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ActionID
		{
			get; private set;
		}

		public CGuideTriggerCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.TriggerType = 0;
			this.TriggerParam = "";
			this.ActionID = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				// Tags 8, 16 and 32 are varint fields 1, 2 and 4; 26 is field 3, a
				// length-delimited string; any other field is skipped.
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 16:
						this.TriggerType = reader.ReadInt32();
						break;
					case 26:
						this.TriggerParam = string.Intern(reader.ReadString());
						break;
					case 32:
						this.ActionID = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
