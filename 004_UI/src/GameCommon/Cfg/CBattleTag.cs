/*
 * Loads one config table of tag records from a protobuf byte asset and exposes it through a lazily
 * created singleton. The constructor reads an optional count that presizes the dictionary, then
 * map entries whose values CBattleTagCfg decodes from the same reader. The finished dictionary
 * becomes Configs. Each record also builds a text key from its ID the first time Title is read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using gprotobuf = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
namespace GameCommon.Cfg {

  #region Messages
  public sealed partial class CBattleTag : ConfigBase<CBattleTag, CBattleTagCfg, int>, IConfig<CBattleTagCfg, int> {
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattleTag.bytes";
    public const string FileName="BattleTag.bytes";
    private static CBattleTag sInstance;
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattleTagCfg> Configs { get; private set; }
    public CBattleTag(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattleTagCfg> tempConfigs = new scg::Dictionary<int, CBattleTagCfg>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            CfgCount = reader.ReadInt32();
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattleTagCfg>(CfgCount);
            }
            break;
          }
          case 18: {
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattleTagCfg tempValue = default;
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
                  tempValue = new CBattleTagCfg(reader);
                  reader.ReadMessageEnd();
                  break;
                }
              }
            }
            // A repeated key makes Add throw and stops the load, and an entry without a key is
            // stored under ID 0.
            tempConfigs.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
    }
    /// <summary>
    /// Loaded from AssetPath on first access; Reload swaps in a new instance, while older
    /// references keep the old data.
    /// </summary>
    public static new CBattleTag Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static new CBattleTagCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  public sealed partial class CBattleTagCfg : ICfgProtoBase {

    /// <summary>
    /// Tags 8 and 16 are varint fields 1 and 2, and tags 34 and 42 are length-delimited strings in
    /// fields 4 and 5. A field 3 in the data is skipped.
    /// </summary>
    public int ID { get; private set; }
    public int Type { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public string DKIcon { get; private set; } = "";
    [gprotobuf::ClientOnlyAttribute]
    public string Color { get; private set; } = "";
    public CBattleTagCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      Type = default;
      DKIcon = "";
      Color = "";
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
            Type = reader.ReadInt32();
            break;
          }
          case 34: {
            // Interned so records with equal icon or color text share one string instance.
            DKIcon = string.Intern(reader.ReadString());
            break;
          }
          case 42: {
            Color = string.Intern(reader.ReadString());
            break;
          }
        }
      }
    }
    private string mTitle;
    public string Title {
      // ID 7 gives the key TXT_BattleTag_Title_7. The converted text is cached in mTitle, but a
      // null result is looked up again on each read.
      get => mTitle ?? (mTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BattleTag_Title_{ID}")));
    }
  }
  #endregion
}
#endregion Designer generated code
