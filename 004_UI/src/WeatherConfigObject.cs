/*
 * Asset holding one weather's lighting, water, fog and scene colour settings, created from the
 * WeatherSystem/WeatherConfig asset menu. It contains no logic. DayNightCycle passes it to
 * WeatherUtils with the main light and the day progress, and during a cross-fade it passes two
 * configs together.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WeatherSystem/WeatherConfig", fileName = "WeatherCfg")]
public class WeatherConfigObject : ScriptableObject
{
    /// <summary>
    /// Every gradient and curve field below starts as a new instance, so a freshly created asset
    /// never holds null for them.
    /// </summary>
    public bool UseLightSetting = true;
    public Gradient _LightCol = new Gradient();
    public Gradient _AmbientEquatorCol = new Gradient();

    public bool UseFFTWater;
    public float WindSpeed;

    public float SunCloudiness;
    public float SunStrength;
    public float Transparent;
    public float TransparentPow;

    public AnimationCurve _LightIntensityCurve = new AnimationCurve();

    public AnimationCurve _LightIntensityOffset = new AnimationCurve();
    public AnimationCurve _NightLightCurve = new AnimationCurve();

    public AnimationCurve _DayTimeCurve = new AnimationCurve();
    public AnimationCurve _LightRotationX = new AnimationCurve();
    public AnimationCurve _LightRotationY = new AnimationCurve();
    public AnimationCurve _LightRotationZ = new AnimationCurve();


    public string WaterHeightPath;

    /// <summary>
    /// GradientUsage(true) lets the inspector pick HDR colours with intensities above 1.
    /// </summary>
    [GradientUsage(true)]
    public Gradient _TurbidityColor = new Gradient();

    public Gradient _WaterAmbientColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _ShallowColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _FakeSSSColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _ReflectedDayColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _SpecularColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _SpecularSSSColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _FogColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _FormColor = new Gradient();

    /// <summary>
    /// Default used when the asset is created or reset in the inspector.
    /// </summary>
    public float WindRotation = 57;

    public AnimationCurve ShallowPow = new AnimationCurve();

    public AnimationCurve ShallowArea = new AnimationCurve();

    //探索版本
    public bool UseExploreWater;
    public Gradient ExploreWaterCol = new Gradient();

    public Gradient ExploreWaterDepthCol = new Gradient();

    [GradientUsage(true)]
    public Gradient ExploreSpecCol = new Gradient();

    public Gradient ExploreSSSHighCol = new Gradient();
    public AnimationCurve ExploreSSSSclae = new AnimationCurve();
    public AnimationCurve ExploreSSSPow = new AnimationCurve();
    public AnimationCurve ExploreSSSDis = new AnimationCurve();

    public Gradient ExploreShadowCol = new Gradient();
    public AnimationCurve ExploreShadowAdd = new AnimationCurve();

    public Gradient ExploreFogBrightCol = new Gradient();
    public Gradient ExploreFogDarkCol = new Gradient();

    //探索版本  Shadow
    public Gradient _ShadowCol = new Gradient();
    public AnimationCurve _ShadowAlphaCurve = new AnimationCurve();


    //探索版本 Fog
    public Gradient _GlobalFogCol = new Gradient();
    public AnimationCurve _GlobalFogAlphaCurve = new AnimationCurve();
    public AnimationCurve _GlobalFogScreenIntensityCurve = new AnimationCurve();
    public AnimationCurve _GlobalFogPowIntensityCurve = new AnimationCurve();
    public AnimationCurve _GlobalFogRangeCurve = new AnimationCurve();
    public AnimationCurve _GlobalFogHeightCurve = new AnimationCurve();
    [GradientUsage(true)]
    public Gradient _GlobalFogDarkCol = new Gradient();

    [GradientUsage(true)]
    public Gradient _GlobalFogBrightCol = new Gradient();

    [GradientUsage(true)]
    public Gradient _GlobalFogEdgeCol = new Gradient();

    [GradientUsage(true)]
    public Gradient _GlobalFogLowCol = new Gradient();

    [GradientUsage(true)]
    public Gradient _GlobalFogLowDarkCol = new Gradient();

    public Gradient _EdgeFoamCol = new Gradient();

    [GradientUsage(true)]
    public Gradient _RoleMulCol = new Gradient();

    /// <summary>
    /// GradientUsage(false) keeps these colours in the normal, non-HDR range.
    /// </summary>
    [GradientUsage(false)]
    public Gradient _SceneBottomCol = new Gradient();

    [GradientUsage(false)]
    public Gradient _SceneSeaEdgeCol = new Gradient();

    /// <summary>
    /// Flag that groups the scene colour gradients below it.
    /// </summary>
    public bool EnableSceneSetting = true;
    [GradientUsage(true)]
    public Gradient SceneMediumColor = new Gradient();  // 调色范围是曝光值的2倍

    [GradientUsage(true)]
    public Gradient SceneBottomColor = new Gradient();

    [GradientUsage(true)]
    public Gradient _PlaneFoamColor = new Gradient();

    /// <summary>
    /// Flag that groups the TriWave water settings below it.
    /// </summary>
    public bool UseTriWaveWater;

    public Gradient TriWaveWaterCol = new Gradient();

    public Gradient TriWaveWaterDepthCol = new Gradient();

    [GradientUsage(true)]
    public Gradient TriWaveWaterFoamCol = new Gradient();

    [GradientUsage(true)]
    public Gradient TriWaveWaterLightCol = new Gradient();

    [GradientUsage(true)]
    public Gradient TriWaveWaterShallowCol = new Gradient();

    [GradientUsage(true)]
    public Gradient TriWaveSpecCol = new Gradient();

    [GradientUsage(true)]
    public Gradient TriWaveSSSHighCol = new Gradient();

    public AnimationCurve TriWaveReflectionPow = new AnimationCurve();

    public AnimationCurve TriWaveReflectionFresnel = new AnimationCurve();

    public float TriWaveSSSPow = 0;
    public float TriWaveSSSDis = 0;

    /// <summary>
    /// Default wave values for new assets; the inspector can override them per asset.
    /// </summary>
    public float WaveFrequence = 0.15f;
    public float WaveHeight = 0.2f;
}
