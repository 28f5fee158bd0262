// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKAuth, the sign-in service. Not a real account
// service: an account is computed from what the game gives (its udid or account name), and holds one character on
// the server the game asks for ("force_server_id" of the client info, else server 1). Answers come a frame later,
// as the SDK's callbacks do.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Cysharp.Threading.Tasks;

namespace TGS
{
    public static class SDKAuth
    {
        public enum AuthV3CallbackCode
        {
            SUCCESS = 0,
            eSuccess = SUCCESS,
            OPERATE_CANCEL = 1,
            eOperateCancel = OPERATE_CANCEL,
            ACCOUNT_API_OTHER = 2,
            ACCOUNT_BANNED = 3,
            AUTH_ACCOUNT_BANNED_DEVICE = 4,
            AUTH_ACCOUNT_BANNED_FOREVER = 5,
            AUTH_LOGIN_IP_REGION = 6,
            AUTH_MULTI_ACCOUNT_LIMITED = 7,
            CHILDREN_NOT_BIND_ACCOUNT = 8,
            EXISTED_ACCOUNT = 9,
            FAILED_BINDING_ALREADY_EXISTS = 10,
            NOT_LOGGED_IN = 11,
        }

        public static List<string> DefaultScope { get; set; } = new List<string>();

        static SDKAuthInitparameter sSignedIn;
        static List<CharacterStruct> sCharacters = new List<CharacterStruct>();

        public static void AutoLogin(SDKAuthInitparameter parameter, Login.Platform platform, IAuthCallBack callback)
        {
            SignInAsync(parameter, callback).Forget();
        }

        public static void AutoSwitch(SDKAuthInitparameter parameter, IAuthCallBack callback)
        {
            SignInAsync(parameter, callback).Forget();
        }

        static async UniTaskVoid SignInAsync(SDKAuthInitparameter parameter, IAuthCallBack callback)
        {
            await UniTask.Yield();
            var account = string.IsNullOrEmpty(parameter.Account) ? parameter.Udid : parameter.Account;
            if (string.IsNullOrEmpty(account))
            {
                callback.OnFail(AuthV3CallbackCode.ACCOUNT_API_OTHER, "no account or udid");
                return;
            }
            var accountID = NumberOf(parameter.AppId + "/" + account);
            var serverID = "1";
            if (parameter.ClientInfo != null && parameter.ClientInfo.TryGetValue("force_server_id", out var forced))
            {
                serverID = forced.ToString();
            }
            sSignedIn = parameter;
            sCharacters = new List<CharacterStruct>
            {
                new CharacterStruct
                {
                    // The game takes a player id from 10000 to int.MaxValue (UIHelper.ShowPlayerInfo).
                    CharacterId = NumberOf(accountID + "@" + serverID, 10000, int.MaxValue).ToString(),
                    ServerId = serverID,
                    NickName = string.Empty,
                    Level = "1",
                    LoginCount = 1,
                    LastLogin = DateTime.Now.ToString("O"),
                },
            };
            V3SDKManager.Instance.AccountId = accountID.ToString();
            V3SDKManager.Instance.AccountToken = Token("account", accountID.ToString());
            Utils.LogUtil.Log($"signed in account {accountID} ({parameter.Platform})");
            var characterID = await callback.FilterCharacter(new List<CharacterStruct>(sCharacters));
            var chosen = sCharacters.Find(c => c.CharacterId == characterID);
            V3SDKManager.Instance.CharacterIdToken = chosen == null ? string.Empty : Token("character", chosen.CharacterId + "@" + chosen.ServerId);
            callback.OnSuccess(accountID.ToString());
        }

        public static void SetCharacterInfo(SDKCharacterInfo info, Action<AuthV3CallbackCode, string, object> callback)
        {
            AnswerAsync(() =>
            {
                var known = sSignedIn != null && sCharacters.Exists(c => c.CharacterId == info.CharacterId && c.ServerId == info.ServerId);
                if (!known)
                {
                    callback?.Invoke(AuthV3CallbackCode.NOT_LOGGED_IN, "unknown character " + info.CharacterId, null);
                    return;
                }
                V3SDKManager.Instance.CharacterIdToken = Token("character", info.CharacterId + "@" + info.ServerId);
                callback?.Invoke(AuthV3CallbackCode.SUCCESS, "ok", info.CharacterId);
            }).Forget();
        }

        public static void LogOutV3(Action<AuthV3CallbackCode, string, object> callback)
        {
            sSignedIn = null;
            sCharacters = new List<CharacterStruct>();
            V3SDKManager.Instance.AccountId = string.Empty;
            V3SDKManager.Instance.AccountToken = string.Empty;
            V3SDKManager.Instance.CharacterIdToken = string.Empty;
            AnswerAsync(() => callback?.Invoke(AuthV3CallbackCode.SUCCESS, "ok", null)).Forget();
        }

        /// <summary>Binding a third-party account needs that platform's sign-in, which is not here.</summary>
        public static void BindAccountV3(SDKAuthInitparameter parameter, Action<AuthV3CallbackCode, string, object> callback)
        {
            AnswerAsync(() => callback?.Invoke(AuthV3CallbackCode.ACCOUNT_API_OTHER, "binding " + parameter.Platform + " is not available", null)).Forget();
        }

        /// <summary>The signed-in account, with the platform it signed in with.</summary>
        public static void FindAccount(Action<AuthV3CallbackCode, string, object> callback)
        {
            AnswerAsync(() =>
            {
                if (sSignedIn == null)
                {
                    callback?.Invoke(AuthV3CallbackCode.NOT_LOGGED_IN, "not signed in", null);
                    return;
                }
                var info = new AccountInfo();
                info.Accounts.Add(new AccountInfo.Account { UserName = sSignedIn.Account, UserType = sSignedIn.Platform });
                callback?.Invoke(AuthV3CallbackCode.SUCCESS, "ok", info);
            }).Forget();
        }

        /// <summary>No account is banned here: no ban time.</summary>
        public static long GetForbiddenTime(AuthV3CallbackCode code)
        {
            return 0;
        }

        static async UniTaskVoid AnswerAsync(Action answer)
        {
            await UniTask.Yield();
            answer();
        }

        static long NumberOf(string text, long first = 1, long last = 1_000_000_000_000)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            return first + (long)(BitConverter.ToUInt64(hash, 0) % (ulong)(last - first + 1));
        }

        static string Token(string kind, string subject)
        {
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{{\"typ\":\"{kind}\",\"sub\":\"{subject}\",\"iat\":{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}}}"));
            return "standin." + payload.TrimEnd('=');
        }
    }
}
