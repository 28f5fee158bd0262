/*
 * Serializable world map display settings: city marker colors for self, union leader and allies,
 * marker sizes, display keys for city and union ship icons, and a wonder size array of three
 * entries by default. A separate KvK block holds temple and tower icons and sizes.
 * UIWorldMapConfig, a UIConfig, holds one instance of each block, both created non-null.
 */
using System;
using UnityEngine;
using GARBEZO;

namespace UI
{
    [Serializable]
    public class UIWorldMapSetting
    {
        public Color selfCityColor = Color.green;
        public Color unionLeaderCityColor = new Color(0.5f, 0, 0.5f, 1);
        public Color allyCityColor = Color.blue;

        public Vector2 citySize;
        public Vector2 unionBuildingSize;
        public DisplayKeyRef cityIconDisplayKey;
        public DisplayKeyRef unionShipIconDisplayKey;

        public Vector2 unionShipSize;

        public Vector2[] wonderSizes = new Vector2[3];
    }

    [Serializable]
    public class UIKvKMapSetting
    {
        public DisplayKeyRef dkTempleIcon;
        public Vector2 templeSize;
        public DisplayKeyRef dkTowerIcon;
        public Vector2 towerSize;
    }

    public class UIWorldMapConfig : UIConfig
    {
        public UIWorldMapSetting setting = new UIWorldMapSetting();
        public UIKvKMapSetting kvkSetting = new UIKvKMapSetting();
    }
}
