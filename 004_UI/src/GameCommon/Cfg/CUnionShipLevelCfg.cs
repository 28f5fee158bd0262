/*
 * Decodes one union ship level row from a protobuf stream, including two int-to-int bonus maps,
 * and presents it through IUnitConfigBase. The constructor sets defaults, reads tags until ReadTag
 * returns 0, and publishes the two locally built dictionaries once the loop ends. Name is resolved
 * on first access from a text key built from ID. UnitType and Desc are constants and do not come
 * from the stream.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
	/// <summary>联盟战舰/联盟堡垒基础属性
	/// 联盟堡垒TYPE 21002</summary>
	public sealed class CUnionShipLevelCfg : ICfgProtoBase, IUnitConfigBase
	{
		/// <summary>'联盟战舰/堡垒ID id = unionShipTypeID + level
		/// 100-10000读取伊始的名称编号 100000以上存储时预留的编号</summary>
		public int ID { get; }

		/// <summary>联盟战舰飞船行驶速度</summary>
		public float MarchingSpeed { get; }

		/// <summary>单次驻扎要求联盟战舰等级<=当前驻扎部队等级</summary>
		public int MarchCost { get; }

		/// <summary>联盟战舰同时容纳参战兵力上限 等级不挂关系的纯数据</summary>
		public int SoldierCapacity { get; }

		/// <summary>作为联盟堡垒的有效范围半径</summary>
		public int BonusRangeRadius { get; }

		/// <summary>堡垒的增幅加成</summary>
		public int TroopAttackAdd{ get; }

		/// <summary>堡垒的减防加成</summary>
		public int TroopDefenceAdd{ get; }

		/// <summary>四个单排交由前端显示强行配置好
		/// 等级变化则堡垒等级变化 ID 会改变
		/// 建造升级条件联盟建筑等级如：4级联盟礼堂造城墙</summary>
		public int UpgradeCondition { get; }

		/// <summary>每一级的建造花费
		/// 建造升级消耗金币如100</summary>
		public long UpgradeCost { get; }

		/// <summary>单位/秒
		/// CD时间需要成功消耗一次联盟积分</summary>
		public long UpgradeTime { get; }

		/// <summary>占领到建造的读条时间
		/// 提前配置预留玩法扩展 空）</summary>
		public int BuildCost { get; }

		/// <summary>单一联盟堡垒的单独加值区域
        /// 提前配置预留玩法扩展 单个编队的战力/部队战力 单位：百分比*100</summary>
		public int OccupyRadius { get; }

		/// <summary>选择已经被占领的联盟堡垒时，采用最后一个战舰的CD时长,为0时表示随占随建</summary>
		public long RebuildCD { get; }

		/// <summary>加成方式 联盟堡垒本身，部队加成
        /// K= 加成类型 V=具体数据值
        /// 属性加成 攻击力：2
        /// K = 2 ； V = 2000  ==》表示攻击力增加20%</summary>
		public global::System.Collections.Generic.IReadOnlyDictionary<int, int> AffixInfos { get; }

		/// <summary>部队加成</summary>
		public global::System.Collections.Generic.IReadOnlyDictionary<int, int> TroopAffixInfos { get; }

		/// <summary>碰撞包围盒半径，单位场景厘米</summary>
		public int CollideRadius { get; }

		/// <summary>模型缩放比</summary>
		public float ModelScale { get; }

		/// <summary>
		/// Starts as an empty string, not null, when field 13 is absent, because both the
		/// initializer and the constructor set it.
		/// </summary>
		public string DKPrefab { get; } = "";

		/// <summary>头像name</summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKHead { get; } = "";

		/// <summary>
		/// Cache for Name, where null means the text has not been resolved yet.
		/// </summary>
		private string mName;
		/// <summary>联盟战舰等级名称</summary>
		public string Name
		{
			get
			{
				if (mName == null)
				{
					// The key depends on ID, so ID 21005 gives TXT_UnionShipLevel_Name_21005. The
					// first converted result is kept in mName.
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionShipLevel_Name_{0}", ID)));
				}
				return mName;
			}
		}

		/// <summary>
		/// The same fixed value for every row, independent of the data.
		/// </summary>
		public int UnitType { get { return 16; } }
		/// <summary>
		/// Always empty, since the row carries no description field.
		/// </summary>
		public string Desc { get { return ""; } }

		/// <summary>
		/// Reads until ReadTag returns 0, so the reader must start at this row's first field. A
		/// field that appears twice keeps its last value.
		/// </summary>
		public CUnionShipLevelCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			MarchingSpeed = 0f;
			MarchCost = 0;
			SoldierCapacity = 0;
			BonusRangeRadius = 0;
			TroopAttackAdd = 0;
			TroopDefenceAdd = 0;
			UpgradeCondition = 0;
			UpgradeCost = 0L;
			UpgradeTime = 0L;
			BuildCost = 0;
			OccupyRadius = 0;
			DKPrefab = "";
			DKHead = "";
			RebuildCD = 0L;
			// Built locally and published only after the loop, so the read-only properties never
			// expose a half-filled map.
			global::System.Collections.Generic.Dictionary<int, int> affixInfos = new();
			global::System.Collections.Generic.Dictionary<int, int> troopAffixInfos = new();
			CollideRadius = 0;
			ModelScale = 0f;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				// Float fields use wire type 5 (fixed 32-bit). Tag 21 is field 2·8 + 5
				// (MarchingSpeed) and tag 165 is field 20·8 + 5 (ModelScale). Field 14 has no case
				// and is skipped.
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8:
						ID = reader.ReadInt32();
						break;
					case 21:
						MarchingSpeed = reader.ReadFloat();
						break;
					case 24:
						MarchCost = reader.ReadInt32();
						break;
					case 32:
						SoldierCapacity = reader.ReadInt32();
						break;
					case 40:
						BonusRangeRadius = reader.ReadInt32();
						break;
					case 48:
						TroopAttackAdd = reader.ReadInt32();
						break;
					case 56:
						TroopDefenceAdd = reader.ReadInt32();
						break;
					case 64:
						UpgradeCondition = reader.ReadInt32();
						break;
					// The cost, upgrade time and rebuild cooldown are 64-bit varints read with
					// ReadInt64, so they can exceed the int range.
					case 72:
						UpgradeCost = reader.ReadInt64();
						break;
					case 80:
						UpgradeTime = reader.ReadInt64();
						break;
					case 88:
						BuildCost = reader.ReadInt32();
						break;
					case 96:
						OccupyRadius = reader.ReadInt32();
						break;
					// Tags 106 and 122 are string fields 13 and 15. Interning shares repeated
					// prefab and head names between rows.
					case 106:
						DKPrefab = string.Intern(reader.ReadString());
						break;
					case 122:
						DKHead = string.Intern(reader.ReadString());
						break;
					case 128:
						RebuildCD = reader.ReadInt64();
						break;
					// Tags 138 (field 17) and 146 (field 18) are map entries with a varint key in
					// field 1 and a value in field 2. A missing part defaults to 0, so an entry
					// with only key 2 stores 2 → 0.
					case 138:
						if (reader.ReadMessageStart())
						{
							int key__ = 0;
							int value__ = 0;

							uint tag__;
							while ((tag__ = reader.ReadTag()) != 0)
							{
								switch (tag__)
								{
									default:
										reader.SkipLastField();
										break;
									case 8:
										key__ = reader.ReadInt32();
										break;
									case 16:
										value__ = reader.ReadInt32();
										break;
								}
							}

							// Add throws on a bonus type repeated within the same row, which
							// aborts the load.
							affixInfos.Add(key__, value__);
							reader.ReadMessageEnd(false);
						}
						break;
					case 146:
						if (reader.ReadMessageStart())
						{
							int key__ = 0;
							int value__ = 0;

							uint tag__;
							while ((tag__ = reader.ReadTag()) != 0)
							{
								switch (tag__)
								{
									default:
										reader.SkipLastField();
										break;
									case 8:
										key__ = reader.ReadInt32();
										break;
									case 16:
										value__ = reader.ReadInt32();
										break;
								}
							}

							// Same rule for the troop map: each bonus type may appear only once
							// per row.
							troopAffixInfos.Add(key__, value__);
							reader.ReadMessageEnd(false);
						}
						break;
					case 152:
						CollideRadius = reader.ReadInt32();
						break;
					case 165:
						ModelScale = reader.ReadFloat();
						break;
				}
			}

			// Published after the loop, so the maps are complete before the read-only views are
			// handed out.
			AffixInfos = affixInfos;
			TroopAffixInfos = troopAffixInfos;
		}
	}
}
#endregion Designer generated code
