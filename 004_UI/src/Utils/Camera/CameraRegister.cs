/*
 * Keeps every live camera that carries this component in one static list and rebuilds the URP
 * camera stacking whenever that list or a priority changes. Each camera's tag sets its priority:
 * MainCamera 1, UICamera 2, any other 3. UpdateBaseCamera sorts by that value, makes the group
 * sharing the smallest value into Base cameras, and stacks each later UI camera onto that group as
 * an Overlay, disabling main cameras left outside it. DisableMainCamera and EnableMainCamera keep
 * a set of requesting objects on each main camera; the first request lifts UI cameras above main
 * cameras, and the last release puts them back. Renderer indices are chosen per tag in Awake and
 * again whenever the active pipeline asset changes.
 */
using Cinemachine;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
namespace Utils.Camera
{
    /// <summary>
    /// Requires a Camera on the same object because Awake reads it and every static helper works on
    /// its URP additional data; one register per object keeps a camera from being listed twice.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class CameraRegister : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances. Add and Remove limit it to registers between Awake and
        /// OnDestroy, and UpdateBaseCamera re-sorts it in place, so after any change it is ordered
        /// by priority.
        /// </summary>
        private static readonly List<CameraRegister> CameraRegisters = new();

        private UnityEngine.Camera mCamera;
        private int mOrder;
        private int mPriority;
        /// <summary>
        /// Objects currently asking for this main camera to be turned off. It is null until the
        /// first request and stays null for cameras not tagged MainCamera.
        /// </summary>
        private List<UnityEngine.Object> mDisableRegisters;

        private static int sOrder = 0;

        /// <summary>
        /// Sorts ahead of the tag priorities 1 to 3 from GetCameraPriority, so UI cameras given
        /// this value outrank main cameras.
        /// </summary>
        private const int TOP_PRIORITY = 0;

        /// <summary>
        /// Records register against every main camera, but only the first outstanding request
        /// promotes UI cameras to TOP_PRIORITY and rebuilds; UpdateBaseCamera then disables the
        /// main cameras, which are now outside the Base group. A null register does nothing, and
        /// the same register passed twice is stored once.
        /// </summary>
        public static void DisableMainCamera(UnityEngine.Object register)
        {
            if (register == null)
            {
                return;
            }

            // Stays null when no MainCamera is registered, so no promotion happens. Otherwise it
            // sums the requests held before this call. Example: one main camera with a missing or
            // empty list gives 0 and triggers the switch; if another object already asked, it
            // gives 1 and nothing is rebuilt.
            int? index = null;
            foreach (var cameraRegister in CameraRegisters)
            {
                if (!cameraRegister.mCamera.CompareTag("MainCamera"))
                {
                    continue;
                }

                index ??= 0;

                if (cameraRegister.mDisableRegisters == null)
                {
                    // A new list held no earlier requests, so index keeps its 0 for this camera.
                    cameraRegister.mDisableRegisters = new() { register };
                    continue;
                }

                // Counted before adding, so the total reflects only requests that existed before
                // this call, including this register if it was already present.
                index += cameraRegister.mDisableRegisters.Count;

                if (!cameraRegister.mDisableRegisters.Contains(register))
                {
                    cameraRegister.mDisableRegisters.Add(register);
                }
            }

            if (index.HasValue && index.Value == 0)
            {
                foreach (var cameraRegister in CameraRegisters)
                {
                    if (cameraRegister.mCamera.CompareTag("UICamera"))
                    {
                        cameraRegister.mPriority = TOP_PRIORITY;
                    }
                }

                UpdateBaseCamera();
            }
        }

        /// <summary>
        /// Drops register from every main camera. When no requests remain anywhere, or no main
        /// camera is registered, UI cameras get back their tag priority of 2 and the stacks are
        /// rebuilt so main cameras lead again. A null register does nothing.
        /// </summary>
        public static void EnableMainCamera(UnityEngine.Object register)
        {
            if (register == null)
            {
                return;
            }

            int index = 0;

            foreach (var cameraRegister in CameraRegisters)
            {
                if (cameraRegister.mCamera.CompareTag("MainCamera"))
                {
                    cameraRegister.mDisableRegisters?.Remove(register);

                    index += cameraRegister.mDisableRegisters?.Count ?? 0;
                }
            }

            if (index == 0)
            {
                foreach (var cameraRegister in CameraRegisters)
                {
                    if (cameraRegister.mCamera.CompareTag("UICamera"))
                    {
                        cameraRegister.mPriority = GetCameraPriority(cameraRegister.mCamera);
                    }
                }

                UpdateBaseCamera();
            }
        }

        private void Awake()
        {
            mCamera = GetComponent<UnityEngine.Camera>();
            mOrder = sOrder++;
            mPriority = GetCameraPriority(mCamera);

            // The renderer is chosen before Add, whose rebuild reads this camera's URP data.
            SetRenderer();

            Add(this);

            // Removed again in OnDestroy; otherwise the static event would keep calling into a
            // destroyed component.
            RenderPipelineManager.activeRenderPipelineAssetChanged += OnActiveRenderPipelineAssetChanged;
        }

        private void OnDestroy()
        {
            RenderPipelineManager.activeRenderPipelineAssetChanged -= OnActiveRenderPipelineAssetChanged;
            // Removing triggers a rebuild, so the remaining cameras are restacked without this
            // one.
            Remove(this);
        }

        private void OnActiveRenderPipelineAssetChanged(RenderPipelineAsset from, RenderPipelineAsset to)
        {
            D.I?.DebugFormat("OnActiveRenderPipelineAssetChanged: {0} -> {1}, set camera[{2}]'s renderer", from?.name, to?.name, mCamera.name);

            SetRenderer();
        }

        /// <summary>
        /// The index refers to the active URP asset's renderer list. UI cameras take index 1 unless
        /// the current asset is not a URP asset or is named "BootUniversalRP_Asset", in which case
        /// their renderer is left as it is. Every other camera takes index 0.
        /// </summary>
        private void SetRenderer()
        {
            var data = mCamera.GetUniversalAdditionalCameraData();
            if (mCamera.CompareTag("UICamera"))
            {
                if (GraphicsSettings.currentRenderPipeline is UniversalRenderPipelineAsset asset && asset.name != "BootUniversalRP_Asset")
                {
                    data.SetRenderer(1);
                }
            }
            else
            {
                data.SetRenderer(0);
            }
        }

        private static void Add(CameraRegister cameraRegister)
        {
            CameraRegisters.Add(cameraRegister);

            UpdateBaseCamera();
        }

        private static void Remove(CameraRegister cameraRegister)
        {
            CameraRegisters.Remove(cameraRegister);

            UpdateBaseCamera();
        }

        /// <summary>
        /// 布置所有Camera渲染顺序：优先级最高的会被设置为Base，优先级一样的会并列，其余Canvas会叠加
        /// </summary>
        private static void UpdateBaseCamera()
        {
            // With no registered cameras there is nothing to stack.
            if (CameraRegisters.Count == 0)
            {
                return;
            }

            // Ascending by priority value. While a main-camera disable request is held, UI cameras
            // are at 0 and sort ahead of main cameras at 1.
            CameraRegisters.Sort((a, b) =>
            {
                // MainCamera > UICamera > OtherCamera
                return a.mPriority.CompareTo(b.mPriority);
            });

            // Counts the leading group that shares CameraRegisters[0]'s priority. Because the list
            // is sorted, that group is exactly indices 0 to count-1, which the overlay loop below
            // stacks onto.
            int count = 0;

            for (int i = 0; i < CameraRegisters.Count; ++i)
            {
                var cameraRegister = CameraRegisters[i];
                // Example with Main(1), UI A(2) and UI B(2): Main is the only leader, so A and B
                // become Overlays on Main's stack. While a disable request is held, the order is
                // A(0), B(0), Main(1): both UI cameras become Base, count is 2, and Main is
                // disabled.
                if (i == 0 || cameraRegister.mPriority == CameraRegisters[0].mPriority)
                {
                    count++;
                    if (cameraRegister.mCamera.CompareTag("MainCamera"))
                    {
                        // SetMainCamera clears the stack first, so a rebuild never keeps overlay
                        // entries from an earlier pass.
                        SetMainCamera(cameraRegister.mCamera, true);
                    }
                    else if (cameraRegister.mCamera.CompareTag("UICamera"))
                    {
                        SetUICameraToBase(cameraRegister.mCamera);
                    }
                }
                else if (cameraRegister.mCamera.CompareTag("MainCamera"))
                {
                    // The camera is disabled, and its stack is still cleared so it holds no
                    // overlay cameras from before.
                    SetMainCamera(cameraRegister.mCamera, false);
                }
                else if (cameraRegister.mCamera.CompareTag("UICamera"))
                {
                    // A UI camera outside the leading group is drawn on top of every leader
                    // instead of rendering on its own. Cameras with other tags in this position
                    // are left untouched.
                    var uiCamera = cameraRegister.mCamera;
                    SetToOverlayCamera(uiCamera);

                    // 补充到之前的所有Camera中
                    for (int j = 0; j < count; ++j)
                    {
                        AddToCameraStack(CameraRegisters[j].mCamera, uiCamera);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the stack only when the camera is a URP Base camera with a renderer, and logs an
        /// error otherwise. The enabled flag is set in every case except a null camera.
        /// </summary>
        private static void SetMainCamera(UnityEngine.Camera camera, bool enable)
        {
            if (camera == null)
            {
                D.I?.Error("camera is null");
                return;
            }

            var cameraData = camera.GetUniversalAdditionalCameraData();

            if (cameraData != null && cameraData.renderType == CameraRenderType.Base && cameraData.scriptableRenderer != null)
            {
                var cameraStack = cameraData.cameraStack;
                if (cameraStack != null)
                {
                    cameraStack.Clear();
                }
                else
                {
                    D.I?.ErrorFormat("main camera {0}'s cameraStack is null", camera.transform.GetHierarchyPath());
                }
            }
            else
            {
                D.I?.ErrorFormat("camera {0} is not main camera or renderType is not Base", camera.transform.GetHierarchyPath());
            }

            camera.enabled = enable;
        }

        /// <summary>
        /// Makes a UI camera a Base camera with an empty stack and no color or depth texture
        /// requests, cleared to a solid color. clearFlags is set even when the URP data is missing.
        /// </summary>
        private static void SetUICameraToBase(UnityEngine.Camera camera)
        {
            if (camera == null)
            {
                D.I?.Error("camera is null");
                return;
            }

            var cameraData = camera.GetUniversalAdditionalCameraData();
            if (cameraData != null)
            {
                cameraData.renderType = CameraRenderType.Base;
                cameraData.cameraStack?.Clear();
                cameraData.requiresColorOption = CameraOverrideOption.Off;
                cameraData.requiresDepthOption = CameraOverrideOption.Off;
            }
            else
            {
                D.I?.ErrorFormat("camera {0}'s UniversalAdditionalCameraData is null", camera.transform.GetHierarchyPath());
            }

            camera.clearFlags = CameraClearFlags.SolidColor;
        }

        /// <summary>
        /// Changes only the render type; AddToCameraStack places the camera into a stack
        /// separately.
        /// </summary>
        private static void SetToOverlayCamera(UnityEngine.Camera camera)
        {
            if (camera == null)
            {
                D.I?.Error("camera is null");
                return;
            }

            var cameraData = camera.GetUniversalAdditionalCameraData();
            if (cameraData != null)
            {
                cameraData.renderType = CameraRenderType.Overlay;
                return;
            }

            D.I?.ErrorFormat("camera {0}'s UniversalAdditionalCameraData is null", camera.transform.GetHierarchyPath());
        }

        /// <summary>
        /// Appends overlayCamera only when the base is a URP Base camera with a renderer and a
        /// stack list. Duplicates are avoided only because UpdateBaseCamera cleared every leader's
        /// stack earlier in the same pass.
        /// </summary>
        private static void AddToCameraStack(UnityEngine.Camera baseCamera, UnityEngine.Camera overlayCamera)
        {
            if (baseCamera == null)
            {
                D.I?.Error("baseCamera is null");
                return;
            }

            if (overlayCamera == null)
            {
                D.I?.Error("overlayCamera is null");
                return;
            }

            var baseCameraData = baseCamera.GetUniversalAdditionalCameraData();
            if (baseCameraData != null && baseCameraData.renderType == CameraRenderType.Base && baseCameraData.scriptableRenderer != null)
            {
                var overlayCameras = baseCameraData.cameraStack;
                if (overlayCameras != null)
                {
                    overlayCameras.Add(overlayCamera);
                }
                else
                {
                    D.I?.ErrorFormat("base camera {0}'s cameraStack is null", baseCamera.transform.GetHierarchyPath());
                }
            }
            else
            {
                D.I?.ErrorFormat("camera {0} is not base camera or renderType is not Base", baseCamera.transform.GetHierarchyPath());
            }
        }

        /// <summary>
        /// Lower values sort first in UpdateBaseCamera, and the group with the smallest value
        /// becomes Base.
        /// </summary>
        private static int GetCameraPriority(UnityEngine.Camera camera)
        {
            if (camera.CompareTag("MainCamera"))
            {
                return 1;
            }
            else if (camera.CompareTag("UICamera"))
            {
                return 2;
            }

            return 3;
        }
    }
}
