// Source: cfg/VipSignUp.proto

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
  /// <summary>Holder for deserializing VipSignUp.proto config</summary>
  public sealed class CVipSignUp : ConfigBase<CVipSignUp, CVipSignUpCfg, int>, IConfig<CVipSignUpCfg, int>
  {
    /// <summary>
    /// Both Instance and Reload pass this path to CreateInstance.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/VipSignUp.bytes";
    public const string FileName = "VipSignUp.bytes";

    /// <summary>
    /// Instance builds the holder on first use, and Reload overwrites it without changing objects
    /// already handed out.
    /// </summary>
    private static CVipSignUp sInstance;


    /// <summary>Cfg Count</summary>
    public int CfgCount { get; private set; }

    /// <summary>Cfgs</summary>
    public scg::IReadOnlyDictionary<int, global::GameCommon.Cfg.CVipSignUpCfg> Configs { get; private set; }

    /// <summary>
    /// MaxDay is root field 3, read as written in the file rather than computed from the entries'
    /// Day values. It is 0 if absent.
    /// </summary>
    public int MaxDay { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CVipSignUp (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Root fields may come in any order: the count (tag 8), map entries (tag 18) and MaxDay (tag
      // 24). Anything else is skipped.
      CfgCount = 0;
      scg::Dictionary<int, global::GameCommon.Cfg.CVipSignUpCfg> cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CVipSignUpCfg>();
      MaxDay = 0;

      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default:
          reader.SkipLastField();
          break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // For example, a file that starts with a count of 30 gets a dictionary sized for 30
            // before the first entry. Because the check needs Count == 0, a count that comes after
            // entries is only stored in CfgCount.
            if (CfgCount > 0 && cfgDict.Count == 0) cfgDict = new scg::Dictionary<int, global::GameCommon.Cfg.CVipSignUpCfg>(CfgCount);
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int Key = 0;
              // Value stays null if an entry lacks its nested message, and that null is then
              // stored under the entry's key.
              global::GameCommon.Cfg.CVipSignUpCfg Value = null;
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
                      Value = new global::GameCommon.Cfg.CVipSignUpCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  }
                }
              }
              // A key repeated across entries makes Add throw, which aborts construction of the
              // whole holder.
              cfgDict.Add(Key, Value);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 24: {
            MaxDay = reader.ReadInt32();
            break;
          }
        }
      }
      Configs = cfgDict;
    }


    /// <summary>Instance</summary>
    public static CVipSignUp Instance => (sInstance ?? (sInstance = CreateInstance(AssetPath)));

    public static global::GameCommon.Cfg.CVipSignUpCfg I(int typeID) {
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

  /// <summary>VipSignUp.proto config</summary>
  public sealed class CVipSignUpCfg : ICfgProtoBase
  {
    public int ID { get; private set; }

    public int Day { get; private set; }

    public int Exp { get; private set; }

    /// <summary>LogicCtor_body</summary>
    public CVipSignUpCfg (GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // ID, Day and Exp are fields 1 to 3 as varints (tags 8, 16 and 24). Each one keeps 0 if the
      // entry omits it.
      ID = 0;
      Day = 0;
      Exp = 0;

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
            Day = reader.ReadInt32();
            break;
          }
          case 24: {
            Exp = reader.ReadInt32();
            break;
          }
        }
      }
    }

  }
}
#endregion
