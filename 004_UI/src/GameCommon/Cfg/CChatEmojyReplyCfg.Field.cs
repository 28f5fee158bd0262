/*
 * Backing cache for the lazily resolved Name text of each row.
 */
namespace GameCommon.Cfg
{
  public sealed partial class CChatEmojyReplyCfg
  {
    private string mName;
  }
}
