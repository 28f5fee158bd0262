/*
 * Turns this object to face a camera every frame, in edit mode too, and falls back to
 * Logic.G.MainCamera when none is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Billboard : MonoBehaviour
{
    [SerializeField]
    private Camera lookAtCamera;
    
    private void Start() {
        if (lookAtCamera == null) {
            lookAtCamera = Logic.G.MainCamera;
        }
    }

    private void Update()
    {
        if (lookAtCamera != null)
        {
            transform.LookAt(lookAtCamera.transform.position, Vector3.up);
        }
    }
}
