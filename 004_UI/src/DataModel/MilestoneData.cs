/*
 * Plain holder of a speed-up percentage, two id lists and two id-to-value maps for reductions; it
 * has no methods.
 */
using System.Collections.Generic;
using alteria;

namespace DataModel
{
    public sealed class MilestoneData
    {
        public int speedUpPct;
        public List<int> lisAppreciation = new List<int>();
        public List<int> lisQuality = new List<int>();
        public Dictionary<int, int> sourceReduction = new Dictionary<int, int>();
        public Dictionary<int, int> comReduction = new Dictionary<int, int>();
    }
}
