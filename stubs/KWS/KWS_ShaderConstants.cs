// Stand-in for the KWS water plug-in's KWS.KWS_ShaderConstants: ids of the water shaders' global properties.
using UnityEngine;

namespace KWS
{
    public static class KWS_ShaderConstants
    {
        public static class WaterID
        {
            public static readonly int KW_TurbidityColor = Shader.PropertyToID("KW_TurbidityColor");
            public static readonly int KW_ShallowColor = Shader.PropertyToID("KW_ShallowColor");
            public static readonly int KW_FakeSSSColor = Shader.PropertyToID("KW_FakeSSSColor");
            public static readonly int KW_ReflectionDayColor = Shader.PropertyToID("KW_ReflectionDayColor");
            public static readonly int KW_FoamColor = Shader.PropertyToID("KW_FoamColor");
            public static readonly int KW_ShallowPow = Shader.PropertyToID("KW_ShallowPow");
            public static readonly int KW_ShallowArea = Shader.PropertyToID("KW_ShallowArea");
            public static readonly int KWS_SpecularColor = Shader.PropertyToID("KWS_SpecularColor");
            public static readonly int KWS_SpecularSSSColor = Shader.PropertyToID("KWS_SpecularSSSColor");
            public static readonly int KWS_FogColor = Shader.PropertyToID("KWS_FogColor");
            public static readonly int KWS_SunCloudiness = Shader.PropertyToID("KWS_SunCloudiness");
            public static readonly int KWS_SunStrength = Shader.PropertyToID("KWS_SunStrength");
        }
    }
}
