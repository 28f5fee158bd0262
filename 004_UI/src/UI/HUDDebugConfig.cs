/*
 * Three static HUD debug switches, shared process-wide and off by default.
 */
using UnityEngine;

namespace UI
{
public class HUDDebugConfig : MonoBehaviour
{
    public static bool debug_HUD = false;
    public static bool debug_FollowWorld = false;
    public static bool debug_ShowAllUnit = false;
}
}
