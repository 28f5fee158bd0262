/*
 * Sets the URP asset's shadow distance from either a constant or two curves on the main camera's
 * height and pitch. It writes the value only when those inputs change or a quality change sets
 * mNeedSet.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[ExecuteAlways]
public class ShadowDistanceControl : MonoBehaviour
{
    public bool useConstantDis = false;
    public float constantDis = 100;

    public AnimationCurve distancecurve;
    public AnimationCurve rotationXCurve;
    public Camera mainCamera;

    float mLastHeight=0;
    float mLastRotationX = 0;
    
    /// <summary>
    /// Starts true so the first Set writes a value, and quality changes set it again to force a
    /// rewrite.
    /// </summary>
    bool mNeedSet = true;

    private void Start()
    {
        if(mainCamera==null)
        {
            // Falls back to the object tagged MainCamera; without a camera, Set does nothing.
            GameObject cam = GameObject.FindWithTag("MainCamera");
            if(cam!=null)
            {
                mainCamera = cam.GetComponent<Camera>();
            }
        }
        GARBEZO.GameQuality.QualityChanged += OnQualityChanged;
    }
    void OnDestroy()
    {
        GARBEZO.GameQuality.QualityChanged -= OnQualityChanged;
    }

    void Update()
    {
        Set();
    }

    private void OnQualityChanged(GARBEZO.GameQuality.RenderQuality prev,GARBEZO.GameQuality.RenderQuality cur)
    {
        mNeedSet = true;
    }

    void Set()
    {
        if (UniversalRenderPipeline.asset == null || mainCamera == null)
            return;
        if (useConstantDis)
        {
            // In constant mode the value is written only when mNeedSet is set, not every frame.
            if(mNeedSet)
            {
                mNeedSet = false;
                UniversalRenderPipeline.asset.shadowDistance = constantDis;
            }
        }
        else if (distancecurve != null)
        {
            var height = mainCamera.transform.position.y;
            var cameraRotationX = mainCamera.transform.eulerAngles.x;
            if (cameraRotationX > 180)
            {
                //euler angles come back in 0..360, map them to -180..180
                cameraRotationX -= 360;
            }
            var curveValue = distancecurve.Evaluate(height);
            float rotationCurveValue = 0;
            if(rotationXCurve!=null)
            {
                rotationCurveValue = rotationXCurve.Evaluate(cameraRotationX);
            }
            // For example, a height of 20 and a pitch of 350 (mapped to -10) give
            // distancecurve(20) + rotationXCurve(-10). With no rotation curve, the pitch adds 0.
            var shadowDistance = curveValue + rotationCurveValue;

            // Compares with the last frame's height and pitch, so a still camera causes no write.
            mNeedSet |= !Mathf.Approximately(mLastHeight, height) || !Mathf.Approximately(mLastRotationX, cameraRotationX);
            mLastHeight = height;
            mLastRotationX = cameraRotationX;

            if (mNeedSet)
            {
                mNeedSet = false;
                UniversalRenderPipeline.asset.shadowDistance = shadowDistance;
            }
        }

    }
}
