/*
 * Holds debug settings for a water system (a draw size plus texture and LOD toggles) and a
 * material; OnGUI draws nothing.
 */
using KWS;
using UnityEngine;
using UnityEngine.Rendering;

public class KWS_Debug_GUI : MonoBehaviour
{
    public WaterSystem WaterSystemDebug;
    Material TestMat;
    public float DebugSize = 200;
    public bool IsDipTexOn = true;
    public bool IsFoamTexOn = true;

    public bool IsLOD0On = true;
    public bool IsLOD1On = true;
    public bool IsLOD2On = true;

    public void OnGUI()
    {
    }

    private void OnDestroy()
    {
        // The material is destroyed along with the component, and the field is cleared so it no
        // longer points at the destroyed object.
        DestroyImmediate(TestMat);
        TestMat = null;
    }
}
