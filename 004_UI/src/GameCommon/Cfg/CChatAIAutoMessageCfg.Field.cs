/*
 * Backing cache for the lazily resolved Content text of each message.
 */
namespace GameCommon.Cfg
{
  public sealed partial class CChatAIAutoMessageCfg
  {
    private string mContent;
  }
}
