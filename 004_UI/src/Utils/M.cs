/*
 * Static helpers for the UI layer: login flags and robot-account switching kept in PlayerPrefs,
 * debug toggles, a debug label for units, packing and unpacking of unit type IDs, angle math,
 * mapping merged servers to display names, and gem costs computed from remaining time.
 * CreateFastLoginFlags and ClearFastLoginFlags write and reset the same three preference keys.
 * LoginOtherAccount saves the current non-robot UDID, which ClearFastLoginFlags can restore later.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;

namespace Utils
{
    public static class M
    {
        private const string RobotUdidPrefix = "xxxxxxxxxxxxxx_robot_";
        /// <summary>
        /// A type ID is unitType * 100000000 + subID, e.g. type 3, sub 42 gives 300000042. This
        /// fits in an int only while unitType is at most 21 and subID stays below 100000000.
        /// </summary>
        private const int UnitSub2IdRate = 100000000;
        private const float MillisecondsPerMinute = 60000f;

        public static void CreateFastLoginFlags(string playerId)
        {
            PlayerPrefs.SetString("FastLoginPlayerID", playerId);
            PlayerPrefs.SetString("FastLoginKey", "FAST_LOGIN_KEY_PLACEHOLDER");
            PlayerPrefs.SetInt("LoginFlag", 2);
            PlayerPrefs.Save();
        }
        /// <summary>
        /// Returns false for an empty udid. When checkRobot is set, it also shows an error tip and
        /// returns false for a udid without the robot prefix. Otherwise it switches TgsHelper to
        /// the new udid.
        /// </summary>
        public static bool LoginOtherAccount(string udid, bool checkRobot)
        {
            if (string.IsNullOrEmpty(udid))
                return false;
            
            if (checkRobot && !udid.StartsWith(RobotUdidPrefix))
            {
                UI.UIHelper.PopErrCodeTips(ErrCode.ErrCodeInvalidRobotAccount);
                return false;
            }
            
            var orgUdid = TgsHelper.Instance.GetUdid();
            // The current UDID is saved only if it is not itself a robot UDID, so repeated robot
            // logins keep the player's real account as the one ClearFastLoginFlags can restore.
            if (!orgUdid.StartsWith(RobotUdidPrefix))
                PlayerPrefs.SetString("LastLoginAccountUdid", orgUdid);
                
            TgsHelper.Instance.SetUniversalUdid(udid);
            PlayerPrefs.Save();
            return true;
        }
            
        public static void ClearFastLoginFlags(bool needClearRobotAccount = false)
        {
            PlayerPrefs.SetString("FastLoginPlayerID", "");
            PlayerPrefs.SetString("FastLoginKey", "");
            PlayerPrefs.SetInt("LoginFlag", 0);
            // When asked, switches TgsHelper back to the UDID saved by LoginOtherAccount, if one
            // was saved.
            if (needClearRobotAccount)
            {
                var udid = PlayerPrefs.GetString("LastLoginAccountUdid", "");
                if (!string.IsNullOrEmpty(udid))
                    TgsHelper.Instance.SetUniversalUdid(udid);
            }
            PlayerPrefs.Save();
        }

        public static string DebugShowSeaAreaName(SeaAreaFlag seaArea, string name)
        {
            var debugShowSeaAreaName = PlayerPrefs.GetInt("DebugShowSeaAreaName", 0);
            return name;
        }

        public static bool DebugShowUTCTime()
        {
            // True only when the preference is exactly 1.
            return PlayerPrefs.GetInt("DebugShowUTCTime", 0) == 1;
        }

        public static string GetProductId(string priceId)
        {
            return CPackPrice.I(priceId).Key;
        }

        /// <summary>
        /// Produces a label such as "area:subType:id", with ":Expd" appended when the unit's scene
        /// is in Expd mode. The pooled builder is released when the using scope ends.
        /// </summary>
        public static string GetDebugName(Unit unit)
        {
            using var _ = StringBuilderCache.Acquire(out var sb, 256);
            sb.Append(unit.OriginSeaArea.ToString());
            sb.Append(":");
            sb.Append(ParseUnitSubType(unit.TypeID));
            sb.Append(":");
            sb.Append(unit.ID);
            if (unit.BelongScene.SceneMode == SceneMode.Expd)
            {
                sb.Append(':');   
                sb.Append("Expd");   
            }
            return sb.ToString();
        }
        
        public static int GetTypeID(int unitType, int subID)
        {
            return ((unitType * UnitSub2IdRate) + subID);
        }

        public static int ParseUnitType(int typeID)
        {
            return typeID / UnitSub2IdRate;
        }

        public static int ParseUnitSubType(int typeID)
        {
            return typeID % UnitSub2IdRate;
        }

        public static float RandomAngleInArea(float angle, float areaAngle)
        {
            // Shifts angle by a random amount between -areaAngle and +areaAngle, e.g. 90 with
            // areaAngle 10 lands in 80 to 100.
            angle += (float)(GameCommon.Random.RandomUtils.NextDouble() * 2 - 1) * areaAngle;

            return angle;
        }

        /// <summary>
        /// Both angles are first wrapped into [0, 360), and the result is the shorter gap, from 0
        /// to 180. For example, 350 and -20 become 350 and 340, giving 10, while 10 and 350 differ
        /// by 340, giving 360 - 340 = 20.
        /// </summary>
        public static float CalculateDegreeByTwoDegree(float degreeA, float degreeB)
        {
            degreeA = degreeA % 360;
            if (degreeA < 0)
                degreeA += 360;
            degreeB = degreeB % 360;
            if (degreeB < 0)
                degreeB += 360;
            
            float dif = Mathf.Abs(degreeA - degreeB);
            if (dif > 180)
                return 360 - dif;
            else
                return dif;
        }

        /// <summary>
        /// Looks the server up once in the merge table; a server ID with no entry is returned
        /// unchanged.
        /// </summary>
        public static int GetServerId(int serverId)
        {
            var setCfg = CServer.Instance;
            if (setCfg.MergeServer2NewServer.TryGetValue(serverId, out var newServerId))
            {
                return newServerId;
            }

            return serverId;
        }

        public static bool IsSameServer(int serverId1, int serverId2)
        {
            return GetServerId(serverId1) == GetServerId(serverId2);
        }

        /// <summary>
        /// The ID is mapped through the merge table before naming, so a merged server shows the
        /// name of the server it was merged into.
        /// </summary>
        public static string GetServerName(int serverId, string serverName = "")
        {
            var serverOrgId = GetServerId(serverId);
            return GetServerOriginalName(serverOrgId, serverName);
        }

        /// <summary>
        /// 注意，获取的是原始合服前的名字！
        /// </summary>
        public static string GetServerOriginalName(int serverId, string serverName = "")
        {
            var cSerCfg = CServer.I(serverId);
            if(cSerCfg != null)
            {
                // In debug builds the "(#id)" suffix is shown unless the DebugHideServerID
                // preference is set to a nonzero value.
                if (GARBEZO.AppInfos.IsDebug && PlayerPrefs.GetInt("DebugHideServerID", 0) == 0)
                {
                    return string.Format("{0}(#{1})", LocalizationMgr.Get(cSerCfg.ServerName), serverId);
                }
                else
                {
                    return LocalizationMgr.Get(cSerCfg.ServerName);
                }
            }
            else 
            {
                // For an unknown server, a caller-supplied name is localized and shown with its
                // ID. With no name, the result falls through to just "#id".
                if (!string.IsNullOrEmpty(serverName))
                {
                    return string.Format("{0}(#{1})", LocalizationMgr.Get(serverName), serverId);
                }
            }

            return string.Format("#{0}", serverId);
        }

        public static List<int> CampIDs = new List<int>
        {
            1,
            2,
            3,
        };
        
        #region 钻石换算

        /// <summary>
        /// 计算钻石加速
        /// </summary>
        public static int CalGemSpeedup(long remainTime, IReadOnlyList<long> upgradeTime, IReadOnlyList<int> upgradeGems)
        {
            // upgradeTime must be ascending, non-empty and the same length as upgradeGems. Times
            // at or below the first entry cost the first gem value, and times at or above the last
            // entry cost the last gem value. Times in between are interpolated linearly and
            // rounded up.
            if (remainTime <= 0)
                return 0;
            
            if (remainTime <= upgradeTime[0])
            {
                return upgradeGems[0];
            }
            else if (remainTime >= upgradeTime[upgradeTime.Count - 1])
            {
                return upgradeGems[upgradeGems.Count - 1];
            }
            else
            {
                // endIndex counts the thresholds below remainTime, so the pair at endIndex-1 and
                // endIndex brackets it. For example, times [60, 600] with gems [1, 10] and
                // remainTime 330 give index 0, f = 270/540 = 0.5 and gem = 5.5, so 6.
                int endIndex = upgradeTime.TakeWhile(t => t < remainTime).Count();
                var nBeginIndex = (endIndex - 1);
                var beginTimeCfg = upgradeTime[nBeginIndex];
                var endTimeCfg = upgradeTime[nBeginIndex + 1];

                var beginGemCfg = upgradeGems[nBeginIndex];
                var endGemCfg = upgradeGems[nBeginIndex + 1];

                var f = (remainTime - beginTimeCfg) / (endTimeCfg - (float)beginTimeCfg);
                var gem = beginGemCfg + (endGemCfg - beginGemCfg) * f;
                return (int)Math.Ceiling(gem);
            }
        }
        /// <summary>
        /// 计算制造钻石数量
        /// </summary>
        public static int CalGemCraft(long remainTime)
        {
            return CalGem(remainTime, CConstCfg.Instance.ManufactDiamondPerMinute);
        }

        /// <summary>
        /// 计算制造钻石数量
        /// </summary>
        public static int CalGem(long remainTime, float unitGem)
        {
            // remainTime is in milliseconds and is charged per minute, rounded up, e.g. 2 gems per
            // minute for 100000 ms gives 3.33, so 4.
            if (remainTime <= 0)
                return 0;

            var gem = unitGem * remainTime / MillisecondsPerMinute;
            return (int)Math.Ceiling(gem);
        }

        #endregion
    }
}
