/*
 * Shows a pirate-invasion NPC's dialogue when it is selected. When the dialogue closes, if the
 * unit still exists, the customer is marked removed and the invade reward is requested for that
 * customer's ID.
 */
using alteria;
using Logic;
using UI;

namespace Render.Scene
{
    public class PirateInvisionComp : UnitComp
    {
        public CustomerData CustomerData { get; init; }

        public void SetServerComplete()
        {
            // Sets only the local flag and sends nothing. It does nothing when there is no
            // customer data.
            if (CustomerData == null) return;
            CustomerData.isRemoved = true;
        }

        public void Select()
        {
            var uiData = new UINpcDialogueData()
            {
                firstDialogueCfgID = CustomerData.dialogueData.dialogueCfgID,
            };
            var npcWnd = WndMgr.Show<UINpcDialogue>(uiData);
            npcWnd.OnHiddenCallback += OnNpcDialogueEnd;
        }

        void OnNpcDialogueEnd()
        {
            var unit = Master;
            if (unit == null || unit.IsDestroyed)
                return;
            SetServerComplete();
            Logic.G.Player.GetMeta<PirateInvadeMeta>().ReceivePirateInvadeRewardReq(CustomerData.ID);
        }
    }
}
