// Source: cfg/WonderSeason.proto

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
  /// <summary>Holder for deserializing WonderSeason.proto config</summary>
  public sealed class CWonderSeason : ConfigBase<CWonderSeason, CWonderSeasonCfg, int>, IConfig<CWonderSeasonCfg, int>
  {
    /// <summary>
    /// Instance and Reload both hand this path to CreateInstance.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/WonderSeason.bytes";
    public const string FileName = "WonderSeason.bytes";

    /// <summary>
    /// Instance fills this on first access and Reload replaces it, so callers keeping the old
    /// reference keep the old data.
    /// </summary>
    private static CWonderSeason sInstance;


    /// <summary>Cfg Count</summary>
    public int CfgCount { get; private set; }

    /// <summary>Cfgs</summary>
    public scg::IReadOnlyDictionary<int, global::GameCommon.Cfg.CWonderSeasonCfg> Configs { get; private set; }

    /// <summary>
    /// MaxSeasonNum is root field 3, taken from the file as is, not counted from the entries. It
    /// stays 0 if the file omits it.
    /// </summary>
    public int MaxSeasonNum { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CWonderSeason (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // The root loop handles tag 8 (count), tag 18 (one key/entry pair) and tag 24
      // (MaxSeasonNum), and skips everything else.
      CfgCount = 0;
      scg::Dictionary<int, global::GameCommon.Cfg.CWonderSeasonCfg> cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CWonderSeasonCfg>();
      MaxSeasonNum = 0;

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // For example, a count of 12 read first sizes the dictionary for 12. A count read
            // after the first entry is stored but does not resize, so no entries are lost.
            if (CfgCount > 0 && cfgDict.Count == 0) cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CWonderSeasonCfg>(CfgCount);
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int Key = 0;
              // Key defaults to 0 and Value to null. An entry with no key field is filed under 0,
              // and one with no nested message stores null.
              global::GameCommon.Cfg.CWonderSeasonCfg Value = null;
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
                      Value = new global::GameCommon.Cfg.CWonderSeasonCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                }
              }
              // A repeated key throws from Add and stops the load.
              cfgDict.Add(Key, Value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 24: {
            MaxSeasonNum = reader.ReadInt32();
            break;
          }
        }
      }
      // Configs is published only once parsing completes, after every entry has been added.
      Configs = cfgDict;
    }


    /// <summary>Instance</summary>
    public static CWonderSeason Instance => (sInstance ?? (sInstance = CreateInstance(AssetPath)));

    public static global::GameCommon.Cfg.CWonderSeasonCfg I(int typeID) {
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

  /// <summary>WonderSeason.proto config</summary>
  public sealed class CWonderSeasonCfg : ICfgProtoBase
  {
    public int ID { get; private set; }

    public int HeroID { get; private set; }

    /// <summary>
    /// FirstCaptureRewards and CaptureRewards are built the same way from separate fields, 3 and 4.
    /// Each is empty, never null, when the entry has no such field.
    /// </summary>
    public scg::IReadOnlyDictionary<int, int> FirstCaptureRewards { get; private set; }

    public scg::IReadOnlyDictionary<int, int> CaptureRewards { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CWonderSeasonCfg (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // ID and HeroID start at 0 and the two maps start empty. Anything the entry omits keeps
      // these defaults.
      ID = 0;
      HeroID = 0;
      scg::Dictionary<int, int> FirstCaptureRewards_dict = new scg::Dictionary<int, int>();
      scg::Dictionary<int, int> CaptureRewards_dict = new scg::Dictionary<int, int>();

      uint tag;
      // Tags 8 and 16 are varint fields 1 and 2. Tags 26 and 34 are length-delimited fields 3 and
      // 4, each carrying one map entry.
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
            HeroID = reader.ReadInt32();
            break;
          }
          case 26: {
            if (reader.ReadMessageStart()) {
              // Within a map entry, field 1 is the key and field 2 the value, both varints. Either
              // one is 0 if missing; for example, an entry holding only a value of 50 becomes key
              // 0 mapped to 50.
              int FirstCaptureRewards_key = 0;
              int FirstCaptureRewards_value = 0;
              uint tag_each;
              while ((tag_each = reader.ReadTag()) != 0) {
                switch(tag_each) {
                  default:
                  reader.SkipLastField();
                  break;
                  case 8: {
                    FirstCaptureRewards_key = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    FirstCaptureRewards_value = reader.ReadInt32();
                    break;
                  }
                }
              }
              // Add throws on a key already present, so a key may appear only once in
              // FirstCaptureRewards for a season.
              FirstCaptureRewards_dict.Add(FirstCaptureRewards_key, FirstCaptureRewards_value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          // This case parses CaptureRewards with the same key/value layout as field 3 but fills a
          // separate dictionary.
          case 34: {
            if (reader.ReadMessageStart()) {
              int CaptureRewards_key = 0;
              int CaptureRewards_value = 0;
              uint tag_each;
              while ((tag_each = reader.ReadTag()) != 0) {
                switch(tag_each) {
                  default:
                  reader.SkipLastField();
                  break;
                  case 8: {
                    CaptureRewards_key = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    CaptureRewards_value = reader.ReadInt32();
                    break;
                  }
                }
              }
              // A repeated CaptureRewards key throws here, independently of any keys used in
              // FirstCaptureRewards.
              CaptureRewards_dict.Add(CaptureRewards_key, CaptureRewards_value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
        }
      }
      // Both maps are exposed only through read-only interfaces once the entry's loop ends.
      FirstCaptureRewards = FirstCaptureRewards_dict;
      CaptureRewards = CaptureRewards_dict;
    }

  }
}
#endregion
