/*
 * MonoBehaviour components that hold camera settings: a shared base stores a GameCameraType value,
 * and each subclass adds public fields that Unity serializes and shows in the Inspector.
 */
using System;
using Unity.Collections;
using UnityEngine;

namespace Render.Scene;

public class CameraBindDataBase : MonoBehaviour
{
    /// <summary>
    /// Set per component in the Inspector and inherited by every subclass.
    /// </summary>
    public GameCameraType Type;
}


public class CameraMoveBindData : CameraBindDataBase
{
    public bool moveWithDefaultHeight = false;
    
    /// <summary>
    /// Header only adds a label in the Inspector; public fields are serialized with or without
    /// SerializeField.
    /// </summary>
    [Header("LOD")]
    [SerializeField]
    public float[] lodHeight;
    
    [SerializeField]
    public float[] lodDefaultHeight;
    
    public float moveSpeed = 60;
    public float moveMinDuration = 0.1f;
    public float moveMaxDuration = 0.3f;
    public float scaleDuration = 0.5f;
    
    public float defaultHeight = 30f;
    
    public float faultTolerantRadius = 0.5f;
    public float faultTolerantHeight = 0.2f;
    
    public Vector3 viewBuildingOffset = new (0, 0, -10);
    
    [Header("观察")]
    [SerializeField]
    public float watchDistance = 4f;
    
    [SerializeField]
    public float watchAngle = 30;

    [SerializeField]
    public float watchAnimDuration = 1f;
    
    [Header("引导配置")]
    [SerializeField]
    public float guideHeight = 30f;
    
    [SerializeField]
    public Vector3 guideEuler = Vector3.zero;
    
    
    [SerializeField]
    public Vector3 guideOffset = Vector3.zero;
}

public class EditWallBindData : CameraBindDataBase
{
    /// <summary>
    /// Range limits the Inspector slider to 0–90 but does not clamp values set from code.
    /// </summary>
    [Range(0f, 90f)] 
    public float offsetViewAngle = 15f;
    public float viewDistance = 10f;
    public float viewHeight = 30f;
}

public class GuideAnimationBindData : CameraBindDataBase
{
    public float duration;
}
