/*
 * Decodes one automatic chat message row with three integer fields: tags 8, 16 and 24 carry fields
 * 1 to 3, and any other tag is skipped. Content is built lazily from a key made with ID, so ID 12
 * looks up TXT_ChatAIAutoMessage_Content_12.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed partial class CChatAIAutoMessageCfg : ICfgProtoBase
  {
    public int ID { get; }
    public int Time { get; }
    public int NpcID { get; }
    public CChatAIAutoMessageCfg(CodedInputStream reader)
    {
      ID = 0;
      Time = 0;
      NpcID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            ID = reader.ReadInt32();
            break;
          case 16:
            Time = reader.ReadInt32();
            break;
          case 24:
            NpcID = reader.ReadInt32();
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
    public string Content => mContent ?? (mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ChatAIAutoMessage_Content_{ID}")));
  }
}
