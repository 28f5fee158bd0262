/*
 * Action that, on each update, finds the first hero listed under type key 1 that the player owns
 * and can level up, then opens that hero's info window. Candidates come from
 * CHero.TypeHeroesLookup and are sorted with the same comparer the hero UI uses, so the choice
 * follows that UI's order.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导英雄升级")]
    [TaskCategory("Custom/Action")]
    public class GuideHeroUpgrade : Action
    {
        public override TaskStatus OnUpdate()
        {
            var heroMeta = Logic.G.Player?.GetMeta<HeroMeta>();
            if (heroMeta == null)
            {
                return TaskStatus.Failure;
            }
            // The pooled list is returned when the using block ends, on every return path.
            using (ListPool<int>.Get(out var heroIDs))
            {
                if(CHero.Instance.TypeHeroesLookup.TryGetValue(1, out var type1HeroCfgID))
                {
                    heroIDs.AddRange(type1HeroCfgID.Vals);
                }
                if (heroIDs.Count == 0)
                {
                    return TaskStatus.Failure;
                }
                heroIDs.Sort(UIHelper.CompareHeroForHeroUI);
                // UIRole is shown before the search, so it stays open even when no hero qualifies
                // and the task fails.
                WndMgr.Show<UIRole>();
                foreach (var heroCfgID in heroIDs)
                {
                    var heroData = heroMeta.GetHeroWithCfgID(heroCfgID);
                    // Heroes the player does not own yield null and are skipped.
                    if (heroData != null && heroMeta.CheckHeroLevelUp(heroData.id))
                    {
                        WndMgr.Show<UIHeroInfo>(new UIHeroInfoData() { heroCfgID = heroCfgID });
                        return TaskStatus.Success;
                    }
                }
                return TaskStatus.Failure;
            }
        }
    }
}
