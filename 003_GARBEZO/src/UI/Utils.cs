/*
 * Static helpers shared by the UI widget and window code. VerifyVisibleMode decides which
 * show/hide strategy a root object can support and adds the LayerChanger or CanvasEnabledChanger
 * that strategy needs. SetVisibility then applies the strategy by swapping layers, toggling
 * Canvases, or calling SetActive. The other helpers attach an optional mask that closes a panel on
 * click or drag, and reparent transforms with their local layout reset.
 */
using System;
using GARBEZO;
using UnityEngine;
using UnityEngine.Events;
using GARBEZO.UI;
using EventTriggerListener = GARBEZO.EventTriggerListener;
using Object = UnityEngine.Object;

namespace UI
{
    static class UIUtils
    {
        public static readonly UIVisibilityMode VisibilityMode = UIVisibilityMode.SET_CANVAS_ENABLED;
        
        /// <summary>
        /// Layer indices are looked up once at type initialisation. NameToLayer gives -1 for a
        /// layer name that is not defined.
        /// </summary>
        private static readonly int ShowLayer = LayerMask.NameToLayer("UI");
        private static readonly int HideLayer = LayerMask.NameToLayer("UIHidden");

        public static UIVisibilityMode VerifyVisibleMode(GameObject go, UIVisibilityMode visibilityMode)
        {
            if (visibilityMode == UIVisibilityMode.SET_LAYER)
            {
                if (go.GetComponent<LayerChanger>() == null)
                {
                    // IgnoreParent is set so an ancestor changer's walk does not toggle this root.
                    // The root then changes only through SetVisibility.
                    go.AddComponent<LayerChanger>().IgnoreParent = true;
                }

                return visibilityMode;
            }

            if (visibilityMode == UIVisibilityMode.SET_CANVAS_ENABLED)
            {
                if (go.TryGetComponent<Canvas>(out _))
                {
                    if (go.GetComponent<CanvasEnabledChanger>() == null)
                    {
                        go.AddComponent<CanvasEnabledChanger>().IgnoreParent = true;
                    }

                    return visibilityMode;
                }
                
                // Without a Canvas, the canvas mode cannot work, so the code falls through to
                // SET_ROOT_ACTIVE.
                D.I?.ErrorFormat("ui {0} not found {1} component, use {2} instead", go.transform.GetHierarchyPath(), nameof(Canvas), nameof(UIVisibilityMode.SET_ROOT_ACTIVE));
            }

            // Any mode other than a usable layer or canvas mode ends up as SET_ROOT_ACTIVE.
            return UIVisibilityMode.SET_ROOT_ACTIVE;
        }

        public static void SetVisibility(GameObject go, UIVisibilityMode mode, bool visible, bool ensureActiveIfVisible)
        {
            if (go == null)
            {
                return;
            }
            
            switch (mode)
            {
                case UIVisibilityMode.SET_ROOT_ACTIVE:
                    go.SetActive(visible);
                    break;
                case UIVisibilityMode.SET_LAYER:
                    if (go.TryGetComponent<LayerChanger>(out var layerChanger))
                    {
                        if (visible)
                        {
                            // The changers never activate the object, and hiding never deactivates
                            // it. ensureActiveIfVisible covers a root that was switched off by
                            // other means.
                            if (ensureActiveIfVisible && !go.activeSelf)
                            {
                                go.SetActive(true);
                            }

                            layerChanger.ChangeToShowLayer(ShowLayer);
                        }
                        else
                        {
                            layerChanger.ChangeToHideLayer(HideLayer);
                        }
                    }
                    else
                    {
                        // Without the helper component, the code falls back to SetActive so
                        // visibility still changes, and logs the missing component.
                        go.SetActive(visible);
                        D.I?.ErrorFormat("UI {0} not found {1} component", go.transform.GetHierarchyPath(), nameof(LayerChanger));
                    }
                    break;
                case UIVisibilityMode.SET_CANVAS_ENABLED:
                    
                    if (go.TryGetComponent<CanvasEnabledChanger>(out var canvasEnabledChanger))
                    {
                        if (visible)
                        {
                            if (ensureActiveIfVisible && !go.activeSelf)
                            {
                                go.SetActive(true);
                            }
                            canvasEnabledChanger.Enable();
                        }
                        else
                        {
                            canvasEnabledChanger.Disable();
                        }
                    }
                    else
                    {
                        go.SetActive(visible);
                        D.I?.ErrorFormat("UI {0} not found {1} component", go.transform.GetHierarchyPath(), nameof(CanvasEnabledChanger));
                    }
                    break;
                default:
                    // Unknown enum values throw instead of silently leaving the object unchanged.
                    throw new NotSupportedException($"Not supported visibility mode {mode}");
            }
        }
        
        public static void InitUIMask(GameObject go, Action close)
        {
            // A mask is only added when the object has a UIConfig with addMask set. Otherwise
            // nothing is created.
            if (!go.TryGetComponent<UIConfig>(out var config))
            {
                return;
            }
            if (!config.addMask)
            {
                return;
            }

            var mask = new GameObject("TFWUIMask")
            {
                layer = go.layer
            };
            
            mask.transform.SetParent(go.transform, false);
            mask.AddComponent<TFWUIMaskLayer>();
                
            var listener = mask.CheckAddComponent<EventTriggerListener>();
            if (config.clickMaskClose)
            {
                // Click and begin-drag can both be registered, so one gesture may call close more
                // than once.
                listener.AddListener(EventTriggerType.Click, (_, _) => close());
            }

            if (config.dragMaskClose)
            {
                listener.AddListener(EventTriggerType.BeginDrag, (_, _) => close());
            }
        }

        public static void SetPanelParent(this RectTransform rt, Transform parent)
        {
            if (rt == null)
            {
                return;
            }
            
            // A null parent means the UI root.
            if (parent == null)
            {
                parent = WndMgr.UIRoot;
            }

            // An object already under this parent returns early, so its layout is not reset again.
            if (rt.parent == parent)
            {
                return;
            }
            
            // Under the UI root, the RectTransform keeps its own anchors and size. Any other
            // parent gets the full stretch layout below.
            if (parent == WndMgr.UIRoot)
            {
                rt.SetParent(parent, false);
                return;
            }

            rt.SetParent(parent, false);
            // Anchors from 0 to 1 with zero offsets make the panel fill its parent exactly, and
            // the later zero sizeDelta and anchoredPosition agree with that.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);

            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
            rt.localScale = Vector3.one;
        }

        public static void SetParent(Transform trans, Transform parent)
        {
            // Parenting without keeping the world position, then resetting position, rotation and
            // scale, places the object at its parent's origin with identity transform.
            trans.SetParent(parent, false);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }

    }
}
