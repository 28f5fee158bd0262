// Stand-in for the Google Play plug-ins' Google.Play.Common.VoidResult: the result type of an operation that gives
// no result.
namespace Google.Play.Common
{
    public class VoidResult
    {
    }
}
