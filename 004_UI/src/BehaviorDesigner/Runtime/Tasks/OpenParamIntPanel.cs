/*
 * Behavior-tree action that opens a panel chosen by the tree's "jumpType" variable and passes the
 * single int mParam1 as that panel's data. The jump type is read from the owning tree on each
 * update rather than stored on the task, so the tree must define a variable of that name and type.
 * Jump types not in the switch, and the cases with empty bodies, open nothing but still report
 * Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// 打开UI面板
    /// </summary>
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开UI面板")]
    public class OpenParamIntPanel : Action
    {
        /// <summary>
        /// Its meaning depends on the jump type: a VIP level, research ID, material ID, memory list
        /// type or hero config ID.
        /// </summary>
        [SerializeField, Tooltip("界面参数")]
        private SharedInt mParam1;

        public override TaskStatus OnUpdate()
        {
            // The as-cast gives null both when the variable is missing and when it has a different
            // shared type.
            var jType = Owner.GetVariable("jumpType") as SharedFunctionJumpType;
            if (jType == null)
            {
                // If D.I is null, nothing is logged, but the task still fails.
                D.I?.Error("not found jumpType variable in behavior tree");
                return TaskStatus.Failure;
            }
            
            switch (jType.Value)
            {
                case FunctionJumpType.JumpVip:
                case FunctionJumpType.JumpBuyableVip:
                {
                    var vipLevel = mParam1.Value;
                    WndMgr.Show<UIVipMain>(new UIVipMainData() { showVipLevel = vipLevel, });
                    break;
                }
                case FunctionJumpType.TechResearch:
                {
                    var researchID = mParam1.Value;
                    WndMgr.Show<UITech>(new UITechData() { ResearchID = researchID });
                    // Shows the tech window, then a popup for the same research on top of it.
                    WndMgr.Show<UITechPopup>(new UITechPopupData() { ResearchID = researchID });
                    break;
                }
                case FunctionJumpType.JumpShipMaterial:
                {
                    var equipUpgradeMatID = mParam1.Value;
                    WndMgr.Show<UIShipEquipUpgradeMaterial>(new UIShipEquipUpgradeMaterialData()
                    {
                        selectMaterialId = equipUpgradeMatID,
                    });
                    break;
                }
                case FunctionJumpType.JumpMemoryList:
                {
                    // The int is cast to the list type enum without validation.
                    var showType = (UIMemoryList.UIMemoryListType)mParam1.Value;
                    WndMgr.Show<UIMemoryList>(new UIMemoryList.UIMemoryListData()
                    {
                        showType = showType
                    });
                    break;
                }
                case FunctionJumpType.UpgradeHeroStar:
                {
                    // Opens hero info for the given hero config, on tab index 1.
                    WndMgr.Show<UIHeroInfo>(new UIHeroInfoData()
                    {
                        heroCfgID = mParam1.Value,
                        tabIndex = 1
                    });
                    break;
                }
                case FunctionJumpType.UnionDonate:
                    break;
                case FunctionJumpType.DateEvent:
                    break;
                case FunctionJumpType.JumpActivity:
                    break;
            }

            return TaskStatus.Success;
        }
    }
}
