/*
 * Decodes one trap row of four integers from a protobuf stream. It zeroes each field first, then
 * reads tags 8, 16, 24 and 32 (fields 1 to 4, wire type 0) until ReadTag returns 0, skipping any
 * other field.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
	/// <summary>初始陷阱字段
	/// 陷阱</summary>
	public sealed class CUnionTrapCfg : ICfgProtoBase
	{
		/// <summary>陷阱ID从（10001开始 为陷阱1--3级建筑被摧毁概率
		/// 20001 陷阱2--3级buff
		/// 30001 陷阱3--3级）一个等级占10000 第一个数字表示陷阱编号 剩余的数字为陷阱等级</summary>
		public int ID { get; }

		/// <summary>陷阱等级</summary>
		public int Lv { get; }

		/// <summary>陷阱升级所需经验</summary>
		public int Exp { get; }

		/// <summary>buff的参数
		/// 陷阱1--千分比 陷阱2--buff编号 陷阱3--万分比</summary>
		public int BuffParameter { get; }

		public CUnionTrapCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			Lv = 0;
			Exp = 0;
			BuffParameter = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				// A field seen twice keeps its last value, and one never seen stays 0, so a row
				// with only tag 8 has Lv, Exp and BuffParameter all 0.
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Lv = reader.ReadInt32();
						break;
					case 24:
						Exp = reader.ReadInt32();
						break;
					case 32:
						BuffParameter = reader.ReadInt32();
						break;
				}
			}
		}
	}
}
#endregion Designer generated code
