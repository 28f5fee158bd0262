/*
 * Gathers null-tolerant Unity helpers for the UI layer. They find children and components by
 * relative path, convert coordinates between world, screen and canvas space, position scroll views
 * and test what is visible in them, set layers and lay out children by weight. Every path lookup
 * goes through GetTransformByPath, so GetComponent, GetChild and GetChildByPath all share one
 * rule: a null root or an unmatched path yields null. Most methods return early on null or empty
 * input rather than throw, but the coordinate and viewport helpers use their camera and canvas
 * arguments directly.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 获取组件
        /// </summary>
        /// <param name="gameObject">基础节点</param>
        /// <param name="path">该节点的子节点路径</param>
        public static T GetComponent<T>(GameObject gameObject, string path = "") where T : Component
        {
            // A null root yields null instead of throwing, so callers can chain lookups on nodes
            // that may be missing.
            if (gameObject == null)
            {
                return null;
            }

            // A null or empty path means the component is read from the root itself, and
            // Transform.Find is not called.
            if (string.IsNullOrEmpty(path))
            {
                // ReSharper disable once TailRecursiveCall
                return gameObject.GetComponent<T>();
            }

            // The path is resolved relative to the root, e.g. "Panel/Title" finds Title under
            // Panel; an unmatched path returns null here.
            var transform = GetTransformByPath(gameObject, path);
            if (transform == null)
            {
                return null;
            }

            // ReSharper disable once TailRecursiveCall
            return transform.GetComponent<T>();
        }

        public static T GetAddComponent<T>(GameObject gameObject) where T : Component
        {
            // Returns the existing component when there is one, so repeated calls never add a
            // duplicate; a null object yields null.
            if (gameObject != null)
            {
                var component = gameObject.GetComponent<T>();
                if (component == null)
                {
                    component = gameObject.AddComponent<T>();
                }

                return component;
            }

            return null;
        }


        public static void RemoveComponent<T>(GameObject gameObject) where T : Component
        {
            if (gameObject != null)
            {
                var component = gameObject.GetComponent<T>();
                if (component != null)
                {
                    // Unity defers Object.Destroy until the end of the current frame, so
                    // GetComponent may still find this component right after the call.
                    UnityEngine.Object.Destroy(component);
                }
            }
        }

        /// <summary>
        /// 根据名称获取传入gameObject的子节点
        /// </summary>
        /// <param name="gameObject">传入的gameObject</param>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public static GameObject GetChild(GameObject gameObject, string path)
        {
            // Same result as GetChildByPath; both resolve the path through GetTransformByPath.
            return GetChildByPath(gameObject, path);
        }

        public static GameObject GetChildByPath(GameObject root, string path)
        {
            var t = GetTransformByPath(root, path);
            if (t != null)
            {
                return t.gameObject;
            }

            return null;
        }

        public static Transform GetTransformByPath(GameObject root, string path)
        {
            if (null == root)
            {
                return null;
            }

            // Transform.Find walks a slash-separated path down from the root's direct children; it
            // does not search the whole hierarchy for a bare name.
            var t = root.transform.Find(path);
            if (t != null)
            {
                return (t);
            }

            return null;
        }

        public static Vector2 GetCanvasScreenScale(RectTransform rectTransform)
        {
            if (rectTransform == null)
            {
                return Vector2.zero;
            }

            // Ratio of the rect's size to the screen size in pixels; e.g. a 1920x1080 rect on a
            // 960x540 screen gives (2, 2). A null rect gives Vector2.zero.
            var tmpPanelSize = rectTransform.rect.size;
            return new Vector2(tmpPanelSize.x / Screen.width, tmpPanelSize.y / Screen.height);
        }

        public static Vector2 WorldToUIPoint(Canvas canvas, Vector3 position, Camera worldCamera)
        {
            // Projects the world point through the world camera, then maps that screen point into
            // the canvas's local space using the canvas's own worldCamera, so the result is
            // relative to the canvas pivot.
            Vector3 screenPoint = worldCamera.WorldToScreenPoint(position);
            Vector2 uiPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                screenPoint, canvas.worldCamera, out uiPoint);
            return uiPoint;
        }


        public static Vector2 WorldToUIPoint(RectTransform rect, Vector3 worldPosition, Camera worldCamera,
            Camera uiCamera)
        {
            // Same conversion as the canvas overload, but into any rect, with the UI camera passed
            // in by the caller.
            var screenPoint = worldCamera.WorldToScreenPoint(worldPosition);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, uiCamera,
                out var targetPos);
            return targetPos;
        }

        /// <summary>
        /// 设置滚动条位置
        /// </summary>
        /// <param name="rect">ScrollView</param>
        /// <param name="childIndex">要滚动到的孩子节点的索引</param>
        public static void SetScrollViewToTargetPosition(this ScrollRect rect, int childIndex)
        {
            if (rect == null || rect.content == null)
            {
                return;
            }

            var scrollContent = rect.content;
            var childCount = scrollContent.childCount;
            if (childCount <= 0)
            {
                return;
            }

            // The default of 0 covers an inactive target child and content that has no active
            // children.
            var normalizedPosition = 0.0f;
            // An index at or past the last raw child jumps straight to the end position, 1.
            if (childIndex >= childCount - 1)
            {
                normalizedPosition = 1.0f;
            }
            else
            {
                // Only active children are counted, so hidden ones take no slot; enChildIndex
                // becomes the target's position among the active children.
                var count = 0;
                var enChildIndex = 0;
                for (int i = 0; i < childCount; i++)
                {
                    if (scrollContent.GetChild(i).gameObject.activeSelf)
                    {
                        if (i == childIndex)
                        {
                            enChildIndex = count;
                        }

                        count++;
                    }
                }

                if (count > 0)
                {
                    if (enChildIndex >= count)
                    {
                        normalizedPosition = 1f;
                    }
                    else
                    {
                        // The fraction of active children that come before the target; e.g. the
                        // 3rd of 5 active children gives 2 / 5 = 0.4.
                        normalizedPosition = 1f * enChildIndex / count;
                    }
                }
            }

            // Only one axis is set; a horizontal scroll rect never has its vertical position
            // changed here.
            if (rect.horizontal)
            {
                rect.horizontalNormalizedPosition = normalizedPosition;
            }
            else
            {
                rect.verticalNormalizedPosition = normalizedPosition;
            }
        }

        /// <summary>
        /// 世界坐标是否在相机的可视范围
        /// </summary>
        /// <param name="worldCamera"></param>
        /// <param name="worldPosition"></param>
        /// <param name="maxZ"></param>
        /// <returns></returns>
        public static bool WithinViewport(Camera worldCamera, Vector3 worldPosition, float maxZ = 10000.0f)
        {
            // Viewport x and y lie in 0..1 inside the view, and z is the distance in world units
            // in front of the camera, so a negative z means the point is behind it.
            Vector3 vPos = worldCamera.WorldToViewportPoint(worldPosition);
            if (vPos.x < 0.0f || vPos.x > 1.0f)
            {
                return false;
            }

            if (vPos.y < 0.0f || vPos.y > 1.0f)
            {
                return false;
            }

            // Points farther away than maxZ count as not visible even when they fall inside the
            // view rectangle.
            if (vPos.z < 0.0f || vPos.z > maxZ)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 设置节点下所有子节点到某一层，包含自己
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="newLayer"></param>
        public static void SetLayerRecursively(GameObject obj, LayerMask newLayer)
        {
            if (null == obj)
            {
                return;
            }

            obj.layer = newLayer;

            // Recurses depth-first through every descendant, so the whole subtree, including obj
            // itself, gets the same layer.
            foreach (Transform child in obj.transform)
            {
                if (null == child)
                {
                    continue;
                }

                SetLayerRecursively(child.gameObject, newLayer);
            }
        }


        public static Rect GetUIRectInCanvas(Canvas canvas, Transform ui)
        {
            if (canvas == null)
            {
                return Rect.zero;
            }

            // anchorPoint is the UI node's position mapped into the canvas's local space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, ui.position,
                canvas.GetComponent<Camera>(), out var anchorPoint);

            var scaler = canvas.GetComponent<CanvasScaler>();

            // Half the difference between the scaler's reference resolution and the canvas's
            // actual size; e.g. a 1920x1080 reference on a 1920x1200 canvas gives (0, -60).
            var offset = new Vector2(
                (scaler.referenceResolution.x - ((RectTransform)canvas.transform).rect.size.x) / 2,
                (scaler.referenceResolution.y - ((RectTransform)canvas.transform).rect.size.y) / 2);

            if (ui is RectTransform rectTransform)
            {
                var uiSizeDelta = rectTransform.sizeDelta;
                // The rect's origin is the node's centre minus half its sizeDelta, shifted by that
                // offset; its width and height are the sizeDelta itself.
                return new Rect(anchorPoint.x - uiSizeDelta.x / 2f + offset.x,
                    anchorPoint.y - uiSizeDelta.y / 2f + offset.y,
                    uiSizeDelta.x, uiSizeDelta.y);
            }

            // A plain Transform has no sizeDelta, so the default Rect is returned.
            return default;
        }

        public static bool ConvertScreenPositionToWorldPosition(Vector3 screenPosition, Camera camera,
            out Vector3 worldPosition, out float distance)
        {
            var ray = camera.ScreenPointToRay(screenPosition);
            // Intersects the camera ray with the horizontal plane through the world origin (y =
            // 0).
            var plane = new Plane(Vector3.up, Vector3.zero);
            // Raycast fails when the ray runs parallel to the plane or meets it behind the camera;
            // both outputs are then zeroed and false is returned.
            if (!plane.Raycast(ray, out float d))
            {
                worldPosition = default;
                distance = 0f;
                return false;
            }

            // d is the distance along the ray, so the hit point lies d units from the camera.
            worldPosition = ray.GetPoint(d);
            distance = d;
            return true;
        }

        /// <summary>
        /// 根据权重设置物体位置（childen和weights将一一匹配）
        /// </summary>
        public static void UpdateChildrenPosX(Transform parent, long totalWeight, List<long> weights,
            List<GameObject> children)
        {
            if (parent == null)
            {
                return;
            }

            if (!(parent is RectTransform parentTransform))
            {
                return;
            }

            if (children == null || weights == null)
            {
                return;
            }

            // A zero or negative total would divide by zero or flip positions, so nothing is
            // moved.
            if (totalWeight <= 0)
            {
                return;
            }

            // Each child's x becomes its share of the parent's width, width * weight /
            // totalWeight; e.g. width 600, weight 25 and total 100 give x = 150. Only x changes,
            // and y and z keep their current values.
            var width = parentTransform.rect.width;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject orderGo = children[i];
                if (orderGo == null)
                {
                    continue;
                }

                // Children without a matching weight stay where they are.
                if (i >= weights.Count)
                {
                    continue;
                }

                long weight = weights[i];
                orderGo.transform.localPosition =
                    new Vector3(width * weight / totalWeight, orderGo.transform.localPosition.y,
                        orderGo.transform.localPosition.z);
            }
        }

        /// <summary>
        /// Both scroll-rect overloads pass the viewport, content and horizontal flag on to the
        /// RectTransform version.
        /// </summary>
        public static void CheckChildInView(ScrollRectExtend scrollRect, out int minIndex, out int maxIndex)
        {
            CheckChildInView(scrollRect.viewport, scrollRect.content, scrollRect.horizontal, out minIndex, out maxIndex);
        }

        public static void CheckChildInView(ScrollRect scrollRect, out int minIndex, out int maxIndex)
        {
            CheckChildInView(scrollRect.viewport, scrollRect.content, scrollRect.horizontal, out minIndex, out maxIndex);
        }

        public static void CheckChildInView(RectTransform viewport, RectTransform content, bool horizontal,
            out int minIndex, out int maxIndex)
        {
            // Viewport corners in world space: index 0 is bottom-left and index 2 is top-right,
            // which the overlap tests below rely on.
            var viewPortCorners = new Vector3[4];
            viewport.GetWorldCorners(viewPortCorners);

            var totalChildCount = content.childCount;
            // Content with no children gives -1 for both indices.
            if (totalChildCount == 0)
            {
                minIndex = -1;
                maxIndex = -1;
                return;
            }

            minIndex = 0;
            maxIndex = 0;
            // Only active children with a RectTransform are counted, so the indices are positions
            // among those children, not raw sibling indices.
            var validCount = -1;

            for (int i = 0; i < totalChildCount; i++) //遍历每个子节点，获取其四角坐标
            {
                var child = content.GetChild(i).GetComponent<RectTransform>();
                if (child == null)
                {
                    continue;
                }

                if (child.gameObject.activeSelf == false)
                {
                    continue;
                }

                validCount++;

                var childCorners = new Vector3[4];
                child.GetWorldCorners(childCorners);
                if (horizontal)
                {
                    // A child overlaps horizontally when its right edge reaches the viewport's
                    // left edge and its left edge does not pass the viewport's right edge; each
                    // overlapping child raises maxIndex.
                    if (childCorners[2].x >= viewPortCorners[0].x &&
                        childCorners[0].x <= viewPortCorners[2].x)
                    {
                        maxIndex = validCount;
                    }
                    else
                    {
                        // A child lying fully left of the viewport moves minIndex past it, and the
                        // first child fully to the right ends the scan. E.g. active children A to
                        // E, with A and B to the left, C and D overlapping and E to the right,
                        // give minIndex 2 and maxIndex 3.
                        if (childCorners[2].x < viewPortCorners[0].x)
                        {
                            minIndex = validCount + 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A child overlaps vertically when its bottom edge is not above the viewport's
                    // top and its top edge is not below the viewport's bottom.
                    if (childCorners[0].y <= viewPortCorners[2].y &&
                        childCorners[2].y >= viewPortCorners[0].y)
                    {
                        maxIndex = validCount;
                    }
                    else
                    {
                        // Children fully above the viewport move minIndex past them, and the first
                        // child fully below stops the scan, so the content is read as ordered from
                        // top to bottom.
                        if (childCorners[0].y > viewPortCorners[2].y)
                        {
                            minIndex = validCount + 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        public static string GetProtectedGoldTips()
        {
            // With no G.Player the tip is an empty string.
            if (G.Player == null)
            {
                return "";
            }

            var response = G.Player.GetMeta<BuildingMeta>().GetProtectGoldCap();
            // The protect cap goes through ExchangeValue with needOmit set before it is put into
            // the localized tip.
            return LocalizationMgr.Format("Text_coin_protect__info",
                ExchangeValue(response, needOmit: true)); //"当金币占有量在{0}以上，只能通过活动获得金币。"
        }
    }
}
