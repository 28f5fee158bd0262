/*
 * Scales its object so that a quad facing the camera exactly fills the camera's view at its
 * distance, once at Start and, because of ExecuteAlways, in edit mode as well.
 */
using UnityEngine;

namespace Logic
{
    [ExecuteAlways]
    public class QuadFillScreen : MonoBehaviour
    {
        [SerializeField] private Camera targetCamera;

        void Start()
        {
            Fill();
        }

        private void Fill()
        {
            Camera cam = targetCamera != null ? targetCamera : G.MainCamera;
            if (cam == null)
            {
                return;
            }

            var plane = new Plane(transform.forward, transform.position);
            var ray = new Ray(cam.transform.position, cam.transform.forward);

            // No hit, for example a plane behind the camera or parallel to its view, leaves the
            // scale unchanged.
            if (!plane.Raycast(ray, out float distance))
            {
                return;
            }

            // Example: with fieldOfView 60 and distance 10, height = 2·10·tan 30° ≈ 11.55, and an
            // aspect of 16/9 gives a width of about 20.53.
            float height = 2f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            transform.localScale = new Vector3(height * cam.aspect, height, 1);
        }
    }
}
