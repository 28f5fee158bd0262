// Stand-in for the Facebook SDK's Facebook.Unity.Settings.FacebookSettings: the app ids set in the editor (here the SDK's defaults,
// as no settings asset reaches the stand-in).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Settings
{
    public class FacebookSettings : ScriptableObject
    {
        public static int SelectedAppIndex { get; set; }

        public static List<string> AppIds { get; } = new List<string> { "0" };

        public static List<string> ClientTokens { get; } = new List<string> { "" };
    }
}
