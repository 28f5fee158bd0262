/*
 * Window parameters for a battle replay, whose derived flags combine the replay mode with the
 * route and arena settings.
 */
using alteria;
using System.Collections.Generic;

namespace UI
{
    public class UIBattleReplayData : UIData
    {
        public enum ReplayType
        {
            Fighting = 0,
            Replay = 1
        }
        
        public bool showBackBtn = true;
        public bool showSkip = true; //挡位结算界面是否屏蔽小剧情界面的挑战
        public bool CheckSkip 
        {
            get
            {
                // Skip checking applies only to a live fight with both skip flags set and no
                // route, that is, routeCfgId of 0 or less.
                return replayType == ReplayType.Fighting && showSkip && !IsRoute && checkSkip;
            }    
        } //第一次竞技场（没有奖牌）和攻打BOSS不允许
        /// <summary>
        /// A replay always shows skip; a live fight shows it only when showSkip is set.
        /// </summary>
        public bool ShowSkip => replayType == ReplayType.Replay || showSkip;
        public ReplayType replayType = ReplayType.Replay;
        public ReplayInfos replayInfos;

        public int startNpcDialogueID;
        public int endNpcDialogueID;
        public bool checkSkip = true;//第一次竞技场（没有奖牌）和攻打BOSS不允许
        public bool isArena = false; //是否是竞技场
        public int routeCfgId;
        public long activityId;
        public int routeLevel;
        public bool IsRoute => routeCfgId > 0;
        public List<EndowItemData> rewardList;//奖励信息
        public bool isShared;
        /// <summary>
        /// Arena settlement is shown only for a live arena fight, not when it is replayed.
        /// </summary>
        public bool ShowArenaSettlement => isArena && replayType == ReplayType.Fighting;
    }
}
