using GameCommon.Cfg;
using Network;

namespace DataModel
{
    /// <summary>
    /// Claim states of a single memory. The values are explicit, so they can be compared with
    /// server numbers.
    /// </summary>
    public enum DateMemoryState
    {
        //未知
        Unknown = 0,          
        // 未领取
        Unclaimed = 1,  
        // 可领取
        CanClaim = 2,            
        // 已领取
        Claimed = 3,
        // Completed and CanLevelUp are named by DateMemoryUtils; the code gives no values, so they follow.
        Completed = 4,
        CanLevelUp = 5,
    }

    /// <summary>
    /// Unlock states of a memory group.
    /// </summary>
    public enum DateMemoryGroupState
    {
        //未知
        Unknown = 0,
        // 未解锁
        Locked = 1,
        // 可解锁
        CanUnlock = 2,          
        // 已解锁
        Unlocked = 3,
    }


}
