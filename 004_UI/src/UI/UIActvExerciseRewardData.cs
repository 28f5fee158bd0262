/*
 * Holds the activity id, config id and selected reward type for a window.
 */
using GameCommon;
using UnityEngine;

namespace UI
{
    public class UIActvExerciseRewardData : UIData
    {
        public long    ActivityID;
        public int     CfgID;
        public UIActvExerciseRewardType selectIndex;
    }
}
