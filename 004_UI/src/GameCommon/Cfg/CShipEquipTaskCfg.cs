/*
 * Decodes one equipment task row into integer properties and supplies its custom task text for the
 * task interfaces it implements. The constructor zeroes every field, assigns the tags it
 * recognizes and skips the rest, so absent fields stay 0.
 */
using GameCommon.Task;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipTaskCfg : ICfgProtoBase, ITaskCfg, ITaskCustomText
	{
		private string mCustomTaskText;

		public int ID
		{
			get;
		}

		public int UnlockNeedTask
		{
			get;
		}

		public int TaskType
		{
			get;
		}

		public int Count
		{
			get;
		}

		public int Parameter1
		{
			get;
		}

		public int Parameter2
		{
			get;
		}

		public int PreTrace
		{
			get;
		}

		public int CompletePoint
		{
			get;
		}

		public int Order
		{
			get;
		}

		public CShipEquipTaskCfg(CodedInputStream reader)
		{
			ID = 0;
			UnlockNeedTask = 0;
			TaskType = 0;
			Count = 0;
			Parameter1 = 0;
			Parameter2 = 0;
			PreTrace = 0;
			CompletePoint = 0;
			Order = 0;
			uint tag;
			// Each varint tag is field number times 8; for example 80 is field 10, Order.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8u:
						ID = reader.ReadInt32();
						break;
					case 24u:
						UnlockNeedTask = reader.ReadInt32();
						break;
					case 32u:
						TaskType = reader.ReadInt32();
						break;
					case 40u:
						Count = reader.ReadInt32();
						break;
					case 48u:
						Parameter1 = reader.ReadInt32();
						break;
					case 56u:
						Parameter2 = reader.ReadInt32();
						break;
					case 64u:
						PreTrace = reader.ReadInt32();
						break;
					case 72u:
						CompletePoint = reader.ReadInt32();
						break;
					case 80u:
						Order = reader.ReadInt32();
						break;
				}
			}
		}

		public string CustomTaskText
		{
			get
			{
				// Resolved once from the key TXT_ShipEquipTask_CustomTaskText_{ID}, so ID 3 gives
				// TXT_ShipEquipTask_CustomTaskText_3. The result is cached unless the helper
				// returns null.
				if (mCustomTaskText == null)
				{
					mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipTask_CustomTaskText_{ID}"));
				}
				return mCustomTaskText;
			}
		}
	}
}
