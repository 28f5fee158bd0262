/*
 * Action that opens the manufacture window with the configured blueprint preselected through
 * UIManufactureData.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导点击蓝图ui item")]
    [TaskCategory("Custom/Action")]
    public class GuideBlueprintItem : Action
    {
        [SerializeField]
        [Tooltip("蓝图配置id")]
        private SharedInt blueprintCfgID;

        public override void OnStart()
        {
            // Only the window is opened here. No guide pointer is started.
            WndMgr.Show<UIManufacture>(new UIManufactureData() { selectBlueprintCfgID = blueprintCfgID.Value });
        }
    }
}
