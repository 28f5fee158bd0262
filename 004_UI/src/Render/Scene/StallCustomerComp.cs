/*
 * Handles a stall customer: Select opens an NPC dialogue that starts at dialogue config 200. When
 * that dialogue hides, the customer is marked as served, the camera moves back to the stall
 * position, and StallSystem updates its saved click value.
 */
using Render.Anim;
using GARBEZO;

namespace Render.Scene
{
    /// <summary>
    /// 摊位顾客, 摊位相关的逻辑通过StallSystem管理
    /// </summary>
    public class StallCustomerComp : UnitComp
    {
        public alteria.CustomerData CustomerData { get; init; }

        public void SetServerComplete()
        {
            if (CustomerData == null)
            {
                return;
            }

            // Sets the flag on the shared CustomerData object itself; the component keeps no state
            // of its own.
            CustomerData.isRemoved = true;
        }
        
        public void Select()
        {
            var dialog = UI.WndMgr.Show<UI.UINpcDialogue>(new UI.UINpcDialogueData()
            {
                firstDialogueCfgID = 200
            });

            dialog.OnHiddenCallback += OnNpcDialogueEnd;
        }

        private void OnNpcDialogueEnd()
        {
            var owner = this.Master;
            // The dialogue can close after the master unit is gone, so the follow-up steps run
            // only while it still exists.
            if (owner == null || owner.IsDestroyed)
                return;
            
            SetServerComplete();
            
            GetSystem<CameraSystem>()?.Current?.MoveToLookTarget(StallSystem.StallPos, true);
            
            GetSystem<StallSystem>()?.UpdateClickSaveValue();
        }
    }
}
