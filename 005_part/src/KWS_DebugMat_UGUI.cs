/*
 * Keeps a water system reference and an image field, but its Update, which also runs in edit mode,
 * does nothing.
 */
using KWS;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

[ExecuteAlways]
public class KWS_DebugMat_UGUI : MonoBehaviour
{
    public WaterSystem WaterSystemDebug;
    RawImage foamImage;

    void Update()
    {
    }
}
