/*
 * Decodes one rule-tips entry, and only the ID (field 1) comes from the data. Tab, Title and
 * Content are derived from that ID on first read.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CRuleTipsCfg : ICfgProtoBase
	{
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute()]
		public System.Int32 ID { get; }
		// 显示的文本
		private string mTab;
		/// <summary>
		/// Builds the key from ID (ID 5 gives TXT_RuleTips_Tab_5), passes it through
		/// CfgHelper.CheckAndConvertCfgTxtToEmpty and caches a non-null result. Title and Content
		/// follow the same scheme with their own prefixes.
		/// </summary>
		public string Tab
		{
			get => mTab ?? (mTab = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_RuleTips_Tab_{0}", this.ID))));
		}
		// 显示的文本
		private string mTitle;
		public string Title
		{
			get => mTitle ?? (mTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_RuleTips_Title_{0}", this.ID))));
		}
		// 显示的文本
		private string mContent;
		public string Content
		{
			get => mContent ?? (mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_RuleTips_Content_{0}", this.ID))));
		}

		public CRuleTipsCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = default;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;

					case 8:
					{
						this.ID = reader.ReadInt32();
					}
					break;
				}
			}
		}
	}
}
