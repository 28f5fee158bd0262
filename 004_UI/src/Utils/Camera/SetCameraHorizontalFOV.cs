/*
 * Keeps a Cinemachine virtual camera's horizontal field of view fixed by converting horizontalFOV
 * into a vertical FOV for the current screen aspect. This runs on enable and again on every
 * quality change.
 */
using Cinemachine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace Utils.Camera
{
    [DisallowMultipleComponent]
    public class SetCameraHorizontalFOV : MonoBehaviour
    {
        [SerializeField]
        private CinemachineVirtualCamera virtualCamera;
        [SerializeField]
        private float horizontalFOV = 10f;

        private void OnEnable()
        {
            if (virtualCamera == null)
            {
                virtualCamera = GetComponent<CinemachineVirtualCamera>();
            }

            Execute();
            GameQuality.QualityChanged += OnQualityChanged;
        }

        private void OnDisable()
        {
            GameQuality.QualityChanged -= OnQualityChanged;
        }

        private void OnQualityChanged(GameQuality.RenderQuality last, GameQuality.RenderQuality cur)
        {
            Execute();
        }

        private void Execute()
        {
            if (virtualCamera == null)
            {
                D.I?.Error("Virtual camera is not assigned.");
                return;
            }

            // Example: horizontalFOV 10 on a 1920x1080 screen gives an aspect of 1.78 and a
            // vertical FOV of about 5.64 degrees.
            float aspect = (float)Screen.width / (float)Screen.height;
            float verticalFOV = UnityEngine.Camera.HorizontalToVerticalFieldOfView(horizontalFOV, aspect);
            virtualCamera.m_Lens.FieldOfView = verticalFOV;
        }
    }
}
