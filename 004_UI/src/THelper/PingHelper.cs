/*
 * Keeps ping statistics per string tag, with one PingNode for each tag. Each node tracks an
 * all-time running average, minimum and maximum, plus the last three samples. Timestamps are
 * folded into an int range, so a ping can be stamped and its elapsed time measured across the
 * wrap. Unknown tags read as zero.
 */
using System.Collections.Generic;
using System.Linq;

using GameCommon;

using DateTime = System.DateTime;


namespace THelper
{
    public class PingNode
    {
        /// <summary>
        /// Size of the ring of recent samples behind GetRecentAvg.
        /// </summary>
        const int RECENT_RECODE_NUM = 3;
        int _rrStart = 0;
        int _rrEnd = 0;
        int _rrSize = 0;
        readonly int[] _recentRecord;

        public int Average { get; private set; }

        public int Max { get; private set; }

        public int Min { get; private set; }
        
        public long LastRecordTs { get; private set; }

        int _sampleNum = 0;
        public PingNode()
        {
            _recentRecord = new int[RECENT_RECODE_NUM];
        }

        public void AddVal(int pingVal)
        {
            // Max starts at 0, so only values above zero change it.
            if (pingVal > Max)
            {
                Max = pingVal;
            }

            // _sampleNum == 0 forces the first sample into Min, since Min also starts at 0.
            if (_sampleNum == 0 || pingVal < Min)
            {
                Min = pingVal;
            }

            // Weighting the old average by n/(n+1) keeps the mean of all samples without storing
            // them; the int cast truncates each result.
            float k = (float)_sampleNum / (_sampleNum + 1);
            // k = n/(n+1). Starting from _sampleNum 0, the first sample sets Average outright; samples
            // of 100 then 50 give 100, then 100/2 + 50/2 = 75.
            Average = (int)(Average * k + pingVal * (1 - k));
            _sampleNum++;

            RecordRecentVal(pingVal);
        }

        /// <summary>
        /// Averages up to the three latest samples with integer division. Unfilled slots are still
        /// 0, so summing the whole array works before it fills: 30 and 60 give 90 / 2 = 45.
        /// </summary>
        public int GetRecentAvg()
        {
            int ret = 0;
            if (_rrSize == RECENT_RECODE_NUM)
            {
                ret = _recentRecord.Sum() / RECENT_RECODE_NUM;
            }
            else if(_rrSize == 0)
            {
                ret = 0;
            }
            else
            {
                ret = _recentRecord.Sum() / _rrSize;
            }
            return ret;
        }

        /// <summary>
        /// Writes at _rrEnd and advances it modulo 3, so the fourth sample overwrites the first
        /// while _rrSize stays at 3. It also stamps LastRecordTs for this sample.
        /// </summary>
        void RecordRecentVal(int pingVal)
        {
            LastRecordTs = GameTime.GetUtcTimestamp();
            
            _recentRecord[_rrEnd] = pingVal;
            _rrEnd = (_rrEnd + 1) % RECENT_RECODE_NUM;


            if (_rrSize == RECENT_RECODE_NUM)
            {
                _rrStart = (_rrStart + 1) % RECENT_RECODE_NUM;
            }
            else
            {
                _rrSize ++;
            }
        }
    }

    public class PingHelper : Singleton<PingHelper>
    {
        Dictionary<string, PingNode> mPingNodes = new Dictionary<string, PingNode>();

        /// <summary>
        /// Timestamps are taken modulo this value so they fit in an int.
        /// </summary>
        public const long PING_TS_LOOP_TIME = 1000000;
        public void Reset()
        {
            mPingNodes.Clear();   
        }

        // client try to use utc time
        public int GetPingTimeStamp()
        {
            return (int)(GameCommon.GameTime.GetUtcTimestamp() % PING_TS_LOOP_TIME);
        }

        /// <summary>
        /// Assumes at most one wrap. For example, earlyTs 999990 and a current stamp of 15 give 15
        /// + (1000000 - 999990) = 25.
        /// </summary>
        public int GetPingTimeStampDiff(int earlyTs)
        {
            int curTs = GetPingTimeStamp();
            if (curTs >= earlyTs)
                return curTs - earlyTs;
            else
                return curTs + (int)(PING_TS_LOOP_TIME - earlyTs);
        }

        /// <summary>
        /// The tag's node is created on first use.
        /// </summary>
        public void AddByTag(string tag, int pingVal)
        {
            if (!mPingNodes.TryGetValue(tag, out PingNode pingNode))
            {    
                pingNode = new PingNode();
                mPingNodes[tag] = pingNode;
            }

            pingNode.AddVal(pingVal);
        }

        /// <summary>
        /// Removing the node discards all its statistics, and the getters return 0 until the tag is
        /// added again.
        /// </summary>
        public void ResetByTag(string tag)
        {
            mPingNodes.Remove(tag);
        }

        public int GetAvgPingByTag(string tag)
        {
            if (mPingNodes.TryGetValue(tag, out PingNode pingNode))
            {
                return pingNode.Average;
            }
            return 0;
        }

        public int GetRecentPingByTag(string tag)
        {
            if (mPingNodes.TryGetValue(tag, out PingNode pingNode))
            {
                return pingNode.GetRecentAvg();
            }
            return 0;
        }
        
        public long GetLatestPingTsByTag(string tag)
        {
            if (mPingNodes.TryGetValue(tag, out PingNode pingNode))
            {
                return pingNode.LastRecordTs;
            }
            return 0;
        }

        /// <summary>
        /// Shows the recent three-sample averages, not the all-time ones, for the gate_ping and
        /// game_ping tags.
        /// </summary>
        public string GetShowPingVale()
        {
            return string.Format("Gate:{0}ms Game:{1}ms\n", GetRecentPingByTag("gate_ping"),GetRecentPingByTag("game_ping"));
        }
    }
}
