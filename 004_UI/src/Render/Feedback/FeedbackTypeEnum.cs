/*
 * Two feedback kinds: PrepareFinish is 0 and also the default, and BattleFinish is 1.
 */
using UnityEngine;

namespace Render.Feedback
{
    public enum FeedbackTypeEnum
    {
        PrepareFinish   = 0,
        BattleFinish    = 1,
    }
}
