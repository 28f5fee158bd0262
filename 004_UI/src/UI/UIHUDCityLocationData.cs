/*
 * Panel data holding a map scene handle, settable after construction.
 */
using Map;

namespace UI
{
    public class UIHUDCityLocationData : UIData
    {
        public MapSceneHandle SceneHandle { get; set; }
    }
}
