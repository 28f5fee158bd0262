/*
 * Keeps a static registry of enabled building configs keyed by buildingID, adding on enable and
 * removing on disable, also in edit mode because of ExecuteAlways.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using GARBEZO;

[ExecuteAlways]
[DisallowMultipleComponent]
public class TownBuildingConfig : MonoBehaviour
{
    public int buildingID;
    /// <summary>
    /// FormerlySerializedAs keeps values saved under the old field names.
    /// </summary>
    [FormerlySerializedAs("baseModel")] public GameObject unlockedModel;
    [FormerlySerializedAs("bodyModel")] public GameObject lockedModel;
    public Transform headMountPoint;

    private static Dictionary<int, TownBuildingConfig> sAllConfigs = new Dictionary<int, TownBuildingConfig>();

    public static IReadOnlyDictionary<int, TownBuildingConfig> AllConfigs => sAllConfigs;

    private void OnEnable()
    {
        // On a duplicate ID the first registered config stays, and the error shows both hierarchy
        // paths.
        if(!sAllConfigs.TryAdd(buildingID, this))
        {
            var otherConfig = sAllConfigs[buildingID];
            D.I?.ErrorFormat("Duplicate buildingID: {0}\n{1}\n{2}", buildingID,
                Common.GetHierarchyPath(transform), Common.GetHierarchyPath(otherConfig.transform));
        }
    }

    private void OnDisable()
    {
        sAllConfigs.Remove(buildingID);
    }
}
