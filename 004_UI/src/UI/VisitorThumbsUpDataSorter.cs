/*
 * Orders visitor like records so unrewarded ones come before rewarded ones, then newest timestamp
 * first; Default is one shared instance to pass to a list sort.
 */
using System.Collections.Generic;
using alteria;

namespace UI
{
    public class VisitorThumbsUpDataSorter : IComparer<VisitorThumbsUpData>
    {
        public static VisitorThumbsUpDataSorter Default = new VisitorThumbsUpDataSorter();
        public int Compare(VisitorThumbsUpData x, VisitorThumbsUpData y)
        {
            //优先按照是否领取排序
            if (x.isReward != y.isReward)
            {
                return x.isReward ? 1 : -1;
            }
            //然后按照时间降序排序
            return y.timeStamp.CompareTo(x.timeStamp);
        }
    }
}
