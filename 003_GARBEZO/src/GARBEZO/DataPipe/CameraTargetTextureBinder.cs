/*
 * On enable, allocates a temporary render texture, makes the camera render into it and delivers it
 * through the texture pipe; on disable, it undoes all three and delivers null. The serialized
 * width and height fall back to the screen size, and the format fields fill the texture
 * descriptor. Awake runs first and only resolves which camera to use.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering;

namespace GARBEZO.DataPipe
{
    [DisallowMultipleComponent]
    public class CameraTargetTextureBinder : MonoBehaviour
    {
        [SerializeField]
        GraphicsFormat colorFormat = GraphicsFormat.R8G8B8A8_UNorm;
        [SerializeField]
        GraphicsFormat depthStencilFormat = GraphicsFormat.D16_UNorm;
        
        [SerializeField]
        Camera targetCamera;
        [SerializeField]
        int width;
        [SerializeField]
        int height;
        [SerializeField]
        UnityEngine.Rendering.DepthBits depthBits = UnityEngine.Rendering.DepthBits.None;

        [SerializeField]
        TexturePipe pipe;

        RenderTexture mRenderTexture = null;
        /// <summary>
        /// Uses a Camera on the same GameObject when none is assigned; if there is none, it logs
        /// the hierarchy path and leaves targetCamera null, so Setup and Cleanup skip the camera
        /// but still create and deliver the texture.
        /// </summary>
        void Awake()
        {
            if (targetCamera == null)
            {
                targetCamera = GetComponent<Camera>();
                if (targetCamera == null)
                {
                    D.I?.ErrorFormat("No target camera assigned in {0}", Common.GetHierarchyPath(transform));
                    return;
                }
            }
        }

        void OnEnable()
        {
            // Create must run before Setup, because Setup hands mRenderTexture to the camera and
            // the pipe.
            Create();
            Setup();
        }

        void OnDisable()
        {
            Cleanup();
        }

        void Create()
        {
            // A width of zero or less means screen width: width 0 on a 1920x1080 screen gives
            // 1920, and width 512 gives 512. The size is read once per enable.
            var textureWidth = width > 0 ? width : UnityEngine.Screen.width;
            var textureHeight = height > 0 ? height : UnityEngine.Screen.height;
            var descriptor = new RenderTextureDescriptor(
                textureWidth,
                textureHeight,
                colorFormat,
                (int)depthBits)
            {
                depthStencilFormat = depthStencilFormat,
                enableRandomWrite = false,
                msaaSamples = 1,
                sRGB = true,
                useMipMap = false,
                autoGenerateMips = false
            };
                
            // The texture comes from Unity's temporary pool, so it must be paired with
            // ReleaseTemporary in Cleanup.
            mRenderTexture = RenderTexture.GetTemporary(descriptor);
        }
        void Setup()
        {
            if (targetCamera != null)
            {
                targetCamera.targetTexture = mRenderTexture;
            }
            if (pipe != null)
            {
                pipe.Deliver(mRenderTexture);
            }
        }
        void Cleanup()
        {
            // The camera is detached before the texture goes back to the pool, so it no longer
            // references it afterwards.
            if (targetCamera != null)
            {
                targetCamera.targetTexture = null;
            }
            if (mRenderTexture != null)
            {
                RenderTexture.ReleaseTemporary(mRenderTexture);
                mRenderTexture = null;
            }
            if (pipe != null)
            {
                // Delivering null overwrites the pipe's stored texture, so takers added later are
                // not handed the released one.
                pipe.Deliver(null);
            }
        }
    }
}
