/*
 * Decodes one emoji reply row: ID comes from tag 8, and DKicon from tag 26 (field 3, a
 * length-delimited string). Name is resolved lazily from a key built on ID.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed partial class CChatEmojyReplyCfg : ICfgProtoBase
  {
    public int ID { get; }
    public string DKicon { get; } = "";
    public CChatEmojyReplyCfg(CodedInputStream reader)
    {
      ID = 0;
      // DKicon stays an empty string rather than null when field 3 is absent. A tag 18 field falls
      // to the default case and is skipped.
      DKicon = "";
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            ID = reader.ReadInt32();
            break;
          case 26:
            DKicon = string.Intern(reader.ReadString());
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    ///<summary>
    /// "内容"
    ///</summary>
    public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ChatEmojyReply_Name_{ID}")));
  }
}
