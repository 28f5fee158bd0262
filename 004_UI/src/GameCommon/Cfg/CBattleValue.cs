/*
 * Loads a config table from a protobuf byte asset and exposes it through a lazily created
 * singleton. The stream holds an optional count that presizes the dictionary, map entries from ID
 * to CBattleValueCfg records in field 2, and a second map in field 3 from an int key to an int
 * list read by CListInt32InnerMessage. Both maps are filled in locals and assigned to the
 * properties once ReadTag returns 0.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using gprotobuf = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
namespace GameCommon.Cfg {

  #region Messages
  public sealed partial class CBattleValue : ConfigBase<CBattleValue, CBattleValueCfg, int>, IConfig<CBattleValueCfg, int> {
    public const string AssetPath="Assets/Res/Config/ProtoGen/BattleValue.bytes";
    public const string FileName="BattleValue.bytes";
    private static CBattleValue sInstance;
    public int CfgCount { get; private set; }

    public scg::IReadOnlyDictionary<int, CBattleValueCfg> Configs { get; private set; }
    /// <summary>
    /// Read straight from field 3 of the asset rather than derived from the records. A key whose
    /// entry lacks sub-field 2 maps to null.
    /// </summary>
    public scg::IReadOnlyDictionary<int, CListInt32InnerMessage> SKillSceneBattleTypes { get; private set; }
    public CBattleValue(gprotobuf::CodedInputStream reader) {
      CfgCount = default;
      scg::Dictionary<int, CBattleValueCfg> tempConfigs = new scg::Dictionary<int, CBattleValueCfg>();
      scg::Dictionary<int, CListInt32InnerMessage> tempSKillSceneBattleTypes = new scg::Dictionary<int, CListInt32InnerMessage>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          case 8: {
            CfgCount = reader.ReadInt32();
            // A count of 40 replaces the empty dictionary with one of capacity 40. Once entries
            // have been added, the count no longer resizes it.
            if (CfgCount > 0 && tempConfigs.Count == 0) {
              tempConfigs = new scg::Dictionary<int, CBattleValueCfg>(CfgCount);
            }
            break;
          }
          case 18: {
            // If ReadMessageStart returns false, nothing is added and the loop moves on to the
            // next tag.
            if(!reader.ReadMessageStart())
              continue;
            int tempKey = default;
            CBattleValueCfg tempValue = default;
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
                  tempValue = new CBattleValueCfg(reader);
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
            // Add throws on a repeated key, so duplicate keys in the asset stop the load.
            tempSKillSceneBattleTypes.Add(tempKey, tempValue);
            reader.ReadMessageEnd();
            break;
          }
        }
      }
      Configs = tempConfigs;
      SKillSceneBattleTypes = tempSKillSceneBattleTypes;
    }
    public static new CBattleValue Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    /// <summary>
    /// Returns null for an unknown ID; ContainsKey tells an unknown ID apart from a key stored with
    /// a null value.
    /// </summary>
    public static new CBattleValueCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
    /// <summary>
    /// Counts the loaded records, not CfgCount.
    /// </summary>
    public static new int Count { get => Instance.Configs.Count; }
    public static new bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    public static new void Reload() => sInstance = CreateInstance(AssetPath);
  }
  #endregion
}
#endregion Designer generated code
