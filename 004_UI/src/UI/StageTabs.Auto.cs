/*
 * Binds the stage-tab strip to its prefab: the constructor stores the root object, and OnAutoLoad,
 * run from OnLoad, caches the tab template child.
 */
using GameCommon;
using GameCommon.Activity;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public partial class StageTabs
    {
        private GameObject mGoTabTemplate;
        public StageTabs() {}
        public StageTabs(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoTabTemplate = mGo.FindByFullPath("tabTemplate");
        }
    }
}
