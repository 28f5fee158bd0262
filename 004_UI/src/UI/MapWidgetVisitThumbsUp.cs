/*
 * Shows a reward marker over a visiting player's NPC and drives the thumbs-up gift flow. The
 * marker appears only when the cached visitor's server matches the local player's server. A click
 * opens a random dialogue from the NPC's config, and closing that dialogue sends the gift request
 * for the visited player. The matching gift-received event hides the marker and opens the receive
 * window with the granted items.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Network;
using Render.Scene;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 拜访点赞奖励
    /// </summary>
    public class MapWidgetVisitThumbsUp: MapWidgetBase<VisitThumbsUpComp, UIHUDVisitorReward>
    {
        private VisitThumbsUpNpcData mVisitThumbsUpData;
        
        public MapWidgetVisitThumbsUp(HUDMapManager manager) : base(manager)
        {
            Element.onClick = OnClickReward;
        }

        protected override void OnLoadUnit()
        {
            mVisitThumbsUpData = Data.NpcData;
            // Missing NPC data or a visitor from another server keeps the marker hidden, and no
            // event is registered.
            if (mVisitThumbsUpData == null || mVisitThumbsUpData.basicCacheInfo.serverID != G.Player.GetMeta<BasicMeta>().ServerID)
            {
                Active = false;
                return;
            }
            GameObject gameObject = Data.GetComponent<DisplayComp>().GameObject;
            mFollowUnitObj = gameObject.transform;
            Element.offsetWorldUI = new Vector3(0, 2.1f, 0);
            Active = true;
            Name = "MapWidgetVisitThumbsUp";
            // Registered only on the shown path; OnUnLoadUnit removes it and clears the cached
            // data.
            EventMgr.I.RegisterEvent<long,List<alteria.EndowItemData>>(TEventType.OnVisitItemGiftReceive,OnVisitItemRewardReceive, this);
        }

        private void OnVisitItemRewardReceive(long playerID,List<alteria.EndowItemData> endowItemDatas)
        {
            // The gift event carries a player ID, so only gifts for this marker's visited player
            // are handled.
            if (mVisitThumbsUpData.basicCacheInfo.playerID != playerID)
            {
                return;
            }

            Active = false;
            WndMgr.Show<UIVisitReceive>(new UIVisitReceiveData()
            {
                npcData = mVisitThumbsUpData,
                endowItemDatas = endowItemDatas
            });
        }

        protected override void OnUnLoadUnit()
        {
            base.OnUnLoadUnit();
            mVisitThumbsUpData = null;
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnClickReward()
        {
            CLikeCfg clikeCfg = CLike.I(mVisitThumbsUpData.npcCfgID);
            if (clikeCfg != null)
            {
                // Picks one dialogue config id from NPCDialogue using a random index in the range
                // 0 to Count.
                var cfgId = clikeCfg.NPCDialogue[GameCommon.Random.RandomUtils.Range(0, clikeCfg.NPCDialogue.Count)];
                // The gift request is tied to the dialogue window's hidden callback, so it is sent
                // only after the player closes the dialogue.
                WndMgr.Show<UINpcDialogue>(new UINpcDialogueData(){firstDialogueCfgID = cfgId}).OnHiddenCallback += ReceiveVisitorReward;
            }
        }

        private void ReceiveVisitorReward()
        {
            // The widget may have unloaded, which nulls the cached data, before the dialogue was
            // closed.
            if (mVisitThumbsUpData == null)
            {
                return;
            }

            G.Player?.GetMeta<ThumbsUpMeta>()?.OnVisitorGiftReq(mVisitThumbsUpData.basicCacheInfo.playerID);
        }
    }
}
