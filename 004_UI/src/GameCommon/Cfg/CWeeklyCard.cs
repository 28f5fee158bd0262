// Source: cfg/WeeklyCard.proto

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
  /// <summary>Holder for deserializing WeeklyCard.proto config</summary>
  public sealed class CWeeklyCard : ConfigBase<CWeeklyCard, CWeeklyCardCfg, int>, IConfig<CWeeklyCardCfg, int>
  {
    /// <summary>
    /// CreateInstance reads this asset when Instance is first used and on each Reload.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/WeeklyCard.bytes";
    public const string FileName = "WeeklyCard.bytes";

    /// <summary>
    /// This field holds the cached holder. After Reload, earlier references to the old instance or
    /// its Configs still see the old entries.
    /// </summary>
    private static CWeeklyCard sInstance;


    /// <summary>Cfg Count</summary>
    public int CfgCount { get; private set; }

    /// <summary>Cfgs</summary>
    public scg::IReadOnlyDictionary<int, global::GameCommon.Cfg.CWeeklyCardCfg> Configs { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CWeeklyCard (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // The root has only two known fields: tag 8 gives CfgCount and tag 18 gives one key/entry
      // pair. Anything else is skipped.
      CfgCount = 0;
      scg::Dictionary<int, global::GameCommon.Cfg.CWeeklyCardCfg> cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CWeeklyCardCfg>();

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // Presizing happens only while no entry has been added, so a late count never discards
            // entries already read.
            if (CfgCount > 0 && cfgDict.Count == 0) cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CWeeklyCardCfg>(CfgCount);
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int Key = 0;
              global::GameCommon.Cfg.CWeeklyCardCfg Value = null;
              uint tag_each;
              while ((tag_each = reader.ReadTag()) != 0) {
                switch(tag_each) {
                  default:
                  reader.SkipLastField();
                  break;
                  case 8: {
                    Key = reader.ReadInt32();
                    break;
                  }
                  case 18: {
                    if (reader.ReadMessageStart()) {
                      Value = new global::GameCommon.Cfg.CWeeklyCardCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                }
              }
              // Add throws on a duplicate key, so each key may occur only once in the file.
              cfgDict.Add(Key, Value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
        }
      }
      // Configs is set only after the whole stream is read. A parse that throws midway therefore
      // leaves no holder for Instance to cache.
      Configs = cfgDict;
    }


    /// <summary>Instance</summary>
    public static CWeeklyCard Instance => (sInstance ?? (sInstance = CreateInstance(AssetPath)));

    public static global::GameCommon.Cfg.CWeeklyCardCfg I(int typeID) {
      if (!Instance.Configs.TryGetValue(typeID, out var value))
        return null;
      return value;
    }

    /// <summary>Count</summary>
    public static int Count => Instance.Configs.Count;

    /// <summary>ContainsKey</summary>
    public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);


    /// <summary>Reload</summary>
    public static void Reload() => sInstance = CreateInstance(AssetPath);

  }

  /// <summary>WeeklyCard.proto config</summary>
  public sealed class CWeeklyCardCfg : ICfgProtoBase
  {
    public int ID { get; private set; }

    public int Validity { get; private set; }

    public int DailyRewards { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CWeeklyCardCfg (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // The entry has three varint fields, tags 8, 16 and 24 (fields 1 to 3). Each stays 0 if the
      // entry omits it, and unknown fields are skipped.
      ID = 0;
      Validity = 0;
      DailyRewards = 0;

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            ID = reader.ReadInt32();
            break;
          }
          case 16: {
            Validity = reader.ReadInt32();
            break;
          }
          case 24: {
            DailyRewards = reader.ReadInt32();
            break;
          }
        }
      }
    }

  }
}
#endregion
