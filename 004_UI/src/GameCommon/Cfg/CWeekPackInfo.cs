/*
 * Decodes a small row with an interned string from field 1 and an int from field 2, defaulting to
 * an empty string and 0.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CWeekPackInfo : ICfgProtoBase
	{
		public string Price { get; } = "";
		public int Tag { get; } = 0;
		
		public CWeekPackInfo(CodedInputStream reader)
		{
			this.Price = "";
			this.Tag = 0;
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					// Interning lets rows with equal strings share one instance.
					this.Price = string.Intern(reader.ReadString());
				}
				break;
				case 16 :
				{
					this.Tag = reader.ReadInt32();
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
		}
		
	}
}
