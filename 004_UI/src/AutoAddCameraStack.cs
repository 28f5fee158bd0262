/*
 * On Start, makes the UI camera the only overlay in this object's base URP camera stack. It stops
 * early if there is no Camera, if the camera's render type is not Base, or if UI.WndMgr.UICamera
 * is null.
 */
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering.Universal;

[ RequireComponent(typeof(Camera))]
[DisallowMultipleComponent]
public class AutoAddCameraStack : MonoBehaviour
{
    void Start()
    {
        if (!TryGetComponent(out Camera cameraComp))
        {
            D.I?.ErrorFormat("{0} has no camera", name);
            return;
        }
        var cameraData = cameraComp.GetUniversalAdditionalCameraData();
        if (cameraData.renderType != CameraRenderType.Base)
        {
            D.I?.ErrorFormat("{0} is not base camera", name);
            return;
        }

        var uiCamera = UI.WndMgr.UICamera;
        if (uiCamera == null)
        {
            D.I?.Error($"{transform} UICamera  null", true);
            return;
        }
        
        // Clearing first means a second run does not add a duplicate entry.
        cameraData.cameraStack.Clear();
        cameraData.cameraStack.Add(uiCamera);
    }
}
