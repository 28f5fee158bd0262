/*
 * Component that keeps a Map.Unit reference in its public unit field.
 */
using UnityEngine;

public class UnitLinker: MonoBehaviour
{
    public Map.Unit unit;

    public static void Link(GameObject go, Map.Unit unit)
    {
    }
}
