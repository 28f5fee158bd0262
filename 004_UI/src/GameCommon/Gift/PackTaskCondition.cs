/*
 * Fires the gift packs listed on a function-unlock task config when that task finishes; OnInit
 * registers no event.
 */
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.PackTask, GiftTriggerScopeType.ServerOnly)] // 解锁表任务完成
    public class PackTaskCondition : GiftTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        private void OnTaskFinish(int cfgId)
        {
            CFunctionUnlockTaskCfg cfg = CFunctionUnlockTask.I(cfgId);
            // Unknown task configs and tasks with an empty gift list do nothing.
            if (cfg == null || cfg.GiftCfgIds.Count == 0)
            {
                return;
            }
            
            foreach (var cfgID in cfg.GiftCfgIds)
            {
                Trigger(cfgID);
            }
        }
    }
}
