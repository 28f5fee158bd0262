// Stand-in for the KWS water plug-in's KWS.WaterSystem: the water renderer, of which the stand-in keeps only the weather settings
// that the game sets (no water is drawn).
using UnityEngine;

namespace KWS
{
    public class WaterSystem : MonoBehaviour
    {
        public static float WeatherWindSpeed { get; set; }

        public static float WaterTransparent { get; set; }

        public static float WaterTransparentPow { get; set; }

        // Name of the baked sea-height data that the waves follow.
        public static string WeatherSeaHeightDataName { get; set; }
    }
}
