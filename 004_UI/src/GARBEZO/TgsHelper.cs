/*
 * Wraps the TGS SDK for the game client: account login and character choice, support pages (AICS),
 * diagnosis, gateway address resolution, avatar upload, mail, payment, local notifications, text
 * filtering and translation. A login runs through mAuthResult, a UniTaskCompletionSource that
 * LoginAsync or AutoSwitchAccountAsync creates and that the IAuthCallBack methods OnSuccess,
 * OnCancel and OnFail complete. A successful login or character switch calls OnLoginSuccess, which
 * rebuilds chat, pay, mail, translation and the push block list for the session. Init must run
 * before login, because GetUdid returns an empty string until Init sets mInitSuccess. Mail state
 * lives in several dictionaries that the mail callbacks keep in step, and mRetryNum is shared by
 * the mail box-info retry and the product-list retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Mail;
using Newtonsoft.Json;
using sdktgs.Runtime.Diagnose;
using GARBEZO;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Because this instance is passed to SDKAuth.AutoLogin and AutoSwitch, the SDK reports auth
    /// results through OnSuccess, OnCancel and OnFail below.
    /// </summary>
    public sealed class TgsHelper : Singleton<TgsHelper>, TGS.IAuthCallBack
    {
        /// <summary>
        /// One language entry of the avatar upload response; Newtonsoft.Json maps the visit_url
        /// field onto visitUrl.
        /// </summary>
        [Serializable]
        public class ResponseJsonResultItem
        {
            public int code;

            [JsonProperty(PropertyName = "visit_url")]
            public string visitUrl;
        }

        /// <summary>
        /// Upload response read by OnUserSelectProfile, which takes en.visitUrl first and falls
        /// back to cn.visitUrl when en is missing or empty.
        /// </summary>
        [Serializable]
        public class ResponseJsonResult
        {
            public ResponseJsonResultItem cn;
            public ResponseJsonResultItem en;
        }
        /// <summary>
        /// Cached UDID. An empty value makes GetUdid rebuild it from PlayerPrefs or the device;
        /// SetUniversalUdid overwrites it and CreateNewUdidSuffix clears it.
        /// </summary>
        private string mUdid = string.Empty;
        /// <summary>
        /// Same characters as mCharacters, ordered by CompareCharacterByLastLoginTime so index 0 is
        /// the most recently played one; TryGetLastLoginCharacter and FilterCharacter depend on
        /// that order.
        /// </summary>
        private List<TGS.CharacterStruct> mCharactersSortedByLLT = new List<TGS.CharacterStruct>();
        /// <summary>
        /// Server ids that hold at least one character of this account; rebuilt by InitCharacters
        /// and cleared by Logout.
        /// </summary>
        private HashSet<int> mServerIDSet = new System.Collections.Generic.HashSet<int>();
        /// <summary>
        /// Characters keyed by PlayerID(); SwitchServerAsync uses it to decide whether a player can
        /// be switched to without a full login.
        /// </summary>
        private Dictionary<long, TGS.CharacterStruct> mCharacters = new Dictionary<long, TGS.CharacterStruct>();
        /// <summary>
        /// Folder under Unity's persistent data path handed to each new ChatClient.
        /// </summary>
        private string SavePath { get; } = Application.persistentDataPath + "/chat/";
        /// <summary>
        /// Resolved gateway endpoints keyed by the host part of each gate entry; GateEndPoint picks
        /// from it and GetHostAddress maps an endpoint back to its key.
        /// </summary>
        private Dictionary<string, IPEndPoint> mGateAddress = new Dictionary<string, IPEndPoint>();
        /// <summary>
        /// Box summaries by box id with unread and total counts; filled by OnGetBoxInfos and
        /// refreshed by SyncBoxInfos.
        /// </summary>
        private Dictionary<int, TGS.BoxInfo> mBoxInfos = new Dictionary<int, TGS.BoxInfo>();
        /// <summary>
        /// Mail briefs per box id, each box keyed by mail id; filled page by page by
        /// OnGetMailBriefList and by OnNewMailArrived.
        /// </summary>
        private Dictionary<int, Dictionary<long, TGS.MailBriefEx>> mMailBriefs = new Dictionary<int, Dictionary<long, TGS.MailBriefEx>>();
        /// <summary>
        /// Maps a brief's UniqueId to its mail id, only for briefs whose UniqueId is above zero.
        /// </summary>
        private Dictionary<long, long> mUid2MailId = new Dictionary<long, long>();
        /// <summary>
        /// Full mail contents cached by GetMailContent; DeleteMails and GetMailAttachment check
        /// read and attachment state here.
        /// </summary>
        private Dictionary<long, TGS.MailDataEx> mMails = new Dictionary<long, TGS.MailDataEx>();
        /// <summary>
        /// Shared mail contents cached by ShowShareMail, including null for a failed lookup so that
        /// mail is not requested again.
        /// </summary>
        private Dictionary<long, TGS.MailDataEx> mSharedMails = new Dictionary<long, TGS.MailDataEx>();
        /// <summary>
        /// Mail id to box id. DeleteMails rejects any id missing here, and HandleMailDeleted uses
        /// it to find the brief to drop.
        /// </summary>
        private Dictionary<long, int> mMailId2BoxId = new Dictionary<long, int>();
        /// <summary>
        /// Stays NOT_CHECK until CheckEmulatorAsync sets a result or its callback reports one.
        /// </summary>
        private TGS.Foundation.CheckEmulatorResult mCheckEmulatorResult = TGS.Foundation.CheckEmulatorResult.NOT_CHECK;
        /// <summary>
        /// Products from the last successful GetAllProductListV2 call, keyed by ProductID.
        /// </summary>
        private Dictionary<string, ProductItem> mProductItems = new Dictionary<string, ProductItem>();

        #region chat
        /// <summary>
        /// Last count reported by the support SDK listener; OnUnreadMessage fires its event only
        /// when this changes.
        /// </summary>
        private int mUnreadMessageCount;

        public int UnreadMessageCount => mUnreadMessageCount;
        #endregion

        #region aics
        /// <summary>
        /// Set by InitAICS; each support page opener below returns early while it is false.
        /// </summary>
        private bool mInitAicsSuccess;

        #region public method
        /// <summary>
        /// Opens one FAQ entry by id, or logs and does nothing when support init failed.
        /// </summary>
        public void ShowFaqDetail(string detailId) 
        {
            if (!mInitAicsSuccess)
            {
                D.I?.Info("InitAICS failed");
                return;
            }

            TGS.SDK.AICS.SDKAicsManager.Instance.ShowFaqDetail(detailId);
        }

        /// <summary>
        /// Same guard as ShowFaqDetail, then opens the form with the given id.
        /// </summary>
        public void ShowFormPage(string formId)
        {
            if (!mInitAicsSuccess)
            {
                D.I?.Info("InitAICS failed");
                return;
            }

            TGS.SDK.AICS.SDKAicsManager.Instance.ShowFormPage(formId);
        }

        /// <summary>
        /// Also the fallback used by OpenAICSWithIssue and by the ban and contact-support buttons;
        /// guarded like the other openers.
        /// </summary>
        public void ShowAllFaqSections()
        {
            if (!mInitAicsSuccess)
            {
                D.I?.Info("InitAICS failed");
                return;
            }

            TGS.SDK.AICS.SDKAicsManager.Instance.ShowAllFaqSections();
        }

        /// <summary>
        /// Opens support with a prefilled issue. The title is the localized text of the key
        /// TgsConst.PlayerIssue2Tid maps errType to, or of an empty key when errType is not mapped;
        /// extraData is sent as JSON and defaults to an empty object.
        /// </summary>
        public void OpenAICSWithIssue(string errType,string errCode, string errMsg,Dictionary<string, object> extraData = null)
        {
            if (!mInitAicsSuccess)
            {
                D.I?.Info("InitAICS failed");
                return;
            }

            try
            {
                var title = GARBEZO.Localization.LocalizationMgr.Get(TgsConst.PlayerIssue2Tid.GetValueOrDefault(errType, ""));
                string extraDataJson = "{}";
                if (extraData != null)
                {
                    extraDataJson = JsonConvert.SerializeObject(extraData);
                }
                TGS.SDK.AICS.SDKAicsManager.Instance.OpenAICSWithIssue(title,errType,errCode,errMsg,extraDataJson);
            }
            catch (Exception e)
            {
                // Any failure while building or opening the issue page falls back to the plain FAQ
                // list.
                D.I?.Info(e.ToString());
                ShowAllFaqSections();
            }
        }

        /// <summary>
        /// Unlike the openers, this asks the support SDK directly without checking
        /// mInitAicsSuccess.
        /// </summary>
        public bool IsAicsShowing()
        {
            return TGS.SDK.AICS.SDKAicsManager.Instance.IsAicsShowing();
        }
        
        #endregion

        #region private method
        /// <summary>
        /// Listener registered in InitAICS. Repeated counts are dropped so AICSUnreadMessageCount
        /// fires only on a change; the sequence 3, 3, 0 fires twice.
        /// </summary>
        private void OnUnreadMessage(int count)
        {
            if (mUnreadMessageCount == count) 
            {
                return;
            }
            
            mUnreadMessageCount = count;
            D.I?.Info($"OnUnreadMessage：{mUnreadMessageCount}");
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventTypeCCommon.AICSUnreadMessageCount);
        }

        /// <summary>
        /// Pushes the current UDID and language into the support config; called on language change
        /// and when logging is turned on.
        /// </summary>
        private void UpdateAICSConfig()
        {
            var aicsConfig = TGS.SDK.AICS.AicsParamConfig.Current();
            aicsConfig.Udid = GetUdid();
            aicsConfig.GameLanguage = GARBEZO.Localization.LocalizationMgr.CurrentLanguage;
            // Reading LogFilePath is guarded so that a failure there still lets UpdateConfig run
            // with the other fields.
            try
            {
                aicsConfig.LogFilePath = LogDispatcher.LogFilePath;
            }
            catch (Exception e)
            {
                D.I?.Error($"UpdateAICSConfig error: {e}");
            }
            TGS.SDK.AICS.SDKAicsManager.Instance.UpdateConfig(aicsConfig);
        }
        #endregion

        #region public method
        /// <summary>
        /// Both ids are required; an empty one is logged and nothing opens.
        /// </summary>
        public void OpenQuestionnairePage(string questionnaireId, string distributeId)
        {
            if (string.IsNullOrEmpty(questionnaireId) || string.IsNullOrEmpty(distributeId))
            {
                D.I?.Error("OpenQuestionnairePage: questionnaireId or distributeId is null");
                return;
            }

            // The server id comes from the current player's BasicMeta and is an empty string when
            // there is no player or meta yet.
            var serverID = Logic.G.Player?.GetMeta<Logic.BasicMeta>()?.ServerID.ToString() ?? "";
            TGS.SDK.AICS.SDKAicsManager.Instance.OpenQuestionnairePage(questionnaireId, distributeId, serverID);
        }
        #endregion

        #region init
        /// <summary>
        /// A non-empty GameLanguage in the current config is taken to mean support was already set
        /// up, so the config is written only when it is empty.
        /// </summary>
        private void InitAICS()
        {
            var aicsConfig = TGS.SDK.AICS.AicsParamConfig.Current();
            if (string.IsNullOrEmpty(aicsConfig.GameLanguage)) 
            {
                aicsConfig.Udid = GetUdid();
                aicsConfig.GameLanguage = GARBEZO.Localization.LocalizationMgr.CurrentLanguage;
                aicsConfig.LogFilePath = LogDispatcher.LogFilePath;
                // UpdateConfig's return value becomes the flag that guards the support openers.
                mInitAicsSuccess = TGS.SDK.AICS.SDKAicsManager.Instance.UpdateConfig(aicsConfig);
                D.I?.InfoFormat("InitAICS {0}", mInitAicsSuccess);
            }
            else
            {
                D.I?.Info("AICS already initialized");
                mInitAicsSuccess = true;
            }
            // Attached after either branch so unread counts reach OnUnreadMessage even when the
            // config write was skipped.
            TGS.SDK.AICS.SDKAicsManager.Instance.SetUnreadMessageListener(OnUnreadMessage);
        }
        #endregion
        #endregion

        #region character
        /// <summary>
        /// Raised with true from OnSuccess and with false from the failure paths of OnCancel,
        /// OnFail and the bind-failure dialog.
        /// </summary>
        public Action<bool> OnSDKLoginEvent;
        /// <summary>
        /// Character the current session uses; GetLoginServerID, GetLoginPlayerID and
        /// GetLoginPlayerLevel read it and return 0 while it is null.
        /// </summary>
        private TGS.CharacterStruct mPendingCharacter;
        /// <summary>
        /// Task of the login or account switch in flight. While it is Pending, SwitchServerAsync
        /// and BindAccount refuse to start, and LoginAsync and AutoSwitchAccountAsync await it
        /// instead of sending a second request.
        /// </summary>
        private UniTaskCompletionSource<TGS.SDKAuth.AuthV3CallbackCode> mAuthResult;
        /// <summary>
        /// Backing field of LoginPlatform; direct writes here skip the PlayerPrefs save done by the
        /// property setter.
        /// </summary>
        private TGS.Login.Platform mLoginPlatform;
        /// <summary>
        /// Last auth outcome: SUCCESS when a login starts or succeeds, otherwise the code given to
        /// OnFail. SwitchServerAsync checks it for AUTH_MULTI_ACCOUNT_LIMITED.
        /// </summary>
        private TGS.SDKAuth.AuthV3CallbackCode mLoginCode;
        /// <summary>
        /// Server on which FilterCharacter should pick a character when the next list arrives; 0
        /// means use the last played character.
        /// </summary>
        private int mSwitchServerId;
        /// <summary>
        /// True from OnSuccess until Logout or a failure path clears it; HasLogin also requires
        /// that no auth request is pending.
        /// </summary>
        private bool mLoginSuccess;
        private bool mLoggingIn;
        /// <summary>
        /// True while AutoSwitchAccountAsync waits; OnFail then fails the task without Logout or a
        /// dialog.
        /// </summary>
        private bool mSwitchAccounting;

        /// <summary>
        /// Null-safe count of the sorted list.
        /// </summary>
        public int CharacterCount => mCharactersSortedByLLT?.Count ?? 0;

        /// <summary>
        /// Read-only view over the internal sorted list, so its contents change when InitCharacters
        /// or Logout run.
        /// </summary>
        public IReadOnlyList<TGS.CharacterStruct> Characters => mCharactersSortedByLLT;

        /// <summary>
        /// Returns a sorted copy, leaving mCharactersSortedByLLT in last-login order.
        /// </summary>
        public List<TGS.CharacterStruct> GetCharactersByCompare(Comparison<TGS.CharacterStruct> compare)
        {
            var characters = new List<TGS.CharacterStruct>(mCharactersSortedByLLT);
            characters.Sort(compare);
            return characters;
        }

        /// <summary>
        /// Setting the property also saves the value under CacheLastLoginType, which InitAuth reads
        /// back on the next start.
        /// </summary>
        public TGS.Login.Platform LoginPlatform
        {
            get => mLoginPlatform;
            private set
            {
                mLoginPlatform = value;
                PlayerPrefs.SetInt("CacheLastLoginType", (int)mLoginPlatform);
            }
        }

        /// <summary>
        /// Logged in only when OnSuccess ran and no auth request is still pending; a null
        /// mAuthResult with mLoginSuccess true also counts as logged in.
        /// </summary>
        public bool HasLogin()
        {
            if (!mLoginSuccess)
            {
                return false;
            }

            return (mAuthResult == null) || mAuthResult.Task.Status != Cysharp.Threading.Tasks.UniTaskStatus.Pending;
        }

        /// <summary>
        /// True only for an account with exactly one character that reports IsFirstLogin.
        /// </summary>
        public bool IsFirstLogin()
        {
            return CharacterCount == 1 && Characters[0].IsFirstLogin();
        }

        public bool CheckServerHasRole(int serverID)
        {
            return mServerIDSet.Contains(serverID);
        }

        public HashSet<int> CharacterServerIDSet => mServerIDSet;

        /// <summary>
        /// Switches the session to playerID on serverID. Returns ACCOUNT_API_OTHER while an auth
        /// task is pending, SUCCESS when that pair is already active, a full login result when the
        /// character is unknown or nobody is logged in, and otherwise the code from
        /// SetCharacterInfo.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<TGS.SDKAuth.AuthV3CallbackCode> SwitchServerAsync(int serverID, long playerID)
        {
            if (mAuthResult != null && mAuthResult.Task.Status == Cysharp.Threading.Tasks.UniTaskStatus.Pending) 
            {
                return TGS.SDKAuth.AuthV3CallbackCode.ACCOUNT_API_OTHER;
            }
            
            if (serverID == GetLoginServerID() && playerID == GetLoginPlayerID()) 
            {
                return TGS.SDKAuth.AuthV3CallbackCode.SUCCESS;
            }

            // The full-login path stores serverID so FilterCharacter picks a character on that
            // server from the fresh character list.
            if (!mCharacters.TryGetValue(playerID, out var character) || !HasLogin())
            {
                mSwitchServerId = serverID;
                // After a multi-account limit a fresh auth result is awaited through the private
                // overload, since the earlier one has already completed.
                if (mLoginCode == TGS.SDKAuth.AuthV3CallbackCode.AUTH_MULTI_ACCOUNT_LIMITED && mAuthResult != null)
                {
                    mAuthResult = new Cysharp.Threading.Tasks.UniTaskCompletionSource<TGS.SDKAuth.AuthV3CallbackCode>();
                    return await LoginAsync(serverID, LoginPlatform);
                }
                else
                {
                    return await LoginAsync(serverID);
                }
            }
            // Direct switch path: any leftover server request is cleared so a later
            // FilterCharacter falls back to the last played character.
            mSwitchServerId = 0;
            // A local completion source separate from mAuthResult, so this switch is not seen as a
            // pending login by HasLogin or SwitchServerAsync.
            var switchRoleResult = new Cysharp.Threading.Tasks.UniTaskCompletionSource<TGS.SDKAuth.AuthV3CallbackCode>();
            void OnSetCharacterInfoCallBack(TGS.SDKAuth.AuthV3CallbackCode code, string message, object data)
            {
                D.I?.Info($"SetCharacterInfo code = {code} message = {message} data = {data}");
                var trackerDict = new Dictionary<string, string>()
                {
                    {"code", code.ToString()},
                    {"message", message},
                };
                SdkManager.Instance.TraceApplicationLog("SetCharacterInfo", trackerDict);
                if (code == TGS.SDKAuth.AuthV3CallbackCode.SUCCESS)
                {
                    // mPendingCharacter is replaced only on success, after which OnLoginSuccess
                    // rebuilds chat, pay, mail and translation for the new character.
                    mPendingCharacter = mCharacters[playerID];
                    switchRoleResult.TrySetResult(code);
                    OnLoginSuccess();
                    D.I?.Info("获取JWTToken 成功!");
                }
                else if (code == TGS.SDKAuth.AuthV3CallbackCode.AUTH_MULTI_ACCOUNT_LIMITED)
                {
                    // Under the multi-account limit a full login on the same server is started
                    // without awaiting it, and this call returns the limit code at once.
                    LoginAsync(serverID).Forget();
                    switchRoleResult.TrySetResult(code);
                }
                else if (code == TGS.SDKAuth.AuthV3CallbackCode.AUTH_ACCOUNT_BANNED_FOREVER)
                {
                    // A permanent ban logs the account out before the tip is shown; any other
                    // failure also logs out, in the branch below.
                    Logout();
                    switchRoleResult.TrySetResult(code);
                    global::UI.UIHelper.PopTips("Text_Player_Account_Ban");
                }
                else
                {
                    // 如果登录失败，会走这里切换不成功，退出账号登录
                    Logout();
                    switchRoleResult.TrySetResult(code);
                }
            }

            // The nickname comes from the cached character, which exists on this path because the
            // lookup in mCharacters succeeded.
            TGS.SDKAuth.SetCharacterInfo(new TGS.SDKCharacterInfo
            {
                CharacterId = playerID.ToString(),
                ServerId = serverID.ToString(),
                NickName = character.NickName
            }, OnSetCharacterInfoCallBack);
            // Completes when OnSetCharacterInfoCallBack sets a result; each of its branches sets
            // one.
            return await switchRoleResult.Task;
        }
        #endregion

        #region device
        /// <summary>
        /// Fire-and-forget login on the entrance's forced server id (0 without entrance info). If
        /// the awaited login throws, for example when OnCancel or OnFail fails the task, a
        /// connection-failure box is shown.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTaskVoid LoginAsync()
        {
            try
            {
                var serverID = ForceServerId();
                await LoginAsync(serverID);
            }
            catch (Exception exception)
            {
                global::UI.UIHelper.ShowMsgBoxSingle("", "Text_Net_Connection_Failed");
                D.I?.InfoFormat("LoginAsync Exception: {0}", exception);
            }
        }

        /// <summary>
        /// Starts a login unless one is already pending, in which case the caller shares that
        /// task's result.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<TGS.SDKAuth.AuthV3CallbackCode> LoginAsync(int serverID)
        {
            if (mAuthResult != null && mAuthResult.Task.Status == Cysharp.Threading.Tasks.UniTaskStatus.Pending)
            {
                return await mAuthResult.Task;
            }
            // A plain login is not an account switch, so a generic OnFail takes its dialog path.
            mSwitchAccounting = false;
            // The auth task is cancelled after 3600 seconds if no callback has completed it;
            // awaiting a cancelled UniTask throws OperationCanceledException.
            var cts = new System.Threading.CancellationTokenSource();
            cts.CancelAfterSlim(TimeSpan.FromSeconds(3600));
            mAuthResult = new Cysharp.Threading.Tasks.UniTaskCompletionSource<TGS.SDKAuth.AuthV3CallbackCode>();
            // Local copy captured by the cancel callback, so the timeout targets this request's
            // task even after mAuthResult is replaced.
            var authResult = mAuthResult;
            cts.Token.Register(() => authResult.TrySetCanceled());
            mAuthResult.Task.AttachExternalCancellation(cts.Token); //结果忽略回调
            return await LoginAsync(serverID, LoginPlatform);
        }

        /// <summary>
        /// Runs the SDK auto login for serverID. The caller must have set mAuthResult; without it
        /// the attempt is traced as failed and ACCOUNT_API_OTHER is returned.
        /// </summary>
        private async Cysharp.Threading.Tasks.UniTask<TGS.SDKAuth.AuthV3CallbackCode> LoginAsync(int serverID, TGS.Login.Platform loginPlatform)
        {
            GameBootInstall.GameBoot.UILogo.HideLoginBtn();
            if (mAuthResult == null)
            {
                SdkManager.Instance.TraceApplicationLog("LoginSwitchRoleFailed");
                return TGS.SDKAuth.AuthV3CallbackCode.ACCOUNT_API_OTHER;
            }

            // Reset before the SDK call so a stale AUTH_MULTI_ACCOUNT_LIMITED from an earlier try
            // does not steer SwitchServerAsync.
            mLoginCode = TGS.SDKAuth.AuthV3CallbackCode.SUCCESS;
            var trackDict = new Dictionary<string, string>()
            {
                {"serverId", serverID.ToString() },
                {"loginPlatform", loginPlatform.ToString() }
            };
            SdkManager.Instance.TraceApplicationLog("Login", trackDict);

            // 指定登录平台
            LoginPlatform = loginPlatform;

            var userData = new LoginUserData
            {
                loginPlatform = LoginPlatform,
                serverID = serverID
            };
            mLoginPlatform = userData.loginPlatform;

            // GenAuthInitParameter may replace the platform, so initParam.Platform is what is
            // passed to AutoLogin.
            var initParam = GenAuthInitParameter(userData);
            // The current character's push token is dropped before auth; OnSuccess and OnCancel
            // register the last token again.
            TGS.SDKPush.UnregisterCurrentCharacterPushToken();
            TGS.SDKAuth.AutoLogin(initParam, initParam.Platform, this);
            // Resolved by OnSuccess, OnCancel, OnFail or the dialog buttons they show, or
            // cancelled by the timeout set in LoginAsync(int).
            return await mAuthResult.Task;
        }
        /// <summary>
        /// Clears local login and character state at once, then asks the SDK to log out; callback
        /// runs from the SDK result handler, after the local state is already cleared.
        /// </summary>
        public void Logout(Action callback = null)
        {
            SdkManager.Instance.TraceApplicationLog("Logout");

            // 设置账号退出，登录类型显示账号
            SetAccountLogoutFlag(true);
            // After these lines HasLogin is false and GetLoginServerID and GetLoginPlayerID return
            // 0.
            mLoginSuccess = false;
            mCharacters.Clear();
            mCharactersSortedByLLT.Clear();
            mServerIDSet.Clear();
            mPendingCharacter = null;

            TGS.SDKAuth.LogOutV3((code, message, data) =>
            {
                var trackerDict = new Dictionary<string, string>()
                {
                    {"code", code.ToString()},
                    {"message", message},
                };
                SdkManager.Instance.TraceApplicationLog("LogOutV3", trackerDict);
                D.I?.Info($"Logout code :{code} msg: {message}, data: {data}");
                callback?.Invoke();
            });
        }
        /// <summary>
        /// Binds the current account to the platform in userData; refused with ACCOUNT_API_OTHER
        /// while a login or switch is pending.
        /// </summary>
        public void BindAccount(LoginUserData userData, Action<TGS.SDKAuth.AuthV3CallbackCode> callback = null)
        {
            if (mAuthResult != null && mAuthResult.Task.Status == Cysharp.Threading.Tasks.UniTaskStatus.Pending)
            {
                callback?.Invoke(TGS.SDKAuth.AuthV3CallbackCode.ACCOUNT_API_OTHER);
                return;
            }
            SdkManager.Instance.TraceApplicationLog("BindAccount");
            TGS.SDKAuth.BindAccountV3(GenAuthInitParameter(userData), (code, message, data) =>
            {
                var trackerDict = new Dictionary<string, string>()
                {
                    {"code", code.ToString()},
                    {"message", message},
                };
                SdkManager.Instance.TraceApplicationLog("BindAccountResult", trackerDict);
                D.I?.Info($"BindAccountV3. code = {code}, message = {message}, data = {data}");
                // For CHILDREN_NOT_BIND_ACCOUNT the callback is not invoked, so a caller waiting
                // on it gets no answer for that code.
                if (code == TGS.SDKAuth.AuthV3CallbackCode.CHILDREN_NOT_BIND_ACCOUNT)
                {
                    return;
                }
                callback?.Invoke(code);
            });
        }

        /// <summary>
        /// Receives the account's character list and returns the character id to use, or an empty
        /// string to choose none; the chosen character becomes mPendingCharacter.
        /// </summary>
        public System.Threading.Tasks.Task<string> FilterCharacter(List<TGS.CharacterStruct> characters)
        {
            InitCharacters(characters);
            // A server request from SwitchServerAsync takes priority; since the list is sorted by
            // last login, the most recently played character on that server wins.
            if (mSwitchServerId > 0)
            {
                foreach (var character in mCharactersSortedByLLT)
                {
                    if (character.ServerID() == mSwitchServerId)
                    {
                        mSwitchServerId = 0;
                        mPendingCharacter = character;
                        return System.Threading.Tasks.Task.FromResult(character.CharacterId);
                    }
                }
            }
            else
            {
                // Without a server request the most recently played character is chosen; an empty
                // list yields an empty string.
                if (TryGetLastLoginCharacter(out var lastLoginCharacter))
                {
                    mPendingCharacter = lastLoginCharacter;
                    return System.Threading.Tasks.Task.FromResult(lastLoginCharacter.CharacterId);
                }
            }

            // Also reached when no character exists on the requested server: the request is
            // dropped and no character is chosen.
            mSwitchServerId = 0;
            return System.Threading.Tasks.Task.FromResult("");
        }

        /// <summary>
        /// Starts an account switch without awaiting its result.
        /// </summary>
        public void SwitchAccountByLogo()
        {
            D.I?.Info("SwitchAccountByLogo");
            AutoSwitchAccountAsync().Forget();
        }

        /// <summary>
        /// Switches to another account through SDKAuth.AutoSwitch. A pending auth task is shared
        /// instead of starting a new one, and any exception becomes ACCOUNT_API_OTHER.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<TGS.SDKAuth.AuthV3CallbackCode> AutoSwitchAccountAsync()
        {
            try
            {
                D.I?.Info("AutoSwitchAccountAsync");
                if (mAuthResult != null && mAuthResult.Task.Status == Cysharp.Threading.Tasks.UniTaskStatus.Pending)
                {
                    return await mAuthResult.Task;
                }
                SdkManager.Instance.TraceApplicationLog("AutoSwitchAccount");
                var userData = new LoginUserData
                {
                    loginPlatform = LoginPlatform
                };
                // No server is requested, so FilterCharacter picks the last played character of
                // the new account.
                mSwitchServerId = 0;
                mLoginPlatform = userData.loginPlatform;
                mAuthResult = new Cysharp.Threading.Tasks.UniTaskCompletionSource<TGS.SDKAuth.AuthV3CallbackCode>();
                var initParam = GenAuthInitParameter(userData);

                //为了提高切账号的成功率，im提供了的自动登录注销token功能
                mSwitchAccounting = true;
                // Same push token handling as the login path.
                TGS.SDKPush.UnregisterCurrentCharacterPushToken();
                TGS.SDKAuth.AutoSwitch(initParam, this);
                // While mSwitchAccounting is true, OnFail fails this task with LoginFailedMessage,
                // which the catch below turns into ACCOUNT_API_OTHER.
                var switchResult = await mAuthResult.Task;
                mSwitchAccounting = false;
                return switchResult;
            }
            catch (Exception e)
            {
                D.I?.InfoFormat("AutoSwitchAccountAsync Exception: {0}", e);
                return TGS.SDKAuth.AuthV3CallbackCode.ACCOUNT_API_OTHER;
            }
        }

        #region Auth.Login
        /// <summary>
        /// Auth success callback: flags and the login event are updated before the task is
        /// completed, then the per-session services are rebuilt.
        /// </summary>
        public void OnSuccess(string data)
        {
            mLoginCode = TGS.SDKAuth.AuthV3CallbackCode.SUCCESS;
            SdkManager.Instance.TraceApplicationLog("LoginSuccess");
            D.I?.Info($"OnSuccess: TgsHelper Login OnSuccess");
            mLoginSuccess = true;
            OnSDKLoginEvent?.Invoke(true);
            SetAccountLogoutFlag(false);
            mAuthResult?.TrySetResult(TGS.SDKAuth.AuthV3CallbackCode.SUCCESS);
            OnLoginSuccess();
            // Registers again the push token that was dropped before the auth request.
            TGS.SDKPush.RegisterLastRegisteredToken();
        }

        /// <summary>
        /// Cancel callback. After an earlier successful login the pending task completes with
        /// CHILDREN_NOT_BIND_ACCOUNT instead of failing, so the session stays logged in.
        /// </summary>
        public void OnCancel()
        {
            D.I?.Info($"OnCancel: {mLoginSuccess}");
            TGS.SDKPush.RegisterLastRegisteredToken();
            if (mLoginSuccess)
            {
                mAuthResult?.TrySetResult(TGS.SDKAuth.AuthV3CallbackCode.CHILDREN_NOT_BIND_ACCOUNT);
            }
            else
            {
                // A cancelled first login fails the task with a localized LoginFailedMessage,
                // which LoginAsync() catches and turns into a message box.
                mLoginSuccess = false;
                OnSDKLoginEvent?.Invoke(false);
                mAuthResult?.TrySetException(new LoginFailedMessage(GARBEZO.Localization.LocalizationMgr.Get("Text_SDK_Login_Cancel")));
            }
        }

        /// <summary>
        /// Failure callback: the code is stored in mLoginCode, then each code group gets its own
        /// dialog handling.
        /// </summary>
        public void OnFail(TGS.SDKAuth.AuthV3CallbackCode code, string message)
        {
            D.I?.Error($"Tgs Auth Login OnFail: {code}, {message}");
            mLoginCode = code;
            // The IP region branch and the temporary ban branch below show a message box and leave
            // mAuthResult as it is.
            if (code == TGS.SDKAuth.AuthV3CallbackCode.AUTH_LOGIN_IP_REGION)
            {
                var trackerDict = new Dictionary<string, string>()
                {
                    {"code", code.ToString()},
                    {"message", message},
                };
                SdkManager.Instance.TraceApplicationLog("LoginFailedRegionLimit", trackerDict);
                global::UI.UIHelper.ShowMsgBoxSingle("", "Text_ErrCodeIpNotInWhiteList");
            }
            else if (code == TGS.SDKAuth.AuthV3CallbackCode.EXISTED_ACCOUNT)
            {
                // EXISTED_ACCOUNT shows a two-button dialog whose buttons complete the task.
                HandleAlreadyBindAccount();
            }
            else if (code == TGS.SDKAuth.AuthV3CallbackCode.AUTH_ACCOUNT_BANNED_FOREVER)
            {
                HandleCharacterBeBanned(code);
            }
            else if (code == TGS.SDKAuth.AuthV3CallbackCode.ACCOUNT_BANNED || code == TGS.SDKAuth.AuthV3CallbackCode.AUTH_ACCOUNT_BANNED_DEVICE)
            {
                // Both temporary ban codes show the ban end text built from GetForbiddenTime.
                var bannedTime = TGS.SDKAuth.GetForbiddenTime(code);
                var splitTimeInfo = global::UI.UIHelper.GetBanNameInfo(bannedTime);
                D.I?.Info($"OnFail bannedTime {code} {splitTimeInfo}");
                var btnParam = global::UI.MsgBoxColorBtnParam.CreateRed("Text_Contact_Customer_Service", () =>
                {
                    ShowAllFaqSections();
                    mLoginSuccess = false;
                });
                global::UI.UIHelper.ShowMsgBoxSingle("Text_Player_Account_Ban_Title", splitTimeInfo, btnParam);
            }
            else
            {
                // For all other codes, during an account switch or when IsAppleReview is true, the
                // task fails at once without a dialog; Logout runs only outside an account switch.
                if (IsAppleReview() || mSwitchAccounting)
                {
                    if (!mSwitchAccounting)
                    {
                        Logout();
                    }
                    mLoginSuccess = false;
                    OnSDKLoginEvent?.Invoke(false);
                    mAuthResult?.TrySetException(new LoginFailedMessage(GARBEZO.Localization.LocalizationMgr.Get("Text_SDK_Login_Failed")));
                }
                else
                {
                    // Same steps as the branch above, deferred until the player closes the
                    // connection-failure box with either button.
                    Action cb = () => 
                    { 
                        if (!mSwitchAccounting)
                        {
                            Logout();
                        }
                        mLoginSuccess = false;
                        OnSDKLoginEvent?.Invoke(false);
                        mAuthResult?.TrySetException(new LoginFailedMessage(GARBEZO.Localization.LocalizationMgr.Get("Text_SDK_Login_Failed")));
                    };
                    var trackerDict = new Dictionary<string, string>()
                    {
                        {"code", code.ToString()},
                        {"message", message},
                    };
                    SdkManager.Instance.TraceApplicationLog("LoginFailed", trackerDict);

                    var btnParam = global::UI.MsgBoxColorBtnParam.CreateGreen("Text_Network_Connection_Failed_Btn", cb);
                    global::UI.UIHelper.ShowMsgBoxEither("", "Text_Net_Connection_Failed", cb, btnParam);
                }
            }
        }
        /// <summary>
        /// Rebuilds per-session services. The old chat client is quit first so InitChat starts a
        /// client for the new character; InitPay reads GetLoginPlayerID, which is 0 when
        /// mPendingCharacter is not yet set.
        /// </summary>
        void OnLoginSuccess()
        {
            DeInitChat();
            InitPay();
            InitMail();
            InitChat();
            InitTranslation();
            GetGetBlockListMessageTags();
        }
        // 登录时角色切换后账号被封禁
        private void HandleCharacterBeBanned(TGS.SDKAuth.AuthV3CallbackCode code)
        {
            // Only AUTH_ACCOUNT_BANNED_FOREVER shows the dialog; its buttons open role switching
            // or the support FAQ.
            if (code != TGS.SDKAuth.AuthV3CallbackCode.AUTH_ACCOUNT_BANNED_FOREVER)
            {
                return;
            }
            var btnParam = global::UI.MsgBoxColorBtnParam.CreateGreen("Text_Switch_Roles", () =>
            {
                global::UI.WndMgr.Show<global::UI.UIRoleSwitch>();
            });
            var bannedTime = TGS.SDKAuth.GetForbiddenTime(code);
            var splitTimeInfo = global::UI.UIHelper.GetBanNameInfo(bannedTime);
            var btnParam1 = global::UI.MsgBoxColorBtnParam.CreateRed("Text_Contact_Customer_Service", () =>
            {
                ShowAllFaqSections();
                mLoginSuccess = false;
            });
            global::UI.UIHelper.ShowMsgBoxOptions("Text_Player_Account_Ban_Title", splitTimeInfo, btnParam, btnParam1);
            return;
        }

        /// <summary>
        /// Dialog for an account that is already bound. Both buttons fail the pending task; the
        /// retry button also logs out first.
        /// </summary>
        private void HandleAlreadyBindAccount()
        {
            var btnParam = global::UI.MsgBoxColorBtnParam.CreateRed("Text_Contact_Customer_Service", () =>
            {
                ShowAllFaqSections();
                mLoginSuccess = false;
                OnSDKLoginEvent?.Invoke(false);
                mAuthResult?.TrySetException(new LoginFailedMessage(GARBEZO.Localization.LocalizationMgr.Get("Text_SDK_Login_Failed")));
            });
            var btnParam1 = global::UI.MsgBoxColorBtnParam.CreateGreen("Text_Bind_Account_Failed_Retry", () =>
            {
                Logout();
                mLoginSuccess = false;
                OnSDKLoginEvent?.Invoke(false);
                mAuthResult?.TrySetException(new LoginFailedMessage(GARBEZO.Localization.LocalizationMgr.Get("Text_SDK_Login_Failed")));
            });
            var title = "Text_Bind_Account_Failed_Title";
            var msg = "Text_Bind_Account_Failed_Content";
            global::UI.UIHelper.ShowMsgBoxOptions(title, msg, btnParam, btnParam1);
        }
        #endregion

        /// <summary>
        /// Restores the last login platform from PlayerPrefs, PLATFORM_UNKNOWN when nothing was
        /// saved; going through the property saves it again.
        /// </summary>
        void InitAuth()
        {
            var type = PlayerPrefs.GetInt("CacheLastLoginType", (int)TGS.Login.Platform.PLATFORM_UNKNOWN);
            LoginPlatform = (TGS.Login.Platform)type;
        }

        /// <summary>
        /// Descending order by last login time, so later logins come first; equal LastLogin values
        /// compare as 0.
        /// </summary>
        private static int CompareCharacterByLastLoginTime(TGS.CharacterStruct x, TGS.CharacterStruct y)
        {
            if (x.LastLogin == y.LastLogin)
            {
                return 0;
            }

            // x sorts first (-1) when its last login is later than y's.
            if (CharacterStructEx.LastLogin(x) > CharacterStructEx.LastLogin(y))
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// 0 when no character has been chosen yet.
        /// </summary>
        public int GetLoginServerID()
        {
            return mPendingCharacter?.ServerID() ?? 0;
        }

        public long GetLoginPlayerID()
        {
            return mPendingCharacter?.PlayerID() ?? 0;
        }

        public int GetLoginPlayerLevel()
        {
            return mPendingCharacter?.PlayerLevel() ?? 0;
        }

        /// <summary>
        /// 获取AccountToken。
        /// </summary>
        public string AccountToken => TGS.V3SDKManager.Instance.AccountToken;


        /// <summary>
        /// 获取账户ID
        /// </summary>
        /// <returns></returns>
        public long GetAccountID()
        {
            // An AccountId that does not parse as a long, including an empty one, gives 0.
            if (!long.TryParse(TGS.V3SDKManager.Instance.AccountId, out long accountId))
            {
                D.I?.Info("Illegal account id: " + TGS.V3SDKManager.Instance.AccountId + ")");
                return 0;
            }

            return accountId;
        }
        public string Jwt => TGS.V3SDKManager.Instance.CharacterIdToken;
        /// <summary>
        /// Returns index 0 of the sorted list, the most recent character. mCharacters and
        /// mCharactersSortedByLLT are filled together by InitCharacters, so the count check covers
        /// both.
        /// </summary>
        private bool TryGetLastLoginCharacter(out TGS.CharacterStruct character)
        {
            character = null;
            if (mCharacters == null || mCharacters.Count == 0)
            {
                return false;
            }
            character = mCharactersSortedByLLT[0];
            return true;
        }

        /// <summary>
        /// Static, so shared by all instances; cleared at the start of FindAccount and filled later
        /// by the SDK callback.
        /// </summary>
        private static HashSet<TGS.Login.Platform> mAccountBoundPlatforms = new HashSet<TGS.Login.Platform>();
        /// <summary>
        /// Queries the platforms bound to this account; the set stays empty until the callback
        /// runs.
        /// </summary>
        public void FindAccount()
        {
            mAccountBoundPlatforms.Clear();
            TGS.SDKAuth.FindAccount(FindAccountCallBack);

            void FindAccountCallBack(TGS.SDKAuth.AuthV3CallbackCode code, string message, object data)
            {
                D.I?.Info($"FindAccount code = {code}, message = {message}, data = {data}");
                if (data is TGS.AccountInfo info)
                {
                    foreach (var ac in info.Accounts)
                    {
                        // These two platform values are not recorded as bound platforms.
                        if (ac.UserType == TGS.Login.Platform.PLATFORM_UNKNOWN || ac.UserType == TGS.Login.Platform.HUAWEI_GUEST)
                        {
                            continue;
                        }
                        mAccountBoundPlatforms.Add(ac.UserType);
                        D.I?.Info($"FindAccount code = {code}, message = {message}, userName = {ac.UserName}, userType = {ac.UserType}");
                    }
                }
            }
        }




        /// <summary>
        /// 创建新的UDID后缀。
        /// </summary>
        /// <param name="suffix">必须以“@”开头。比如：“@1”</param>
        public void CreateNewUdidSuffix(string suffix)
        {
            // Saving the suffix and then clearing the stored universal UDID makes the next GetUdid
            // build a new UDID ending with this suffix.
            SaveUdidSuffix(suffix);
            SetUniversalUdid(string.Empty);
        }

        /// <summary>
        /// 保存账户角色列表
        /// </summary>
        /// <param name="characterList"></param>
        private void InitCharacters(List<TGS.CharacterStruct> characterList)
        {
            // Rebuilds all character state from the list; the previous pending character is
            // dropped until FilterCharacter picks one.
            mCharacters.Clear();
            mCharactersSortedByLLT.Clear();
            mServerIDSet.Clear();
            mPendingCharacter = null;
            foreach (var cs in characterList)
            {
                // Dictionary.Add throws if two characters share a PlayerID.
                mCharacters.Add(cs.PlayerID(), cs);
                mCharactersSortedByLLT.Add(cs);
                var serverId = cs.ServerID();
                if (!mServerIDSet.Contains(serverId))
                {
                    mServerIDSet.Add(cs.ServerID());
                }
            }
            // Sorted once after all adds so index 0 is the most recently played character.
            mCharactersSortedByLLT.Sort(CompareCharacterByLastLoginTime);
        }

        /// <summary>
        /// Builds the SDK auth parameters used by AutoLogin, AutoSwitch and BindAccountV3; the UDID
        /// is also set as the SdkManager session id.
        /// </summary>
        private TGS.SDKAuthInitparameter GenAuthInitParameter(LoginUserData userData)
        {
            var appId = TgsBoot.Instance.GetClientKey(AppInfos.EnvType);
            const string permission = "public_profile;email";
            string account = "";
            string password = "";
            var udid = GetUdid();
            var loginType = userData.loginPlatform;
            D.I?.InfoFormat("GenAuthInitParameter: udid:{0}, platform:{1}, loginPlatform:{2}",
                udid, loginType, userData.loginPlatform);
            SdkManager.Instance.SetSessionID(udid);
            // Account falls back to the UDID and password to a fixed literal when userData leaves
            // them null.
            account = userData?.account ?? udid;
            password = userData?.password ?? "123456";

            // The platform read from userData is replaced by GUEST here, and LoginPlatform follows
            // it, so the returned Platform is GUEST on every call.
            loginType = TGS.Login.Platform.GUEST;
            if (loginType != mLoginPlatform)
            {
                LoginPlatform = loginType;
            }

            Dictionary<string, object> clientInfo = null;
            // A positive serverID is sent as force_server_id client info; 0 or less sends no
            // client info.
            if (userData.serverID > 0)
            {
                clientInfo = new Dictionary<string, object> {
                    { "force_server_id", $"{userData.serverID}" }
                };
            }
            D.I?.InfoFormat("SDKAuth.LoginV3 platform:{0}, clientID:{1}, account:{2}, udid:{3}",
                loginType, ClientID, account, udid);

            // AppId is the ClientID set in Init; AppKey is the client key for the current
            // environment type.
            return new TGS.SDKAuthInitparameter
            {
                Account = account,
                AppId = ClientID,
                AppKey = appId,
                Permissions = permission,
                Password = password,
                Platform = loginType,
                Udid = udid,
                ClientInfo = clientInfo
            };
        }

        /// <summary>
        /// 获取UDID。
        /// <example>
        /// 优使用通用的UDID，其次使用原始的UDID
        /// </example></summary>
        /// <returns></returns>
        public string GetUdid()
        {
            // Requires Init; before it runs an empty string is returned and nothing is cached.
            if (!mInitSuccess)
            {
                D.I?.Error("GetUdid: TgsHelper not init");
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(mUdid))
            {
                return mUdid;
            }

            // A UDID saved in PlayerPrefs is preferred over the device one, so the value stays the
            // same across launches.
            string universalUdid = GetUniversalUdid();
            if (!string.IsNullOrEmpty(universalUdid))
            {
                mUdid = universalUdid;
                return mUdid;
            }

            // A new UDID is the device UDID, then the saved suffix (empty if none), then a fixed
            // tag; it is saved at once so later launches reuse it.
            mUdid = TGS.Foundation.GetUDID() + GetUdidSuffix() + "@0077";
            SetUniversalUdid(mUdid);
            return mUdid;
        }

        /// <summary>
        /// Overwrites both the cache and the PlayerPrefs copy; an empty value makes the next
        /// GetUdid build a fresh one.
        /// </summary>
        public void SetUniversalUdid(string udid)
        {
            D.I?.Info("SetUniversalUdid: " + udid);
            mUdid = udid;
            PlayerPrefs.SetString("universal_udid_key", udid);
            PlayerPrefs.Save();
        }
        private string GetUniversalUdid()
        {
            return PlayerPrefs.GetString("universal_udid_key", string.Empty);
        }

        /// <summary>
        /// Saved as 1 by Logout and as 0 by OnSuccess.
        /// </summary>
        private static void SetAccountLogoutFlag(bool logout)
        {
            PlayerPrefs.SetInt("AccountLogout", logout ? 1 : 0);
            PlayerPrefs.Save();
        }

        private void SaveUdidSuffix(string suffix)
        {
            PlayerPrefs.SetString("udid_suffix_key", suffix);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 获取UDID后缀。
        /// </summary>
        /// <returns>返回以“@”开头的后缀。未设置过的话返回空字符串。</returns>
        private static string GetUdidSuffix()
        {
            // Empty when CreateNewUdidSuffix was never called.
            return PlayerPrefs.GetString("udid_suffix_key", string.Empty);
        }


        /// <summary>
        /// Traces every auth event; event code 1 also hides any open UIConfirmPopup.
        /// </summary>
        private void OnAuthEvent(TGS.AuthEvent authEvent)
        {
            D.I?.Info($"OnAuthEvent: {authEvent.Type.ToString()} {authEvent.EventCode}");
            var trackerDict = new Dictionary<string, string>()
            {
                {"type", authEvent.Type.ToString()},
                {"eventCode", authEvent.EventCode.ToString()},
            };
            SdkManager.Instance.TraceApplicationLog("AuthEvent", trackerDict);
            if (authEvent.EventCode == 1)
            {
                global::UI.WndMgr.Hide<global::UI.UIConfirmPopup>();
            }
        }
        #endregion

        #region debug
        /// <summary>
        /// GamePlayerPrefs key that Init reads on debug builds to switch SDK internal logging.
        /// </summary>
        public const string TGS_LOG_ENABLE = "TGSLogEnable";

        #region public method
        public void TraceApplicationLog(string eventName, Dictionary<string, string> attrs = null)
        {
            SdkManager.Instance.TraceApplicationLog(eventName, attrs);
        }

        #endregion

        #region tracker.proto

        /// <summary>
        /// Event descriptors reused by the Trace methods below, one per event name.
        /// </summary>
        private static readonly BIEventInfo sEventUserClick = new BIEventInfo("user_click");
        private static readonly BIEventInfo sEventClientNetworkInfo = new BIEventInfo("client_network_info");
        private static readonly BIEventInfo sEventClientTcpConnect = new BIEventInfo("client_tcp_connect");
        private static readonly BIEventInfo sEventClientTCPDisconnect = new BIEventInfo("client_tcp_disconnect");
        private static readonly BIEventInfo sEventUserEvent = new BIEventInfo("user_event");
        private static readonly BIEventInfo sClientFps = new BIEventInfo("client_fps");
        private static readonly BIEventInfo sClientHbLatency = new BIEventInfo("client_heartbeat_latency");

        public void TraceHeartbeatLatency(alteria.ClientHeartbeatLatency msg)
        {
            SdkManager.Instance.TraceBIEvent(sClientHbLatency, msg);
        }

        /// <summary>
        /// Forwards to SdkManager unchanged.
        /// </summary>
        public void TraceUserClientSetting(string item, string beforeValue, string afterValue, string eventId = "", Dictionary<string, string> attrs = null)
        {
            SdkManager.Instance.TraceUserClientSetting(item, beforeValue, afterValue, eventId, attrs);
        }

        public void TraceClientHttpRequest(string version, string scheme, string host, int port, string path, string method, int code, string errorMessage, string remoteAddress, int timeTotal)
        {
            SdkManager.Instance.TraceClientHttpRequest(version, scheme, host, port, path, method, code, errorMessage, remoteAddress, timeTotal);
        }

        /// <summary>
        /// Wraps eventId and eventName in a UserEvent message and sends it with the optional attrs.
        /// </summary>
        public void TraceUserEvent(string eventId, string eventName, Dictionary<string, string> attrs = null)
        {
            alteria.UserEvent msg = new alteria.UserEvent
            {
                EventId = eventId,
                EventName = eventName
            };
            SdkManager.Instance.TraceBIEvent(sEventUserEvent, msg, attrs);
        }

        /// <summary>
        /// Page and business fields stay null when not given.
        /// </summary>
        public void TraceUserClick(string controlId, string fromPageId = null, string toPageId = null,
            string businessName = null, string eventId = "", Dictionary<string, string> attrs = null)
        {
            alteria.UserClick msg = new alteria.UserClick
            {
                ControlId = controlId,
                FromPageId = fromPageId,
                ToPageId = toPageId,
                BusinessName = businessName,
                EventId = eventId
            };
            SdkManager.Instance.TraceBIEvent(sEventUserClick, msg, attrs);
        }

        public void TraceUserFte(string taskId, string taskType, string eventId = "", System.Collections.Generic.Dictionary<string, string> attrs = null)
        {
            SdkManager.Instance.TraceUserFte(taskId, taskType, eventId, attrs);
        }


        /// <summary>
        /// Bundle id and version come from AppInfos; the remaining fields come from the caller.
        /// </summary>
        public void TraceClientNetworkInfo(string platform, string osVersion, string localeCountry, string language, string networkType, int isIPV6, string publicAddress, string localAddress, Dictionary<string, string> attrs = null)
        {
            alteria.ClientNetworkInfo msg = new alteria.ClientNetworkInfo
            {
                BundleId = AppInfos.BundleID,
                BundleVersion = AppInfos.BuildVersion,
                Platform = platform,
                OSVersion = osVersion,
                LocaleCountry = localeCountry,
                LocaleLanguage = language,
                NetworkType = networkType,
                IsIPV6 = isIPV6,
                PublicAddress = publicAddress,
                LocalAddress = localAddress
            };
            SdkManager.Instance.TraceBIEvent(sEventClientNetworkInfo, msg, attrs);
        }

        /// <summary>
        /// ConnectionId is the UDID saved in PlayerPrefs, which is empty before GetUdid first
        /// stores one.
        /// </summary>
        public void TraceClientTCPConnect(string reason, string host, int port, string errorMessage, string remoteAddress, int timeConnect, Dictionary<string, string> attrs = null)
        {
            alteria.ClientTCPConnect msg = new alteria.ClientTCPConnect
            {
                Reason = reason,
                Host = host,
                Port = port,
                Scheme = "tcp",
                ConnectionId = GetUniversalUdid(),
                ErrorMessage = errorMessage ,
                RemoteAddress = remoteAddress,
                TimeConnect = timeConnect,
                TimeNameLookup = -1,
                TimeAppconnect = -1,
                TimeStarttransfer = -1,
            };
            // A null attrs is replaced by a new dictionary; a caller's dictionary is changed in
            // place, and these keys overwrite any the caller set.
            attrs ??= new Dictionary<string, string>();
            attrs["host"] = host;
            attrs["port"] = port.ToString();
            attrs["reason"] = reason;
            attrs["remoteAddress"] = remoteAddress;
            attrs["errorMessage"] = errorMessage;
            attrs["duration"] = timeConnect.ToString();
            SdkManager.Instance.TraceBIEvent(sEventClientTcpConnect, msg, attrs);
        }

        /// <summary>
        /// As in TraceClientTCPConnect, a given attrs dictionary gets reason, duration and
        /// errorMessage written into it.
        /// </summary>
        public void TraceClientTCPDisconnect(string reason, long duration, string errorMessage, Dictionary<string, string> attrs = null)
        {
            alteria.ClientTCPDisconnect msg = new alteria.ClientTCPDisconnect
            {
                Reason = reason,
                ConnectionId = GetUniversalUdid(),
                ErrorMessage = errorMessage,
                Duration = duration,
            };
            attrs ??= new Dictionary<string, string>();
            attrs["reason"] = reason;
            attrs["duration"] = duration.ToString();
            attrs["errorMessage"] = errorMessage;
            SdkManager.Instance.TraceBIEvent(sEventClientTCPDisconnect, msg, attrs);
        }

        /// <summary>
        /// fpsArr is copied into the message's FpsArr with AddRange after the scalar fields are
        /// set.
        /// </summary>
        public void TraceClientFps(string gameQuality, string stage, float sinceStartup, System.Collections.Generic.List<int> fpsArr, float fpsArrDuration)
        {
            alteria.ClientFps msg = new alteria.ClientFps
            {
                GameQuality = gameQuality,
                Stage = stage,
                SinceStartup = sinceStartup,
                FpsArrDuration = fpsArrDuration,
            };
            msg.FpsArr.AddRange(fpsArr);
            SdkManager.Instance.TraceBIEvent(sClientFps, msg);
        }

        #endregion
        #endregion

        #region init
        /// <summary>
        /// Created anew for each session by InitChat and set to null by DeInitChat.
        /// </summary>
        private TGS.Chat.ChatClient mTgsChatClient;
        public TGS.Chat.ChatClient Client => mTgsChatClient;
        /// <summary>
        /// Handler of the current chat client; replaced on each InitChat.
        /// </summary>
        public TgsChatClientHandler ChatClientHandler { get; private set; }
        /// <summary>
        /// Set by Init; GetUdid returns an empty string until it is true.
        /// </summary>
        private bool mInitSuccess;
        private bool mInitializing;
        /// <summary>
        /// Source of the pay token used by BuyProduct.
        /// </summary>
        private ISdkInfoProvider mSdkInfoProvider;
        /// <summary>
        /// Each call makes a new handler and client, so DeInitChat has to run first to quit the
        /// previous client, as OnLoginSuccess does.
        /// </summary>
        void InitChat()
        {
            D.I?.Info("<X3Chat> TgsChatClient.Login");
            ChatClientHandler = new TgsChatClientHandler();
            mTgsChatClient = new TGS.Chat.ChatClient(ChatClientHandler, SavePath);
            mTgsChatClient.Login();
        }

        void DeInitChat()
        {
            D.I?.Info("<X3Chat> TgsChatClient.QuitChat");
            mTgsChatClient?.QuitChat();
            mTgsChatClient = null;
        }

        /// <summary>
        /// Sets up the SDK for this client and must run before login: it sets ClientID, restores
        /// LoginPlatform, sets mInitSuccess, then starts support and notifications.
        /// </summary>
        public void Init(ISdkInfoProvider provider)
        {
            mSdkInfoProvider = provider;
            // The game id and version joined by a colon; used as the auth AppId and by the mail
            // and pay inits.
            ClientID = AppInfos.GameID + ":" + AppInfos.Version;
            TGS.SDKAuth.DefaultScope = new List<string>
            {
                "auth",
                "pay",
                "message",
                "mail",
                "chat",
            };
            InitAuth();
            // Outside debug builds SDK internal logging is turned off whatever the saved setting
            // is.
            if (AppInfos.IsDebug)
            {
                TGS.Utils.LogUtil.SetInternalLogEnable(GamePlayerPrefs.GetBool(TGS_LOG_ENABLE));
            }
            else
            {
                TGS.Utils.LogUtil.SetInternalLogEnable(false);
            }
            // Removing before adding keeps a repeated Init from registering OnAuthEvent twice.
            TGS.AuthEventManager.RemoveAuthEventHandler(OnAuthEvent);
            TGS.AuthEventManager.AddAuthEventHandler(OnAuthEvent);
            // Must come before InitAICS, whose GetUdid call returns empty while this flag is
            // false.
            mInitSuccess = true;
            InitAICS();
            InitPush();
            // Subscribed here and removed again in OnDestroy.
            GARBEZO.Localization.LocalizationMgr.OnLanguageChanged += OnLangChanged;
            TGS.SDKAuthParameterTool.SetValue(TGS.AuthParameterKey.LANGUAGE, GARBEZO.Localization.LocalizationMgr.CurrentLanguage);
        }

        /// <summary>
        /// Null when no entrance info is set.
        /// </summary>
        public string IsoCode => GetEntranceInfo()?.IsoCode;

        /// <summary>
        /// Undoes Init: detaches the handlers, then tears down mail, chat, pay and translation.
        /// </summary>
        protected override void OnDestroy()
        {
            TGS.AuthEventManager.RemoveAuthEventHandler(OnAuthEvent);
            GARBEZO.Localization.LocalizationMgr.OnLanguageChanged -= OnLangChanged;
            GameEvent.EventMgr.I.UnregisterEvent(this);
            DeInitMail();
            DeInitChat();
            DeInitPay();
            DeInitTranslation();
        }
        /// <summary>
        /// Forwards to UpdatePush so the notifications manager receives its update call.
        /// </summary>
        public void Update()
        {
            UpdatePush();
        }
        public void SetInternalLogEnable(bool enable)
        {
            TGS.Utils.LogUtil.SetInternalLogEnable(enable);
        }

        /// <summary>
        /// Refreshes language-dependent state: mail titles, translation targets, the support config
        /// and the auth language parameter.
        /// </summary>
        public void OnLangChanged(string curLang)
        {
            NotifyMailLangChanged();
            InitLanguageMap();
            UpdateAICSConfig();
            TGS.SDKAuthParameterTool.SetValue(TGS.AuthParameterKey.LANGUAGE, curLang);
        }

        /// <summary>
        /// Only turning logging on refreshes the support config; level is not used.
        /// </summary>
        public void OnLogEnabledChanged(bool enable, int level)
        {
            if (enable)
            {
                UpdateAICSConfig();
            }
        }
        #endregion

        #region diagnose

        #region Diagnosis

        /// <summary>
        /// Set in Init from AppInfos.
        /// </summary>
        public string ClientID { get; private set; }

        /// <summary>
        /// Passes null to SDKDiagnose.RemoveDiagnose.
        /// </summary>
        public void RemoveAllDiagnose()
        {
            SDKDiagnose.Instance.RemoveDiagnose(null);
        }

        public bool RemoveDiagnose(Diagnose diagnose)
        {
            return SDKDiagnose.Instance.RemoveDiagnose(diagnose);
        }

        /// <summary>
        /// Enabling clears existing diagnoses, then installs a config with the SDK server urls and
        /// two inner url checks; disabling only clears.
        /// </summary>
        public void SetDiagnoseEnable(bool enable)
        {
            if (enable)
            {
                RemoveAllDiagnose();
                
                var config = new DiagnoseConfig();
                config.SetTgsServerUrls();
                //维护公告
                config.AddInnerUrlDiagnose("Maintenance");
                //网速诊断
                config.AddInnerUrlDiagnose("NetSpeed");
                SetDiagnoseConfig(config);
            }
            else
            {
                RemoveAllDiagnose();
            }
        }

        public void AddDiagnose(Diagnose diagnose)
        {
            SDKDiagnose.Instance.AddDiagnose(diagnose);
        }
        
        public DiagnoseConfig GetDiagnoseConfig()
        {
            var config = SDKDiagnose.Instance.GetConfig();
            D.I?.Info("GetDiagnoseConfig: " + DataUtility.ToJson(config));
            return config;
        }

        public bool SetDiagnoseConfig(DiagnoseConfig config)
        {
            return SDKDiagnose.Instance.SetConfig(config);
        }

        /// <summary>
        /// Turns diagnosis on before opening the FAQ list with the string argument "true".
        /// </summary>
        public void ShowDiagnoseFaqSections()
        {
            SetDiagnoseEnable(true);
            TGS.SDK.AICS.SDKAicsManager.Instance.ShowAllFaqSections("true");
        }

        /// <summary>
        /// Runs the support SDK's network diagnosis without UI and only logs its outcome.
        /// </summary>
        public void SilentNetDiagnose()
        {
            TGS.SDK.AICS.SDKAicsManager.Instance.SilentNetDiagnose((isSuccess, message) =>
            {
                D.I?.Info($"SilentNetDiagnose: {isSuccess}, {message}");
            });
        }

        #endregion
        #endregion

        #region EntranceInfo
        /// <summary>
        /// Last entrance info from SetEntranceInfo; ForceServerId, IsAppleReview, IsoCode and the
        /// gate lookups read it.
        /// </summary>
        private EntranceInfo mEntranceInfo;
        /// <summary>
        /// Number of GateEndPoint reads since the last SetEntranceInfo that returned the first
        /// endpoint, capped in effect at 5.
        /// </summary>
        private int mGetGateCount = 0;
        /// <summary>
        /// Retry counter shared by the mail box-info retry (reset in InitMail) and the product list
        /// retry in GetProductList.
        /// </summary>
        private int mRetryNum = 0;

        /// <summary>
        /// Replaces the entrance info and starts resolving each host:port gate entry in the
        /// background; entries that do not split into exactly two parts on ':' are logged and
        /// skipped.
        /// </summary>
        public void SetEntranceInfo(EntranceInfo entranceInfo)
        {
            mEntranceInfo = entranceInfo;
            // The cache and the read counter are reset so GateEndPoint starts over with the new
            // list.
            mGateAddress.Clear();
            mGetGateCount = 0;
            if (mEntranceInfo != null && mEntranceInfo.GateAddressList.Count > 0)
            {
                foreach (string gateway in mEntranceInfo.GateAddressList)
                {
                    if (!mGateAddress.ContainsKey(gateway))
                    {
                        string[] atts = gateway.Split(':');
                        if (atts.Length != 2)
                        {
                            D.I?.ErrorFormat("Invalid gateway address: {0}", gateway);
                            continue;
                        }

                        string address = atts[0];
                        int port = int.Parse(atts[1]);
                        // Not awaited: mGateAddress fills as each DNS lookup finishes, so
                        // GateEndPoint may at first see only some of the gates.
                        ResolveWithCacheAsync(address, port).Forget();
                    }
                }
            }
        }

        /// <summary>
        /// Blocking resolution used by GateEndPoint when nothing is cached. Each entry has its own
        /// try, so a bad port or a failed lookup only skips that entry.
        /// </summary>
        private void ResolveWithCache()
        {
            foreach (string gateway in mEntranceInfo.GateAddressList)
            {
                try
                {
                    if (mGateAddress.ContainsKey(gateway))
                    {
                        continue;
                    }

                    string[] atts = gateway.Split(':');
                    if (atts.Length != 2)
                    {
                        D.I?.ErrorFormat("Invalid gateway address: {0}", gateway);
                        continue;
                    }

                    string address = atts[0];
                    int port = int.Parse(atts[1]);
                    // An IP literal is used as is without a DNS lookup.
                    if (IPAddress.TryParse(address, out var ipAddress))
                    {
                        mGateAddress[address] = new IPEndPoint(ipAddress, port);
                        continue;
                    }

                    // Only the first address returned for the host is kept.
                    var hostEntry = Dns.GetHostAddresses(address);
                    if (hostEntry.Length > 0)
                    {
                        mGateAddress[address] = new IPEndPoint(hostEntry[0], port);
                        D.I?.InfoFormat("ResolveWithCache DNS {0} to {1}", address, hostEntry[0]);
                    }
                    else
                    {
                        D.I?.ErrorFormat("ResolveWithCache No IP addresses found for {0}", address);
                    }
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("ResolveWithCache Failed to resolve DNS {0}: {1}", gateway, e.Message);
                }
            }
        }

        /// <summary>
        /// Resolves one host asynchronously; hosts already cached are skipped, and lookup errors
        /// are logged and swallowed.
        /// </summary>
        private async Cysharp.Threading.Tasks.UniTaskVoid ResolveWithCacheAsync(string address, int port)
        {
            try 
            {
                if (mGateAddress.ContainsKey(address))
                {
                    return;
                }

                if (IPAddress.TryParse(address, out var ipAddress))
                {
                    mGateAddress[address] = new IPEndPoint(ipAddress, port);
                    return;
                }

                var hostEntry = await System.Net.Dns.GetHostAddressesAsync(address);
                if (hostEntry.Length > 0)
                {
                    mGateAddress[address] = new IPEndPoint(hostEntry[0], port);
                    D.I?.InfoFormat("ResolveWithCacheAsync DNS {0} to {1}", address, hostEntry[0]);
                    return;
                }
                
                D.I?.ErrorFormat("ResolveWithCacheAsync No IP addresses found for {0}", address);
            }
            catch (Exception e)
            {
                 D.I?.ErrorFormat("ResolveWithCacheAsync Failed to resolve DNS {0}: {1}", address, e.Message);
            }
        }

        public EntranceInfo GetEntranceInfo()
        {
            return mEntranceInfo;
        }

        /// <summary>
        /// 0 when there is no entrance info; LoginAsync() passes it on as the login server.
        /// </summary>
        public int ForceServerId()
        {
            return mEntranceInfo?.ForceServerId ?? 0;
        }

        public string AppleReviewUdid { get; set; } = null;

        /// <summary>
        /// False when there is no entrance info.
        /// </summary>
        public bool IsAppleReview()
        {
            return mEntranceInfo?.AppleReview ?? false;
        }

        /// <summary>
        /// Endpoint for the next gateway connection, or null when nothing has resolved.
        /// </summary>
        public IPEndPoint GateEndPoint
        {
            get
            {
                // An empty cache triggers the blocking resolve on the calling thread.
                if (mGateAddress.Count == 0)
                {
                    ResolveWithCache();
                }
                // The first five reads return the first cached endpoint; from the sixth read on, a
                // random cached endpoint is returned. With three gates, reads 1 to 5 give the same
                // gate and read 6 may give any of the three.
                if (mGetGateCount >= 5)
                {
                    var count = mGateAddress.Count;
                    if (count == 0)
                    {
                        return null;
                    }
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to count - 1.
                    var randomGate = mGateAddress.Keys.ToList()[UnityEngine.Random.Range(0, count)];
                    return mGateAddress[randomGate];
                }
                else 
                {
                    mGetGateCount++;
                    return mGateAddress.Values.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Reverse lookup: the host key whose endpoint equals ipEndPoint, or an empty string when
        /// none matches or ipEndPoint is null.
        /// </summary>
        public string GetHostAddress(IPEndPoint ipEndPoint)
        {
            if (ipEndPoint == null)
            {
                return "";
            }
            foreach (var dict in mGateAddress)
            {
                if (dict.Value.Equals(ipEndPoint))
                {
                    return dict.Key;
                }
            }
            return "";
        }
        #endregion

        #region headimg
        /// <summary>
        /// Turns the SDK callback into an awaitable. Success needs status true and non-empty data;
        /// anything else fails with LoginFailedMessage. The token only stops the wait, not the SDK
        /// request.
        /// </summary>
        private async Cysharp.Threading.Tasks.UniTask<string> PullEntranceAsync(System.Threading.CancellationToken cancellationToken)
        {
            var result = new Cysharp.Threading.Tasks.UniTaskCompletionSource<string>();
            TGS.V3SDKManager.Instance.GetEntrance((status, msg, data) =>
            {
                if (status && !string.IsNullOrEmpty(data))
                {
                    result.TrySetResult(data);
                }
                else
                {
                    D.I?.Error(msg);
                    result.TrySetException(new LoginFailedMessage("PullEntranceAsync failed"));
                }
            }, "");
            return await result.Task.AttachExternalCancellation(cancellationToken);
        }
        /// <summary>
        /// On Android and iOS opens the SDK profile picker with upload, reporting through
        /// OnUserSelectProfile; other platforms fire a successful upload event with a fixed link at
        /// once.
        /// </summary>
        public void PickCameraImage()
        {
            SdkManager.Instance.TraceApplicationLog("PickCameraImage");
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                TGS.SDKFileServer.SelectUserProfile(new TGS.ProfileUpload.UserProfileConfig
                {
                    AndroidMainActivityFullName = "com.unity3d.player.UnityPlayer",
                    CheckType = TGS.SDKFileServer.FileCheckType.DEFAULT_SFP,
                    DirPrefix = "",
                    CheckProviderList = TgsConst.FILE_CHECK_PROVIDER_LIST,
                    FileConfig = new TGS.ProfileUpload.ProfileFileConfig
                    {
                        Tailor = new TGS.ProfileUpload.ProfileFileTailor
                        {
                            Quality = 80,
                            Width = 128
                        },
                        Authorities = Application.identifier + ".fileProvider"
                    },
                }, OnUserSelectProfile, OnUserUploadProfile);
            }
            else
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, true, "https://files.example/customHeadIcon/placeholder");
            }
        }

        /// <summary>
        /// Upload result handler. Each path fires an upload or select event, except a success while
        /// UIPersonalize is closed, where BasicMeta handles the saved link instead.
        /// </summary>
        private void OnUserSelectProfile(TGS.SDKFileProfileStatus status, string message, string data)
        {
            D.I?.Info($"OnUserSelectProfile status:{status}, message:{message}, data:{data}");

            var trackerDict = new Dictionary<string, string>()
            {
                {"status", status.ToString()},
                {"message", message},
                {"data", data}
            };
            SdkManager.Instance.TraceApplicationLog("OnUserSelectProfile", trackerDict);
            try
             {
                if (status == TGS.SDKFileProfileStatus.UPLOAD_SUCCESS)
                {
                    string link = "";
                    var responseResult = JsonConvert.DeserializeObject<ResponseJsonResult>(data);
                    if (responseResult != null)
                    {
                        if (responseResult.en != null && !string.IsNullOrEmpty(responseResult.en.visitUrl))
                        {
                            link = responseResult.en.visitUrl;
                        }
                        if (string.IsNullOrEmpty(link) && responseResult.cn != null && !string.IsNullOrEmpty(responseResult.cn.visitUrl))
                        {
                            link = responseResult.cn.visitUrl;
                        }
                    }

                    // UPLOAD_SUCCESS without a usable link in either language is reported as a
                    // failed upload.
                    if (string.IsNullOrEmpty(link))
                    {
                        D.I?.Warn("OnUserSelectProfile UPLOAD_SUCCESS but no visitUrl in data, treat as failure");
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
                        return;
                    }
                    // The link is saved in GamePlayerPrefs before either success path runs.
                    GamePlayerPrefs.Set("OnPickCameraUploadComplete", link);
                    D.I?.Info($"获取头像上传成功=>>>{data}, {link}");
                    // With the personalize window closed no event fires;
                    // BasicMeta.HandleCustomHeadImage is called instead.
                    if (global::UI.WndMgr.Get<global::UI.UIPersonalize>() == null)
                    {
                        D.I?.Info("OnUserSelectProfile UIPersonalize is closed");
                        Logic.G.Player?.GetMeta<Logic.BasicMeta>()?.HandleCustomHeadImage();
                        return;
                    }
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, true, link);
                    return;
                }
                D.I?.Warn("GetUserProfile Error:" + message + ", status:" + status.ToString());

                // A cancel sends the select-complete event; other failures send a failed upload
                // event, some with a tip box.
                switch (status)
                {
                    case TGS.SDKFileProfileStatus.USER_CANCEL:
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserSelectComplete);
                        break;
                    case TGS.SDKFileProfileStatus.UPLOAD_FAILED:
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
                        break;
                    case TGS.SDKFileProfileStatus.RESULT_CHECK_NO_PASS_DEFAULT_SFP_POLITICAL:
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
                        global::UI.UIHelper.ShowMsgBoxSingle(null, "Text_Personalize_Pornographic");
                        break;
                    case TGS.SDKFileProfileStatus.BAD_GET_PRFILE_BEDATA:
                    case TGS.SDKFileProfileStatus.FAIL_AUTH_PROFILE_GET_IMAGE:
                    case TGS.SDKFileProfileStatus.RESULT_CHECK_NO_PASS_DEFAULT_SFP_ILLEGAL_INFORMATION:
                    case TGS.SDKFileProfileStatus.RESULT_FILE_CHECKED_NOT_PASS:
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
                        global::UI.UIHelper.ShowMsgBoxSingle(null, "Text_failed_to_upload_avatar");
                        break;
                    default:
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
                        D.I?.Warn($"OnUserSelectProfile unhandled status:{status}");
                        break;
                }
            }
            catch (System.Exception exception)
            {
                // A parse or handler error is traced and also reported as a failed upload, so
                // listeners still get an outcome.
                D.I?.Error($"OnUserSelectProfile error:{exception}");
                TraceExceptionUtils.TraceWithException("OnUserSelectProfile", exception);
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CustomHeadImageUserUploadComplete, false, "");
            }
        }

        /// <summary>
        /// An empty url fails at once without an SDK call.
        /// </summary>
        public void DownloadImage(string downloadUrl, Action<byte[]> onDownloadSuccess, Action<string> onDownloadFail)
        {
            if (string.IsNullOrEmpty(downloadUrl))
            {
                onDownloadFail?.Invoke("downloadUrl is null");
                return;
            }

            TGS.SDKFileServer.DownloadImage(downloadUrl, (success, message, downloadData) =>
            {
                D.I?.Info($"DownloadImage success: {success}, message: {message}, downloadUrl: {downloadUrl}");
                if (success)
                {
                    onDownloadSuccess?.Invoke(downloadData);
                }
                else
                {
                    onDownloadFail?.Invoke(message);
                }
            });
        }

        /// <summary>
        /// Downloads by player id; on success the byte array in data.data is passed on.
        /// </summary>
        public void DownloadAvatar(long playerId, Action<byte[]> onDownloadSuccess, Action<string> onDownloadFail)
        {
            TGS.SDKFileServer.DownloadAvatar(playerId.ToString(), 0, (success, code, msg, data) =>
            {
                D.I?.Info($"DownloadAvatar success: {success}, code: {code}, msg: {msg}, data: {data}");
                if (success)
                {
                    onDownloadSuccess?.Invoke(data.data);
                }
                else
                {
                    onDownloadFail?.Invoke(msg);
                }
            });
        }

        private void OnUserUploadProfile(long uploaded, long length)
        {
            D.I?.Info($"OnUserUploadProfile uploaded:{uploaded}, length:{length}");
        }
        #endregion

        #region mail
        #region public method
        /// <summary>
        /// 获取邮件内容
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="mailId"></param>
        public void GetMailContent(long mailId, Action<TGS.MailDataEx> callback)
        {
            // Cached content is returned synchronously, with no SDK call and no trace.
            if (mMails.TryGetValue(mailId, out var mailData)) 
            {
                callback?.Invoke(mailData);
                return;
            }
            // Start time for the duration sent with the Get_Mail_Content trace.
            float startTime = UnityEngine.Time.realtimeSinceStartup;
            TGS.SDKMail.GetMailContent(mailId, (success, msg, data) =>
            {
                float duration = UnityEngine.Time.realtimeSinceStartup - startTime;
                var trackerDict = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"mailId", mailId.ToString()},
                    {"duration", $"{duration:F2}"},
                    {"success", $"{success}"},
                    {"msg", msg},
                };
                TraceUserFte("Get_Mail_Content", "get_mail_content", "", trackerDict);
                D.I?.InfoFormat("GetMailContent: mailId: {0}, duration: {1:F2}, success: {2}, msg: {3}, ", mailId, duration, success, msg);
                // A failed fetch returns null and caches nothing, so the next call asks again.
                if (!success)
                {
                    callback?.Invoke(null);
                    return;
                }
                var mailDataEx = new TGS.MailDataEx(data);
                // Cached by data.MailId so later calls for this mail skip the SDK.
                mMails[data.MailId] = mailDataEx;
                callback?.Invoke(mailDataEx);
            });
        }

        /// <summary>
        /// 获取邮件信息
        /// </summary>
        /// <param name="boxId"></param>
        /// <returns></returns>
        public IReadOnlyDictionary<long, TGS.MailBriefEx> GetMailBriefs(int boxId)
        {
            // Unsupported box ids return null. For a supported box an empty dictionary is created
            // and kept when none exists, so the caller holds the same live dictionary that the
            // mail callbacks fill later.
            if (!MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxId))
            {
                D.I?.Error($"GetMailBriefs not support {boxId}");
                return null;
            }
            if (!mMailBriefs.TryGetValue(boxId, out var mailBriefs))
            {
                mailBriefs = new System.Collections.Generic.Dictionary<long, TGS.MailBriefEx>();
                mMailBriefs.Add(boxId, mailBriefs);
            }

            return mailBriefs;
        }

        /// <summary>
        /// 获取个数
        /// </summary>
        /// <param name="boxId"></param>
        /// <returns></returns>
        public int GetBoxUnreadMailNum(int boxId)
        {
            // 0 for a box with no summary yet.
            if (mBoxInfos.TryGetValue(boxId, out var boxInfo))
            {
                return boxInfo.UnReadNum;
            }

            return 0;
        }

        /// <summary>
        /// 获取个数
        /// </summary>
        /// <param name="boxId"></param>
        /// <returns></returns>
        public int GetBoxTotalNum(int boxId)
        {
            if (mBoxInfos.TryGetValue(boxId, out var boxInfo))
            {
                return boxInfo.TotalNum;
            }

            return 0;
        }

        /// <summary>
        /// 设置邮件已读
        /// </summary>
        /// <param name="mailId"></param>
        public void SetReadFlag(long mailId)
        {
            // Wraps the id in a list for SetReadFlags.
            SetReadFlags(new List<long> { mailId });
        }

        /// <summary>
        /// Shares one mail and passes only the success flag to callback.
        /// </summary>
        public void ShareMail(long mailId, Action<bool> callback)
        {
            TGS.SDKMail.ShareMails(new List<long> { mailId }, (success, errorCode, message, data) =>
            {
                D.I?.InfoFormat("ShareMail: success: {0}, errorCode: {1}, message: {2}, data: {3}", success, errorCode, message, data);
                callback?.Invoke(success);
            });
        }

        /// <summary>
        /// A cached shared mail, possibly null from an earlier failed lookup, is returned without
        /// asking the SDK again.
        /// </summary>
        public void ShowShareMail(long mailId, Action<TGS.MailDataEx> callback)
        {
            if (mSharedMails.TryGetValue(mailId, out var mailData))
            {
                callback?.Invoke(mailData);
                return;
            }
            TGS.SDKMail.GetShareMails(new List<long> { mailId }, (success, errorCode, message, data) =>
            {
                D.I?.InfoFormat("GetShareMails: success: {0}, errorCode: {1}, message: {2}, data: {3}", success, errorCode, message, data);
                if (success && data?.Count > 0)
                {
                    var mailDataEx = new TGS.MailDataEx(data[0]);
                    mSharedMails[mailId] = mailDataEx;
                    callback?.Invoke(mailDataEx);
                    return;
                }
                // A failure or an empty result is cached as null.
                mSharedMails[mailId] = null;
                callback?.Invoke(null);
            });
        }

        /// <summary>
        /// 设置邮件已读
        /// </summary>
        /// <param name="mailIds"></param>
        public void SetReadFlags(IReadOnlyList<long> mailIds)
        {
            // Ids go to ReadMails in batches of at most 80. With 200 ids: 80 now, then a call with
            // the other 120 sends 80, then 40; only after the last batch are box counts synced and
            // SetReadFlags fired. A failed batch stops the chain.
            if (mailIds.Count <= 80)
            {
                TGS.SDKMail.ReadMails(new List<long>(mailIds), (success, message, data) =>
                {
                    if (!success)
                    {
                        return;
                    }
                    //服务端会多通知一次邮件变化，这里提前调一次不显示loading
                    SyncBoxInfos();
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.SetReadFlags);
                }, null, true);

                return;
            }

            var handleMailIds = mailIds.Take(80).ToList();
            var nextHandleMailIds = mailIds.Skip(80).ToList();

            TGS.SDKMail.ReadMails(new List<long>(handleMailIds), (success, message, data) =>
            {
                if (!success)
                {
                    return;
                }
                // The next batch is sent only from this callback, so batches run one after
                // another.
                if (nextHandleMailIds.Count > 0)
                {
                    SetReadFlags(nextHandleMailIds);
                }
                else
                {
                    //服务端会多通知一次邮件变化，这里提前调一次不显示loading
                    SyncBoxInfos();
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.SetReadFlags);
                }
            }, null, true);
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        /// <param name="mailId"></param>
        public ErrorCode DeleteMail(long mailId)
        {
            // Single-id form of DeleteMails with the same checks.
            return DeleteMails(new List<long> { mailId });
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        public ErrorCode DeleteMails(List<long> mailIds)
        {
            // All ids are checked before anything is sent: one unknown id, unread cached mail or
            // uncollected attachment fails the whole call with that mail's error and deletes
            // nothing.
            foreach (var mailId in mailIds)
            {
                if (!mMailId2BoxId.ContainsKey(mailId))
                {
                    return ErrCode.ErrCodeMailIsNotExisted;
                }

                // Mails whose content was never fetched are not in mMails and skip the read and
                // attachment checks.
                if (mMails.TryGetValue(mailId, out var mail))
                {
                    if (MailConst.HasAttachment(mail.HasAttachment) && !mail.IsGetAttachment())
                    {
                        return ErrCode.ErrCodeDeletedMailPleaseGetAttachment;
                    }

                    if (!mail.IsRead())
                    {
                        return ErrCode.ErrCodeDeletedMailPleaseRead;
                    }
                }
            }

            // ErrCodeSuccess only means the request was sent; local caches change when the SDK
            // confirms, in HandleMailDeleted.
            TGS.SDKMail.DeleteMails("", mailIds, null, (success, message, data) =>
            {
                if (!success)
                {
                    return;
                }
                HandleMailDeleted(mailIds);
            }, true);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 删除邮件箱中邮件
        /// </summary>
        /// <param name="boxId"></param>
        public ErrorCode DeleteBoxMail(int boxId)
        {
            // Deletes the mails of a box that are read when they have no attachment, or whose
            // attachment has been collected.
            if (!MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxId))
            {
                return ErrCode.ErrCodeMailInvalidBoxId;
            }
            // A box never loaded and a box with no briefs both give
            // ErrCodeDeletedMailBoxIdIsEmpty.
            if (!mMailBriefs.TryGetValue(boxId, out var mailBriefs))
            {
                return ErrCode.ErrCodeDeletedMailBoxIdIsEmpty;
            }
            if (mailBriefs.Count == 0)
            {
                return ErrCode.ErrCodeDeletedMailBoxIdIsEmpty;
            }
            var mailIds = mailBriefs.Where(kv => !MailConst.HasAttachment(kv.Value.HasAttachment) ? kv.Value.IsRead() : kv.Value.IsGetAttachment()).Select(kv => kv.Key).ToList();
            // Nothing deletable counts as success.
            if (mailIds.Count == 0)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            return DeleteMails(mailIds);
        }

        /// <summary>
        /// 获取邮件附件
        /// </summary>
        /// <param name="mailId"></param>
        public ErrorCode GetMailAttachment(long mailId)
        {
            // Checks run on the cached full content, so the mail must have been fetched with
            // GetMailContent first.
            if (!mMails.TryGetValue(mailId, out var mail))
            {
                return ErrCode.ErrCodeMailIsNotExisted;
            }
            if (!MailConst.HasAttachment(mail.HasAttachment))
            {
                return ErrCode.ErrCodeAttachmentIsNone;
            }
            if (mail.IsGetAttachment())
            {
                return ErrCode.ErrCodeMailAlreadyGot;
            }
            // Storage space is checked only when the mail type config has CheckSpace set; a
            // missing config skips the checks.
            var mailType = CMailType.I(mail.MailType);
            if (mailType?.CheckSpace ?? false)
            {
                var mailEndowItemDatas = mail.MailEndowItemDatas;
                // Quantities are summed per item id: two entries of item 5 with 3 and 2 give
                // itemDict[5] = 5.
                Dictionary<int, long> itemDict = new Dictionary<int, long>();
                foreach (var itemData in mailEndowItemDatas)
                {
                    int itemId = itemData.itemID;
                    itemDict[itemId] = itemDict.GetValueOrDefault(itemId) + itemData.num;
                }
                var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
                var temps = new List<(int cfgId, long num, alteria.AddItemDetailInfo addInfo)>(itemDict.Count);
                long shipEquipItemCount = 0;
                long heroEquipItemCount = 0;
                foreach (var (itemId, num) in itemDict)
                {
                    var quality = ItemUtils.GetItemQualityType(itemId);
                    var itemConfigId = ItemUtils.GetItemCfgID(itemId);
                    var itemCfg = CItem.I(itemConfigId);
                    // Ship and hero equipment are counted against their own remaining capacity;
                    // all other items are checked together against storage.
                    if (itemCfg.Type == (int)alteria.ItemType.ItemTypeShipEquip)
                    {
                        shipEquipItemCount += num;
                        continue;
                    }
                    if (itemCfg.Type == (int)alteria.ItemType.ItemTypeHeroEquip)
                    {
                        heroEquipItemCount += num;
                        continue;
                    }
                    temps.Add((itemConfigId, num, new alteria.AddItemDetailInfo() { itemQuality = quality }));
                }
                if (temps.Count > 0)
                {
                    var result = storageMeta.CheckStorageContainEnoughForList(temps);
                    if (result != ErrCodeCommon.ErrCodeSuccess)
                    {
                        return result;
                    }
                }

                if (shipEquipItemCount > 0)
                {
                    var shipMeta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
                    var leftCapacity = shipMeta.GetLeftCapacity();
                    if (shipEquipItemCount > leftCapacity)
                    {
                        return ErrCode.ErrCodeShipEquipStorageNotEnough;
                    }
                }

                if (heroEquipItemCount > 0)
                {
                    var heroMeta = Logic.G.Player.GetMeta<Logic.HeroMeta>();
                    var leftCapacity = heroMeta.GetLeftCapacity();
                    if (heroEquipItemCount > leftCapacity)
                    {
                        return ErrCode.ErrCodeHeroEquipStorageNotEnough;
                    }
                }
            }

            // Only after every check passes is the claim handed to MailMeta.
            Logic.G.Player?.GetMeta<Logic.MailMeta>().GetMailAttachment(mailId);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取邮件附件
        /// </summary>
        /// <param name="boxId"></param>
        public ErrorCode GetAllMailAttachment(int boxId)
        {
            if (!MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxId))
            {
                D.I?.Error($"GetMailBriefs not support {boxId}");
                return ErrCode.ErrCodeMailInvalidBoxId;
            }

            // No local checks besides the box id; MailMeta performs the claim.
            Logic.G.Player?.GetMeta<Logic.MailMeta>().GetAllMailAttachment(boxId);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Applies claimed-attachment flags locally and fires GetMailAttachmentNtf with the
        /// affected ids.
        /// </summary>
        public void OnGetMailAttachments(int boxId, Dictionary<long, int> mailIds)
        {
            // A real box with an empty id map means every mail in that box with an uncollected
            // attachment is marked as got, and those ids fill a new map for the event.
            if (boxId != (int)alteria.MailBoxType.NoMailBoxType && mailIds.Count == 0)
            {
                var mailBriefs = mMailBriefs.GetValueOrDefault(boxId);
                if (mailBriefs == null)
                {
                    return;
                }

                mailIds = new Dictionary<long, int>();
                var sendIds = mailBriefs
                    .Where(kv => MailConst.HasAttachment(kv.Value.HasAttachment) && !kv.Value.IsGetAttachment())
                    .Select(kv => kv.Key);
                foreach (var mailId in sendIds)
                {
                    UpdateMailFlags(mailId, (int)alteria.MailFlag.MailFlagGot);
                    mailIds.Add(mailId, (int)alteria.MailFlag.MailFlagGot);
                }
            }
            else
            {
                // Otherwise each given mail gets the flag the caller supplied.
                foreach (var (mailId, flag) in mailIds)
                {
                    UpdateMailFlags(mailId, flag);
                }
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.GetMailAttachmentNtf, mailIds.Keys.ToList());
        }
        #endregion

        #region private method
        /// <summary>
        /// Follows uniqueID to mail id, then box id, then brief; a missing step or box id 0 gives
        /// null.
        /// </summary>
        public TGS.MailBriefEx GetMailBriefByUniqueID(long uniqueID)
        {
            if (!mUid2MailId.TryGetValue(uniqueID, out var mailId))
            {
                return null;
            }
            // GetValueOrDefault returns 0 for an unknown mail id, and 0 is treated as not found.
            var boxId = mMailId2BoxId.GetValueOrDefault(mailId);
            if (boxId != 0)
            {
                var mailBriefs = mMailBriefs.GetValueOrDefault(boxId);
                if (mailBriefs == null)
                {
                    return null;
                }
                return mailBriefs.GetValueOrDefault(mailId);
            }
            return null;
        }

        #endregion

        #region init
        /// <summary>
        /// Restarts mail for the new session: clears caches, resets the sync flag and retry count,
        /// then registers the SDK callbacks for server status, new mail, sync completion and
        /// deletion.
        /// </summary>
        private void InitMail()
        {
            DeInitMail();
            mSyncBriefComplete = false;
            mRetryNum = 0;
            TGS.SDKMail.Init(ClientID, OnGetMailServerStatus, null, true, OnNewMailArrived, OnMailSyncBriefCompleted, OnMailDeleted);
        }

        /// <summary>
        /// Clears cached titles and local mail state, then deinitializes the SDK mail module.
        /// </summary>
        private void DeInitMail()
        {
            TGS.MailBriefEx.ClearTitles();
            ClearMail();
            TGS.SDKMail.Deinit();
        }

        /// <summary>
        /// mSharedMails is left untouched here.
        /// </summary>
        private void ClearMail()
        {
            mMailBriefs.Clear();
            mBoxInfos.Clear();
            mMailId2BoxId.Clear();
            mMails.Clear();
            mUid2MailId.Clear();
        }

        /// <summary>
        /// Asks every cached brief and mail to refresh for the new language; shared mails may hold
        /// null, hence the null check.
        /// </summary>
        private void NotifyMailLangChanged()
        {
            TGS.MailBriefEx.ClearTitles();
            foreach (var dicts in mMailBriefs.Values)
            {
                foreach (var mailBrief in dicts.Values)
                {
                    mailBrief.OnLangChanged();
                }
            }
            foreach (var mail in mMails.Values)
            {
                mail.OnLangChanged();
            }
            foreach (var mail in mSharedMails.Values)
            {
                mail?.OnLangChanged();
            }
        }

        #endregion
        /// <summary>
        /// False until the first brief sync completes; SyncBoxInfos does nothing while it is false.
        /// </summary>
        bool mSyncBriefComplete = false;

        private void OnGetMailServerStatus(bool success, string message, System.Collections.Generic.Dictionary<string, object> data)
        {
            D.I?.InfoFormat("OnGetMailServerStatus: success: {0}, message: {1}, data: {2}", success, message, data.ToString());
        }

        /// <summary>
        /// Mail pushed by the SDK is turned into briefs, merged, announced, and followed by a box
        /// count refresh.
        /// </summary>
        private void OnNewMailArrived(bool success, string message, List<TGS.MailData> data)
        {
            D.I?.InfoFormat("OnNewMailArrived: success: {0}, message: {1}", success, message);
            if (!success || data == null || data.Count == 0)
            {
                return;
            }
            var vmails = new List<TGS.MailBrief>(data.Count);
            foreach (var i in data)
            {
                vmails.Add(new TGS.MailBrief(i));
            }
            HandleMailBriefData(vmails, true);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.NewMailNtf);
            SyncBoxInfos();
        }

        /// <summary>
        /// The first completion after InitMail clears the caches and loads box info, which then
        /// pages in the briefs; later completions only refresh counts.
        /// </summary>
        private void OnMailSyncBriefCompleted()
        {
            D.I?.Info($"OnMailSyncBriefCompleted");

            if (!mSyncBriefComplete)
            {
                ClearMail();
                TGS.SDKMail.GetBoxInfo(OnGetBoxInfos);
            }
            else
            {
                SyncBoxInfos();
            }
            // Set after the check so the first completion takes the full reload path.
            mSyncBriefComplete = true;
        }

        /// <summary>
        /// On failure retries while mRetryNum is at most 3, giving four retries after the first
        /// call when starting from 0; mRetryNum may already be higher from GetProductList, which
        /// uses the same counter.
        /// </summary>
        private void OnGetBoxInfos(bool success, int errorCode, string message, List<TGS.BoxInfo> boxInfos)
        {
            if (!success)
            {
                if (mRetryNum <= 3)
                {
                    mRetryNum++;
                    TGS.SDKMail.GetBoxInfo(OnGetBoxInfos);
                }
                return;
            }
            if (boxInfos == null || boxInfos.Count == 0)
            {
                return;
            }
            // Caches are cleared again right before the new box infos are stored.
            ClearMail();

            foreach (var boxInfo in boxInfos)
            {
                if (MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxInfo.BoxId))
                {
                    mBoxInfos.Add(boxInfo.BoxId, boxInfo);
                    // The first page asks for at most 100 briefs starting from mail id 0;
                    // OnGetMailBriefList fetches the rest.
                    int num = Math.Min(boxInfo.TotalNum, 100);
                    if (num > 0)
                    {
                        TGS.SDKMail.GetMailBriefList(0, num, boxInfo.BoxId, OnGetMailBriefList);
                    }
                }
            }
        }

        /// <summary>
        /// Pages in one box's briefs. With TotalNum 250: 100 briefs, then 100 more after the last
        /// mail id of that page, then 50, after which the count reaches the total and paging stops.
        /// </summary>
        private void OnGetMailBriefList(bool success, string message, List<TGS.MailBrief> data)
        {
            if (!success || data == null || data.Count == 0)
            {
                D.I?.InfoFormat($"OnGetMailBriefList: success: {success}, message: {message}, data: {data}");
                return;
            }

            // The box is taken from the first brief of the page.
            int boxId = data[0].BoxId;
            int oldCount = 0;

            if (mMailBriefs.TryGetValue(boxId, out var oldData))
            {
                oldCount = oldData.Count;
            }

            var newAddedCount = HandleMailBriefData(data);
            var boxInfo = mBoxInfos[boxId];
            var mailBriefs = mMailBriefs[boxId];
            int currentCount = mailBriefs.Count;

            // 已经拿到所有数据了！
            if (currentCount >= boxInfo.TotalNum)
            {
                return;
            }

            // newAddedCount counts new briefs across the whole page while the difference counts
            // this box only; if some briefs were already cached they differ and paging stops for
            // this box.
            if (newAddedCount != currentCount - oldCount)
            {
                //发生了不知名错误,过滤掉相同id值，但是不是同一个
                D.I?.Error($"OnGetMailBriefList: {boxId} data is invalid {currentCount} {newAddedCount}");
                return;
            }

            // Next page size is the remaining count capped at 100, anchored on the last mail id of
            // this page.
            int num = Math.Min(boxInfo.TotalNum - currentCount, 100);
            if (num <= 0)
            {
                return;
            }
            TGS.SDKMail.GetMailBriefList(data[data.Count - 1].MailId, num, boxId, OnGetMailBriefList);
        }

        /// <summary>
        /// Adds briefs not yet cached and returns how many were new, skipping known mail ids; also
        /// fills the unique-id and box indexes and fires the unique-mail and notify-box events.
        /// </summary>
        private int HandleMailBriefData(List<TGS.MailBrief> data, bool isNew = false)
        {
            if (data == null || data.Count == 0)
            {
                return 0;
            }
            // New briefs of boxes in NOTIFY_BOX_TYPE_SET, grouped so each such box gets one
            // UpdateSpecialBoxMails event.
            Dictionary<int, List<TGS.MailBriefEx>> specialMails = new Dictionary<int, List<TGS.MailBriefEx>>();
            HashSet<long> set = new HashSet<long>();
            int num = 0;
            foreach (var mailBrief in data)
            {
                int boxId = mailBrief.BoxId;
                if (!mMailBriefs.TryGetValue(boxId, out var mailBriefs))
                {
                    mailBriefs = new Dictionary<long, TGS.MailBriefEx>();
                    mMailBriefs.Add(boxId, mailBriefs);
                }
                var mailId = mailBrief.MailId;
                if (mailBriefs.ContainsKey(mailId))
                {
                    D.I?.InfoFormat($"HandleMailBriefData: mailId {mailId} already exists");
                    continue;
                }
                num++;
                var mailDataEx = new TGS.MailBriefEx(mailBrief);
                mailBriefs[mailId] = mailDataEx;
                // Only positive unique ids are indexed and announced.
                if (mailDataEx.UniqueId > 0)
                {
                    mUid2MailId[mailDataEx.UniqueId] = mailId;
                    set.Add(mailDataEx.UniqueId);
                }
                mMailId2BoxId[mailBrief.MailId] = boxId;
                if (MailConst.NOTIFY_BOX_TYPE_SET.Contains(boxId)) 
                {
                    if (!specialMails.TryGetValue(boxId, out var dict)) 
                    {
                        dict = new List<TGS.MailBriefEx>();
                        specialMails[boxId] = dict;
                    }
                    dict.Add(mailDataEx);
                }
            }
            if (set.Count > 0)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.NewUniqueMailsNtf, set);
            }
            if (specialMails.Count > 0)
            {
                foreach (var (boxId, dicts) in specialMails) 
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateSpecialBoxMails, boxId, dicts);
                }
            }

            return num;
        }

        /// <summary>
        /// SDK-side deletions go through the same local cleanup as DeleteMails; a failure is only
        /// logged.
        /// </summary>
        private void OnMailDeleted(bool success, int errorCode, string message, List<long> deleteMailIds)
        {
            D.I?.InfoFormat("OnMailDeleted: mailIds: success: {0}, errorCode: {1}, message: {2}, {3}", success, errorCode, message, string.Join(",", deleteMailIds));
            if (!success)
            {
                return;
            }
            HandleMailDeleted(deleteMailIds);
        }

        /// <summary>
        /// Removes deleted mails from the content cache and all indexes. Ids with no box entry are
        /// skipped, but the event still carries the full list.
        /// </summary>
        private void HandleMailDeleted(List<long> deletedMailIds)
        {
            if (deletedMailIds == null || deletedMailIds.Count == 0)
            {
                return;
            }

            foreach (var mailId in deletedMailIds)
            {
                if (mMailId2BoxId.TryGetValue(mailId, out var boxId))
                {
                    mMails.Remove(mailId);
                    mMailId2BoxId.Remove(mailId);
                    var mailBriefs = mMailBriefs.GetValueOrDefault(boxId);
                    if (mailBriefs != null && mailBriefs.Remove(mailId, out var mailBrief)) 
                    {
                        if (mailBrief.UniqueId > 0)
                        {
                            mUid2MailId.Remove(mailBrief.UniqueId);
                        }
                    }
                }
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DelMailNtf, deletedMailIds);
            SyncBoxInfos();
        }

        /// <summary>
        /// Sets the flag on both the cached content and the brief so list and detail views agree.
        /// </summary>
        private void UpdateMailFlags(long mailId, int flag)
        {
            if (mMails.TryGetValue(mailId, out var mail))
            {
                mail.SetFlag(flag);
            }
            if (!mMailId2BoxId.TryGetValue(mailId, out var boxId))
            {
                return;
            }
            var mailBriefs = mMailBriefs.GetValueOrDefault(boxId);
            if (mailBriefs == null)
            {
                return;
            }
            if (mailBriefs.TryGetValue(mailId, out var mailBrief))
            {
                mailBrief.SetFlag(flag);
            }
        }

        /// <summary>
        /// Fetches box info and fires UnreadMailNumChanged when a known box's unread count changed
        /// or a new box appeared; does nothing before the first brief sync.
        /// </summary>
        private void SyncBoxInfos()
        {
            if (!mSyncBriefComplete)
            {
                return;
            }
            TGS.SDKMail.GetBoxInfo((success, errorCode, message, boxInfos) =>
            {
                if (!success)
                {
                    return;
                }
                // Once dirty, later boxes are still stored but no longer compared.
                bool isDirty = false;
                foreach (var boxInfo in boxInfos)
                {
                    if (mBoxInfos.TryGetValue(boxInfo.BoxId, out var oldBoxInfo))
                    {
                        if (!isDirty)
                        {
                            isDirty = oldBoxInfo.UnReadNum != boxInfo.UnReadNum;
                        }
                    }
                    else
                    {
                        isDirty = true;
                    }
                    // Each returned box is stored, including box ids outside SUPPORT_BOX_TYPE_SET.
                    mBoxInfos[boxInfo.BoxId] = boxInfo;
                }
                if (isDirty)
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UnreadMailNumChanged);
                }
            });
        }
        public void ScreenProtectionSetUp()
        {
            TGS.SDK.AICS.SDKAicsManager.Instance.ScreenProtectionSetUp(() =>
            {
                D.I?.Info("ScreenProtectionSetUp success");
            });
        }

        public void ScreenProtectionClear()
        {
            TGS.SDK.AICS.SDKAicsManager.Instance.ScreenProtectionClear();
        }

        /// <summary>
        /// Keeps a second check from starting while one is running.
        /// </summary>
        private bool mIsSimulatorChecking;

        /// <summary>
        /// True only after a check or a saved result reports an emulator.
        /// </summary>
        public bool IsSimulator => mCheckEmulatorResult == TGS.Foundation.CheckEmulatorResult.IS_EMULATOR;

        /// <summary>
        /// GamePlayerPrefs key holding the last emulator result.
        /// </summary>
        const string IS_SIMULATOR = "NewIsSimulator";

        /// <summary>
        /// Non-Android platforms are set to not emulator. On Android a saved positive result is
        /// reused unless force is set; otherwise a check starts only when none has finished and
        /// none is running.
        /// </summary>
        public void CheckEmulatorAsync(bool force = false)
        {
            D.I?.Info($"CheckEmulatorAsync: {force}");
            if (Application.platform != RuntimePlatform.Android)
            {
                mCheckEmulatorResult = TGS.Foundation.CheckEmulatorResult.NOT_EMULATOR;
                return;
            }

            var isSimulator = GamePlayerPrefs.GetBool(IS_SIMULATOR);
            D.I?.Info($"CheckEmulatorAsync: {force}, {isSimulator}");
            if (!force && isSimulator)
            {
                mCheckEmulatorResult = TGS.Foundation.CheckEmulatorResult.IS_EMULATOR;
                return;
            }

            D.I?.Info($"CheckEmulatorAsync: {force}, {isSimulator}, {mCheckEmulatorResult}， {mIsSimulatorChecking}");
            // Without force an existing result, positive or negative, is kept.
            if (!force && mCheckEmulatorResult != TGS.Foundation.CheckEmulatorResult.NOT_CHECK)
            {
                return;
            }
            if (mIsSimulatorChecking == true)
            {
                return;
            }
            mIsSimulatorChecking = true;
            try
            {
                D.I?.Info($"CheckEmulatorAsync: {force}, {isSimulator}, {mCheckEmulatorResult}， {mIsSimulatorChecking}");
                TGS.Foundation.CheckEmulatorAsync(OnCheckEmulatorCallback);
            }
            catch (System.Exception e)
            {
                D.I?.Error($"CheckEmulatorAsync error: {e}");
                // If starting the check throws, the device is treated as not an emulator and the
                // guard is released.
                mCheckEmulatorResult = TGS.Foundation.CheckEmulatorResult.NOT_EMULATOR;
                mIsSimulatorChecking = false;
            }
        }

        /// <summary>
        /// Stores the result and saves whether it is an emulator, so a positive result skips the
        /// check on later launches.
        /// </summary>
        private void OnCheckEmulatorCallback(TGS.Foundation.CheckEmulatorResult result)
        {
            D.I?.Info("OnCheckEmulatorCallback: " + result.ToString());
            mCheckEmulatorResult = result;
            GamePlayerPrefs.Set(IS_SIMULATOR, IsSimulator);
            mIsSimulatorChecking = false;
        }
        #endregion

        #region pay
        #region private method
        /// <summary>
        /// Chooses provider and config, resets pay state, then initializes the pay SDK for the
        /// current character; on success the product list is requested.
        /// </summary>
        void InitPay()
        {
            InitPayInfo();
            // Runs after InitPayInfo; it resets only counters, the timer and init state, not the
            // provider fields just chosen.
            DeInitPay();
            try
            {
                // The player id is read now and is 0 when no character has been chosen yet.
                TGS.SDKPayV3.Init(ClientID, mPayProvider, GetLoginPlayerID().ToString(), (code, message, data) =>
                {
                    var trackerDict = new Dictionary<string, string>()
                    {
                        {"provider", mPayProvider},
                        {"productGroup", mPayProductGroup},
                        {"code", code.ToString()},
                        {"message", message},
                        {"data", data != null ?  JsonConvert.SerializeObject(data) :  ""},
                    };
                    SdkManager.Instance.TraceApplicationLog("order_init", trackerDict);
                    D.I?.Info($"SDKPayV3.Init code = {code} message = {message} data = {data}  provider = {mPayProvider} group: {mPayProductGroup}");
                    mPayV3ErrorCode = code;
                    mPayV3Msg = message;
                    
                    if (code == TGS.SDKPayV3ErrorCode.SUCCESS) 
                    {
                        D.I?.Info($"SDKPayV3.Init code = {code} message = {message} data = {data}");
                        mPayInitialized = true;
                        GetProductList();
                    }
                    else
                    {
                        D.I?.Error($"[LPay] SDKPayV3 failed to initialize: code={code} msg={message} data={data}");
                        mPayInitialized = false;
                    }
                }, mPayConfig);
            }
            catch (Exception e)
            {
                D.I?.Info($"InitPay Exception: {e}");
            }
        }

        /// <summary>
        /// Cancels a scheduled product list retry and clears the init flag and last SDK code and
        /// message.
        /// </summary>
        void DeInitPay()
        {
            CancelGetProductListTimer();
            mPayInitialized = false;
            mPayRetryTimes = 0;
            mPayV3ErrorCode = 0;
            mPayV3Msg = "";
        }

        /// <summary>
        /// Decides provider, product group, country code, pay config and url scheme from the bundle
        /// and the platform.
        /// </summary>
        void InitPayInfo()
        {
            this.IsRU = TgsConst.IsRuBundleID();
            mCountryCode = "";
            mPayConfig = null;
            mUrlScheme = "";
            var platform = Application.platform;
            var bundId = Application.identifier;
            D.I?.InfoFormat("InitPayInfo {0} {1} {2}", platform, IsRU, bundId);
            // An RU bundle uses the aggregate provider with country code RU on any platform.
            if (IsRU)
            {
                mCountryCode = "RU";
                mPayProvider = "aggregate";
                mPayProductGroup = "aggregate";
            }
            else
            {
                // Otherwise iOS uses ios, Android uses the android provider with product group
                // gplay, and other platforms use aggregate.
                switch (platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        mPayProvider = "ios";
                        mPayProductGroup = "ios";
                        break;
                    case RuntimePlatform.Android:
                        mPayProductGroup = "gplay";
                        mPayProvider = "android";
                        break;
                    default:
                        mPayProvider = "aggregate";
                        mPayProductGroup = "aggregate";
                        break;
                }
            }

            // Only the aggregate provider gets a PayConfig: LIVE with the gold H5 urls on the LIVE
            // environment type, TEST with the beta urls otherwise, plus a pay url scheme built
            // from the bundle id.
            if (mPayProvider == "aggregate")
            {
                var isGold = AppInfos.EnvType == EnvironmentType.LIVE;
                mPayConfig ??= new TGS.PayConfig();
                if (isGold)
                {
                    mPayConfig.PayEnvironment = "LIVE";
                    mPayConfig.H5PayUrls = TgsConst.AggregatePayH5Golds;
                }
                else
                {
                    mPayConfig.PayEnvironment = "TEST";
                    mPayConfig.H5PayUrls = TgsConst.AggregatePayH5Betas;
                }
                mUrlScheme = $"{bundId}://pay";
            }
            D.I?.InfoFormat("InitPayInfo {0} {1} {2} {3} {4} {5}", platform, IsRU, mPayProvider, mPayProductGroup, mPayConfig?.PayEnvironment ?? "", mUrlScheme);
        }

        /// <summary>
        /// Loads the product list from the pay SDK, skipped in the editor and the Windows player; a
        /// failure schedules a retry with a growing delay.
        /// </summary>
        void GetProductList(System.Action onProductListFetched = null)
        {
            if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer) return;

            mIsFetchingProductList = true;
            CancelGetProductListTimer();
            // Once a list has been fetched this returns without calling the SDK, and
            // onProductListFetched is not invoked.
            if (mProductListFetched)
            {
                return;
            }

            TGS.SDKPayV3.GetAllProductListV2(mPayProvider, (code, subCode, msg, data) =>
            {
                try
                {
                    var trackerDict = new Dictionary<string, string>()
                    {
                        {"code", code.ToString()},
                        {"subCode", subCode.ToString()},
                        {"message", msg},
                        {"productGroup", mPayProductGroup},
                        {"provider", mPayProvider}
                    };
                    SdkManager.Instance.TraceApplicationLog("order_get_product_list", trackerDict);
                    mIsFetchingProductList = false;
                    D.I?.Info($"SDKPayV3.GetProductsList code = {code} message = {msg} dataCount = {data?.Count ?? 0} provider = {mPayProvider} group: {mPayProductGroup}");
                    mPayV3ErrorCode = code;
                    mPayV3Msg = msg;
                    if (code == TGS.SDKPayV3ErrorCode.SUCCESS)
                    {
                        if (data == null)
                        {
                            D.I?.Warn("平台后端的商品列表没有配，请去配置或者排查相关问题");
                            return;
                        }
                        // The previous list is replaced only on a success that carries data.
                        mProductItems.Clear();
                        foreach (var d in data)
                        {
                            D.I?.Info($"SDKPayV3.GetProductsList item = {JsonConvert.SerializeObject(d)}");
                            var item = ProductItem.FromDictionary((Dictionary<string, object>)d);
                            mProductItems[item.ProductID] = item;
                        }
                        mProductListFetched = true;
                        onProductListFetched?.Invoke();
                    }
                    else
                    {
                        D.I?.Error($"[LPay] SDKPayV3 failed to get product list: code={code} msg={msg} data={data}");
                        // Retries stop once mRetryNum reaches 5; the counter is the same one the
                        // mail box-info retry advances.
                        if (mRetryNum >= 5)
                        {
                            D.I?.Error($"[LPay] SDKPayV3 failed to get product list: retry times exceed {5}");
                            return;
                        }
                        mRetryNum++;
                        // The delay is mRetryNum times RETRY_INTERVAL: 10000 for the first retry
                        // from 0, then 20000, up to 50000 for the fifth. The retry call passes no
                        // callback.
                        var delay = (int)mRetryNum * RETRY_INTERVAL;
                        mGetProductListTimer = Logic.G.Timer.AddTimer(delay, _ =>
                        {
                            GetProductList();
                        });
                    }
                }
                catch (Exception e)
                {
                    // An exception while handling the result is traced under the same event name
                    // and schedules no retry.
                    D.I?.Error($"SDKPayV3.GetProductsList Exception: {e}");
                    var trackerDict = new Dictionary<string, string>()
                    {
                        {"code", code.ToString()},
                        {"message", $"{msg}_{e}"},
                    };
                    SdkManager.Instance.TraceApplicationLog("order_get_product_list", trackerDict);
                }
            }, mPayProductGroup);
        }
        #endregion

        #region public method
        public ProductItem GetProductItem(string productId)
        {
            return mProductItems.GetValueOrDefault(productId);
        }

        /// <summary>
        /// Buys one unit of productId. Without a pay token it fails at once with
        /// ErrCodePayTokenIsNone and the pay-failed window; otherwise UIReconnect stays open until
        /// the SDK answers.
        /// </summary>
        public void BuyProduct(string productId, BuyProductExtension extension, Action<ErrorCode, string> onItemBought)
        {
            var strExtension = JsonConvert.SerializeObject(extension);

            // The token comes from the ISdkInfoProvider given to Init and is empty when none was
            // given.
            var payToken = mSdkInfoProvider?.PayToken ?? "";
            if (string.IsNullOrEmpty(payToken))
            {
                D.I?.Error("[LPay] BuyProduct failed: payToken is null");
                onItemBought?.Invoke(ErrCode.ErrCodePayTokenIsNone, "");
                ShowPayFailedConfirm(TGS.SDKPayV3ErrorCode.ARGUMENTS_ERROR, "payToken is null");
                var trackerDict = new Dictionary<string, string>()
                {
                    {"provider", mPayProvider},
                    {"productGroup", mPayProductGroup},
                    {"code", mPayV3ErrorCode.ToString()},
                    {"message", "payToken is null"},
                    {"productId", productId},
                    {"extensionInfo", strExtension},
                };
                SdkManager.Instance.TraceApplicationLog("order_buy", trackerDict);
                return;
            }

            global::UI.WndMgr.Show<global::UI.UIReconnect>();

            TGS.SDKPayV3.BuyItemV2(new TGS.BuyItemInfo
            {
                ClientID = ClientID,
                AccountID = GetAccountID().ToString(),
                ServerID = GetLoginServerID().ToString(),
                Provider = mPayProvider,
                PayToken = payToken,
                ProductID = productId,
                Quantity = "1", //购买的商品个数,给“1”
                CPProduct = productId, //CP订单对应的商品ID
                CharacterID = GetLoginPlayerID().ToString(), //角色id,Advance版本必填,其它版本如果平台配置了下单校验,此字段也必填
                ExtensionInfo = strExtension,
                CountryCode = mCountryCode,
                UrlScheme = mUrlScheme
            }, (code, subCode, msg, data) =>
            {
                var trackerDict = new Dictionary<string, string>()
                {
                    {"productGroup", mPayProductGroup},
                    {"provider", mPayProvider},
                    {"code", code.ToString()},
                    {"subCode", subCode.ToString()},
                    {"message", msg},
                    {"productId", productId},
                    {"extensionInfo", strExtension},
                };
                SdkManager.Instance.TraceApplicationLog("order_buy", trackerDict);
                global::UI.WndMgr.Hide<global::UI.UIReconnect>();
                D.I?.Info($"BuyProduct result: code: {code} msg: {msg} data: {data} extension: {strExtension} subCode: {subCode}  provider: {mPayProvider} group: {mPayProductGroup}");
                // Result mapping: SUCCESS gives ErrCodeSuccess; USER_CANCELED gives
                // ErrCodePayFailed with an empty message and no window; any other code gives
                // ErrCodePayFailed with code_msg and the pay-failed window.
                var errorCode = ErrCode.ErrCodePayFailed;
                string errorMsg = "";
                //苹果是取消了支付却还是返回支付成功，所以用code=-2导致支付消耗界面一直显示，所以要把-2情况单独处理
                if (code == TGS.SDKPayV3ErrorCode.SUCCESS)
                {
                    errorCode = ErrCodeCommon.ErrCodeSuccess;
                }
                else if (code != TGS.SDKPayV3ErrorCode.USER_CANCELED)
                {
                    errorMsg = $"{code}_{msg}";
                    ShowPayFailedConfirm(code, msg);
                }
                // For the aggregate provider a SUCCESS result is passed on as ErrCodePayFailed
                // with an empty message.
                if (mPayProvider == "aggregate" && code == TGS.SDKPayV3ErrorCode.SUCCESS)
                {
                    errorCode = ErrCode.ErrCodePayFailed;
                    errorMsg = "";
                }
                onItemBought?.Invoke(errorCode, errorMsg);
            },
                mPayProductGroup //商品对应的组
            );
        }

        //购买失败通用弹框处理
        public void ShowPayFailedConfirm(TGS.SDKPayV3ErrorCode code, string msg)
        {
            // Picks the iOS tip text on iPhone and the generic one elsewhere.
            var tips = "Text_Pay_Failed_Tips";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                tips = "Text_Pay_Failed_Apple_Tips";
            }

            global::UI.WndMgr.Show<global::UI.UIPayFailed>(new global::UI.UIPayFailedData()
            {
                tips = tips,
                code = code.ToString(),
                type = "pay",
                msg = msg,
            });
        }

        /// <summary>
        /// Timer id 0 means no retry is scheduled.
        /// </summary>
        void CancelGetProductListTimer()
        {
            if (mGetProductListTimer > 0)
            {
                Logic.G.Timer.DelTimer(mGetProductListTimer);
                mGetProductListTimer = 0;
            }
        }
        #endregion
        #region private members
        private bool IsRU;
        private string mPayProvider;
        private string mPayProductGroup;
        bool mPayInitialized = false;
        bool mProductListFetched = false;
        bool mIsFetchingProductList = false;
        long mGetProductListTimer = 0;

        /// <summary>
        /// Last code and message from pay init or the product list call, included in BuyProduct's
        /// trace.
        /// </summary>
        TGS.SDKPayV3ErrorCode mPayV3ErrorCode = 0;
        string mPayV3Msg = "";
        string mCountryCode;
        TGS.PayConfig mPayConfig;
        string mUrlScheme;
        private int mPayRetryTimes;
        private const int MAX_RETRY_TIMES = 5;
        /// <summary>
        /// Multiplied by mRetryNum to give the product list retry delay.
        /// </summary>
        private const int RETRY_INTERVAL = 10000;
        #endregion
        #endregion

        #region push
        #region public method
        //屏蔽信息推送
        public bool IsBlockPushTag(string tag)
        {
            // Tags blocked through SetBlockListMessageTagEnable or loaded at login.
            return mBlockListMessageTags.Contains(tag);
        }
        //增加推送
        public int ScheduleNotification(int marqueeCfgID, long deliveryTime, List<string> titleArgs = null, List<string> contentArgs = null)
        {
            // Returns 0 and schedules nothing when the config is missing or not a local push, the
            // time is not in the future, or the tag is blocked; otherwise returns the new
            // notification id.
            var marquee = CMarqueeRuntips.I(marqueeCfgID);
            if (marquee == null || marquee.PushType != (int)alteria.MarqueePushType.MarqueePushTypeLocalPush)
            {
                D.I?.ErrorFormat("SendPushMessage: invalid marqueeCfgID: {0}", marqueeCfgID);
                return 0;
            }
            // deliveryTime is compared with GameTime.Time, and their difference is later added to
            // the local clock as milliseconds.
            long currentTime = GameTime.Time;
            if (deliveryTime <= currentTime)
            {
                D.I?.InfoFormat("ScheduleNotification: expired marqueeCfgID: {0}", marqueeCfgID);
                return 0;
            }

            // The tag comes from the notify setting of the marquee's NotifyType and is empty when
            // NotifyType is 0 or less.
            var tag = "";
            if (marquee?.NotifyType > 0)
            {
                tag = CNotifySetting.I(marquee.NotifyType)?.TagName ?? "";
            }
            if (!string.IsNullOrEmpty(tag) && mBlockListMessageTags.Contains(tag))
            {
                D.I?.InfoFormat("ScheduleNotification: blockList marqueeCfgID: {0}", marqueeCfgID);
                return 0;
            }

            // Each arg is a localization key fed into the localized format string; if formatting
            // throws, the title stays empty and scheduling continues.
            string title = string.Empty;
            if (titleArgs?.Count > 0)
            {
                try
                {
                    object[] args = new object[titleArgs.Count];
                    for (int i = 0; i < titleArgs.Count; i++)
                    {
                        args[i] = GARBEZO.Localization.LocalizationMgr.Get(titleArgs[i]);
                    }
                    title = GARBEZO.Localization.LocalizationMgr.Format(marquee.MarqueeTitle, args);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("ScheduleNotification: marqueeCfgID: {0} e: {1}", marqueeCfgID, e);
                }
            }
            else
            {
                title = GARBEZO.Localization.LocalizationMgr.Get(marquee.MarqueeTitle);
            }

            string content = String.Empty;
            if (contentArgs?.Count > 0)
            {
                try
                {
                    object[] args = new object[contentArgs.Count];
                    for (int i = 0; i < contentArgs.Count; i++)
                    {
                        args[i] = GARBEZO.Localization.LocalizationMgr.Get(contentArgs[i]);
                    }
                    content = GARBEZO.Localization.LocalizationMgr.Format(marquee.MarqueeContent, args);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("SendPushMessage: marqueeCfgID: {0} e: {1}", marqueeCfgID, e);
                }
            }
            else
            {
                content = GARBEZO.Localization.LocalizationMgr.Get(marquee.MarqueeContent);
            }

            var now = DateTime.Now;
            // The delay is added to the local clock: with currentTime 1000 and deliveryTime 61000
            // the notification fires 60000 ms, one minute, from now.
            var triggerTime = now.AddMilliseconds(deliveryTime - currentTime);

            // 自己生成的id，怕用0的不多
            var triggerId = Math.Abs(now.ToString("yyMMddHHmmssffffff").GetHashCode());

            D.I?.InfoFormat("ScheduleNotification: title: {0}, content: {1}, deliveryTime: {2}, uniqueID: {3}", title, content, GameTime.GetUtcDateTime(deliveryTime), triggerId);
            var notification = new Unity.Notifications.Notification()
            {
                Title = title,
                Text = content,
                Identifier = triggerId
            };
            GameNotificationsManager.Instance.ScheduleNotification(new GameNotification(notification), triggerTime);
            // Passing this id to CancelNotification removes the notification again.
            return triggerId;
        }

        // 取消推送
        public void CancelNotification(int id)
        {
            // 0 is what ScheduleNotification returns when nothing was scheduled, so it is ignored.
            if (id == 0)
            {
                return;
            }
            D.I?.InfoFormat("CancelNotification: id: {0}", id);
            GameNotificationsManager.Instance.CancelNotification(id);
        }

        // 取消所有推送
        public void CancelAllNotifications()
        {
            GameNotificationsManager.Instance.CancelAllNotifications();
        }

        #endregion

        #region move to logo initialize

        bool mRegisterDefaultNotificationChannel = false;
        /// <summary>
        /// Called from Init; the flag in RegisterDefaultNotificationChannel lets the manager
        /// initialize at most once per instance.
        /// </summary>
        void InitPush()
        {
            RegisterDefaultNotificationChannel();
        }

        void RegisterDefaultNotificationChannel()
        {
            if (mRegisterDefaultNotificationChannel)
            {
                return;
            }
            mRegisterDefaultNotificationChannel = true;

            GameNotificationsManager.Instance.Initialize();
        }

        void UpdatePush()
        {
            GameNotificationsManager.Instance.Update();
        }

        /// <summary>
        /// Opens the notification settings through the notifications manager.
        /// </summary>
        public void OpenNotificationSettings()
        {
            GameNotificationsManager.Instance.OpenNotificationSettings();
        }

        #endregion
        #region private members
        HashSet<string> mBlockListMessageTags = new HashSet<string>();
        #endregion

        /// <summary>
        /// Updates the local set, then sends the whole set joined by commas to the SDK; the SDK
        /// result is only logged.
        /// </summary>
        public void SetBlockListMessageTagEnable(string tag, bool enable)
        {
            if (enable)
            {
                mBlockListMessageTags.Add(tag);
            }
            else
            {
                mBlockListMessageTags.Remove(tag);
            }
            var tags = string.Join(",", mBlockListMessageTags);
            TGS.SDKPush.SetBlockListMessageTags(tags, (success, message, data) =>
            {
                D.I?.InfoFormat("SetBlockListMessageTagEnable: success: {0}, message: {1}, data: {2} tags: {3}", success, message, data, tags);
            });
        }

        /// <summary>
        /// Reloads the block list at login: the set is cleared first, then filled from the
        /// comma-separated message_tags value when the SDK answers.
        /// </summary>
        private void GetGetBlockListMessageTags()
        {
            mBlockListMessageTags.Clear();

            TGS.SDKPush.GetBlockListMessageTags((success, message, content) =>
            {
                if (success)
                {
                    D.I?.InfoFormat("GetBlockListMessageTags: message: {0} content: {1}", message, content);
                    var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
                    var tags = dict.GetValueOrDefault("message_tags") as string;
                    if (!string.IsNullOrEmpty(tags))
                    {
                        mBlockListMessageTags.UnionWith(tags.Split(','));
                    }
                }
                else
                {
                    D.I?.InfoFormat("GetGetBlockListMessageTags: message: {0}", message);
                }
            });
        }
        #endregion

        #region sensitive_filter
        /// <summary>
        /// Checks a nickname with the chat filter. Returns success without a request when filtering
        /// is disabled or the name is empty; a failed request or an unexpected code counts as
        /// sensitive, and each failure pops a tip.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<ErrorCode> FilterNickName(string name)
        {
            if (!Logic.ClientConst.ENABLE_SENSITIVE_FILTER)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            if (string.IsNullOrEmpty(name))
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            var task = new Cysharp.Threading.Tasks.UniTaskCompletionSource<ErrorCode>();
            sdktgs.Runtime.Chat.SDKChat.FilterText(name, "Names", (requestSucceed, errorCode, errMsg, data) =>
            {
                D.I?.InfoFormat("FilterNickName: {0} {1} {2} {3} {4}", name, requestSucceed, errorCode, errMsg, data);
                if (requestSucceed)
                {
                    // Only code 2000 with data is read as a checked result; the checks go in
                    // order: listed sensitive words, advertisement, then toxic or altered content.
                    if (errorCode == 2000 && data != null)
                    {
                        var sensitiveWords = data.SensitiveWords;
                        if (sensitiveWords != null && sensitiveWords.Count > 0)
                        {
                            // The tip names the first listed sensitive word.
                            var errTips = GARBEZO.Localization.LocalizationMgr.Format("Text_Contains_Sensittive_Words_Tips", data.SensitiveWords[0]);
                            SetFilterNameTaskResult(task, ErrCode.ErrCodeFilterWordContainsSensitiveWords, errTips);
                            return;
                        }
                        if (data.IsNlpAdvertisement)
                        {
                            SetFilterNameTaskResult(task, ErrCode.ErrCodeFilterWordAdvertisement);
                            return;
                        }
                        if (data.IsNlpToxic || !data.AfterFilterContent.Equals(data.OriginContent))
                        {
                            SetFilterNameTaskResult(task, ErrCode.ErrCodeFilterNameSensitive);
                            return;
                        }
                        // 返回成功，任务结果设置为成功
                        SetFilterNameTaskResult(task, ErrCodeCommon.ErrCodeSuccess);
                    }
                    else
                    {
                        SetFilterNameTaskResult(task, ErrCode.ErrCodeFilterWordSensitive);
                    }
                }
                else
                {
                    SetFilterNameTaskResult(task, ErrCode.ErrCodeFilterWordSensitive);
                }
            });
            return await task.Task;
        }

        /// <summary>
        /// For any non-success code pops the custom tip, or the localized error text when none is
        /// given, then completes the task.
        /// </summary>
        private void SetFilterNameTaskResult(Cysharp.Threading.Tasks.UniTaskCompletionSource<ErrorCode> task, ErrorCode errorCode, string errTips = "")
        {
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                global::UI.UIHelper.PopTips(string.IsNullOrEmpty(errTips) ? GARBEZOExtension.MessageMgrEx.GetErrorCodeLocalization((int)errorCode) : errTips);
            }
            task.TrySetResult(errorCode);
        }

        /// <summary>
        /// Like FilterNickName but also returns text: the original on success, the filtered text
        /// when the filter changed it, and an empty string on other failures.
        /// </summary>
        public async Cysharp.Threading.Tasks.UniTask<(ErrorCode, string)> FilterWords(string words)
        {
            if (!Logic.ClientConst.ENABLE_SENSITIVE_FILTER)
            {
                return (ErrCodeCommon.ErrCodeSuccess, words);
            }
            if (string.IsNullOrEmpty(words))
            {
                return (ErrCodeCommon.ErrCodeSuccess, words);
            }
            var task = new Cysharp.Threading.Tasks.UniTaskCompletionSource<(ErrorCode, string)>();
            // Uses the same Names filter category as FilterNickName.
            sdktgs.Runtime.Chat.SDKChat.FilterText(words, "Names", (requestSucceed, errorCode, errMsg, data) =>
            {
                D.I?.InfoFormat("FilterWords: {0} {1} {2} {3} {4}", words, requestSucceed, errorCode, errMsg, data);
                if (requestSucceed)
                {
                    if (errorCode == 2000 && data != null)
                    {
                        var sensitiveWords = data.SensitiveWords;
                        if (sensitiveWords != null && sensitiveWords.Count > 0)
                        {
                            var errTips = GARBEZO.Localization.LocalizationMgr.Format("Text_Contains_Sensittive_Words_Tips", data.SensitiveWords[0]);
                            SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordContainsSensitiveWords, "", errTips);
                            return;
                        }
                        if (data.IsNlpAdvertisement)
                        {
                            SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordAdvertisement, "");
                            return;
                        }
                        if (data.IsNlpToxic)
                        {
                            // NLP检测到发送的文字内容包含政治敏感信息时，该字符串为空并提示信息内容含有政治敏感信息
                            SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordSensitive, "");
                            return;
                        }
                        // Altered content is returned in its filtered form together with
                        // ErrCodeFilterWordSensitive.
                        if (!data.AfterFilterContent.Equals(data.OriginContent))
                        {
                            SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordSensitive, data.AfterFilterContent);
                            return;
                        }
                        // 返回成功，任务结果设置为成功
                        SetFilterWordsTaskResult(task, ErrCodeCommon.ErrCodeSuccess, words);
                    }
                    else
                    {
                        SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordSensitive, "");
                    }
                }
                else
                {
                    SetFilterWordsTaskResult(task, ErrCode.ErrCodeFilterWordSensitive, "");
                }
            });
            return await task.Task;
        }

        /// <summary>
        /// Same tip logic as SetFilterNameTaskResult; the content is returned with the code.
        /// </summary>
        private void SetFilterWordsTaskResult(Cysharp.Threading.Tasks.UniTaskCompletionSource<(ErrorCode, string)> task, ErrorCode errorCode, string content, string errTips = "")
        {
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                global::UI.UIHelper.PopTips(string.IsNullOrEmpty(errTips) ? GARBEZOExtension.MessageMgrEx.GetErrorCodeLocalization((int)errorCode) : errTips);
            }
            task.TrySetResult((errorCode, content));
        }
        #endregion

        #region translation
        /// <summary>
        /// Builds the translation target lists for the new session.
        /// </summary>
        private void InitTranslation()
        {
            InitLanguageMap();
        }
        /// <summary>
        /// Only the per-player target list is cleared here.
        /// </summary>
        void DeInitTranslation()
        {
            PerDestinationLanguages.Clear();
        }
        /// <summary>
        /// Translates into the player's language by default; bPer false uses the group language
        /// list instead.
        /// </summary>
        public void TranslateMessage(string message, TGS.TranslationResponse callback, bool bPer = true)
        {
            D.I?.Assert(message != null);
            Request(message, callback, bPer);
        }

        public string GetCurrentLanguage()
        {
            return CurrentLanguage;
        }

        /// <summary>
        /// Maps a lower-case game language key to a translation language code, building the map on
        /// first use; an unknown key gives null.
        /// </summary>
        public string GetKey(string srcKey)
        {
            if (LanguageKeyMap.Count == 0)
            {
                InitKeyMap();
            }

            LanguageKeyMap.TryGetValue(srcKey, out var key);
            return key;
        }

        /// <summary>
        /// Fixed map from game language keys to translation codes; several keys map to en.
        /// </summary>
        void InitKeyMap()
        {
            LanguageKeyMap[DEFAULT_TRANSLATE_LANG] = DEFAULT_TRANSLATE_LANG;
            LanguageKeyMap["cn"] = "zh_CN";
            LanguageKeyMap["zh"] = "zh-TW";
            LanguageKeyMap["ar"] = "ar";
            LanguageKeyMap["de"] = "de";
            LanguageKeyMap["fr"] = "fr";
            LanguageKeyMap["jd"] = "en";
            LanguageKeyMap["jp"] = "en";
            LanguageKeyMap["kr"] = "ko";
            LanguageKeyMap["po"] = "en";
            LanguageKeyMap["ru"] = "ru";
            LanguageKeyMap["sp"] = "sp";
            LanguageKeyMap["th"] = "th";
            LanguageKeyMap["tr"] = "tr";
            LanguageKeyMap["vi"] = "vi";
            LanguageKeyMap["id"] = "id";
            LanguageKeyMap["ua"] = "uk";
        }

        /// <summary>
        /// Rebuilds both target lists: the per-player list holds the mapped current language or
        /// stays empty when it is unmapped; the group list maps each entry of SetChangeLanguageList
        /// and skips unknown ones.
        /// </summary>
        void InitLanguageMap()
        {
            if (LanguageKeyMap.Count == 0)
            {
                InitKeyMap();
            }
            PerDestinationLanguages.Clear();
            // Lowered so that, for example, KR matches the kr key and becomes ko.
            var lang = GARBEZO.Localization.LocalizationMgr.CurrentLanguage.ToLower();
            if (LanguageKeyMap.TryGetValue(lang, out var key))
            {
                PerDestinationLanguages.Add(key);
            }
            GroupDestinationLanguages.Clear();
            foreach (var key1 in CConstCfg.Instance.SetChangeLanguageList)
            {
                if (LanguageKeyMap.TryGetValue(key1, out var key2))
                {
                    GroupDestinationLanguages.Add(key2);
                }
            }
        }

        public void RefreshLanguage()
        {
            InitLanguageMap();
        }

        readonly Dictionary<string, string> LanguageKeyMap = new Dictionary<string, string>();
        readonly List<string> PerDestinationLanguages = new List<string>();
        readonly List<string> GroupDestinationLanguages = new List<string>();
        /// <summary>
        /// bPer chooses between the player's language list and the group list.
        /// </summary>
        private void Request(string source, TGS.TranslationResponse response, bool bPer = false)
        {
            TGS.TranslationRequest request = new TGS.TranslationRequest()
            {
                sourceText = source,
                destinationLanguages = bPer ? PerDestinationLanguages : GroupDestinationLanguages
            };
            TGS.TranslationManager.Instance.Request(request, response);
        }

        /// <summary>
        /// Translation code of the current game language, en when it has no mapping; kr gives ko.
        /// </summary>
        string CurrentLanguage
        {
            get
            {
                var cl = GARBEZO.Localization.LocalizationMgr.CurrentLanguage.ToLower();
                var key = GetKey(cl);
                if (!string.IsNullOrEmpty(key))
                {
                    return key;
                }
                return DEFAULT_TRANSLATE_LANG;
            }
        }

        /// <summary>
        /// Fallback translation language, also a key in LanguageKeyMap that maps to itself.
        /// </summary>
        const string DEFAULT_TRANSLATE_LANG = "en";
        #endregion
    }
}
