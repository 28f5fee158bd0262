// Source: cfg/UnitTypeInfo.proto

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
  /// <summary>Holder for deserializing UnitTypeInfo.proto config</summary>
  public sealed class CUnitTypeInfo : ConfigBase<CUnitTypeInfo, CUnitTypeInfoCfg, int>, IConfig<CUnitTypeInfoCfg, int>
  {
    /// <summary>
    /// AssetPath is the path handed to CreateInstance by both Instance and Reload, so the holder is
    /// always built from this asset.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/UnitTypeInfo.bytes";
    public const string FileName = "UnitTypeInfo.bytes";

    private static CUnitTypeInfo sInstance;


    /// <summary>Cfg Count</summary>
    public int CfgCount { get; private set; }

    /// <summary>Cfgs</summary>
    public scg::IReadOnlyDictionary<int, global::GameCommon.Cfg.CUnitTypeInfoCfg> Configs { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CUnitTypeInfo (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // The root message is read one field at a time. Tag 8 is field 1 as a varint (the entry
      // count), and tag 18 is field 2, length-delimited (one key/entry pair). Any other tag is
      // skipped, so unknown fields do not stop parsing.
      CfgCount = 0;
      scg::Dictionary<int, global::GameCommon.Cfg.CUnitTypeInfoCfg> cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CUnitTypeInfoCfg>();

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // The dictionary is pre-sized only while it is still empty, because replacing it after
            // entries were added would drop them. A count of 0 or below, or a count that comes
            // after the first entry, leaves the default dictionary in place.
            if (CfgCount > 0 && cfgDict.Count == 0) cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CUnitTypeInfoCfg>(CfgCount);
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int Key = 0;
              global::GameCommon.Cfg.CUnitTypeInfoCfg Value = null;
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
                      Value = new global::GameCommon.Cfg.CUnitTypeInfoCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                }
              }
              // Dictionary.Add throws ArgumentException on a repeated key, so two entries with the
              // same key abort loading of the whole file.
              cfgDict.Add(Key, Value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
        }
      }
      Configs = cfgDict;
    }


    /// <summary>Instance</summary>
    public static CUnitTypeInfo Instance => (sInstance ?? (sInstance = CreateInstance(AssetPath)));

    public static global::GameCommon.Cfg.CUnitTypeInfoCfg I(int typeID) {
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

  /// <summary>UnitTypeInfo.proto config</summary>
  public sealed class CUnitTypeInfoCfg : ICfgProtoBase
  {
    /// <summary>ID</summary>
    public int ID { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CUnitTypeInfoCfg (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Only field 1 (ID) is kept, and every other field of the entry is skipped. The loop reads
      // from the same reader the holder opened the entry on.
      ID = 0;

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
        }
      }
    }

    #region Logic_CoreField
    /// <summary>
    /// mUnitName caches the text key built from ID. For example, ID 7 gives
    /// "TXT_UnitTypeInfo_UnitName_7", which is interned and passed through
    /// CfgHelper.CheckAndConvertCfgTxtToEmpty. The result is stored on the first access to
    /// UnitName.
    /// </summary>
    private string mUnitName;

    /// <summary>UnitName</summary>
        public string UnitName => mUnitName ?? (mUnitName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnitTypeInfo_UnitName_{0}", ID))));
    #endregion
  }
}
#endregion
