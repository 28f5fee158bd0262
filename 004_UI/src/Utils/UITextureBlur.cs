/*
 * Registers the component with the UI blur feature while it is enabled and visible, and loads the
 * display key's asset as a sprite whose texture becomes the blur source. The blurred result is
 * shown on the raw image. Disabling or becoming invisible cancels a pending load, unregisters,
 * clears both textures and unloads assets loaded for this component. mAdded keeps a second Enable
 * from registering twice.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using RenderSystem;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Utils
{
    [DisallowMultipleComponent]
    public class UITextureBlur : MonoBehaviour, UITextureBlurFeature.IUser, IChangeVisibilityListener
    {
        [SerializeField]
        private GARBEZORawImage rawImage;

        [SerializeField]
        private DisplayKeyRef displayKey = new DisplayKeyRef();

        private Texture mTexture;
        private bool mAdded;
        private CancellationTokenSource mCts;

        public string DisplayKey
        {
            get => displayKey.DisplayKey;
            // Changing the key tears down the old registration and re-registers only when the
            // component is active and enabled.
            set
            {
                if (displayKey.DisplayKey == value)
                    return;

                Disable();
                displayKey.DisplayKey = value;
                if (isActiveAndEnabled)
                    Enable();
            }
        }

        private void Awake()
        {
            if (rawImage == null)
            {
                rawImage = GetComponent<GARBEZORawImage>();
            }
        }

        private void OnEnable()
        {
            if (!mAdded)
                Enable();
        }

        private void OnDisable()
        {
            Disable();
        }

        /// <summary>
        /// Null until the sprite load completes.
        /// </summary>
        Texture UITextureBlurFeature.IUser.GetSourceTexture()
        {
            return mTexture;
        }

        /// <summary>
        /// The image stays disabled from Enable until the feature delivers a blurred texture here.
        /// </summary>
        void UITextureBlurFeature.IUser.SetBlurTexture(Texture texture)
        {
            rawImage.enabled = true;
            rawImage.texture = texture;
        }

        void IChangeVisibilityListener.OnBecomeVisible()
        {
            if (!mAdded)
                Enable();
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            Disable();
        }

        private void Enable()
        {
            if (rawImage == null)
            {
                D.I?.ErrorFormat("{0} missing {1} component", transform.GetHierarchyPath(), nameof(GARBEZORawImage));
                return;
            }

            string assetName = displayKey.AssetPath;
            // With no asset path the component stays unregistered, so a later OnEnable or
            // visibility change tries again.
            if (string.IsNullOrEmpty(assetName))
                return;

            mAdded = true;
            rawImage.enabled = false;
            UITextureBlurFeature.AddUser(this);
            mCts = mCts ?? new CancellationTokenSource();
            ResourceMgr.LoadSpriteAsync(this, assetName, mCts.Token).ContinueWith(OnLoaded);
        }

        private void Disable()
        {
            if (!mAdded)
                return;

            mAdded = false;
            // mCts is cleared before cancelling so the next Enable creates a fresh source.
            var cts = mCts;
            if (cts != null)
            {
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
            UITextureBlurFeature.RemoveUser(this);
            rawImage.texture = null;
            mTexture = null;
            ResourceMgr.UnloadAssets(this);
        }

        private void OnLoaded(Sprite sprite)
        {
            if (sprite != null)
            {
                mTexture = sprite.texture;
            }
        }
    }
}
