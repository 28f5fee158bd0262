using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroStickersCfg:ICfgProtoBase
	{
		/// <summary>
		/// id
		/// </summary>
		
		public int ID{get; }

		/// <summary>
		/// 点亮效果素材
		/// </summary>
		
		public string DKSticker{get; }

		/// <summary>
		/// 排序因子:显示排序
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ShowSort{get; }

		/// <summary>
		/// 点亮条件
		/// </summary>
		
		public int LightCondition{get; }

		/// <summary>
		/// 点亮奖励卡包积分
		/// </summary>
		
		public int LightRewardPoints{get; }

		/// <summary>
		/// 点亮奖励BUFF
		/// </summary>
		
		public int LightRewardBuff{get; }

		/// <summary>
		/// 点亮奖励道具
		/// </summary>
		
		public int LightReward{get; }

		/// <summary>
		/// 分组关联礼包
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public IReadOnlyList<int> RelatedHeros{get; }

		/// <summary>
		/// 卡册显示分组
		/// </summary>
		
		public int ShowGroup{get; }

        #region Init
        public CHeroStickersCfg(CodedInputStream reader)
		{
			DKSticker = "";
		
			ID = 0;
			DKSticker = "";
			ShowSort = 0;

			LightCondition = 0;

			LightRewardPoints = 0;

			LightRewardBuff = 0;

			LightReward = 0;

			using (ListPool<int>.Get(out List<int> _tempRelatedHeros))
			{
				ShowGroup = 0;
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						case 8u://tag ： id
							ID = reader.ReadInt32();
							break;
						case 34u://tag ： 点亮效果素材
							DKSticker = string.Intern(reader.ReadString());
							break;
						case 40u://tag ： 排序因子:显示排序
							ShowSort = reader.ReadInt32();
							break;
						case 48u://tag ： 点亮条件
							LightCondition = reader.ReadInt32();
							break;

						case 56u://tag ： 点亮奖励卡包积分
							LightRewardPoints = reader.ReadInt32();
							break;

						case 64u://tag ： 点亮奖励BUFF
							LightRewardBuff = reader.ReadInt32();
							break;

						case 72u://tag ： 点亮奖励道具
							LightReward = reader.ReadInt32();
							break;
#if !IGNORE_CLIENT_ONLY_DATA
						case 82u://tag ： 分组关联礼包
							if (reader.ReadMessageStart())//检测到内容开头
							{
								while (!reader.ReachedLimit)//读取到最后也没有遇到当前结尾标记
								{
									int _;
									_ = reader.ReadInt32();//读取元素
									_tempRelatedHeros.Add(_);
								}
								reader.ReadMessageEnd(false);
							}
							break;
#endif
						case 88u://tag ： 卡册显示分组
							ShowGroup = reader.ReadInt32();
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}
				RelatedHeros=_tempRelatedHeros.ToArray();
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
				if(mName==null)
				{
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroStickers_Name_{ID}"));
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
				if(mDesc==null)
				{
					mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroStickers_Desc_{ID}"));
				}
				return mDesc;
			}
		}
		private string mDesc;

		#endregion

	}
}
