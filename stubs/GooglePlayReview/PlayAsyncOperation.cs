// Stand-in for the Google Play plug-ins' Google.Play.Common.PlayAsyncOperation<TResult, TError>: an operation's
// result or error. The stand-in's operations are finished when they are made.
namespace Google.Play.Common
{
    public class PlayAsyncOperation<TResult, TError>
    {
        private readonly TResult mResult;

        public PlayAsyncOperation(TResult result, TError error)
        {
            mResult = result;
            Error = error;
        }

        public bool IsDone => true;

        public TError Error { get; }

        public TResult GetResult() => mResult;
    }
}
