/*
 * Holds one guide scroll row decoded from its nested message (ID, GuideGroup, an interned DKImg
 * string and Reward), plus Content, a text resolved lazily from a key built from the ID.
 */
namespace GameCommon.Cfg
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	public sealed class CGuideScrollCfg : ICfgProtoBase
	{
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ID
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int GuideGroup
		{
			get; private set;
		}

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKImg
		{
			get; private set;
		} = "";

		public int Reward
		{
			get; private set;
		}

		public CGuideScrollCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = 0;
			this.GuideGroup = 0;
			this.DKImg = "";
			this.Reward = 0;

			uint tag;
			while((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.ID = reader.ReadInt32();
						break;
					case 16:
						this.GuideGroup = reader.ReadInt32();
						break;
					// Tag 26 is field 3, a length-delimited string; the other three fields are
					// varints with tags 8, 16 and 32.
					case 26:
						this.DKImg = string.Intern(reader.ReadString());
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

		private string mContent;


		public string Content
		{
			get
			{
				if (mContent == null)
				{
					// For ID 12 the key is TXT_GuideScroll_Content_12; the helper's result is
					// cached in mContent once it is non-null.
					mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_GuideScroll_Content_{0}", ID)));
				}
				return mContent;
			}
		}


	}
}
