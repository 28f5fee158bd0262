/*
 * Loads GIF frames by display key and shares them between users. GifLoadHelper keeps one
 * GifLoadFrameData per key, and UniGif decodes into it through IGifOwner. Listeners are told when
 * the first frame arrives and again when decoding ends. Completed entries are held in
 * least-recently-used order, and once 20 are held, adding another destroys the oldest.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GARBEZO;
using static UniGif;
using UnityEngine;

namespace UI
{
    public class GifLoadFrameData : IGifOwner
    {
        public string DisplayKey { get; }
        public bool AllLoaded { get; private set; }

        private List<GifTexture> mFrames;
        public IReadOnlyList<GifTexture> Frames => mFrames;

        public GifLoadFrameData(string displayKey)
        {
            DisplayKey = displayKey;
        }

        void IGifOwner.OnBeginDecode(int frameCount)
        {
            mFrames = new List<GifTexture>(frameCount);
        }

        /// <summary>
        /// Listeners get the frame list itself, so frames appended later show up in the list they
        /// already hold; only frame 0 triggers a call.
        /// </summary>
        void IGifOwner.AddFrame(int frame, UniGif.GifTexture gifTexture)
        {
            mFrames.Add(gifTexture);
            if (frame == 0)
            {
                OnLoad?.Invoke(DisplayKey, mFrames, false);
            }
        }

        /// <summary>
        /// Listeners are detached before the final call, so each gets the all-loaded notice once
        /// and is then dropped.
        /// </summary>
        void IGifOwner.OnEndDecode()
        {
            AllLoaded = true;
            if (OnLoad != null)
            {
                var tmp = OnLoad;
                OnLoad = null;
                tmp.Invoke(DisplayKey, mFrames, true);
            }
        }

        private event Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> OnLoad;
        /// <summary>
        /// A late listener is called at once: if decoding has finished it gets true and is not
        /// registered, and if some frames exist it gets false and is registered. Otherwise it is
        /// only registered.
        /// </summary>
        public void AddLoadEvent(Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> onLoad)
        {
            if (AllLoaded)
            {
                onLoad?.Invoke(DisplayKey, mFrames, true);
                return;
            }
            if (mFrames != null && mFrames.Count > 0)
            {
                onLoad?.Invoke(DisplayKey, mFrames, false);
            }
            OnLoad += onLoad;
        }
        public void RemoveOnLoadEvent(Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> onLoad)
        {
            OnLoad -= onLoad;
        }

        /// <summary>
        /// Destroys the frame textures and drops the listeners; any list already handed out is
        /// emptied too.
        /// </summary>
        public void Destroy()
        {
            if (mFrames != null && mFrames.Count > 0)
            {
                foreach (var item in mFrames)
                {
                    UnityEngine.Object.Destroy(item.Texture2d);
                }
                mFrames.Clear();
            }
            OnLoad = null;
        }
    }
    
    public static class GifLoadHelper
    {
        const int MAX_CACHE_COUNT = 20;
        private static readonly Dictionary<string, GifLoadFrameData> GifCache = new Dictionary<string, GifLoadFrameData>(MAX_CACHE_COUNT);
        /// <summary>
        /// Holds completed keys from least to most recently used.
        /// </summary>
        private static readonly List<string> Usings = new List<string>(MAX_CACHE_COUNT);
        
        public static void LoadGif(string dk, Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> onLoad)
        {
            if (GifCache.TryGetValue(dk, out var data))
            {
                // Only completed entries move to the most-recent end; entries still decoding are
                // not in Usings yet.
                if (data.AllLoaded)
                {
                    Usings.Remove(dk);
                    Usings.Add(dk);
                }
                data.AddLoadEvent(onLoad);
                return;
            }
            LoadGifAsync(dk, onLoad).Forget();
        }

        public static void RemoveLoad(string dk, Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> onLoad)
        {
            if (GifCache.TryGetValue(dk, out var data))
            {
                data.RemoveOnLoadEvent(onLoad);
            }
        }

        static async UniTaskVoid LoadGifAsync(string dk, Action<string /*displaykey*/, IReadOnlyList<GifTexture>, bool /*allload*/> onLoad)
        {
            var path = GARBEZO.DisplayKeyExtension.ToDisplayKeyAssetPath(dk);
            // A key with no asset path ends here without caching, so its listener is never called.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            var gifData = new GifLoadFrameData(dk);
            gifData.AddLoadEvent(onLoad);
            // Cached before the await so a second request for the same key attaches to this load
            // instead of starting another.
            GifCache.Add(dk, gifData);

            var bytes = await ResourceMgr.LoadTextBytesAsync(path);
            if (bytes == null || bytes.Length <= 0)
            {
                if (GifCache.Remove(dk, out var data))
                {
                    data.Destroy();
                }
                GARBEZO.D.I?.ErrorFormat("<GifLoadHelper> Load fail {0}", path);
                return;
            }

            await UniGif.GetTexturesAsync(bytes, gifData, FilterMode.Bilinear, TextureWrapMode.Clamp, false);

            // Entries join the list only after decoding, so a load in progress cannot be evicted.
            AddUsing(dk);
        }

        /// <summary>
        /// At 20 entries, the key at the front is dropped and its textures destroyed, so the 21st
        /// completed gif evicts the one used least recently.
        /// </summary>
        private static void AddUsing(string dk)
        {
            if (Usings.Count < MAX_CACHE_COUNT)
            {
                Usings.Add(dk);
                return;
            }
            var removedDK = Usings[0];
            Usings.RemoveAt(0);
            Usings.Add(dk);
            if (GifCache.Remove(removedDK, out var data))
            {
                data.Destroy();
            }
        }
    }
}
