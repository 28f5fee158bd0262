/*
 * Shows an image downloaded from a URL on the sibling raw image component, with an optional
 * display key used as the fallback picture. A URL comes either from the serialized field at Start
 * or from SetUrl at runtime, and both paths go through Init. Init starts the download, and each
 * callback first checks that the URL is still the current one. A success replaces the texture this
 * component created earlier. A failure or an empty URL shows the default display key, if one was
 * given.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [RequireComponent(typeof(GARBEZORawImage))]
    public class LoadUrIImage : MonoBehaviour
    {
        [SerializeField] private string mUrl;
        private GARBEZOSpriteRawImage mRawImage;
        /// <summary>
        /// Looked up on first use and cached. While the component is missing the lookup repeats on
        /// every access and returns null.
        /// </summary>
        private GARBEZOSpriteRawImage RawImage
        {
            get
            {
                if (mRawImage != null)
                    return mRawImage;
                mRawImage = gameObject.GetComponent<GARBEZOSpriteRawImage>();
                return mRawImage;
            }
        }
        private Texture2D mTexture2D;
        private string mDefaultDk;

        /// <summary>
        /// Stops early when no raw image is present or nothing was set in the inspector. Runtime
        /// callers use SetUrl instead.
        /// </summary>
        void Start()
        {
            if (RawImage == null)
                return;
            if (string.IsNullOrEmpty(mUrl))
                return;

            Init(mUrl);
        }

        /// <summary>
        /// An empty URL means "show the default" rather than "download". This lets SetUrl(null,
        /// key) reset an avatar-style image to its default picture.
        /// </summary>
        private void Init(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                //加载失败恢复默认显示，这样可以处理头像，url为空时回复默认头像
                if (!string.IsNullOrEmpty(mDefaultDk))
                {
                    UIHelper.SetRawImageWithDisplayKey(RawImage, mDefaultDk);
                }
                return;
            }
            mUrl = url;
            // The request URL is captured per call. If SetUrl switches from A to B before A's
            // download completes, A's callbacks see mUrl == B and do nothing, so a late reply
            // cannot overwrite the newer image.
            var requestUrl = mUrl;
            TgsHelper.Instance.DownloadImage(mUrl,
                bytes => { if (requestUrl == mUrl) OnDownloadSuccess(bytes); },
                message => { if (requestUrl == mUrl) OnDownloadFailed(message); });
        }

        /// <summary>
        /// Asking again for the same non-empty URL is ignored, which avoids a second download. The
        /// same empty URL still runs Init so the default key can be re-applied.
        /// </summary>
        public void SetUrl(string url,string defaultDk=null)
        {
            if (mUrl == url)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    return;
                }
            }
            mUrl=url;
            mDefaultDk = defaultDk;
            Init(mUrl);
        }

        /// <summary>
        /// The old texture is destroyed before the new one is made, so repeated loads keep only one
        /// texture. The rect size is just the starting size, because ImageConversion.LoadImage
        /// resizes the texture to the decoded image.
        /// </summary>
        private void OnDownloadSuccess(byte[] bytes)
        {
            var rectLoader = RawImage.rectTransform.rect;
            if (mTexture2D != null)
                Destroy(mTexture2D);
            mTexture2D = new Texture2D((int)rectLoader.width, (int)rectLoader.height);
            ImageConversion.LoadImage(mTexture2D, bytes);
            mTexture2D.Apply();
            RawImage.texture = mTexture2D;
        }

        private void OnDownloadFailed(string message)
        {
            mTexture2D = null;
            if (string.IsNullOrEmpty(mDefaultDk))
                return;

            UIHelper.SetRawImageWithDisplayKey(RawImage, mDefaultDk);
        }

        public void Release()
        {
            OnDestroy();
            mRawImage = null;
            mTexture2D = null;
        }

        /// <summary>
        /// Clears state only when a URL is set. For an empty URL the cached references stay as they
        /// are.
        /// </summary>
        void OnDestroy()
        {
            if (string.IsNullOrEmpty(mUrl))
                return;
            mRawImage = null;
            mUrl = null;
            mTexture2D = null;
        }
    }
}
