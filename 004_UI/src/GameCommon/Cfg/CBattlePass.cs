/*
 * Loads four related config tables from protobuf byte assets and serves each through a lazily
 * created singleton. Each table class reads an optional count, a map from ID to a record and a
 * second index map, decoding every record with its own Cfg constructor on the same reader. The
 * dictionaries are built in locals and published to the read-only properties only after the whole
 * stream is read. Static accessors load the asset on first use through CreateInstance, and Reload
 * swaps in a freshly loaded instance. Score records also read packed integer lists through pooled
 * temporary lists.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using gprotobuf = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
namespace GameCommon.Cfg {

  #region Messages
  public sealed partial class CBattlePass : ConfigBase<CBattlePass, CBattlePassCfg, int>, IConfig<CBattlePassCfg, int> {
    /// <summary>
    /// Path passed to CreateInstance by Instance and Reload; FileName equals the last segment of
    /// this path.
    /// </summary>
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattlePass.bytes";
    public const string FileName="BattlePass.bytes";
    /// <summary>
    /// Cached table, set by the first Instance access or by Reload.
    /// </summary>
    private static CBattlePass sInstance;
    /// <summary>
    /// Count stored in field 1 of the asset; this constructor uses it only to presize the
    /// dictionary. The static Count reports Configs.Count instead, so the two differ if the stored
    /// number does not match the entries read.
    /// </summary>
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattlePassCfg> Configs { get; private set; }
    /// <summary>
    /// Index taken from field 3 exactly as stored; the constructor neither derives it from Configs
    /// nor checks it against them.
    /// </summary>
    public scg::IReadOnlyDictionary<int, int> Group2ID { get; private set; }
    /// <summary>
    /// Reads until ReadTag returns 0, accepting fields in any order and skipping unknown tags. Both
    /// maps fill local dictionaries that are assigned to the properties only at the end.
    /// </summary>
    public CBattlePass(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattlePassCfg> tempConfigs = new scg::Dictionary<int, CBattlePassCfg>();
      scg::Dictionary<int, int> tempGroup2ID = new scg::Dictionary<int, int>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          // Tag 8 is field 1 as a varint. A count of 120 replaces the dictionary with one of
          // capacity 120 to avoid regrowth, but only while it is still empty, so entries read
          // before the count are kept.
          case 8: {
            CfgCount = reader.ReadInt32();
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattlePassCfg>(CfgCount);
            }
            break;
          }
          // Tag 18 (2 × 8 + 2) is field 2, length-delimited: one map entry with its key in
          // sub-field 1 and its value in sub-field 2, the standard protobuf map encoding. If
          // ReadMessageStart returns false, nothing is added and the outer loop goes on to the
          // next tag.
          case 18: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattlePassCfg tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  // The record constructor reads its own fields from the shared reader, leaving it
                  // positioned for ReadMessageEnd.
                  tempValue = new CBattlePassCfg(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            // An entry without a key is stored under 0, and one without a value is stored as null.
            // Dictionary.Add throws ArgumentException on a repeated key, so duplicate IDs in the
            // asset stop the load.
            tempConfigs.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
          // Tag 26 is field 3, length-delimited: an int-to-int entry whose key is tag 8 (sub-field
          // 1) and whose value is tag 16 (sub-field 2).
          case 26: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            int tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 16: {
                  tempValue = reader.ReadInt32();
                  break;
                }
              }
            }
            // A missing key or value becomes 0, and a duplicate key throws from Add.
            tempGroup2ID.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
      Group2ID = tempGroup2ID;
    }
    /// <summary>
    /// Loads the table on first access and caches it in sInstance, so later calls do not read the
    /// asset again.
    /// </summary>
    public static new CBattlePass Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    /// <summary>
    /// Returns null instead of throwing for an unknown ID, for example I(999) when no record 999
    /// was loaded.
    /// </summary>
    public static new CBattlePassCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    /// <summary>
    /// Counts the records actually loaded, not the stored CfgCount.
    /// </summary>
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    /// <summary>
    /// Replaces the cached table with a newly loaded one; callers still holding the old instance or
    /// its records keep the old data.
    /// </summary>
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  public sealed partial class CBattlePassCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg {

    /// <summary>
    /// Decodes map values from field 2. The tags are fields 1, 3 and 5 to 10, all varints (24 = 3 ×
    /// 8, 40 = 5 × 8, up to 80 = 10 × 8), so a field 2 or 4 present in the data goes to the default
    /// branch and is skipped.
    /// </summary>
    public int ID { get; private set; }
    public int TaskType { get; private set; }
    public int Parameter1 { get; private set; }
    public int Parameter2 { get; private set; }
    public int PreTrace { get; private set; }
    public int Pack { get; private set; }
    public int Group { get; private set; }
    public int Count { get; private set; }
    /// <summary>
    /// Every property is reset to 0 and then overwritten by the tags that appear. An absent field
    /// stays 0, and a field that appears twice keeps its last value.
    /// </summary>
    public CBattlePassCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      TaskType = default;
      Parameter1 = default;
      Parameter2 = default;
      PreTrace = default;
      Pack = default;
      Group = default;
      Count = default;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            ID = reader.ReadInt32();
            break;
          }
          case 24: {
            TaskType = reader.ReadInt32();
            break;
          }
          case 40: {
            Parameter1 = reader.ReadInt32();
            break;
          }
          case 48: {
            Parameter2 = reader.ReadInt32();
            break;
          }
          case 56: {
            PreTrace = reader.ReadInt32();
            break;
          }
          case 64: {
            Pack = reader.ReadInt32();
            break;
          }
          case 72: {
            Group = reader.ReadInt32();
            break;
          }
          case 80: {
            Count = reader.ReadInt32();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Cache for Desc, filled on the first read.
    /// </summary>
    private string mDesc;
    public string Desc {
      // Builds the text key from ID, so ID 12 gives TXT_BattlePass_Desc_12. It passes the key to
      // CfgHelper.CheckAndConvertCfgTxtToEmpty and caches the result; a null result is looked up
      // again on every read.
      get => mDesc ?? (mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BattlePass_Desc_{ID}")));
    }
  }
  public sealed partial class CBattlePassReward : ConfigBase<CBattlePassReward, CBattlePassRewardCfg, int>, IConfig<CBattlePassRewardCfg, int> {
    /// <summary>
    /// Uses the same loading pattern as CBattlePass, except that the field 3 map holds int lists
    /// decoded by CListInt32InnerMessage.
    /// </summary>
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattlePassReward.bytes";
    public const string FileName="BattlePassReward.bytes";
    private static CBattlePassReward sInstance;
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattlePassRewardCfg> Configs { get; private set; }
    /// <summary>
    /// Taken from field 3 as stored. Each key holds the list read from the entry's sub-field 2, or
    /// null when that sub-field is missing.
    /// </summary>
    public scg::IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; private set; }
    public CBattlePassReward(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattlePassRewardCfg> tempConfigs = new scg::Dictionary<int, CBattlePassRewardCfg>();
      scg::Dictionary<int, CListInt32InnerMessage> tempContentIndexIds = new scg::Dictionary<int, CListInt32InnerMessage>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // Presizes only while no entry has been added, so a count that arrives after some
            // entries does not discard them.
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattlePassRewardCfg>(CfgCount);
            }
            break;
          }
          case 18: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattlePassRewardCfg tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  tempValue = new CBattlePassRewardCfg(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            tempConfigs.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
          case 26: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CListInt32InnerMessage tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  // The list message reads its contents from the shared reader before
                  // ReadMessageEnd closes the value.
                  tempValue = new CListInt32InnerMessage(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            // A missing key maps to 0, and a repeated key throws.
            tempContentIndexIds.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
      ContentIndexIds = tempContentIndexIds;
    }
    /// <summary>
    /// Loads BattlePassReward.bytes on first access and caches it, as CBattlePass.Instance does.
    /// </summary>
    public static new CBattlePassReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static new CBattlePassRewardCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  public sealed partial class CBattlePassRewardCfg : ICfgProtoBase {

    /// <summary>
    /// Tags 8 to 40 are fields 1 to 5 in order, all varints. Any other field is skipped, and an
    /// absent one stays 0.
    /// </summary>
    public int ID { get; private set; }
    public int Group { get; private set; }
    public int Count { get; private set; }
    public int FreeReward { get; private set; }
    public int PackReward { get; private set; }
    public CBattlePassRewardCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      Group = default;
      Count = default;
      FreeReward = default;
      PackReward = default;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            ID = reader.ReadInt32();
            break;
          }
          case 16: {
            Group = reader.ReadInt32();
            break;
          }
          case 24: {
            Count = reader.ReadInt32();
            break;
          }
          case 32: {
            FreeReward = reader.ReadInt32();
            break;
          }
          case 40: {
            PackReward = reader.ReadInt32();
            break;
          }
        }
      }
    }
  }
  public sealed partial class CBattlePassScore : ConfigBase<CBattlePassScore, CBattlePassScoreCfg, int>, IConfig<CBattlePassScoreCfg, int> {
    /// <summary>
    /// Uses the same pattern as CBattlePass: an ID map of score records from field 2 and an
    /// int-to-int Group2ID map from field 3.
    /// </summary>
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattlePassScore.bytes";
    public const string FileName="BattlePassScore.bytes";
    private static CBattlePassScore sInstance;
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattlePassScoreCfg> Configs { get; private set; }
    public scg::IReadOnlyDictionary<int, int> Group2ID { get; private set; }
    public CBattlePassScore(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattlePassScoreCfg> tempConfigs = new scg::Dictionary<int, CBattlePassScoreCfg>();
      scg::Dictionary<int, int> tempGroup2ID = new scg::Dictionary<int, int>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            CfgCount = reader.ReadInt32();
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattlePassScoreCfg>(CfgCount);
            }
            break;
          }
          case 18: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattlePassScoreCfg tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  tempValue = new CBattlePassScoreCfg(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            tempConfigs.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
          case 26: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            int tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 16: {
                  tempValue = reader.ReadInt32();
                  break;
                }
              }
            }
            // Group2ID holds exactly what the stream lists; it is not rebuilt from the records'
            // RewardGroup or any other field.
            tempGroup2ID.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
      Group2ID = tempGroup2ID;
    }
    /// <summary>
    /// Loads BattlePassScore.bytes on first access; Reload replaces it.
    /// </summary>
    public static new CBattlePassScore Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static new CBattlePassScoreCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  public sealed partial class CBattlePassScoreCfg : ICfgProtoBase {

    /// <summary>
    /// A record holding two packed int lists. TaskID and Pack are arrays exposed as read-only lists
    /// and are empty when the data holds no elements.
    /// </summary>
    public int ID { get; private set; }
    public scg::IReadOnlyList<int> TaskID { get; private set; }
    public scg::IReadOnlyList<int> Pack { get; private set; }
    public int RewardGroup { get; private set; }
    public bool BuyLv { get; private set; }
    public CBattlePassScoreCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      // ListPool supplies temporary lists for the packed fields. The nested using blocks dispose
      // both handles when the constructor exits, including when reading throws.
      using (GameCommon.Pool.ListPool<int>.Get(out var tempTaskID)) {
        using (GameCommon.Pool.ListPool<int>.Get(out var tempPack)) {
          RewardGroup = default;
          BuyLv = default;
          uint tag;
          while ((tag = reader.ReadTag()) != 0) {
            switch(tag) {
              default:
                reader.SkipLastField();
                break;
              case 8: {
                ID = reader.ReadInt32();
                break;
              }
              // Tag 26 is field 3, length-delimited, a packed run of varints, so int32 values are
              // read until ReachedLimit turns true. Three varints 101, 102 and 103 give TaskID
              // [101, 102, 103], and a second tag-26 run appends to the same list.
              case 26: {
                if(!reader.ReadMessageStart())
                  continue;
                while (!reader.ReachedLimit) {
                  int sizeLimit_ = reader.ReadInt32();
                  tempTaskID.Add(sizeLimit_);
                }
                reader.ReadMessageEnd();
                break;
              }
              // Tag 34 is field 4, packed the same way. The unpacked form (tag 32) has no case and
              // falls to the default skip.
              case 34: {
                if(!reader.ReadMessageStart())
                  continue;
                while (!reader.ReachedLimit) {
                  int sizeLimit_ = reader.ReadInt32();
                  tempPack.Add(sizeLimit_);
                }
                reader.ReadMessageEnd();
                break;
              }
              case 40: {
                RewardGroup = reader.ReadInt32();
                break;
              }
              // Tag 48 is field 6, a varint read as a bool: 0 gives false and any other value
              // gives true.
              case 48: {
                BuyLv = reader.ReadBool();
                break;
              }
            }
          }
          // Copies the lists into new arrays while still inside the using blocks, so the
          // properties do not refer to the pooled lists after they are disposed.
          TaskID = tempTaskID.ToArray();
          Pack = tempPack.ToArray();
        }
      }
    }
  }
  public sealed partial class CBattlePassScoreReward : ConfigBase<CBattlePassScoreReward, CBattlePassScoreRewardCfg, int>, IConfig<CBattlePassScoreRewardCfg, int> {
    /// <summary>
    /// Uses the same pattern again: an ID map of records from field 2 plus GroupIds, a map of int
    /// lists from field 3 read by CListInt32InnerMessage.
    /// </summary>
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattlePassScoreReward.bytes";
    public const string FileName="BattlePassScoreReward.bytes";
    private static CBattlePassScoreReward sInstance;
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattlePassScoreRewardCfg> Configs { get; private set; }
    /// <summary>
    /// Taken from the stream unchanged; the constructor does not rebuild it from the records' Group
    /// values.
    /// </summary>
    public scg::IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIds { get; private set; }
    public CBattlePassScoreReward(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattlePassScoreRewardCfg> tempConfigs = new scg::Dictionary<int, CBattlePassScoreRewardCfg>();
      scg::Dictionary<int, CListInt32InnerMessage> tempGroupIds = new scg::Dictionary<int, CListInt32InnerMessage>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            CfgCount = reader.ReadInt32();
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattlePassScoreRewardCfg>(CfgCount);
            }
            break;
          }
          case 18: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattlePassScoreRewardCfg tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  tempValue = new CBattlePassScoreRewardCfg(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            tempConfigs.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
          case 26: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CListInt32InnerMessage tempValue = default;
            uint tempTag;
            while ((tempTag = reader.ReadTag()) != 0) {
              switch(tempTag) {
                default:
                  reader.SkipLastField();
                  break;
                case 8: {
                  tempKey = reader.ReadInt32();
                  break;
                }
                case 18: {
                  if(!reader.ReadMessageStart())
                    continue;
                  tempValue = new CListInt32InnerMessage(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            // A repeated key throws from Add, and a missing value is stored as null.
            tempGroupIds.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
      GroupIds = tempGroupIds;
    }
    /// <summary>
    /// Loads BattlePassScoreReward.bytes on first access.
    /// </summary>
    public static new CBattlePassScoreReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static new CBattlePassScoreRewardCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  public sealed partial class CBattlePassScoreRewardCfg : ICfgProtoBase {

    /// <summary>
    /// Tags 8 through 80 are fields 1 to 10 in declaration order, each a varint. For example, tag
    /// 64 is 8 × 8 + 0, which is UpgradePrice. Absent fields stay 0.
    /// </summary>
    public int ID { get; private set; }
    public int Group { get; private set; }
    public int Level { get; private set; }
    public int Count { get; private set; }
    public int FreeReward { get; private set; }
    public int AdvanceReward { get; private set; }
    public int SuperReward { get; private set; }
    public int UpgradePrice { get; private set; }
    public int UpgradeTotalPrice { get; private set; }
    public int UpgradeTotalCount { get; private set; }
    public CBattlePassScoreRewardCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      Group = default;
      Level = default;
      Count = default;
      FreeReward = default;
      AdvanceReward = default;
      SuperReward = default;
      UpgradePrice = default;
      UpgradeTotalPrice = default;
      UpgradeTotalCount = default;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            ID = reader.ReadInt32();
            break;
          }
          case 16: {
            Group = reader.ReadInt32();
            break;
          }
          case 24: {
            Level = reader.ReadInt32();
            break;
          }
          case 32: {
            Count = reader.ReadInt32();
            break;
          }
          case 40: {
            FreeReward = reader.ReadInt32();
            break;
          }
          case 48: {
            AdvanceReward = reader.ReadInt32();
            break;
          }
          case 56: {
            SuperReward = reader.ReadInt32();
            break;
          }
          case 64: {
            UpgradePrice = reader.ReadInt32();
            break;
          }
          case 72: {
            UpgradeTotalPrice = reader.ReadInt32();
            break;
          }
          case 80: {
            UpgradeTotalCount = reader.ReadInt32();
            break;
          }
        }
      }
    }
  }
  #endregion
}
#endregion Designer generated code
