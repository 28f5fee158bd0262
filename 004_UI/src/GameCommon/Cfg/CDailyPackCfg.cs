/*
 * Decodes one daily-pack row, reading five int32 fields from the enclosing sub-message; any field
 * that is absent stays 0 and any unknown tag is skipped.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyPackCfg : ICfgProtoBase
	{
		public int ID { get; } = 0;
		public int GroupID { get; } = 0;
		public int PackID { get; } = 0;
		public int RewardID { get; } = 0;
		public int HeroPiecesNum { get; } = 0;
		
		public CDailyPackCfg(CodedInputStream reader)
		{
			this.ID = 0;
			this.GroupID = 0;
			this.PackID = 0;
			this.RewardID = 0;
			this.HeroPiecesNum = 0;
			// Tags 8, 24, 32, 40 and 48 are fields 1, 3, 4, 5 and 6 as varints; the loop stops
			// when ReadTag returns 0.
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 8 :
				{
					this.ID = reader.ReadInt32();
				}
				break;
				case 24 :
				{
					this.GroupID = reader.ReadInt32();
				}
				break;
				case 32 :
				{
					this.PackID = reader.ReadInt32();
				}
				break;
				case 40 :
				{
					this.RewardID = reader.ReadInt32();
				}
				break;
				case 48 :
				{
					this.HeroPiecesNum = reader.ReadInt32();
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
