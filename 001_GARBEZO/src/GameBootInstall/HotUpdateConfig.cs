using System.Collections.Generic;
using GARBEZO.Settings;
using HotFix;

namespace GameBootInstall
{
    /// <summary>
    /// The hot-update assemblies to load, in order. Where the game is built as one assembly the
    /// list is empty.
    /// </summary>
    public class HotUpdateConfig : ScriptableObjectSingleton<HotUpdateConfig>
    {
        public List<string> HotUpdateDllNames = new();

        void OnEnable()
        {
            foreach (var dllName in HotUpdateDllNames)
            {
                if (!HotFixMgr.HotupdateDllNames.Contains(dllName))
                {
                    HotFixMgr.HotupdateDllNames.Add(dllName);
                }
            }
        }
    }
}
