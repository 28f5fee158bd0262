/*
 * Plays a GIF on the sibling raw image, chosen by display key. Frames come from GifLoadHelper
 * through OnLoad. The image stays hidden until frames arrive, shows the first frame while decoding
 * continues, then cycles through all frames by each frame's delay in LateUpdate. Changing the key
 * or disabling the component removes the listener from the previous key.
 */
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(GARBEZORawImage))]
    [DisallowMultipleComponent]
    public class ImageBindGifTools : MonoBehaviour
    {
        [SerializeField] private DisplayKeyRef displayKey = new DisplayKeyRef();

        public string DisplayKey
        {
            get => displayKey.DisplayKey;
            set
            {
                // An unchanged key does nothing; otherwise the old listener is removed before the
                // key changes, since RemoveLoad finds it by the old key.
                if (displayKey.DisplayKey == value)
                {
                    return;
                }
                mGifFrames = null;
                if (!string.IsNullOrEmpty(displayKey.DisplayKey))
                {
                    GifLoadHelper.RemoveLoad(displayKey.DisplayKey, OnLoad);
                }
                displayKey.DisplayKey = value;
                if (!string.IsNullOrEmpty(displayKey.DisplayKey))
                {
                    LoadGif(displayKey.DisplayKey);
                }
            }
        }

        private float mTime = 0;
        private int mIndex = 0;

        private GARBEZORawImage mRawImage;
        private System.Collections.Generic.IReadOnlyList<UniGif.GifTexture> mGifFrames;
        private bool mGifAllLoaded = false;

        private void Awake()
        {
            mRawImage = GetComponent<GARBEZORawImage>();
        }

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(displayKey.DisplayKey))
            {
                LoadGif(displayKey.DisplayKey);
            }
        }
        private void OnDisable()
        {
            mGifFrames = null;
            // An index of -1 makes the next advance land on frame 0.
            mIndex = -1;
            mTime = 0;
            if (!string.IsNullOrEmpty(displayKey.DisplayKey))
            {
                GifLoadHelper.RemoveLoad(displayKey.DisplayKey, OnLoad);
            }
        }

        private void LateUpdate()
        {
            UpdateGif();
        }

        private void UpdateGif()
        {
            // mTime counts down the current frame's delay, and reaching 0 advances a frame.
            mTime -= Time.deltaTime;
            if (mTime <= 0)
            {
                GetNextGif();
            }
        }

        private void GetNextGif()
        {
            if (mGifFrames == null || mGifFrames.Count <= 0 || mRawImage == null)
            {
                return;
            }
            // Until decoding ends the first frame stays; afterwards frames loop, so index 4 of 5
            // goes to 0.
            mIndex = mGifAllLoaded ? (mIndex + 1) % mGifFrames.Count : 0;
            var frame = mGifFrames[mIndex];
            mRawImage.texture = frame.Texture2d;
            // The delay is added, not assigned, so any overshoot carries over: -0.02 plus 0.1
            // leaves 0.08. A delay of 0 or less uses 0.1 seconds.
            mTime += frame.DelaySec > 0 ? frame.DelaySec : 0.1f;
        }

        private void LoadGif(string dk)
        {
            mGifFrames = null;
            mGifAllLoaded = false;
            mIndex = -1;
            mTime = 0;
            if (mRawImage != null)
            {
                // The image is hidden until OnLoad delivers frames, so the old texture does not
                // show while the new gif loads.
                mRawImage.enabled = false;
            }
            GifLoadHelper.LoadGif(dk, OnLoad);
        }

        private void OnLoad(string dk, System.Collections.Generic.IReadOnlyList<UniGif.GifTexture> frames, bool allLoaded)
        {
            // Callbacks for a key that has since been replaced are ignored.
            if (dk != displayKey.DisplayKey)
            {
                return;
            }
            mGifFrames = frames;
            mGifAllLoaded = allLoaded;
            if (mRawImage != null && mGifFrames != null && mGifFrames.Count > 0)
            {
                mRawImage.enabled = true;
            }
        }
    }
}
