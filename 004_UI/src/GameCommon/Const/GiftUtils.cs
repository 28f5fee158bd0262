/*
 * Reads pack and grade config to get a piggy bank's resource and amount for a level, a pack's
 * discount config and item, a pack's delayed start and end times, and the pack tied to a hero in a
 * CActvSaveDwarvesBase entry. Each lookup falls back to 0, or to the times it was given, when a
 * config entry is missing.
 */
using alteria;
using GameCommon.Cfg;
using GARBEZO;

namespace GameCommon.Const
{
public class GiftUtils
{
    /// <summary>
    /// A missing bank gives (0, 0); a bank whose group, level or grade entry is missing gives
    /// (ResourceID, 0).
    /// </summary>
    public static (int resID, long num) CalBankResNum(int bankCfgID, int level)
    {
        long num = 0;
        int id = 0;
        CPiggyBankCfg piggyBankCfg = CPiggyBank.I(bankCfgID);
        if (piggyBankCfg != null)
        {
            id = piggyBankCfg.ResourceID;
            if (CGrade.Instance.GroupInfo.TryGetValue(piggyBankCfg.GroupId, out var g))
            {
                if (g.Grade2ID.TryGetValue(level, out var gradeId))
                {
                    CGradeCfg gradeCfg = CGrade.I(gradeId);
                    if (gradeCfg != null)
                    {
                        num = gradeCfg.Num;
                    }
                }
            }
        }

        return (id, num);
    }

    public static int GetDiscountCfgId(int giftCfgId)
    {
        CPackCfg packCfg = CPack.I(giftCfgId);
        if (packCfg == null)
        {
            return 0;
        }

        return packCfg.Allowance;
    }

    /// <summary>
    /// An unknown pack leads to a lookup of allowance id 0; in any case 0 comes back when no
    /// allowance config is found.
    /// </summary>
    public static int GetDiscountItemId(int giftCfgId)
    {
        int allowanceCfgId = GetDiscountCfgId(giftCfgId);
        CPackAllowanceCfg allowanceCfg = CPackAllowance.I(allowanceCfgId);
        if (allowanceCfg == null)
        {
            return 0;
        }

        return allowanceCfg.Item;
    }

    public static (long startTime, long endTime) GetGiftDelayStartAndEndTime(int cfgID, long startTime, long endTime)
    {
        CPackCfg packCfg = CPack.I(cfgID);
        // A missing pack or a zero delay returns the times unchanged, which also keeps packCfg
        // non-null from here on.
        long triggerDelayTime = packCfg?.TriggerDelayTimeLong ?? 0L;
        if (triggerDelayTime == 0)
        {
            return (startTime, endTime);
        }

        int triggerDelayType = packCfg.TriggerDelayType;
        switch (triggerDelayType)
        {
            // Adds the delay to the start of the UTC day holding the start time. If the result is
            // later, both ends move by the same amount, so the length is kept. For example, with
            // start 1000 and a trigger at 5000, end grows by 4000 and start becomes 5000.
            case (int)PackTriggerDelayType.PackTriggerDelayTypeDailyReset: //有延时,下个服务器自然日0点开启
                var utcStartTime = GameTime.GetUtcDateTime(startTime).Date;
                var triggerTime = utcStartTime.AddMilliseconds(triggerDelayTime);
                var triggerTimeStamp = GameTime.GetUtcTimestamp(triggerTime);
                // A trigger time at or before the start changes neither time.
                if (triggerTimeStamp > startTime)
                {
                    triggerDelayTime = triggerTimeStamp - startTime;
                    endTime += triggerDelayTime;
                    startTime = triggerTimeStamp;
                }

                break;
            case (int)PackTriggerDelayType.PackTriggerDelayTypeImmediately: //立即开启
                // Both ends shift by the full delay: start 1000, end 9000 and delay 500 give 1500
                // and 9500.
                startTime += triggerDelayTime;
                endTime += triggerDelayTime;
                break;
            default:
                // Other delay types are logged and leave the times unchanged.
                D.I?.ErrorFormatWithoutStackTrace("TriggerNewGiftOpenNtf, cfgID: {0} not support triggerDelayType",
                    cfgID);
                break;
        }

        return (startTime, endTime);
    }

    public static int GetDwarfPackID(int dwarfID, int heroCfgID)
    {
        CActvSaveDwarvesBaseCfg cfg = CActvSaveDwarvesBase.I(dwarfID);
        if (cfg == null)
        {
            return 0;
        }

        var heroIDs = cfg.HeroIDs;
        var packIDs = cfg.PackIDs;
        // HeroIDs and PackIDs are read as parallel lists: the index of the first matching hero
        // picks the pack, and no match returns 0.
        for (int i = 0; i < heroIDs.Count; i++)
        {
            if (heroIDs[i] == heroCfgID)
            {
                return packIDs[i];
            }
        }

        return 0;
    }
}
}
