/*
 * Keeps a water system reference and a public image, but Start and Update, which run in edit and
 * play mode, do nothing.
 */
using KWS;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

[ExecuteAlways]
public class KWS_Debug_UGUI : MonoBehaviour
{
    public WaterSystem WaterSystemDebug;
    public RawImage FoamImage;


    void Start()
    {
    }

    void Update()
    {
    }
}
