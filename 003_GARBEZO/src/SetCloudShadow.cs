/*
 * Drives the global shader state for cloud shadows and foam from a stack of enabled instances. The
 * most recently enabled instance owns that state, and only it applies its settings on enable, on
 * SetAndRefresh and on a quality change. Disabling the owner hands control to the next one down,
 * and disabling the last one clears the texture and both keywords.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteAlways]
public class SetCloudShadow : MonoBehaviour
{
    /// <summary>
    /// The list is ordered by enable time, and its last entry is the owner.
    /// </summary>
    static readonly List<SetCloudShadow> Instances = new List<SetCloudShadow>();

    static readonly int CloudShadowTexID = Shader.PropertyToID("_CloudShadowTex");
    static readonly int CloudShadowTex_STID = Shader.PropertyToID("_CloudShadowTex_ST");
    
    [SerializeField]
    UnityEngine.Texture2D m_cloudShadowTex;
    public Vector4 m_cloudShadowTex_ST = new Vector4(1, 1, 0, 0);
    public bool b_UseCloudShadow = false;
    public bool b_UseFoam = false;
    public GARBEZO.GameQuality.RenderQuality supportTexQuality = GARBEZO.GameQuality.RenderQuality.MediumQuality;

    const string CLOUD_SHADOW_KEYWORD = "_CLOUDSHADOW_ON";
    const string FOAM_KEYWORD = "_FOAM_ON";

    public void SetAndRefresh(bool useCloudShadow,bool useFoam)
    {
        b_UseCloudShadow = useCloudShadow;
        b_UseFoam = useFoam;
        if(Instances.Count>0&&Instances[Instances.Count-1]==this)
            Enable();
    }

    void OnEnable()
    {
        GARBEZO.GameQuality.QualityChanged += OnQualityChanged;
        Instances.Add(this);
        Enable();
    }

    void OnDisable()
    {
        GARBEZO.GameQuality.QualityChanged -= OnQualityChanged;
        var index = Instances.IndexOf(this);
        // Only removing the top entry changes ownership; removing a lower entry leaves the global
        // state as it is.
        var isTop = (index == Instances.Count - 1);
        Instances.RemoveAt(index);
        if (isTop)
        {
            if(Instances.Count>0)
            {
                Instances[Instances.Count - 1].Enable();
            }
            else
            {
                Disable();
            }
        }
    }

    private void OnQualityChanged(GARBEZO.GameQuality.RenderQuality prev,GARBEZO.GameQuality.RenderQuality cur)
    {
        if(Instances.Count>0&&Instances[Instances.Count-1]==this)
            Enable();
    }

    private void Enable()
    {
        // Cloud shadow needs the current quality at or above supportTexQuality, a texture and the
        // flag, while foam depends only on its own flag.
        if(GARBEZO.GameQuality.Quality >= supportTexQuality && m_cloudShadowTex != null && b_UseCloudShadow)
        {
            Shader.SetGlobalTexture(CloudShadowTexID, m_cloudShadowTex);
            Shader.SetGlobalVector(CloudShadowTex_STID, m_cloudShadowTex_ST);
            Shader.EnableKeyword(CLOUD_SHADOW_KEYWORD);
        }
        else
        {
            Shader.DisableKeyword(CLOUD_SHADOW_KEYWORD);
        }

        if (b_UseFoam)
            Shader.EnableKeyword(FOAM_KEYWORD);
        else
            Shader.DisableKeyword(FOAM_KEYWORD);
    }

    private void Disable()
    {
        Shader.SetGlobalTexture(CloudShadowTexID, null);
        Shader.DisableKeyword(CLOUD_SHADOW_KEYWORD);
		Shader.DisableKeyword(FOAM_KEYWORD);
	}
}
