/*
 * Applies weather configuration to the scene on each call. A position along the day, dayProcess,
 * samples the config's Gradients and AnimationCurves, and the results go to the main Light, global
 * shader properties and the KWS water system. UpdateByCfg drives one config and UpdateBlendCfg
 * mixes two with a weight. Each calls the light, material and water updates in that order, with
 * water only when the first config enables UseFFTWater. UpdateThunder overrides the main light
 * while thunder.UpdateTime returns zero or more. Besides the cached shader property IDs, the class
 * holds no state.
 */
using UnityEngine;

public class WeatherUtils
{
    /// <summary>
    /// Property IDs are resolved once, when the class is first used, so the per-call updates avoid
    /// string lookups.
    /// </summary>
    private static int _ShaderMainLightCol = Shader.PropertyToID("_GlobalMainLightCol");
    private static int _ShaderShadowCol = Shader.PropertyToID("_GlobalShadowCol");
    private static int _ShadowAlpha = Shader.PropertyToID("_GlobalShadowAlpha");
    private static int _ShaderGlobalFogCol = Shader.PropertyToID("_GlobalFogCol");
    private static int _GlobalFogScreenHeightIntensity = Shader.PropertyToID("_GlobalFogScreenHeightIntensity");
    private static int _GlobalFogPowIntensity = Shader.PropertyToID("_GlobalFogPowIntensity");
    private static int _GlobalFogRangeIntensity = Shader.PropertyToID("_GlobalFogRange");
    private static int _GlobalFogHeightIntensity = Shader.PropertyToID("_GlobalFogHeight");
    private static int _GlobalFogAlphaIntensity = Shader.PropertyToID("_GlobalFogAlpha");
    public static void UpdateLightSetting(float dayProcess, Light mainLight, WeatherConfigObject cfg)
    {
            // The one sampled colour is written to both the Light and the global shader colour, so
            // the two stay equal.
            var mainColor = cfg._LightCol.Evaluate(dayProcess);
            mainLight.color = mainColor;
            Shader.SetGlobalColor(_ShaderMainLightCol, mainColor);
            mainLight.intensity = cfg._LightIntensityCurve.Evaluate(dayProcess);
    }

    public static void UpdateMaterial(float dayProcess, WeatherConfigObject cfg)
    {
        Shader.SetGlobalColor(_ShaderShadowCol, cfg._ShadowCol.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_ShadowAlpha, cfg._ShadowAlphaCurve.Evaluate(dayProcess));
        Shader.SetGlobalColor(_ShaderGlobalFogCol, cfg._GlobalFogCol.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_GlobalFogScreenHeightIntensity,cfg._GlobalFogScreenIntensityCurve.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_GlobalFogPowIntensity,cfg._GlobalFogPowIntensityCurve.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_GlobalFogRangeIntensity,cfg._GlobalFogRangeCurve.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_GlobalFogHeightIntensity,cfg._GlobalFogHeightCurve.Evaluate(dayProcess));
        Shader.SetGlobalFloat(_GlobalFogAlphaIntensity,cfg._GlobalFogAlphaCurve.Evaluate(dayProcess));
        // Set here as well as in UpdateWater, so wind speed follows cfg even when UpdateByCfg
        // skips the water step.
        KWS.WaterSystem.WeatherWindSpeed = cfg.WindSpeed;        
    }
    /// <summary>
    /// Blended overload: every value is cfg * weight + cfg2 * (1 - weight). A weight of 1 gives cfg
    /// alone and a weight of 0 gives cfg2 alone.
    /// </summary>
    public static void UpdateLightSetting(float dayProcess, Light mainLight, WeatherConfigObject cfg, WeatherConfigObject cfg2,float weight)
    {
        var mainColor = GradientBlend(cfg._LightCol, cfg2._LightCol, dayProcess,weight);
        mainLight.color = mainColor;
        Shader.SetGlobalColor(_ShaderMainLightCol, mainColor);
        mainLight.intensity =
            AnimationCurve(cfg._LightIntensityCurve, cfg2._LightIntensityCurve, dayProcess, weight);
    }

    /// <summary>
    /// Unlike the single-config UpdateMaterial, this overload does not write WeatherWindSpeed. In a
    /// blend, only the water step sets it.
    /// </summary>
    public static void UpdateMaterial(float dayProcess, WeatherConfigObject cfg,WeatherConfigObject cfg2,float weight)
    {
        Shader.SetGlobalColor(_ShaderShadowCol,GradientBlend(cfg._ShadowCol,cfg2._ShadowCol,dayProcess,weight));
        Shader.SetGlobalFloat(_ShadowAlpha,AnimationCurve(cfg._ShadowAlphaCurve,cfg2._ShadowAlphaCurve,dayProcess,weight));
        Shader.SetGlobalColor(_ShaderGlobalFogCol,GradientBlend(cfg._GlobalFogCol,cfg2._GlobalFogCol,dayProcess,weight));
        Shader.SetGlobalFloat(_GlobalFogScreenHeightIntensity,AnimationCurve(cfg._GlobalFogScreenIntensityCurve,cfg2._GlobalFogScreenIntensityCurve,dayProcess,weight));
        Shader.SetGlobalFloat(_GlobalFogPowIntensity,AnimationCurve(cfg._GlobalFogPowIntensityCurve,cfg2._GlobalFogPowIntensityCurve,dayProcess,weight));
        Shader.SetGlobalFloat(_GlobalFogRangeIntensity,AnimationCurve(cfg._GlobalFogRangeCurve,cfg2._GlobalFogRangeCurve,dayProcess,weight));
        Shader.SetGlobalFloat(_GlobalFogHeightIntensity,AnimationCurve(cfg._GlobalFogHeightCurve,cfg2._GlobalFogHeightCurve,dayProcess,weight));
        Shader.SetGlobalFloat(_GlobalFogAlphaIntensity,AnimationCurve(cfg._GlobalFogAlphaCurve,cfg2._GlobalFogAlphaCurve,dayProcess,weight));        
    }
    /// <summary>
    /// Water colours follow the day through Gradients, and ShallowPow and ShallowArea are curves
    /// sampled at dayProcess. Wind, transparency, sun and height-data settings are fixed values per
    /// config.
    /// </summary>
    public static void UpdateWater(float dayProcess, WeatherConfigObject cfg)
   {
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_TurbidityColor, cfg._TurbidityColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_ShallowColor, cfg._ShallowColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_FakeSSSColor, cfg._FakeSSSColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_ReflectionDayColor, cfg._ReflectedDayColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_SpecularColor, cfg._SpecularColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_SpecularSSSColor, cfg._SpecularSSSColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_FogColor, cfg._FogColor.Evaluate(dayProcess));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_FoamColor, cfg._FormColor.Evaluate(dayProcess));
       // UpdateMaterial also sets wind speed, so an UpdateByCfg pass with water enabled writes the
       // same value twice.
       KWS.WaterSystem.WeatherWindSpeed = cfg.WindSpeed;
       KWS.WaterSystem.WaterTransparent = cfg.Transparent;
       KWS.WaterSystem.WaterTransparentPow = cfg.TransparentPow;
       // This is a data name rather than a number, so it is copied across unchanged.
       KWS.WaterSystem.WeatherSeaHeightDataName = cfg.WaterHeightPath;
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KWS_SunCloudiness, cfg.SunCloudiness);
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KWS_SunStrength, cfg.SunStrength);
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KW_ShallowPow, cfg.ShallowPow.Evaluate(dayProcess));
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KW_ShallowArea, cfg.ShallowArea.Evaluate(dayProcess));
   }
   public static void UpdateWater(float dayProcess,  WeatherConfigObject cfg,WeatherConfigObject cfg2, float weight)
   {
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_TurbidityColor, GradientBlend(cfg._TurbidityColor,cfg2._TurbidityColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_ShallowColor, GradientBlend(cfg._ShallowColor,cfg2._ShallowColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_FakeSSSColor, GradientBlend(cfg._FakeSSSColor,cfg2._FakeSSSColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_ReflectionDayColor, GradientBlend(cfg._ReflectedDayColor,cfg2._ReflectedDayColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_SpecularColor, GradientBlend(cfg._SpecularColor,cfg2._SpecularColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_SpecularSSSColor, GradientBlend(cfg._SpecularSSSColor,cfg2._SpecularSSSColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KWS_FogColor, GradientBlend(cfg._FogColor,cfg2._FogColor,dayProcess,weight));
       Shader.SetGlobalColor(KWS.KWS_ShaderConstants.WaterID.KW_FoamColor, GradientBlend(cfg._FormColor,cfg2._FormColor,dayProcess,weight));
       KWS.WaterSystem.WeatherWindSpeed =FloatBlend(cfg.WindSpeed,cfg2.WindSpeed,weight);
       KWS.WaterSystem.WaterTransparent =FloatBlend(cfg.Transparent,cfg2.Transparent,weight);
       KWS.WaterSystem.WaterTransparentPow =FloatBlend(cfg.TransparentPow,cfg2.TransparentPow,weight);
       // A name cannot be mixed, so the second config's height-data name is used whatever the
       // weight.
       KWS.WaterSystem.WeatherSeaHeightDataName = cfg2.WaterHeightPath;
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KWS_SunCloudiness, FloatBlend(cfg.SunCloudiness,cfg2.SunCloudiness,weight));
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KWS_SunStrength, FloatBlend(cfg.SunStrength,cfg2.SunStrength,weight));
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KW_ShallowPow, FloatBlend(cfg.ShallowPow.Evaluate(dayProcess),cfg2.ShallowPow.Evaluate(dayProcess),weight));
       Shader.SetGlobalFloat(KWS.KWS_ShaderConstants.WaterID.KW_ShallowArea, FloatBlend(cfg.ShallowArea.Evaluate(dayProcess),cfg2.ShallowArea.Evaluate(dayProcess),weight));
   }

   public static void UpdateByCfg(WeatherConfigObject cfg,Light mainLight,float dayProcess)
   {
       UpdateLightSetting(dayProcess, mainLight, cfg);
       UpdateMaterial(dayProcess,cfg);
       // When the config turns FFT water off, the water values stay as they were.
       if (cfg.UseFFTWater)
       {
           UpdateWater(dayProcess,cfg);
       }
   }
   /// <summary>
   /// weight defaults to 1, so unless a weight is passed, cfg2 has no effect.
   /// </summary>
   public static void UpdateBlendCfg(WeatherConfigObject cfg,WeatherConfigObject cfg2,Light mainLight,float dayProcess,
       float weight = 1.0f)
   {
       UpdateLightSetting(dayProcess, mainLight, cfg, cfg2, weight);
       UpdateMaterial(dayProcess, cfg,cfg2,weight);
       // Only the first config's flag decides, so a blend toward a config with UseFFTWater off
       // still updates the water.
       if (cfg.UseFFTWater)
       {
           UpdateWater(dayProcess,cfg,cfg2,weight);
       }
   }
   private static Color GradientBlend(Gradient a, Gradient b, float process, float weight)
   {
       // Multiplying a Color by a float scales all four channels, so alpha blends too. Nothing
       // clamps, so a weight outside 0..1 extrapolates. For example, weight 0.25 with red channels
       // 1 and 0 gives 0.25.
       return a.Evaluate(process) * weight + b.Evaluate(process) * (1.0f - weight);
   }

   /// <summary>
   /// Each gradient is sampled at its own position. UpdateThunder uses this to read the thunder
   /// gradient at the thunder value instead of at dayProcess.
   /// </summary>
   private static Color GradientBlend(Gradient a, Gradient b, float processA, float processB,float weight)
   {
       return a.Evaluate(processA) * weight + b.Evaluate(processB) * (1.0f - weight);
   }

   /// <summary>
   /// The same linear mix as GradientBlend, applied to curve values. For example, 2 and 6 with
   /// weight 0.25 give 0.5 + 4.5 = 5.
   /// </summary>
   private static float AnimationCurve(AnimationCurve a, AnimationCurve b, float process, float weight)
   {
       return a.Evaluate(process) * weight + b.Evaluate(process) * (1.0f - weight);
   }
   
   private static float AnimationCurve(AnimationCurve a, AnimationCurve b, float processA, float processB,float weight)
   {
       return a.Evaluate(processA) * weight + b.Evaluate(processB) * (1.0f - weight);
   }

   /// <summary>
   /// Used for plain config floats that have no day curve.
   /// </summary>
   private static float FloatBlend(float a, float b, float weight)
   {
       return a * weight + b * (1.0f - weight);
   }

    
    /// <summary>效果</summary>
    public enum EffectType : int
    {
        /// <summary>雷</summary>
        Thunder=0,
        /// <summary>闪电</summary>
        ThunderSmall=1,
        /// <summary>龙卷</summary>
        Tornado=2,
        /// <summary>落</summary>
        DropObj=3,
        /// <summary>撞击</summary>
        Impact=4,
     }

    /// <summary>
    /// 获取曲线各个点的数值
    /// </summary>
    public static float GetCurveVal(AnimationCurve curve, float process)
    {
        // Outside the curve's key range, the curve's wrap mode decides the result.
        return curve.Evaluate(process);
    }

    /// <summary>
    /// 计算闪电颜色效果
    /// </summary>
    public static void UpdateThunder(WeatherThunderObject thunderObject, WeatherThunder thunder, float dayProcess,
        Light mainLight,ParticleSystemRenderer thunderRenderer, WeatherConfigObject weatherCfg)
    {
        // A negative value hides the renderer below, and zero or more drives the light blend.
        var temperatureAlpha = thunder.UpdateTime();
        if (temperatureAlpha >= 0)
        {
            if (thunderRenderer)
            {
                thunderRenderer.gameObject.SetActive(true);
            }

            // Without ChangeLight, only the particle renderer is shown and the light keeps its
            // weather values.
            if (!thunderObject.ChangeLight)
            {
                return;
            }
            // The thunder value is both the weight and the thunder gradient position. At 0 the
            // light is fully the thunder colour at the gradient's start, at 1 it is fully the
            // weather colour at dayProcess, and at 0.5 it is an even mix of the two.
            var mainColor = GradientBlend(weatherCfg._LightCol, thunderObject.LightCol, dayProcess,
                temperatureAlpha, temperatureAlpha);
                // Within this class, only this thunder path writes the ambient light.
                RenderSettings.ambientLight = mainColor;
            mainLight.color = mainColor;
            Shader.SetGlobalColor(_ShaderMainLightCol, mainColor);
            // Intensity uses the same two-position blend as the colour, between the weather
            // intensity curve and the thunder curve.
            mainLight.intensity = AnimationCurve(weatherCfg._LightIntensityCurve,thunderObject.LightIntensity, dayProcess,temperatureAlpha, temperatureAlpha);
            return;
        }
        if (thunderRenderer)
        {
            thunderRenderer.gameObject.SetActive(false);
        }
    }
}
