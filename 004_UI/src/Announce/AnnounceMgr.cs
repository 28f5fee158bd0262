/*
 * Keeps the client's copy of announcements, keyed by id, and fills it from two server messages
 * that Awake registers. The pull reply makes the held set match the reply's keys, while the deploy
 * notice only adds or overwrites entries. Each entry's value arrives as JSON and is deserialized
 * into item data. After either message, the key list goes to the red point manager under the
 * announcement type and an update event fires, so listeners should read Announcements at that
 * point.
 */
using alteria;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using Network;
using Newtonsoft.Json;
using Red;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;

namespace Announce
{
    public class AnnounceMgr : Singleton<AnnounceMgr>
    {
        private Dictionary<long, AnnouncementItemData> mAnnouncements = new Dictionary<long, AnnouncementItemData>();

        protected override void Awake()
        {
            NetManager.Instance.RegisterMsg<PullAnnouncementsAck>(this, OnPullAnnouncementsAck);
            NetManager.Instance.RegisterMsg<DeployAnnouncementNtf>(this, OnDeployAnnouncementNtf);
        }

        public void ReqPullAnnouncements()
        {
            PullAnnouncementsReq req = new PullAnnouncementsReq();
            NetManager.Instance.Send(req);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnPullAnnouncementsAck(PullAnnouncementsAck ack)
        {
            // Every key already held starts as a delete candidate. A key found in the reply is
            // struck off the set and keeps its old data without being parsed again, and only
            // unseen keys are parsed. For example, held {1,2} with reply {2,3} keeps 2 unchanged,
            // adds 3 and removes 1.
            using var _ = HashSetPool<long>.Get(out var needDeleteKeys);

            needDeleteKeys.UnionWith(mAnnouncements.Keys);

            foreach (var item in ack.announcements)
            {
                if (!needDeleteKeys.Remove(item.Key))
                {
                    mAnnouncements[item.Key] = JsonConvert.DeserializeObject<AnnouncementItemData>(item.Value);
                }
            }

            // What is left in the set was missing from the reply, so it is dropped here, after the
            // loop has finished reading the dictionary.
            foreach (var key in needDeleteKeys)
            {
                mAnnouncements.Remove(key);
            }

            D.I?.InfoFormat("OnPullAnnouncementsAck: {0} announcements received", mAnnouncements.Count);
            RedPointManager.Instance.UpdateReadData(RedPointType.Announcement, mAnnouncements.Keys.ToList());
            EventMgr.I.FireEvent(TEventType.OnAnnouncementsUpdated);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnDeployAnnouncementNtf(DeployAnnouncementNtf ntf)
        {
            // Unlike the pull reply, this never removes entries, and an existing key is
            // overwritten with the newly parsed data.
            foreach (var item in ntf.announcements)
            {
                mAnnouncements[item.Key] = JsonConvert.DeserializeObject<AnnouncementItemData>(item.Value);
            }
            RedPointManager.Instance.UpdateReadData(RedPointType.Announcement, mAnnouncements.Keys.ToList());
            EventMgr.I.FireEvent(TEventType.OnAnnouncementsUpdated);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so later messages change what holders of
        /// this reference see.
        /// </summary>
        public Dictionary<long, AnnouncementItemData> Announcements => mAnnouncements;
    }
}
