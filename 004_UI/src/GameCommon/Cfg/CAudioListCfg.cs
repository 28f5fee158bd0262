/*
 * Decodes one config record (an ID, an asset string and several numeric settings) from a protobuf
 * stream into read-only properties. The constructor first resets every property, then reads tags
 * until ReadTag returns 0, matching each tag to one property and skipping unknown ones. Fields may
 * therefore arrive in any order, an absent field keeps its default, and a repeated field keeps its
 * last value.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using gprotobuf = GARBEZO.Google.Protobuf;
using scg = System.Collections.Generic;
namespace GameCommon.Cfg {

  #region Messages
  public sealed partial class CAudioListCfg : ICfgProtoBase {

    [gprotobuf::ClientOnlyAttribute]
    public string Asset { get; private set; } = "";
    [gprotobuf::ClientOnlyAttribute]
    public int ID { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public float Time { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public int Typ { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public int Mode { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public int Scene { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public int Priority { get; private set; }
    [gprotobuf::ClientOnlyAttribute]
    public float VolScale { get; private set; }

    public CAudioListCfg(gprotobuf::CodedInputStream reader) {
      ID = default;
      Asset = "";
      Time = default;
      Typ = default;
      Mode = default;
      Scene = default;
      Priority = default;
      VolScale = default;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch(tag) {
          default:
            reader.SkipLastField();
            break;
          // Each tag is the protobuf field number × 8 plus the wire type. So 8 is field 1 as a
          // varint, 18 is field 2 length-delimited, and 29 (3 × 8 + 5) is field 3 as fixed32,
          // which ReadFloat consumes.
          case 8: {
            ID = reader.ReadInt32();
            break;
          }
          case 18: {
            // Interning lets records with equal asset text share one string instance.
            Asset = string.Intern(reader.ReadString());
            break;
          }
          case 29: {
            Time = reader.ReadFloat();
            break;
          }
          case 32: {
            Typ = reader.ReadInt32();
            break;
          }
          case 40: {
            Mode = reader.ReadInt32();
            break;
          }
          case 48: {
            Scene = reader.ReadInt32();
            break;
          }
          case 56: {
            Priority = reader.ReadInt32();
            break;
          }
          case 69: {
            VolScale = reader.ReadFloat();
            break;
          }
        }
      }
    }
  }
  #endregion
}
#endregion Designer generated code
