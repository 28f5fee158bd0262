/*
 * Parses pack-related configuration tables from protobuf-encoded bytes into immutable objects.
 * Each `...Cfg` class reads one record from a `CodedInputStream` by switching on each field tag.
 * Each table class reads a whole file into a dictionary of such records. For every map entry, the
 * table class reads the key itself and then hands the reader, positioned inside the value block,
 * to the record constructor. Each table is loaded on the first access to its static `Instance`,
 * kept in a per-class static field, and replaced only by `Reload`. `I`, `Count` and `ContainsKey`
 * all go through `Instance`, so the first lookup triggers the load.
 */
namespace GameCommon.Cfg
{
	/// <summary>
	/// One pack record. Every value is set in the constructor and never changes afterwards. The
	/// only exceptions are the four text properties, which are resolved from `ID` on first read and
	/// then cached.
	/// </summary>
	public sealed class CPackCfg: ICfgProtoBase
	{
		/// <summary>
		/// Caches for `Name`, `Desc`, `Tag` and `PopUpDialogue`. Each stays null until its property
		/// is first read.
		/// </summary>
		private string mName;
		private string mDesc;
		private string mTag;
		private string mPopUpDialogue;

		public int ID { get; }
		public string Price { get; }
		public int GemPrice { get; }
		public int PackType { get; }
		public int UIType { get; }
		public int ContentID { get; }
		public int Content { get; }
		public int TriggerType { get; }
		public int TriggerDelayType { get; }
		public bool TriggerExamine { get; }
		public int TimeCycleID { get; }
		public int BuyCount { get; }
		public int PlayerLv { get; }
		public int VipLv { get; }
		/// <summary>
		/// The list properties stay empty arrays when their field never appears. They are never
		/// null, because every list is turned into an array after parsing.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<int> Prepack { get; }
		public long ColdTime { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string Head { get; }
		public int HeadShowTime { get; }
		public string Icon { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string RoleImg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string UseSpine { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string MainBg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string BottomBg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string OtherBottomBg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string ContentBg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string MallContentBg { get; }
		public global::System.Collections.Generic.IReadOnlyList<int> PopUp { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Priority { get; }
		public int GuildGift { get; }
		public int RechargeAmount { get; }
		public int Rally { get; }
		public int Group { get; }
		public bool DataInterception { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string PopUpImg { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string MainPackBtnBg { get; }
		public global::System.Collections.Generic.IReadOnlyList<int> Privilege { get; }
		public int Allowance { get; }
		public int OpenActv { get; }
		public global::System.Collections.Generic.IReadOnlyList<int> KvkSeasonGroup { get; }
		public bool Gift { get; }
		public long TriggerDelayTimeLong { get; }
		public bool UseGem { get; }
		public global::System.Collections.Generic.IReadOnlyList<int> TriggerParamVals { get; }
		public bool AllKvkSeason { get; }
		public bool NeedCycle { get; }

		/// <summary>
		/// Every property is first given its zero, empty-string or false default, so any field
		/// absent from the data keeps that value. The loop then overwrites fields as their tags
		/// arrive. A scalar field that appears twice keeps its last value.
		/// </summary>
		public CPackCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			Price = "";
			GemPrice = 0;
			PackType = 0;
			UIType = 0;
			ContentID = 0;
			Content = 0;
			TriggerType = 0;
			TriggerDelayType = 0;
			TriggerExamine = false;
			TimeCycleID = 0;
			BuyCount = 0;
			PlayerLv = 0;
			VipLv = 0;

			// The pooled lists only collect values while the tag loop runs. The nested using
			// blocks just keep all five lists alive until the arrays are built at the end. The
			// assignments interleaved between them follow property declaration order and have no
			// dependency on the lists.
			using (Pool.ListPool<global::System.Int32>.Get(out var Prepack_list))
			{
				ColdTime = 0;
				Head = "";
				HeadShowTime = 0;
				Icon = "";
				RoleImg = "";
				UseSpine = "";
				MainBg = "";
				BottomBg = "";
				OtherBottomBg = "";
				ContentBg = "";
				MallContentBg = "";

				using (Pool.ListPool<global::System.Int32>.Get(out var PopUp_list))
				{
					Priority = 0;
					GuildGift = 0;
					RechargeAmount = 0;
					Rally = 0;
					Group = 0;
					DataInterception = false;
					PopUpImg = "";
					MainPackBtnBg = "";

					using (Pool.ListPool<global::System.Int32>.Get(out var Privilege_list))
					{
						Allowance = 0;
						OpenActv = 0;

						using (Pool.ListPool<global::System.Int32>.Get(out var KvkSeasonGroup_list))
						{
							Gift = false;
							TriggerDelayTimeLong = 0;
							UseGem = false;

							using (Pool.ListPool<global::System.Int32>.Get(out var TriggerParamVals_list))
							{
								AllKvkSeason = false;
								NeedCycle = false;

								// `ReadTag` returns 0 at the end of the current block, which ends
								// the loop. Each case value is the protobuf tag (field number << 3
								// | wire type). For example, 8 is field 1 as a varint (1<<3|0), 18
								// is field 2 length-delimited (2<<3|2), and 130 is field 16
								// length-delimited (16<<3|2).
								while (reader.ReadTag() is var tag and not 0)
								{
									switch (tag)
									{
										case 8:
											ID = reader.ReadInt32();
											break;
										case 18:
											// Interning makes equal strings read from many records
											// share one instance.
											Price = string.Intern(reader.ReadString());
											break;
										case 24:
											GemPrice = reader.ReadInt32();
											break;
										case 32:
											PackType = reader.ReadInt32();
											break;
										case 40:
											UIType = reader.ReadInt32();
											break;
										case 48:
											ContentID = reader.ReadInt32();
											break;
										// Tag 64 is field 8. Field 7 has no case here, so if it is
										// present it is skipped by the default branch.
										case 64:
											Content = reader.ReadInt32();
											break;
										case 72:
											TriggerType = reader.ReadInt32();
											break;
										case 80:
											TriggerDelayType = reader.ReadInt32();
											break;
										case 88:
											TriggerExamine = reader.ReadBool();
											break;
										case 96:
											TimeCycleID = reader.ReadInt32();
											break;
										case 104:
											BuyCount = reader.ReadInt32();
											break;
										case 112:
											PlayerLv = reader.ReadInt32();
											break;
										case 120:
											VipLv = reader.ReadInt32();
											break;
										// Field 16 is read as a packed block of varint int32
										// values, consumed until the reader reaches the block's
										// limit. If the tag occurs more than once, the values from
										// each occurrence are appended to the same list.
										case 130:
											if (reader.ReadMessageStart())
											{
												while (!reader.ReachedLimit)
												{
													var value = reader.ReadInt32();
													Prepack_list.Add(value);
												}
												reader.ReadMessageEnd();
											}
											break;
										case 136:
											// `ColdTime` and `TriggerDelayTimeLong` are the only
											// fields read as 64-bit varints.
											ColdTime = reader.ReadInt64();
											break;
										case 146:
											Head = string.Intern(reader.ReadString());
											break;
										case 152:
											HeadShowTime = reader.ReadInt32();
											break;
										case 162:
											Icon = string.Intern(reader.ReadString());
											break;
										case 170:
											RoleImg = string.Intern(reader.ReadString());
											break;
										case 178:
											UseSpine = string.Intern(reader.ReadString());
											break;
										case 186:
											MainBg = string.Intern(reader.ReadString());
											break;
										case 194:
											BottomBg = string.Intern(reader.ReadString());
											break;
										case 202:
											OtherBottomBg = string.Intern(reader.ReadString());
											break;
										case 210:
											ContentBg = string.Intern(reader.ReadString());
											break;
										case 218:
											MallContentBg = string.Intern(reader.ReadString());
											break;
										// Tag 242 is field 30. Field 28 and field 29 have no case,
										// so they fall to the default branch.
										case 242:
											if (reader.ReadMessageStart())
											{
												while (!reader.ReachedLimit)
												{
													var value = reader.ReadInt32();
													PopUp_list.Add(value);
												}
												reader.ReadMessageEnd();
											}
											break;
										case 256:
											Priority = reader.ReadInt32();
											break;
										case 264:
											GuildGift = reader.ReadInt32();
											break;
										case 272:
											RechargeAmount = reader.ReadInt32();
											break;
										case 280:
											Rally = reader.ReadInt32();
											break;
										case 288:
											Group = reader.ReadInt32();
											break;
										case 296:
											DataInterception = reader.ReadBool();
											break;
										case 306:
											PopUpImg = string.Intern(reader.ReadString());
											break;
										case 322:
											MainPackBtnBg = string.Intern(reader.ReadString());
											break;
										case 330:
											if (reader.ReadMessageStart())
											{
												while (!reader.ReachedLimit)
												{
													var value = reader.ReadInt32();
													Privilege_list.Add(value);
												}
												reader.ReadMessageEnd();
											}
											break;
										case 336:
											Allowance = reader.ReadInt32();
											break;
										case 344:
											OpenActv = reader.ReadInt32();
											break;
										case 354:
											if (reader.ReadMessageStart())
											{
												while (!reader.ReachedLimit)
												{
													var value = reader.ReadInt32();
													KvkSeasonGroup_list.Add(value);
												}
												reader.ReadMessageEnd();
											}
											break;
										case 360:
											Gift = reader.ReadBool();
											break;
										case 368:
											TriggerDelayTimeLong = reader.ReadInt64();
											break;
										case 376:
											UseGem = reader.ReadBool();
											break;
										case 386:
											if (reader.ReadMessageStart())
											{
												while (!reader.ReachedLimit)
												{
													var value = reader.ReadInt32();
													TriggerParamVals_list.Add(value);
												}
												reader.ReadMessageEnd();
											}
											break;
										case 392:
											AllKvkSeason = reader.ReadBool();
											break;
										case 400:
											NeedCycle = reader.ReadBool();
											break;
										// `SkipLastField` moves the reader past any unrecognised
										// field so that the next tag read stays aligned. Data
										// carrying extra fields therefore still parses, and those
										// fields are ignored.
										default:
											reader.SkipLastField();
											break;
									}
								}

								// The arrays are built while still inside the using blocks,
								// because the pooled lists are only valid within that scope.
								this.Prepack = Prepack_list.ToArray();
								this.PopUp = PopUp_list.ToArray();
								this.Privilege = Privilege_list.ToArray();
								this.KvkSeasonGroup = KvkSeasonGroup_list.ToArray();
								this.TriggerParamVals = TriggerParamVals_list.ToArray();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The key is built from `ID`, so `ID` 1001 gives `TXT_Pack_Name_1001`. The key is passed
		/// to `CfgHelper.CheckAndConvertCfgTxtToEmpty`, and the result is stored in `mName`. Later
		/// reads then return the cached value without building the key again.
		/// </summary>
		public string Name
		{
			get
			{
				if (mName is null)
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Pack_Name_{this.ID}"));
				return mName;
			}
		}

		public string Desc
		{
			get
			{
				if (mDesc is null)
					mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Pack_Desc_{this.ID}"));
				return mDesc;
			}
		}

		/// <summary>
		/// `Desc`, `Tag` and `PopUpDialogue` follow the same pattern as `Name`. Each uses its own
		/// key prefix and its own cache field.
		/// </summary>
		public string Tag
		{
			get
			{
				if (mTag is null)
					mTag = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Pack_Tag_{this.ID}"));
				return mTag;
			}
		}

		public string PopUpDialogue
		{
			get
			{
				if (mPopUpDialogue is null)
					mPopUpDialogue = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Pack_PopUpDialogue_{this.ID}"));
				return mPopUpDialogue;
			}
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Table of allowance records keyed by int. The dictionary key comes from each map entry's key
	/// field, not from the record's own `ID`.
	/// </summary>
	public sealed class CPackAllowance: ConfigBase<CPackAllowance, CPackAllowanceCfg,int>, IConfig<CPackAllowanceCfg,int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackAllowance.bytes";
		public const string FileName = "PackAllowance.bytes";
		/// <summary>
		/// Taken from field 1 and used only as a capacity hint. It is not compared with the number
		/// of entries actually read.
		/// </summary>
		public int CfgCount { get; }
		public global::System.Collections.Generic.IReadOnlyDictionary<int, CPackAllowanceCfg> Configs { get; }
		/// <summary>
		/// Shared by all callers through `Instance`. It is null until the first access or `Reload`.
		/// </summary>
		private static CPackAllowance sInstance;

		/// <summary>
		/// The top-level fields are field 1 (the count) and field 2 (repeated map entries). Each
		/// entry is a length-delimited block with the key in field 1 and the value message in field
		/// 2.
		/// </summary>
		public CPackAllowance(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = 0;
			var Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackAllowanceCfg>();
			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						// The dictionary is presized only if the count is positive and no entry
						// has been added yet. If the count arrives after some entries, the
						// existing dictionary is kept, so those entries are not lost.
						if (this.CfgCount > 0 && Configs_dict.Count == 0)
							Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackAllowanceCfg>(this.CfgCount);
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							// If an entry lacks its key field, the key stays 0. If it lacks its
							// value field, null is stored for that key.
							int Configs_k = default;
							CPackAllowanceCfg Configs_v = default;
							while (reader.ReadTag() is var tag2 and not 0)
							{
								switch (tag2)
								{
									case 8:
										Configs_k = reader.ReadInt32();
										break;
									case 18:
										if (reader.ReadMessageStart())
										{
											// The record constructor reads tags until `ReadTag`
											// returns 0 at the value block's limit.
											// `ReadMessageEnd` then closes that block before the
											// entry loop continues.
											Configs_v = new CPackAllowanceCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// `Dictionary.Add` throws `ArgumentException` on a duplicate key. Two
							// entries with the same key therefore abort the whole load.
							Configs_dict.Add(Configs_k, Configs_v);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = Configs_dict;
		}

		/// <summary>
		/// Loads the table on first access through the inherited `CreateInstance` using
		/// `AssetPath`. Later accesses return the stored object.
		/// </summary>
		public static CPackAllowance Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		/// <summary>
		/// Returns null instead of throwing when the id has no entry.
		/// </summary>
		public static CPackAllowanceCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out var cfg))
				return null;
			return cfg;
		}

		/// <summary>
		/// Counts the entries actually stored, which can differ from `CfgCount`.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			// Swaps in a freshly loaded table. Code that kept a reference to the previous instance
			// or its records keeps seeing the old data, while later calls through `Instance` see
			// the new table.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// One allowance record.
	/// </summary>
	public sealed class CPackAllowanceCfg: ICfgProtoBase
	{
		private string mTag;

		public int ID { get; }
		public string Price { get; } = "";
		public int Item { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int Discount { get; }

		/// <summary>
		/// Reads field 1 (`ID`), field 2 (`Item`), field 3 (`Price`) and field 5 (`Discount`).
		/// Field 4 has no case and is skipped if present.
		/// </summary>
		public CPackAllowanceCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			Item = 0;
			Price = "";
			Discount = 0;

			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Item = reader.ReadInt32();
						break;
					case 26:
						Price = string.Intern(reader.ReadString());
						break;
					case 40:
						Discount = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public string Tag
		{
			get
			{
				// Resolved lazily from `ID` with the `TXT_PackAllowance_Tag_` prefix and cached in
				// `mTag`.
				if (mTag is null)
					mTag = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PackAllowance_Tag_{this.ID}"));
				return mTag;
			}
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Table of hero promotion records keyed by int. It uses the same loading, entry format, lookup
	/// and reload rules as `CPackAllowance`.
	/// </summary>
	public sealed class CPackHeroPromotion: ConfigBase<CPackHeroPromotion, CPackHeroPromotionCfg,int>, IConfig<CPackHeroPromotionCfg,int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackHeroPromotion.bytes";
		public const string FileName = "PackHeroPromotion.bytes";
		public int CfgCount { get; }
		public global::System.Collections.Generic.IReadOnlyDictionary<int, CPackHeroPromotionCfg> Configs { get; }
		private static CPackHeroPromotion sInstance;

		public CPackHeroPromotion(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = 0;
			var Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackHeroPromotionCfg>();
			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						if (this.CfgCount > 0 && Configs_dict.Count == 0)
							Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackHeroPromotionCfg>(this.CfgCount);
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int Configs_k = default;
							CPackHeroPromotionCfg Configs_v = default;
							while (reader.ReadTag() is var tag2 and not 0)
							{
								switch (tag2)
								{
									case 8:
										Configs_k = reader.ReadInt32();
										break;
									case 18:
										if (reader.ReadMessageStart())
										{
											Configs_v = new CPackHeroPromotionCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							Configs_dict.Add(Configs_k, Configs_v);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = Configs_dict;
		}

		public static CPackHeroPromotion Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CPackHeroPromotionCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out var cfg))
				return null;
			return cfg;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Hero promotion record. Apart from `ID`, it holds six strings, one per field from 2 to 7.
	/// </summary>
	public sealed class CPackHeroPromotionCfg: ICfgProtoBase
	{
		public int ID { get; }
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string BeforeHeroSpine { get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string AfterHeroSpine { get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKBgBefore { get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKRewardBgBefore { get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKBgAfter { get; } = "";
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKRewardBgAfter { get; } = "";

		/// <summary>
		/// Field 1 is the varint `ID`. Tags 18 through 58 are fields 2 to 7, all length-delimited
		/// strings, and each one is interned.
		/// </summary>
		public CPackHeroPromotionCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			BeforeHeroSpine = "";
			AfterHeroSpine = "";
			DKBgBefore = "";
			DKRewardBgBefore = "";
			DKBgAfter = "";
			DKRewardBgAfter = "";

			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 18:
						BeforeHeroSpine = string.Intern(reader.ReadString());
						break;
					case 26:
						AfterHeroSpine = string.Intern(reader.ReadString());
						break;
					case 34:
						DKBgBefore = string.Intern(reader.ReadString());
						break;
					case 42:
						DKRewardBgBefore = string.Intern(reader.ReadString());
						break;
					case 50:
						DKBgAfter = string.Intern(reader.ReadString());
						break;
					case 58:
						DKRewardBgAfter = string.Intern(reader.ReadString());
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Price table keyed by string. Besides the record map, it carries a packed int list and a
	/// string-to-string map read from the same stream.
	/// </summary>
	public sealed class CPackPrice: ConfigBase<CPackPrice, CPackPriceCfg,string>, IConfig<CPackPriceCfg,string>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackPrice.bytes";
		public const string FileName = "PackPrice.bytes";
		public int CfgCount { get; }
		public global::System.Collections.Generic.IReadOnlyDictionary<string, CPackPriceCfg> Configs { get; }
		/// <summary>
		/// Filled from field 3, which is read as a packed block of int32 values.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<int> IDs { get; }
		/// <summary>
		/// Filled from field 4 map entries. Each entry has the key string in field 1 and the value
		/// string in field 2.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyDictionary<string, string> CpProduct2ProductPrice { get; }
		private static CPackPrice sInstance;

		public CPackPrice(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = 0;
			var Configs_dict = new global::System.Collections.Generic.Dictionary<string, CPackPriceCfg>();

			using (Pool.ListPool<global::System.Int32>.Get(out var IDs_list))
			{
				var CpProduct2ProductPrice_dict = new global::System.Collections.Generic.Dictionary<string, string>();
				while (reader.ReadTag() is var tag and not 0)
				{
					switch (tag)
					{
						case 8:
							this.CfgCount = reader.ReadInt32();
							if (this.CfgCount > 0 && Configs_dict.Count == 0)
								Configs_dict = new global::System.Collections.Generic.Dictionary<string, CPackPriceCfg>(this.CfgCount);
							break;
						case 18:
							if (reader.ReadMessageStart())
							{
								// The entry key is a string here (tag 10, field 1,
								// length-delimited). If the key field is missing, the record is
								// stored under "".
								string Configs_k = "";
								CPackPriceCfg Configs_v = default;
								while (reader.ReadTag() is var tag2 and not 0)
								{
									switch (tag2)
									{
										case 10:
											Configs_k = string.Intern(reader.ReadString());
											break;
										case 18:
											if (reader.ReadMessageStart())
											{
												Configs_v = new CPackPriceCfg(reader);
												reader.ReadMessageEnd();
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								Configs_dict.Add(Configs_k, Configs_v);
								reader.ReadMessageEnd();
							}
							break;
						case 26:
							if (reader.ReadMessageStart())
							{
								// Values are read until the block limit. Repeated occurrences of
								// field 3 append to the same list.
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									IDs_list.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						case 34:
							if (reader.ReadMessageStart())
							{
								// If either string is missing from an entry, it defaults to "".
								string CpProduct2ProductPrice_k = "";
								string CpProduct2ProductPrice_v = "";
								while (reader.ReadTag() is var tag2 and not 0)
								{
									switch (tag2)
									{
										case 10:
											CpProduct2ProductPrice_k = string.Intern(reader.ReadString());
											break;
										case 18:
											CpProduct2ProductPrice_v = string.Intern(reader.ReadString());
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// A duplicate key throws `ArgumentException` here too, which
								// aborts the load.
								CpProduct2ProductPrice_dict.Add(CpProduct2ProductPrice_k, CpProduct2ProductPrice_v);
								reader.ReadMessageEnd();
							}
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}
				this.Configs = Configs_dict;
				// The array is built inside the using block, before the pooled list goes out of
				// scope.
				this.IDs = IDs_list.ToArray();
				this.CpProduct2ProductPrice = CpProduct2ProductPrice_dict;
			}
		}

		public static CPackPrice Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		/// <summary>
		/// Returns null for an unknown key. A null `typeID` makes the backing `Dictionary` throw
		/// `ArgumentNullException`.
		/// </summary>
		public static CPackPriceCfg I(string typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out var cfg))
				return null;
			return cfg;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(string typeID) => Instance.Configs.ContainsKey(typeID);

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// One price record. `Id`, `Key`, `IOSKey` and `DollarStr` are strings, while `Dollar` and
	/// `Points` are ints.
	/// </summary>
	public sealed class CPackPriceCfg: ICfgProtoBase
	{
		public string Id { get; } = "";
		public int Dollar { get; }
		public string Key { get; } = "";
		public string IOSKey { get; } = "";
		public int Points { get; }
		public string DollarStr { get; } = "";

		public CPackPriceCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			Id = "";
			Dollar = 0;
			Key = "";
			IOSKey = "";
			Points = 0;
			DollarStr = "";

			// Fields 1 to 6 are read. Odd-looking tags such as 10, 26, 34 and 50 are the
			// length-delimited string fields, while 16 and 40 are varints.
			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 10:
						Id = string.Intern(reader.ReadString());
						break;
					case 16:
						Dollar = reader.ReadInt32();
						break;
					case 26:
						Key = string.Intern(reader.ReadString());
						break;
					case 34:
						IOSKey = string.Intern(reader.ReadString());
						break;
					case 40:
						Points = reader.ReadInt32();
						break;
					case 50:
						DollarStr = string.Intern(reader.ReadString());
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Table of rally records keyed by int. It uses the same loading, entry format, lookup and
	/// reload rules as `CPackAllowance`.
	/// </summary>
	public sealed class CPackRally: ConfigBase<CPackRally, CPackRallyCfg,int>, IConfig<CPackRallyCfg,int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PackRally.bytes";
		public const string FileName = "PackRally.bytes";
		public int CfgCount { get; }
		public global::System.Collections.Generic.IReadOnlyDictionary<int, CPackRallyCfg> Configs { get; }
		private static CPackRally sInstance;

		public CPackRally(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = 0;
			var Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackRallyCfg>();
			while (reader.ReadTag() is var tag and not 0)
			{
				switch (tag)
				{
					case 8:
						this.CfgCount = reader.ReadInt32();
						if (this.CfgCount > 0 && Configs_dict.Count == 0)
							Configs_dict = new global::System.Collections.Generic.Dictionary<int, CPackRallyCfg>(this.CfgCount);
						break;
					case 18:
						if (reader.ReadMessageStart())
						{
							int Configs_k = default;
							CPackRallyCfg Configs_v = default;
							while (reader.ReadTag() is var tag2 and not 0)
							{
								switch (tag2)
								{
									case 8:
										Configs_k = reader.ReadInt32();
										break;
									case 18:
										if (reader.ReadMessageStart())
										{
											Configs_v = new CPackRallyCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							Configs_dict.Add(Configs_k, Configs_v);
							reader.ReadMessageEnd();
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
			this.Configs = Configs_dict;
		}

		public static CPackRally Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CPackRallyCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out var cfg))
				return null;
			return cfg;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		/// <summary>
		/// 重新加载
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
namespace GameCommon.Cfg
{
	/// <summary>
	/// Rally record with five int fields and one int list.
	/// </summary>
	public sealed class CPackRallyCfg: ICfgProtoBase
	{
		/// <summary> 集结ID </summary>
		///<comment> 集结ID </comment>
		public int ID { get; }
		/// <summary> 怪物模板ID </summary>
		///<comment> 怪物模板ID </comment>
		public int MonsterID { get; }
		/// <summary> 补偿 </summary>
		///<comment> 补偿 </comment>
		public global::System.Collections.Generic.IReadOnlyList<int> TeamReward { get; }
		/// <summary> 英雄ID </summary>
		///<comment> 英雄ID </comment>
		public int HeroID { get; }
		/// <summary> 任务id </summary>
		///<comment> 任务id </comment>
		public int TaskId { get; }
		/// <summary> 奖励 </summary>
		///<comment> 奖励 </comment>
		public int Reward { get; }

		/// <summary>
		/// Reads fields 1 to 6. Field 3 is a packed int32 block, and all the other fields are
		/// single varints.
		/// </summary>
		public CPackRallyCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			MonsterID = 0;

			using (Pool.ListPool<global::System.Int32>.Get(out var TeamReward_list))
			{
				HeroID = 0;
				TaskId = 0;
				Reward = 0;

				while (reader.ReadTag() is var tag and not 0)
				{
					switch (tag)
					{
						case 8:
							ID = reader.ReadInt32();
							break;
						case 16:
							MonsterID = reader.ReadInt32();
							break;
						case 26:
							// Values are read until the block's limit is reached. Repeated
							// occurrences of field 3 append to the same list.
							if (reader.ReadMessageStart())
							{
								while (!reader.ReachedLimit)
								{
									var value = reader.ReadInt32();
									TeamReward_list.Add(value);
								}
								reader.ReadMessageEnd();
							}
							break;
						case 32:
							HeroID = reader.ReadInt32();
							break;
						case 40:
							TaskId = reader.ReadInt32();
							break;
						case 48:
							Reward = reader.ReadInt32();
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}

				// If field 3 never appeared, `TeamReward` ends up as an empty array.
				this.TeamReward = TeamReward_list.ToArray();
			}
		}
	}
}
