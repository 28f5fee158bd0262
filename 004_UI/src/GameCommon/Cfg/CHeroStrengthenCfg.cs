/*
 * Parses one hero strengthen row from its nested protobuf message into four values: an id (field
 * 1), a group id (field 2), affix entries (field 3) and an unlock level (field 4). Each defaults
 * to 0 or an empty map when its field is absent.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHeroStrengthenCfg:ICfgProtoBase
	{
		/// <summary>
		/// id
		/// </summary>
		
		public int ID{get; }

		/// <summary>
		/// 组id
		/// </summary>
		
		public int GroupID{get; }

		/// <summary>
		/// kv:词条id:该条词条的变化值,确保所有item的这两个list数目一致
		/// </summary>
		
		public IReadOnlyDictionary<int,int> AffixInfos{get; }
		/// <summary>
		/// 解锁消耗英雄等级
		/// </summary>
		
		public int UnlockLevel{get; }

        #region Init
        public CHeroStrengthenCfg(CodedInputStream reader)
		{
		
			ID = 0;

			GroupID = 0;

			Dictionary<int,int> _tempAffixInfos  = new Dictionary<int,int>();
			UnlockLevel = 0;
			uint tag;//用来接后序遍历读取的tag信息
			while ((tag = reader.ReadTag()) != 0)//读取tag
			{

				switch (tag)//判断tag信息
				{

					case 8u://tag ： id
						ID = reader.ReadInt32();
						break;
					case 16u://tag ： 组id
						GroupID = reader.ReadInt32();
						break;
					// Each occurrence of tag 26 is one map entry, with the key as inner field 1
					// and the value as inner field 2, both varints. A missing part reads as 0, and
					// a key already present makes Add throw.
					case 26u://tag ： kv:词条id:该条词条的变化值
						if (reader.ReadMessageStart())//检测到内容开头
						{
							int _key = 0;
							int _value = 0;
							uint entryTag;//用来接后序遍历读取的tag信息
							while ((entryTag = reader.ReadTag()) != 0)//读取tag
							{
								switch (entryTag)//判断tag信息
								{
									case 8u:
										_key = reader.ReadInt32();
										break;
									case 16u:
										_value = reader.ReadInt32();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							_tempAffixInfos.Add(_key,_value);
							reader.ReadMessageEnd(false);
						}
						break;

					case 32u://tag ： 解锁消耗英雄等级
						UnlockLevel = reader.ReadInt32();
						break;
					// Skips unknown fields, so a row carrying extra fields still loads.
					default:
						reader.SkipLastField();
						break;
				}
			}
			AffixInfos=_tempAffixInfos;
		}
        #endregion


	}
}
