// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKFileServer, the SDK's file service. Images are
// downloaded from the URL given (real HTTP); there is no file server for avatars here, and no image picker, so a
// profile-picture selection ends as cancelled.
using System;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace TGS
{
    public static class SDKFileServer
    {
        public enum FileCheckProvider
        {
            GoogleCloud,
        }

        public enum FileCheckType
        {
            Normal,
            DEFAULT_SFP,
        }

        /// <summary>What DownloadAvatar hands back: the file's bytes.</summary>
        public class DownloadData
        {
            public byte[] data;
        }

        /// <summary>onSelect(status, message, data); onUpload(uploaded, length) while uploading.</summary>
        public static void SelectUserProfile(ProfileUpload.UserProfileConfig config, Action<SDKFileProfileStatus, string, string> onSelect, Action<long, long> onUpload)
        {
            onSelect?.Invoke(SDKFileProfileStatus.USER_CANCEL, "no image picker here", string.Empty);
        }

        /// <summary>callback(success, message, bytes).</summary>
        public static void DownloadImage(string url, Action<bool, string, byte[]> callback)
        {
            DownloadAsync(url, callback).Forget();
        }

        /// <summary>callback(success, code, message, data).</summary>
        public static void DownloadAvatar(string playerId, int size, Action<bool, int, string, DownloadData> callback)
        {
            callback?.Invoke(false, 404, "no file server here for the avatar of " + playerId, null);
        }

        static async UniTaskVoid DownloadAsync(string url, Action<bool, string, byte[]> callback)
        {
            using var www = UnityWebRequest.Get(url);
            try
            {
                await www.SendWebRequest();
            }
            catch (Exception)
            {
                // The failure is read from the request's result below.
            }
            var ok = www.result == UnityWebRequest.Result.Success;
            callback?.Invoke(ok, ok ? "ok" : $"{url}: {www.result} {www.error}", ok ? www.downloadHandler.data : null);
        }
    }
}
