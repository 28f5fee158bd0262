/*
 * Both values are negative, and the default value 0 has no name here.
 */
using UnityEngine;

namespace UI
{
    public enum ReplaySortType
    {
        UnitRotation     = -2,
        NpcDialogue      = -1,
    } 
}
