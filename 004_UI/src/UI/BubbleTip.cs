/*
 * Positions a tip bubble beside a world point or a target RectTransform, shows the one arrow that
 * faces the target, and keeps the bubble inside a screen-sized area. The public
 * DelayFollowPosition overloads resolve an automatic arrow direction from the target's viewport
 * position. They then park the bubble, rebuild its layout so its size is current, wait for the end
 * of the frame and call FollowPosition. FollowPosition works out the anchor point and side offset,
 * RefreshPos places the bubble, and UIAreaLimit clamps it and moves the arrow back so it still
 * points at the target. The arrow positions captured in Awake are the baseline every clamp starts
 * from.
 */
using System;
using System.Collections.Generic;
using Animancer;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
public class AutoFollowBubbleTip : MonoBehaviour
{
    private const float ARROW_OFFSET = 26f;        // 箭头与气泡主体之间的额外间距（像素）
    public RectTransform mLeftArrow, mRightArrow, mTopArrow, mBottomArrow;

    [SerializeField]
    private float FingerOffset;                          // 额外手指偏移，用于微调指向位置
    /// <summary>
    /// Arrow per direction, filled in InitArrowPos only for arrows assigned in the Inspector. A
    /// direction without an arrow is missing from both dictionaries, so showing and repositioning
    /// simply skip it.
    /// </summary>
    private readonly Dictionary<ArrowDir, RectTransform> ArrowDic = new Dictionary<ArrowDir, RectTransform>();
    /// <summary>
    /// Each arrow's anchoredPosition3D as laid out in the prefab, read once. UIAreaLimit always
    /// recomputes the arrow position from these values, so repeated placements do not pile up
    /// shifts.
    /// </summary>
    private readonly Dictionary<ArrowDir, Vector3> DefaultPosDic = new Dictionary<ArrowDir, Vector3>();

    private ArrowDir mArrowDir;                          // 当前箭头方向
    private Vector3 mPos;


    /// <summary>
    /// Must run before any follow call, because UIAreaLimit reads DefaultPosDic. Every arrow stays
    /// hidden until RefreshPos shows the chosen one.
    /// </summary>
    public void Awake()
    {
        InitArrowPos();
    }

    private void OnDisable()
    {
    }

    private void InitArrowPos()
    {
        if (mLeftArrow != null)
        {
            mLeftArrow.gameObject.SetActive(false);
            ArrowDic[ArrowDir.Left] = mLeftArrow;
            DefaultPosDic[ArrowDir.Left] = mLeftArrow.anchoredPosition3D;
        }
        if (mRightArrow != null)
        {
            mRightArrow.gameObject.SetActive(false);
            ArrowDic[ArrowDir.Right] = mRightArrow;
            DefaultPosDic[ArrowDir.Right] = mRightArrow.anchoredPosition3D;
        }
        if (mTopArrow != null)
        {
            mTopArrow.gameObject.SetActive(false);
            ArrowDic[ArrowDir.Top] = mTopArrow;
            DefaultPosDic[ArrowDir.Top] = mTopArrow.anchoredPosition3D;
        }
        if (mBottomArrow != null)
        {
            mBottomArrow.gameObject.SetActive(false);
            ArrowDic[ArrowDir.Down] = mBottomArrow;
            DefaultPosDic[ArrowDir.Down] = mBottomArrow.anchoredPosition3D;
        }
    }
    
    /// <summary>
    /// 返回值以画布世界坐标为基准
    /// </summary>
    /// <returns></returns>
    private Rect GetCanvasScaler()
    {
        //注意这里获取CanvasScaler横竖分辨率的机制是用的此CanvasScaler所在的节点i的参数UI Scale Mode，一定要配置正确，这和我们计算坐标的机制有关系
        var canvasScaler = transform.GetComponentInParent<CanvasScaler>(true);
        var scaleFactor = canvasScaler.scaleFactor;
        //实际分辨率
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        // Screen rectangle in pixels, centred on the origin, so x = -width/2 and y = -height/2.
        // UIAreaLimit relies on this when it uses width/2 and height/2 as the right and top
        // limits.
        Rect parentSafeArea = new Rect(-screenWidth / 2f, -screenHeight / 2f, screenWidth, screenHeight);
        
        //参考分辨率（即UI分辨率）
        var referenceResolution = canvasScaler.referenceResolution;
        //设计的缩放，缩放适配，Canvas的RectTransform.local组件的sizeDelta的值除以这个缩放即可变换为画布世界坐标  跟scaleFactor一样
        float scale = 1 / scaleFactor;
        // Converts pixels to reference units. Example for Expand with a 1920x1080 screen and a
        // 1080x1920 reference: max(0.5625, 1.778) = 1.778, which gives a rect of about 3413x1920
        // centred on the origin.
        if (canvasScaler.screenMatchMode == CanvasScaler.ScreenMatchMode.Expand)
        {
            scale = Mathf.Max(referenceResolution.x / screenWidth, referenceResolution.y / screenHeight);
        }
        else
        {
            // In the other match modes the height ratio is used only when matchWidthOrHeight is
            // about 1, so any other match value is handled like width matching.
            scale = Mathf.Approximately(canvasScaler.matchWidthOrHeight, 1.0f) ? referenceResolution.y / screenHeight : referenceResolution.x / screenWidth;
        }
        
        parentSafeArea = new Rect(parentSafeArea.x * scale, parentSafeArea.y * scale, parentSafeArea.width * scale, parentSafeArea.height * scale);
        return parentSafeArea;
    }

   
    /// <summary>
    /// 刷新tip的位置
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="posOffset"></param>
    private void RefreshPos(Vector3 pos, Vector3 posOffset = default)
    {
        // Hides every arrow first so that only the arrow for mArrowDir ends up visible; a
        // direction without an arrow leaves all of them hidden.
        ResetArrowPos();
        SetArrowVisible(mArrowDir, true);
        RectTransform rt = this.transform as RectTransform;
        // Auto, XAxis and YAxis have no case here, so an unresolved direction leaves the position
        // as it is and only clamps it.
        switch (mArrowDir)
        {
            case ArrowDir.Left:
                // Setting the world position to pos plus width × pivot.x puts the bubble's left
                // edge on the target point, with the bubble to its right. The arrow gap,
                // FingerOffset and posOffset are then added in local units.
                float leftTipW = rt.GetWidthInWorldSpace() * rt.pivot.x;
                transform.position = pos + new Vector3(leftTipW, 0);
                transform.localPosition += new Vector3(FingerOffset + ARROW_OFFSET, 0) + posOffset;
                break;
            case ArrowDir.Right:
                float rightTipW = rt.GetWidthInWorldSpace() * rt.pivot.x;
                // Moves the bubble left by width × pivot.x so it sits on the target's left, then
                // shifts it further left by the gap.
                transform.position = pos + new Vector3(-rightTipW, 0);
                transform.localPosition += new Vector3(-FingerOffset - ARROW_OFFSET, 0) + posOffset;
                break;
            case ArrowDir.Down:
                float upTipH = rt.GetHeightInWorldSpace() * rt.pivot.y;
                // Down arrow: the bubble is raised by height × pivot.y so its bottom edge rests on
                // pos, then lifted by the gap.
                transform.position = pos + new Vector3(0, upTipH);
                transform.localPosition += new Vector3(0, FingerOffset + ARROW_OFFSET) + posOffset;
                break;
            case ArrowDir.Top:
                float downTipH = rt.GetHeightInWorldSpace() * rt.pivot.y;
                // Top arrow: the bubble is lowered below pos, then moved down by the gap.
                transform.position = pos + new Vector3(0, -downTipH);
                transform.localPosition += new Vector3(0, -FingerOffset - ARROW_OFFSET) + posOffset;
                break;
        }
        // Clamping runs last because it measures the bubble at its final position.
        UIAreaLimit();
    }
    
    /// <summary>
    /// 重置箭头位置
    /// </summary>
    private void ResetArrowPos()
    {
        foreach (var kv in ArrowDic)
        {
            if (kv.Value != null)
            {
                kv.Value.gameObject.SetActive(false);
            }
        }
    }

    private void SetArrowVisible(ArrowDir arrowDir, bool visible)
    {
        if (ArrowDic.TryGetValue(arrowDir, out var arrow))
        {
            arrow.gameObject.SetActive(visible);
        }
    }

    private void UIAreaLimit()
    {
        Rect safeArea = GetCanvasScaler();
        RectTransform tipRect = this.transform as RectTransform;
        RectTransform parentRect = this.transform.parent as RectTransform;
        Vector2 offset = new Vector2();
        // Bounds of the bubble in the parent's space. Without a layout group they come from
        // CalculateRelativeRectTransformBounds, which includes child rects; with one they are the
        // bubble's own rect centred on anchoredPosition.
        Bounds layoutBounds = tipRect.GetComponent<ILayoutGroup>() == null ? RectTransformUtility.CalculateRelativeRectTransformBounds(parentRect, tipRect) :
            new Bounds(tipRect.anchoredPosition, tipRect.rect.size);
        // The parent's local space is compared directly with the rect from GetCanvasScaler, so
        // both are treated as centred on the same origin. Example: with limits of ±540, a bounds
        // centre x of 500 and an extent of 100 give a right edge of 600, so offset.x = -60.
        // Because of the else-if, a bubble wider than the area is only pushed right.
        if (layoutBounds.center.x - layoutBounds.extents.x < safeArea.x)
        {
            offset.x += Mathf.Abs(layoutBounds.center.x - layoutBounds.extents.x - safeArea.x);
        }
        else if (layoutBounds.center.x + layoutBounds.extents.x > safeArea.width / 2)
        {
            offset.x -= Mathf.Abs(layoutBounds.center.x + layoutBounds.extents.x - safeArea.width / 2);
        }
        // Vertical clamping follows the same rule, and the bottom limit is checked first.
        if (layoutBounds.center.y - layoutBounds.extents.y < safeArea.y)
        {
            offset.y += Mathf.Abs(layoutBounds.center.y - layoutBounds.extents.y - safeArea.y);
        }
        else if (layoutBounds.center.y + layoutBounds.extents.y > safeArea.height / 2)
        {
            offset.y -= Mathf.Abs(layoutBounds.center.y + layoutBounds.extents.y - safeArea.height / 2);
        }
        tipRect.anchoredPosition += offset;

        // After the bubble shifts, its arrow is moved back by the same offset so it keeps pointing
        // at the original target.
        if (ArrowDic.TryGetValue(mArrowDir, out var arrowRect))
        {
            Transform tipParent = arrowRect.parent;
            Transform parent = tipRect.parent;
            if (tipParent != null && parent != null)
            {
                // The default arrow position goes to world space through the arrow's parent, which
                // already moved with the bubble. It then goes into the bubble's parent space,
                // where offset was applied. Subtracting offset there cancels the clamp shift
                // before the point is converted back to the arrow's local space.
                Vector3 tipLocalPosInTipRef = tipParent.TransformPoint(DefaultPosDic[mArrowDir]);
                Vector3 arrowLocalPosInTargetRef = parent.InverseTransformPoint(tipLocalPosInTipRef);
                arrowLocalPosInTargetRef -= (Vector3)offset;
                Vector3 arrowLocalPosTipRef = parent.TransformPoint(arrowLocalPosInTargetRef);
                Vector3 arrowLocalPos = tipParent.InverseTransformPoint(arrowLocalPosTipRef);
                // Only the axis along the bubble's edge keeps the shift. Left and Right arrows get
                // their default x back so they stay on the side, and Top and Down arrows get their
                // default y back.
                switch (mArrowDir)
                {
                    case ArrowDir.Left:
                    case ArrowDir.Right:
                        arrowLocalPos.x = DefaultPosDic[mArrowDir].x;
                        break;
                    case ArrowDir.Top:
                    case ArrowDir.Down:
                        arrowLocalPos.y = DefaultPosDic[mArrowDir].y;
                        break;
                }
                arrowRect.anchoredPosition3D = arrowLocalPos;
            }
            else
            {
                // If either side has no parent, the shift is undone directly in anchored units,
                // starting from the default position.
                arrowRect.anchoredPosition = (Vector2)DefaultPosDic[mArrowDir] - offset;
            }
        }
    }

    /// <summary>
    /// 指向一个世界坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="arrowDir"></param>
    private void FollowPosition(Vector3 pos, ArrowDir arrowDir)
    {
        // pos is treated as a world position. No extra offset is passed, so the bubble's edge is
        // placed at the point itself.
        mArrowDir = arrowDir;
        RefreshPos(pos);
    }

    /// <summary>
    /// 绑定一个RectTransform
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="arrowDir"></param>
    private void FollowPosition(RectTransform rect, ArrowDir arrowDir)
    {
        mArrowDir = arrowDir;
        Vector2 posDir = Vector2.zero;
        // Ratio of the target's world scale to the bubble's, used to express the target's sizes in
        // the bubble's units.
        float scaleX = rect.lossyScale.x / this.transform.lossyScale.x;
        float scaleY = rect.lossyScale.y / this.transform.lossyScale.y;
        float width = rect.GetWidthInWorldSpace();
        float height = rect.GetHeightInWorldSpace();
        // Moves from the target's pivot to its centre; for example, with pivot (0,0) the point
        // shifts by half the world width and height times the ratio.
        Vector3 posInWorldSpace = rect.position + new Vector3(width * (0.5f - rect.pivot.x) * scaleX, height * (0.5f - rect.pivot.y) * scaleY);
        var pos = posInWorldSpace;
        // Fixed at the centre, so every cross-axis term below is zero and posDir only pushes
        // outward by half the target's size.
        Vector2 arrowDirPivot = new Vector2(0.5f, 0.5f); // 获取当前箭头的中心点
        switch (arrowDir)
        {
            case ArrowDir.Left:
                // Example: a 200x100 target at ratio 1 gives posDir (100, 0) for Left, (-100, 0)
                // for Right, (0, -50) for Top and (0, 50) for Down, so the bubble starts from the
                // target's edge instead of its centre.
                posDir.x = rect.rect.width * scaleX * arrowDirPivot.x;
                posDir.y = -rect.rect.height * scaleY * (arrowDirPivot.y - 0.5f);
                break;
            case ArrowDir.Right:
                posDir.x = -rect.rect.width * scaleX * arrowDirPivot.x;
                posDir.y = -rect.rect.height * scaleY * (arrowDirPivot.y - 0.5f);
                break;
            case ArrowDir.Top:
                posDir.x = -rect.rect.width * scaleX * (arrowDirPivot.x - 0.5f);
                posDir.y = -rect.rect.height * scaleY * arrowDirPivot.y;
                break;
            case ArrowDir.Down:
                posDir.x = -rect.rect.width * scaleX * (arrowDirPivot.x - 0.5f);
                posDir.y = rect.rect.height * scaleY * arrowDirPivot.y;
                break;
            default:
                // Automatic directions must already be resolved by InternalDelayFollowPosition;
                // any other value that reaches here throws.
                throw new ArgumentOutOfRangeException();
        }
        RefreshPos(pos, posDir);
    }


    /// <summary>
    /// Fire-and-forget entry for a UI target. It forwards the rect and its position, so placement
    /// follows the rect's centre and edges.
    /// </summary>
    public async UniTaskVoid DelayFollowPosition(RectTransform rect,
        ArrowDir arrowDir)
    {
        await DelayFollowPosition(rect.position, rect,  arrowDir);
    }
    
    /// <summary>
    /// The scene position is projected through the main camera to viewport coordinates and back out
    /// through the UI camera, so the bubble lands over the same screen point. If either camera is
    /// missing, the method returns without moving the bubble.
    /// </summary>
    public async UniTask DelayFollowPosition(Vector3 worldPos, ArrowDir arrowDir = ArrowDir.Auto)
    {
        Camera camera = Logic.G.MainCamera;
        Camera uiCamera = WndMgr.UICamera;

        if (camera == null || uiCamera == null)
        {
            return;
        }
        var viewPoint = camera.WorldToViewportPoint(worldPos);
        Vector3 uiPos = uiCamera.ViewportToWorldPoint(viewPoint);
        // Passing null for rect selects the point overload of FollowPosition.
        await InternalDelayFollowPosition(null, uiPos, viewPoint, arrowDir);
    }
    
    /// <summary>
    /// 跟随目标
    /// </summary>
    private async UniTask InternalDelayFollowPosition(RectTransform rect, Vector3 pos, Vector3 viewPoint,
        ArrowDir arrowDir)
    {
        // Resolves automatic directions from the viewport point (0 to 1 on screen, y up); explicit
        // directions pass through unchanged.
        switch (arrowDir)
        {
            case ArrowDir.XAxis:
                arrowDir = viewPoint.x < 0.5f ? ArrowDir.Left : ArrowDir.Right;
                break;
            case ArrowDir.YAxis:
                arrowDir = viewPoint.y < 0.5f ? ArrowDir.Top : ArrowDir.Down;
                break;
            case ArrowDir.Auto:
                // Example: a target at (0.1, 0.5) is near the left edge in the middle band, so it
                // gets Left. A target at (0.5, 0.2) falls through to the last branch and gets Top.
                if (viewPoint.y > 0.3f && viewPoint.y < 0.7f && (viewPoint.x < 0.2f || viewPoint.x > 0.8f))
                {
                    arrowDir = viewPoint.x < 0.5f ? ArrowDir.Left : ArrowDir.Right;
                    break;
                }
                bool OutsideX = viewPoint.x > 1f || viewPoint.x < 0f;
                bool OutsideY = viewPoint.y > 1f || viewPoint.y < 0f;
                // When the target is off-screen on both axes, the vertical rule wins.
                if (OutsideX && OutsideY)
                {
                    arrowDir = viewPoint.y < 0.5f ? ArrowDir.Top : ArrowDir.Down;
                }
                else if (OutsideX)
                {
                    // Off-screen only horizontally: a target right of the screen gives Right, and
                    // one left of it gives Left.
                    arrowDir = viewPoint.x > 1f ? ArrowDir.Right : ArrowDir.Left;
                }
                else if (OutsideY)
                {
                    arrowDir = viewPoint.y > 1f ? ArrowDir.Down : ArrowDir.Top;
                }
                else
                {
                    arrowDir = viewPoint.y < 0.5f ? ArrowDir.Top : ArrowDir.Down;
                }
                break;
        }
        
        // The bubble is parked far off at 9999 between deactivating and reactivating it, and its
        // layout is rebuilt at once. This makes its size current before RefreshPos measures its
        // width and height.
        gameObject.SetActive(false);
        transform.position = new Vector3(9999, 9999);
        gameObject.SetActive(true);
        
        
        LayoutRebuilder.ForceRebuildLayoutImmediate((transform as RectTransform));
        
        // If a parent is inactive, the bubble is not active in the hierarchy, so the end-of-frame
        // wait is skipped and placement continues immediately.
        if (gameObject.activeInHierarchy)
        {
            await UniTask.WaitForEndOfFrame(this);
        }
        
        // A target rect takes priority over pos.
        if (rect != null)
        {
            FollowPosition(rect, arrowDir);
        }
        else
        {
            FollowPosition(pos, arrowDir);
        }
    }

    public async UniTask DelayFollowPosition(Vector3 pos, RectTransform rect, ArrowDir arrowDir)
    {
        Vector2 pivot = Vector2.one/2;
        Vector3 viewPoint = Vector3.zero;
        // The viewport point is only needed to resolve automatic directions; explicit directions
        // leave it at zero.
        if (arrowDir == ArrowDir.XAxis || arrowDir == ArrowDir.YAxis || arrowDir == ArrowDir.Auto)
        {
            Camera uiCamera = WndMgr.UICamera;
            if (rect != null)
            {
                // A camera on the rect's own canvas is preferred over the global UI camera. When a
                // rect is given, its position is used instead of pos.
                var parentCanvas = rect.GetParentCanvas();
                if (parentCanvas != null && parentCanvas.worldCamera != null)
                {
                    uiCamera = parentCanvas.worldCamera;
                }
            }
            if (uiCamera != null)
            {
                viewPoint = uiCamera.WorldToViewportPoint(rect != null ? rect.position : pos);
            }
        }
        
        // The viewport point passed here is zero when no UI camera is found, so automatic
        // directions then resolve to Left and Top.
        await InternalDelayFollowPosition(rect, pos, viewPoint, arrowDir);
    }

}


/// <summary>
/// 界面数据类, 根据各界面情况进行扩展
/// </summary>

public class BubbleTipData : UIData
{
    public string title;
    public string desc;
    public ArrowDir arrowDir;
    public RectTransform rectTransform;
    public Vector3 pos;
    public System.Action jumpEvent;
    public string jumpTitle;

    public List<Logic.IIDVal> itemsData;

    public int rewardID = 0;

    public string condition;
}
}
