/*
 * Holds one guide chapter row (ID, TaskGroup, Reward) decoded from its nested message, plus a Name
 * resolved lazily from a text key built from the ID.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideChapterCfg : ICfgProtoBase
	{
		public int ID
		{
			get; private set;
		}

		public int TaskGroup
		{
			get; private set;
		}

		public int Reward
		{
			get; private set;
		}

		public CGuideChapterCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.TaskGroup = 0;
			this.Reward = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 24:
						this.TaskGroup = reader.ReadInt32();
						break;
					case 32:
						this.Reward = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		private string mName;


		public string Name
		{
			get
			{
				if (mName == null)
				{
					// For ID 7 the key is TXT_GuideChapter_Name_7. The helper's result is cached
					// in mName, and the lookup is repeated only while that field is null.
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_GuideChapter_Name_{0}", ID)));
				}
				return mName;
			}
		}


	}
}
