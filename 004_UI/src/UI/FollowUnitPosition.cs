/*
 * Keeps a HUD element over a world point on each LateUpdate. The point is followPos when set,
 * otherwise followTrans. With followWorld, the element is placed in world space, facing the
 * camera, and is sized by a per-frame factor that all instances share. Otherwise the point is
 * projected onto the parent canvas and written to anchoredPosition. Update clears the shared
 * factor, and the first world-following LateUpdate of the frame rebuilds it and records whether
 * the camera height changed.
 */
using System.Linq;
using Logic;
using UI;
using Map;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class FollowUnitPosition : MonoBehaviour
{
    public Vector3 offsetUI = Vector3.zero;
    public Vector3 offsetWorldUI = Vector3.zero;
    public bool followWorld;
    [SerializeField]
    private Transform followTrans = default;
    /// <summary>
    /// Assigning runs LateUpdate at once, so the element moves in the same frame rather than the
    /// next.
    /// </summary>
    public Transform FollowTrans { set {
            followTrans = value;
            ResetUpdate();
        } }

    public Vector3? followPos;

    public bool keepViewSize;

    public float UIMinDistance = 4;
    public float scaleFactor = 1f;

    public bool scaleByCameraHeight;

    public Vector2 CameraHeight = new Vector2(30, 70);
    public Vector2 CameraHeightScale = new Vector2(1, .5f);

    RectTransform mRect;

    RectTransform mCanvasTransform;

    Canvas mCanvas;

    Vector3? mLastFollowWorldPos;

    /// <summary>
    /// Caches the RectTransform and nearest Canvas, returning early once a canvas is known, so a
    /// missing canvas is looked for again on every LateUpdate.
    /// </summary>
    void OnInit()
    {
        if (mCanvas != null)
        {
            return;
        }

        mRect = transform as RectTransform;
        if (mRect != null)
        {
            mCanvas = GetParentCanvas(mRect);
            if (mCanvas != null)
            {
                mCanvasTransform = mCanvas.transform as RectTransform;
                var scaler = mCanvas.GetComponent<CanvasScaler>();
                
            }
        }
    }

    /// <summary>
    /// Tries the transform itself, then GetComponentInParent including inactive objects, then steps
    /// to the parent's RectTransform and retries, for at most 50 steps; a parent without a
    /// RectTransform ends the search with null.
    /// </summary>
    private static Canvas GetParentCanvas(RectTransform rt)
    {
        RectTransform testrt = rt;

        var canvas = rt.GetComponent<Canvas>();

        int check = 0;
        while (canvas == null && check < 50)
        {
            if (testrt == null)
            {
                return null;
            }

            canvas = testrt.GetComponentInParent<Canvas>(true);
            if (canvas == null && testrt.parent != null)
            {
                testrt = testrt.parent.GetComponent<RectTransform>();
                check++;
            }
            else
            {
                break;
            }
        }
        return canvas;
    }

    void ResetUpdate() {
        LateUpdate();
    }

    [ContextMenu("Update")]
    void LateUpdate() {
        OnInit();
        if (followTrans == null)
        {
            if (!followPos.HasValue)
            {
                return;
            }
        }

        if (followWorld)
        {
            CalcFixScale();
            FollowByWorld();
        }
        else
        {
            FollowByScreen();
        }
    }

    private Vector3 FollowPos {
        get {
            // followPos wins over followTrans, so a set followPos pins the element even while
            // followTrans moves.
            return followPos ?? followTrans.position;
        }
    }

    void FollowByScreen() {
        Camera camera = ViewCamera;

        if (camera == null)
        {
            return;
        }

        float scale = scaleFactor;
        // Without keepViewSize, scale shrinks with distance: at 60° field of view, UIMinDistance 4
        // and distance 20, tan(30°)·4/20 ≈ 0.115, times scaleFactor; closer than UIMinDistance, or
        // with keepViewSize, plain scaleFactor is used.
        if (!keepViewSize)
        {
            float distance = Vector3.Distance(camera.transform.position, FollowPos);
            
            if (distance < UIMinDistance)
            {
                scale = scaleFactor;
            }
            else
            {
                scale = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * UIMinDistance / distance;
                scale *= scaleFactor;
            }
        }

        var worldPos = offsetWorldUI * scaleFactor + FollowPos;
        Vector3 UIPos = worldPos;

        // A separate world camera goes from world to viewport, then from viewport to screen
        // through the UI camera, so the screen point is in the pixel space of the canvas camera.
        if (ViewCamera != WndMgr.UICamera)
        {
            UIPos = camera.WorldToViewportPoint(UIPos);
            UIPos = WndMgr.UICamera.ViewportToScreenPoint(UIPos);
        }
        else
        {
            UIPos = camera.WorldToScreenPoint(UIPos);
        }

        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mCanvasTransform, UIPos, WndMgr.UICamera, out localPos);

        localPos.x += offsetUI.x;
        localPos.y += offsetUI.y;

        SetScale(scale * sGlobalScale);

        if (mRect.anchoredPosition != localPos)
        {
            mRect.anchoredPosition = localPos;
        }
    }

    void SetScale(float scale)
    {
        // Camera height blends the scale: with CameraHeight (30,70), CameraHeightScale (1,0.5) and
        // height 50, InverseLerp gives 0.5 and the factor is 0.75; heights outside the range clamp
        // to the ends.
        if (scaleByCameraHeight && Logic.G.MainCamera != null)
        {
            var height = Logic.G.MainCamera.transform.position.y;
            scale *= Mathf.Lerp(CameraHeightScale.x, CameraHeightScale.y, Mathf.InverseLerp(CameraHeight.x, CameraHeight.y, height));
        }

        if (!Mathf.Approximately(transform.localScale.x, scale))
        {
            transform.localScale = Vector3.one * scale;
        }
    }

    public static FollowUnitPosition Get(GameObject obj)
    {
        var comp = obj.GetComponent<FollowUnitPosition>();
        if (comp == null)
        {
            comp = obj.AddComponent<FollowUnitPosition>();
        }
        return comp;
    }
    public static Camera sViewWorldCamera = null;
    public static float sGlobalScale = 1;
    public static Camera ViewCamera {
        get
        {
            if (sViewWorldCamera != null)
            {
                return sViewWorldCamera;
            }
            return Logic.G.MainCamera;
        }
    }
    static float? sFixScale;
    static float sLastCameraHeight = 0;
    static bool sCameraChange = false;

    /// <summary>
    /// Runs once per frame, because it skips while sFixScale holds a value. Example: a 1080×1920
    /// screen gives screenSizeRatio 1; at 60° fov, tan(30°)·2/1920 ≈ 0.0006.
    /// </summary>
    static void CalcFixScale() {
        if (sFixScale != null)
        {
            return;
        }
        var camera = ViewCamera;
        if (camera == null || !camera.isActiveAndEnabled)
        {
            return;
        }
        var fovRatio = camera.fieldOfView / 2 * Mathf.Deg2Rad;
        var screenHeight = Screen.height;
        var screenSizeRatio = Mathf.Min((float)Screen.width / 1080, (float)Screen.height / 1920);
        sFixScale = Mathf.Tan(fovRatio) * 2 / screenHeight * screenSizeRatio;

        // 每次摄像机改变都会影响scale
        var tran = camera.transform;

        var curPos = tran.position;
        // sCameraChange is refreshed only here, so every instance sees the same flag for the whole
        // frame.
        sCameraChange = !Mathf.Approximately(sLastCameraHeight, curPos.y);
        
        sLastCameraHeight = curPos.y;
    }

    void FollowByWorld()
    {
        var camera = ViewCamera;
        if (camera == null || !camera.enabled)
        {
            return;
        }
        var camTran = camera.transform;

        // 摄像机没变、跟随单位也没变
        if (mLastFollowWorldPos != null && Vector3.SqrMagnitude(mLastFollowWorldPos.Value - FollowPos) <= 0.0001f)
        {
            // Reached when the point moved under 0.01 units (squared distance 0.0001); with
            // unchanged camera height, only facing is refreshed, and scale and position are
            // skipped.
            if (sCameraChange == false)
            {
                transform.forward = camTran.forward;
                return;   
            }
        }
        
        mLastFollowWorldPos = FollowPos;

        var followPos = FollowPos; //position 不可直接用，如果在动态生成过程中设置临时坐标，set followPos会产生刷新， 时序混乱，会产生不稳定。 同时 需要注意 如果 followTrans不设置 为null， 会覆盖 followPos 导致显示位置不稳定
        var tranPosition = camTran.position;
        Vector3 dir = followPos - tranPosition;

        // 根据单位与摄影机的距离计算ui的scale值
        float scale = 0;
        if (keepViewSize)
        {
            // 将点投影到摄像机前方向
            dir = Vector3.Project(dir, camTran.forward);
            float distance = dir.magnitude;
            // Scale stays 0 while the factor could not be computed, for example with an inactive
            // camera; with the factor 0.0006 above, a unit 50 away along the view axis gets 0.03
            // times scaleFactor.
            if (sFixScale != null)
            {
                scale = distance * scaleFactor * sFixScale.Value;
            }
        }
        else
        {
            // A size fixed relative to the canvas: scaleFactor 1 on a 1920-high display gives
            // 10/1920 ≈ 0.0052.
            var canvasHeight = mCanvas.renderingDisplaySize;
            scale = 10 * scaleFactor / canvasHeight.y;
        }

        var camRotation = camTran.rotation;
        var tran = transform;
        tran.forward = camTran.forward;
        // offsetUI is rotated into camera space and multiplied by scale, so it follows the
        // on-screen size, while offsetWorldUI is added unscaled along world axes.
        tran.position = followPos + offsetWorldUI + camRotation * offsetUI * scale;
        SetScale(scale * sGlobalScale);
    }

    private void Update()
    {
        sFixScale = null;
    }

    /// <summary>
    /// Forces a full update on the next LateUpdate: the cached position is dropped, and
    /// sCameraChange is set for every instance until the next factor rebuild.
    /// </summary>
    private void OnEnable()
    {
        mLastFollowWorldPos = null;
        sCameraChange = true;
        sLastCameraHeight = 0;
    }
}
}
