/*
 * Serialized path settings for the sell and buy NPCs: stand positions, an enter-shop probability
 * value and a random interval, defaulting to 2000 and 60.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StarfishSettings : MonoBehaviour
{
    [Serializable]
    public class PathSetting
    {
        public List<Vector3> standPositions = new List<Vector3>();
        public int enterShopProbability = 2000;
        public float randomInterval = 60;
    }

    public PathSetting sellNpcSetting = new PathSetting();
    public PathSetting buyNpcSetting = new PathSetting();
}
