// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKPayV3ErrorCode, the payment SDK's result codes.
namespace TGS
{
    public enum SDKPayV3ErrorCode
    {
        SUCCESS = 0,
        ARGUMENTS_ERROR = 1,
        USER_CANCELED = 2,
        GooglePayFailed = 3,
        NOT_PAID = 4,
    }
}
