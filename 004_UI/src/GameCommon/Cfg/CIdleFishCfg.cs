using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CIdleFishCfg:ICfgProtoBase
	{
		
		public int ID{get; }

		/// <summary>
		/// 鱼图标
		/// </summary>
		
		public string Icon{get; } = "";

		/// <summary>
		/// 鱼类型
		/// </summary>
		
		public int FishType{get; }

		/// <summary>
		/// 鱼品质
		/// </summary>
		
		public int Quality{get; }

		/// <summary>
		/// 鱼尺寸
		/// </summary>
		
		public int Size{get; }

		/// <summary>
		/// 解锁等级
		/// </summary>
		
		public int UnlockLevel{get; }

        #region Init
        /// <summary>
        /// Fields missing from the data stay 0, and Icon stays an empty string rather than null.
        /// </summary>
        public CIdleFishCfg(CodedInputStream reader)
		{
		
			ID = 0;
			Icon = "";

			FishType = 0;

			Quality = 0;

			Size = 0;

			UnlockLevel = 0;
			uint tag;//用来接后序遍历读取的tag信息
			// Fields 2 and 6 are not read here and are skipped along with any unknown field.
			while ((tag = reader.ReadTag()) != 0)//读取tag
			{

				switch (tag)//判断tag信息
				{

					case 8u://tag ： ID
						ID = reader.ReadInt32();
						break;

					case 26u://tag ： 鱼图标
						Icon = string.Intern(reader.ReadString());
						break;

					case 32u://tag ： 鱼类型
						FishType = reader.ReadInt32();
						break;

					case 40u://tag ： 鱼品质
						Quality = reader.ReadInt32();
						break;

					// Tag 56 is field 7 as a varint.
					case 56u://tag ： 鱼尺寸
						Size = reader.ReadInt32();
						break;

					case 64u://tag ： 解锁等级
						UnlockLevel = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
        #endregion


		#region CfgText
		
		/// <summary>
		/// id
		/// Text = 名称
		/// </summary>
		public string Name
		{
			get
			{
				// Built on first read and cached. The text key comes from the parsed ID, so an ID
				// of 0 gives "TXT_IdleFish_Name_0".
				if(mName==null)
				{
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IdleFish_Name_{ID}"));
				}
				return mName;
			}
		}
		private string mName;

		
		/// <summary>
		/// id
		/// Text = 描述
		/// </summary>
		public string Desc
		{
			get
			{
				// Cached in the same way as Name, using the "TXT_IdleFish_Desc_" prefix.
				if(mDesc==null)
				{
					mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IdleFish_Desc_{ID}"));
				}
				return mDesc;
			}
		}
		private string mDesc;

		#endregion

	}
}
