/*
 * Plays an NPC dialogue during a replay and ends the action when the dialogue window reports it
 * was hidden.
 */
using System;

namespace UI
{
    public class PlayNpcDialogueAction : UIReplayPerformBase
    {
        private Action mOnNpcDialogueEnd;
        private int mNpcDialogueID;
        public PlayNpcDialogueAction(int npcDialogueID, Action end = null, int sort = 0) : base(end, sort)
        {
            mNpcDialogueID = npcDialogueID;
        }


        public override bool Start(out bool needImmediateEnd)
        {
            mOnNpcDialogueEnd = End;
            needImmediateEnd = false;
            WndMgr.Show<UINpcDialogue>(new UINpcDialogueData() {firstDialogueCfgID = mNpcDialogueID}).OnHiddenCallback += OnNpcDialogueEnd;
            return true;
        }

        public override void Stop(bool bClear)
        {
            // Cleared before hiding so that, if hiding raises the window's hidden callback, a
            // forced stop does not also run End.
            mOnNpcDialogueEnd = null;
            WndMgr.Hide<UINpcDialogue>();
        }
        
        private void OnNpcDialogueEnd()
        {
            mOnNpcDialogueEnd?.Invoke();
        }
    }
}
