/*
 * Holds the fixed settings for the TGS SDK glue: login providers per platform, preference keys,
 * error codes, help-desk issue categories and payment page lists. GetSupportPlatform and
 * IsRuBundleID both compare Application.identifier with the two regional bundle IDs, so a build
 * gets the extra provider only when its identifier matches one of them exactly.
 */
using System.Collections.Generic;
using TGS;
using UnityEngine;

namespace GARBEZO {
    public static class TgsConst {
        /// <summary>
        /// Returns the allowed login providers as one comma-separated string. Any platform not
        /// listed, including the Unity editor, falls through to the exception, so code running in
        /// the editor must skip this call or catch it. For example, an Android build whose
        /// identifier equals RuAndroidBundleID gets the normal Android list plus one extra
        /// provider, while any other Android identifier gets only the normal list.
        /// </summary>
        public static string GetSupportPlatform (RuntimePlatform platform) {
            switch (platform) {
                case RuntimePlatform.WindowsPlayer:
                    return "google,anonymous";
                case RuntimePlatform.Android:
                    if (Application.identifier == RuAndroidBundleID) {
                        return "google,anonymous,vk";
                    }

                    return "google,anonymous";
                case RuntimePlatform.IPhonePlayer:
                    if (Application.identifier == RuIosBundleID) {
                        return "anonymous,apple,google,email,vk";
                    }

                    return "anonymous,apple,google,email";
            }

            throw new System.Exception ($"Unsupported platform: {platform}");
        }

        public const string ANDROID_MAIN_ACTIVITY_FULL_NAME = "com.unity3d.player.UnityPlayer";

        public const string RuAndroidBundleID = "com.velrozo.x3.ru";

        public const string RuIosBundleID = "com.velrozo.x3.ru.appstore";

        public const int REGION = 0;

        public const int LOGIN_TIMEOUT = 3600;

        public const string UNI_UDID_KEY = "universal_udid_key";

        public const string UDID_SUFFIX_KEY = "udid_suffix_key";

        public const string UDID_TAIL = "@0077";

        public const string LAST_LOGIN_TYPE_PREF_KEY = "CacheLastLoginType";

        public static readonly List<TGS.SDKFileServer.FileCheckProvider> FILE_CHECK_PROVIDER_LIST = new List<TGS.SDKFileServer.FileCheckProvider> { TGS.SDKFileServer.FileCheckProvider.GoogleCloud };
        public const TGS.SDKFileServer.FileCheckType FILE_CHECK_TYPE = TGS.SDKFileServer.FileCheckType.Normal;
        public const string PLAYER_ADID_KEY = "player_adid";

        public const string ACCOUNT_LOGOUT_PREF_KEY = "AccountLogout";

        public const string AVATA_UPLOAD_COMPLETE_KEY = "OnPickCameraUploadComplete";

        //Tgs Chat Begin
        public const int PULL_MAIL_MAX_NUM = 100;
        public const string SENSITIVE_NICK_NAME = "Names";
        public const string SENSITIVE_WORD = "Names";

        //Tgs Chat End

        public const int AUTH_BIND_ACCOUNT_ALREADY_EXIST_PLATFORM = 5000;

        public const int AUTH_ACCOUNT_TOKEN_IS_INVALID = 5021;
        public const int ERRCODE_PULL_MESSAGE_SUCCESS = 2000;
        public const string TEST_CUSTOM_HEAD_URL = "https://chat.service.example/avatars/permanent/customHeadIcon/test-head-icon";

        /// <summary>
        /// Checks the identifier against both regional IDs whatever the current platform is, so an
        /// Android build carrying the iOS regional ID still returns true.
        /// </summary>
        public static bool IsRuBundleID () {
            var platform = Application.identifier;
            return platform == RuAndroidBundleID || platform == RuIosBundleID;
        }
        
        /// <summary>
        /// Maps each issue key to its text ID. The keys are declared further down, which works
        /// because they are const and fixed at compile time rather than read during static
        /// initialization.
        /// </summary>
        public static readonly Dictionary<string, string> PlayerIssue2Tid = new Dictionary<string, string> {{AICS_PLAYER_ISSUE_PAY, "Text_AICS_SDK_Issue_Type_Pay"},{AICS_PLAYER_ISSUE_LOGIN, "Text_AICS_SDK_Issue_Type_Login"},{AICS_PLAYER_ISSUE_MAIL, "Text_AICS_SDK_Issue_Type_Mail"}, {AICS_PLAYER_ISSUE_CHAT, "Text_AICS_SDK_Issue_Type_Chat"}};

        public const string AICS_PLAYER_ISSUE_PAY = "pay";
        public const string AICS_PLAYER_ISSUE_LOGIN = "login";
        public const string AICS_PLAYER_ISSUE_MAIL = "mail";
        public const string AICS_PLAYER_ISSUE_CHAT = "chat";
        
        public const string PUSH_TAG_PRIVATE_CHAT = "tgsprivatechat";
        public const string AGGREGATE_URL_SCHEME = "{0}://pay";
        
        /// <summary>
        /// Beta and live payment page base URLs are kept in separate lists, and each entry ends
        /// with a slash.
        /// </summary>
        public static readonly List<string> AggregatePayH5Betas = new List<string> { "https://checkout-beta.shop.example/", "https://checkout-beta-2.shop.example/" };
        public static readonly List<string> AggregatePayH5Golds = new List<string> { "https://checkout.shop.example/", "https://checkout-1.shop.example/", "https://checkout-2.shop.example/" , "https://checkout-3.shop.example/" };
    }
}
