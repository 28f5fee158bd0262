// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKFileProfileStatus, how a profile-picture upload ended.
namespace TGS
{
    public enum SDKFileProfileStatus
    {
        UPLOAD_SUCCESS,
        USER_CANCEL,
        UPLOAD_FAILED,
        BAD_GET_PRFILE_BEDATA,
        FAIL_AUTH_PROFILE_GET_IMAGE,
        RESULT_FILE_CHECKED_NOT_PASS,
        RESULT_CHECK_NO_PASS_DEFAULT_SFP_POLITICAL,
        RESULT_CHECK_NO_PASS_DEFAULT_SFP_ILLEGAL_INFORMATION,
    }
}
