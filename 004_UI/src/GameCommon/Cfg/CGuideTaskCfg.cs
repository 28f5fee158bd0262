/*
 * Holds one guide task row decoded from its nested message: eight int fields and the interned
 * DisplayKey string, plus CustomTaskText, a text resolved lazily from a key built from the ID. The
 * constructor resets every value first and skips unknown fields, so an absent field reads as 0 or
 * an empty string.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::GameCommon.Task;

	public sealed class CGuideTaskCfg : ICfgProtoBase, ITaskCfg, ITaskCustomText
	{
		public int ID
		{
			get; private set;
		}

		public int TaskGroup
		{
			get; private set;
		}

		public int TaskType
		{
			get; private set;
		}

		public int Count
		{
			get; private set;
		}

		public int Parameter1
		{
			get; private set;
		}

		public int Parameter2
		{
			get; private set;
		}

		public int PreTrace
		{
			get; private set;
		}

		public int RewardID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DisplayKey
		{
			get; private set;
		} = "";

		public CGuideTaskCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.TaskGroup = 0;
			this.TaskType = 0;
			this.Count = 0;
			this.Parameter1 = 0;
			this.Parameter2 = 0;
			this.PreTrace = 0;
			this.RewardID = 0;
			this.DisplayKey = "";

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 16:
						this.TaskGroup = reader.ReadInt32();
						break;
					case 24:
						this.TaskType = reader.ReadInt32();
						break;
					case 32:
						this.Count = reader.ReadInt32();
						break;
					case 40:
						this.Parameter1 = reader.ReadInt32();
						break;
					case 48:
						this.Parameter2 = reader.ReadInt32();
						break;
					case 56:
						this.PreTrace = reader.ReadInt32();
						break;
					case 64:
						this.RewardID = reader.ReadInt32();
						break;
					// Tag 74 is field 9 (9 × 8 + 2), length-delimited; tags 8 to 64 are varint
					// fields 1 to 8.
					case 74:
						this.DisplayKey = string.Intern(reader.ReadString());
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		private string mCustomTaskText;


		public string CustomTaskText
		{
			get
			{
				if (mCustomTaskText == null)
				{
					// For ID 301 the key is TXT_GuideTask_CustomTaskText_301. The helper's result
					// is cached in mCustomTaskText and is recomputed only while that field is
					// null.
					mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_GuideTask_CustomTaskText_{0}", ID)));
				}
				return mCustomTaskText;
			}
		}


	}
}
