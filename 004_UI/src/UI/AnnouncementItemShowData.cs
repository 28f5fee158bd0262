/*
 * Plain holder for one announcement as the bulletin list shows it: timing, type and priority
 * copied from the source item, plus one chosen language entry.
 */
using UnityEngine;
using alteria;

namespace UI
{
    public class AnnouncementItemShowData
    {
        public int type { get; set; }
        public long effectStartTime { get; set; }
        public long effectEndTime { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public long priority { get; set; }
        public AnnouncementItemContentData content;
    }
}
