/*
 * Downloads avatar images and caches the decoded textures by url, with a reference count and an
 * expiry time for each. LoadUrl merges requests for the same url into one pending LoadUrlData,
 * which holds one callback per image. When the bytes arrive, the LoadedData setter decodes them,
 * puts the texture on each registered image, records it through AddHeadIconData and invokes the
 * callbacks. The url then leaves the pending table. Cached entries are pruned only when the cache
 * holds more than 50 of them, and only entries with no references whose expiry has passed are
 * removed.
 */
using GameCommon;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;

namespace Logic
{
    public class HeadIconManage : Singleton<HeadIconManage>
    {
        /// <summary>
        /// This is added to GameTime.Time to get an entry's expiry.
        /// </summary>
        private const int LOAD_TIME_CD = 600000;
        
        /// <summary>
        /// New entries get an extra random 1000 to 60000, so entries added together expire at
        /// different times.
        /// </summary>
        private const int MAX_RANDOM_TIME = 60000;

        /// <summary>
        /// Pruning runs only once the cache holds more entries than this.
        /// </summary>
        private const int TMP_LOAD_MAX_NUM = 50;
        
        private Dictionary<string, HeadIconData> mTmpHeadIcons = new();

        private readonly Dictionary<string, LoadUrlData> mOnLoadUrlDic = new();
        public class HeadIconData
        {
            public Texture2D textureData;
            /// <summary>
            /// This holds the expiry time: pruning may drop the entry once GameTime.Time passes it.
            /// </summary>
            public long loadTime;
            public int refNum;
        }
        
        public HeadIconData AddHeadIconData(string urlKey, Texture2D spriteData)
        {
            // A url that is already cached gains a reference, gets the new texture, and has its
            // expiry reset without the random part. Because FireEvent calls this once per image,
            // three images waiting on one url leave refNum at 3.
            if (mTmpHeadIcons.TryGetValue(urlKey, out var iconData))
            {
                iconData.refNum++;
                iconData.textureData = spriteData;
                iconData.loadTime = GameTime.Time + LOAD_TIME_CD;
                return iconData;
            }

            HeadIconData headIcon = new HeadIconData()
            {
                textureData = spriteData,
                refNum = 1,
                loadTime = GameTime.Time + LOAD_TIME_CD + UnityEngine.Random.Range(1000, MAX_RANDOM_TIME)
            };
            mTmpHeadIcons[urlKey] = headIcon;
            ClearCache();
            return headIcon;
        }

        public void RemoveHeadIconData(string urlKey)
        {
            // This overload drops the entry whatever its refNum is.
            mTmpHeadIcons.Remove(urlKey);
        }

        public void RemoveHeadIconData(string urlKey , GARBEZOSpriteRawImage rawImage)
        {
            // The image's callback is removed from any pending download first, so a download still
            // running will not set this image's texture. This happens even when the url is not
            // cached.
            RemoveHeadIconRawImage(urlKey, rawImage);
            if (!mTmpHeadIcons.TryGetValue(urlKey, out var iconData))
            {
                return;
            }

            iconData.refNum--;
            // Reaching zero only triggers a prune attempt. The entry stays until the count exceeds
            // 50 and its expiry has passed.
            if (iconData.refNum <= 0)
            {
                ClearCache();
            }
        }
        
        public Texture2D GetHeadIconData(string urlKey)
        {
            if (mTmpHeadIcons.TryGetValue(urlKey, out var iconData))
            {
                // Every cache hit counts as a reference. The count goes down again only through
                // RemoveHeadIconData with an image.
                iconData.refNum++;
                return iconData.textureData;
            }

            return null;
        }

        private void RemoveHeadIconRawImage(string url , GARBEZOSpriteRawImage rawImage)
        {
            if (mOnLoadUrlDic.TryGetValue(url, out var loadUrlData))
            {
                loadUrlData.RemoveCallback(rawImage);
            }
        }

        private void ClearCache()
        {
            if (mTmpHeadIcons.Count <= TMP_LOAD_MAX_NUM)
            {
                return;
            }
            
            // Keys are collected first because removing entries from a Dictionary while
            // enumerating it throws.
            HashSet<string> removeList = new HashSet<string>();
            var curTime = GameTime.Time;
            foreach (var curItem in mTmpHeadIcons)
            {
                if (curItem.Value.refNum <= 0 && curItem.Value.loadTime < curTime)
                {
                    removeList.Add(curItem.Key);
                }
            }

            foreach (var curKey in removeList)
            {
                mTmpHeadIcons.Remove(curKey);
            }
        }
        
        public LoadUrlData LoadUrl(long playerId, [NotNull] string url, GARBEZOSpriteRawImage image, Action<bool> success)
        {
            // A null or empty url, or a null image, returns null and starts no download.
            if (string.IsNullOrEmpty(url) || image == null)
            {
                return null;
            }

            // The url is already downloading, so this image joins the pending request instead of
            // starting another download.
            if (mOnLoadUrlDic.TryGetValue(url, out var headIconData))
            {
                headIconData.AddCallback(image, success);
                return headIconData;
            }

            var curLoadData = new LoadUrlData()
            {
                LoadUrl = url,
                PlayerID = playerId
            };
            curLoadData.AddCallback(image, success);

            mOnLoadUrlDic.Add(url, curLoadData);
            
            D.I?.Info("头像Load：" + url);

            LoadUrlDo(curLoadData);
            return curLoadData;
        }

        private void LoadUrlDo(LoadUrlData loadUrlData)
        {
            Action<byte[]> onSucc = data =>
            {
                D.I?.Info($"下载{loadUrlData.PlayerID} {loadUrlData.LoadUrl}头像成功");
                // Setting LoadedData runs the callbacks synchronously, before the url is removed
                // from the pending table.
                loadUrlData.Loaded = true;
                loadUrlData.LoadedData = data;
                // The url leaves the pending table on success and on failure, so a later request
                // for that url after a failure starts a new download.
                mOnLoadUrlDic.Remove(loadUrlData.LoadUrl);
            };

            Action<string> errCall = errorMsg =>
            {
                D.I?.Warn($"下载{loadUrlData.PlayerID} {loadUrlData.LoadUrl} 头像失败{errorMsg}",true);
                mOnLoadUrlDic.Remove(loadUrlData.LoadUrl);
            };

            var url = loadUrlData.LoadUrl;
            var playerId = loadUrlData.PlayerID;
            
            D.I?.Info($"开始下载头像{playerId} {url}");
            
            // With a positive player id, the avatar is fetched by id and the url serves only as
            // the key. Otherwise the image is fetched by url.
            if (playerId > 0)
            {
                Singleton<GARBEZO.TgsHelper>.Instance.DownloadAvatar(playerId, onSucc, errCall);
            }
            else
            {
                Singleton<GARBEZO.TgsHelper>.Instance.DownloadImage(loadUrlData.LoadUrl, onSucc, errCall);
            }
        }

        public class LoadUrlData
        {
            public string LoadUrl { get; set; }
            public long PlayerID { get; set; }

            public bool Loaded { get; set; }

            /// <summary>
            /// The table is keyed by image, so registering the same image again replaces its
            /// callback.
            /// </summary>
            private readonly Dictionary<GARBEZOSpriteRawImage, Action<bool>> mCallbacks = new();

            private byte[] mLoadedData;
            public byte[] LoadedData
            {
                get => mLoadedData;
                set
                {
                    mLoadedData = value;
                    // Null data fires no callbacks.
                    if (mLoadedData == null) return;
                    // The 360 size is only an initial size: LoadImage resizes the texture to the
                    // decoded image.
                    var tex = new Texture2D(360, 360);
                    tex.LoadImage(mLoadedData);
                    FireEvent(tex);
                }
            }

            private void FireEvent(Texture2D tex)
            {
                try
                {
                    foreach (var (rawImage, cb) in mCallbacks)
                    {
                        // Null images are skipped. Their callback is not invoked and nothing is
                        // added to the cache for them.
                        if (rawImage == null) continue;
                        rawImage.texture = tex;
                        Singleton<HeadIconManage>.Instance.AddHeadIconData(LoadUrl, tex);
                        cb?.Invoke(true);
                    }
                }
                catch (Exception)
                {
                }
            }

            public void AddCallback(GARBEZOSpriteRawImage image, Action<bool> callback)
            {
                mCallbacks[image] = callback;
            }

            public void RemoveCallback(GARBEZOSpriteRawImage image)
            {
                mCallbacks.Remove(image);
            }
        }
    }
}
