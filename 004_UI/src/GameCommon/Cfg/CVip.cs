// Source: cfg/Vip.proto

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
  /// <summary>Holder for deserializing Vip.proto config</summary>
  public sealed class CVip : ConfigBase<CVip, CVipCfg, int>, IConfig<CVipCfg, int>
  {
    /// <summary>
    /// CreateInstance loads this asset on the first Instance access and again on every Reload.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/Vip.bytes";
    public const string FileName = "Vip.bytes";

    /// <summary>
    /// Instance sets this field lazily and Reload replaces it. Code that still holds the earlier
    /// instance or its Configs keeps the old data.
    /// </summary>
    private static CVip sInstance;


    /// <summary>Cfg Count</summary>
    public int CfgCount { get; private set; }

    /// <summary>Cfgs</summary>
    public scg::IReadOnlyDictionary<int, global::GameCommon.Cfg.CVipCfg> Configs { get; private set; }

    /// <summary>
    /// MaxLevel is field 3 of the root message. It is read as stored in the file, not derived from
    /// the entries' Level values, so it stays 0 when the file lacks it.
    /// </summary>
    public int MaxLevel { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CVip (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Tags follow the protobuf key rule: the field number shifted left three bits, OR'd with the
      // wire type. So 8 is field 1 varint, 18 is field 2 length-delimited, and 24 is field 3
      // varint.
      CfgCount = 0;
      scg::Dictionary<int, global::GameCommon.Cfg.CVipCfg> cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CVipCfg>();
      MaxLevel = 0;

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // The count is only a capacity hint. For example, a count of 20 read before any entry
            // allocates room for 20. A count read after entries exist is kept in CfgCount but not
            // used for sizing.
            if (CfgCount > 0 && cfgDict.Count == 0) cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CVipCfg>(CfgCount);
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int Key = 0;
              global::GameCommon.Cfg.CVipCfg Value = null;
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
                      // The entry constructor reads from the shared stream position. It is
                      // therefore called only after ReadMessageStart succeeds and is followed by
                      // ReadMessageEnd, matching the nesting of the bytes.
                      Value = new global::GameCommon.Cfg.CVipCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                }
              }
              // A repeated key makes Add throw, so a file with two entries under one key cannot be
              // loaded.
              cfgDict.Add(Key, Value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 24: {
            MaxLevel = reader.ReadInt32();
            break;
          }
        }
      }
      Configs = cfgDict;
    }


    /// <summary>Instance</summary>
    public static CVip Instance => (sInstance ?? (sInstance = CreateInstance(AssetPath)));

    public static global::GameCommon.Cfg.CVipCfg I(int typeID) {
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

  /// <summary>Vip.proto config</summary>
  public sealed class CVipCfg : ICfgProtoBase
  {
    public int ID { get; private set; }

    public int Level { get; private set; }

    public int Exp { get; private set; }

    public int PurchaseGift { get; private set; }

    public int DailyGift { get; private set; }

    /// <summary>IMG</summary>
    [pb::ClientOnly]
    public string LvImg { get; private set; } = "";

    [pb::ClientOnly]
    public string DailyGiftImg { get; private set; } = "";

    /// <summary>Affix</summary>
    public scg::IReadOnlyDictionary<int, int> AffixInfos { get; private set; }
    /// <summary>Affix</summary>
    public scg::IReadOnlyList<int> AffixIDs { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CVipCfg (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Every field is reset before the loop, so anything absent from the bytes keeps its default:
      // 0 for numbers, "" for the image names, and empty collections for the affix data.
      LvImg = "";
      DailyGiftImg = "";
      ID = 0;
      Level = 0;
      Exp = 0;
      PurchaseGift = 0;
      DailyGift = 0;
      LvImg = "";
      DailyGiftImg = "";
      scg::Dictionary<int, int> AffixInfos_dict = new scg::Dictionary<int, int>();
      // The pooled list is only borrowed for the span of the using block. AffixIDs gets its own
      // array through ToArray before the block closes, so the config does not keep the pooled
      // list.
      using (ListPool<int>.Get(out var AffixIDs_list)) {

      uint tag;
      // Tags 8 to 40 are varint fields 1 to 5, and tags 50 and 58 are length-delimited strings
      // (fields 6 and 7). Tag 66 is one map entry (field 8), and tag 74 is a packed int list
      // (field 9).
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
            Level = reader.ReadInt32();
            break;
          }
          case 24: {
            Exp = reader.ReadInt32();
            break;
          }
          case 32: {
            PurchaseGift = reader.ReadInt32();
            break;
          }
          case 40: {
            DailyGift = reader.ReadInt32();
            break;
          }
          case 50: {
            // Interning makes equal image names across all VIP entries share one string instance.
            LvImg = string.Intern(reader.ReadString());
            break;
          }
          case 58: {
            DailyGiftImg = string.Intern(reader.ReadString());
            break;
          }
          case 66: {
            if (reader.ReadMessageStart()) {
              // Each map entry carries its key as field 1 and its value as field 2, both varints
              // defaulting to 0. A repeated affix key throws from Add.
              int AffixInfos_key = 0;
              int AffixInfos_value = 0;
              uint tag_each;
              while ((tag_each = reader.ReadTag()) != 0) {
                switch(tag_each) {
                  default:
                  reader.SkipLastField();
                  break;
                  case 8: {
                    AffixInfos_key = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    AffixInfos_value = reader.ReadInt32();
                    break;
                  }
                }
              }
              AffixInfos_dict.Add(AffixInfos_key, AffixInfos_value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 74: {
            if (reader.ReadMessageStart()) {
              // In packed encoding, ints are read until the length-delimited segment is used up.
              // For example, bytes 74, 3, 5, 6, 7 give AffixIDs 5, 6, 7. Only this packed form is
              // recognized; an unpacked element with tag 72 falls to default and is skipped.
              while (!reader.ReachedLimit) {
                int AffixIDs_each = reader.ReadInt32();
                AffixIDs_list.Add(AffixIDs_each);
              }
              reader.ReadMessageEnd(false);
            }
            break;
          }
        }
      }
      // An entry with no affix fields gets empty collections here, never null, both exposed
      // through read-only interfaces.
      AffixInfos = AffixInfos_dict;
      AffixIDs = AffixIDs_list.ToArray();
      }
    }

  }
}
#endregion
