/*
 * Decodes one daily-task row from the enclosing sub-message, reading eight int32 fields and an
 * interned string tag by tag. Absent fields default to 0 and an empty string.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
	{
		public int ID { get; } = 0;
		public int TaskType { get; } = 0;
		public int Count { get; } = 0;
		public int Parameter1 { get; } = 0;
		public int Parameter2 { get; } = 0;
		public int PreTrace { get; } = 0;
		public int Score { get; } = 0;
		[ClientOnly]
		public string DisplayKey { get; } = "";
		public int PlayerLv { get; } = 0;
		
		public CDailyTaskCfg(CodedInputStream reader)
		{
			this.ID = 0;
			this.TaskType = 0;
			this.Count = 0;
			this.Parameter1 = 0;
			this.Parameter2 = 0;
			this.PreTrace = 0;
			this.Score = 0;
			this.DisplayKey = "";
			this.PlayerLv = 0;
			// Tags 8 to 72 in steps of 8 are fields 1 to 9; 66 is field 8 with the
			// length-delimited wire type used for strings.
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 8 :
				{
					this.ID = reader.ReadInt32();
				}
				break;
				case 16 :
				{
					this.TaskType = reader.ReadInt32();
				}
				break;
				case 24 :
				{
					this.Count = reader.ReadInt32();
				}
				break;
				case 32 :
				{
					this.Parameter1 = reader.ReadInt32();
				}
				break;
				case 40 :
				{
					this.Parameter2 = reader.ReadInt32();
				}
				break;
				case 48 :
				{
					this.PreTrace = reader.ReadInt32();
				}
				break;
				case 56 :
				{
					this.Score = reader.ReadInt32();
				}
				break;
				case 66 :
				{
					// string.Intern makes equal keys across rows share one string instance.
					this.DisplayKey = string.Intern(reader.ReadString());
				}
				break;
				case 72 :
				{
					this.PlayerLv = reader.ReadInt32();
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
