/*
 * Shows a KvK sculpture's battle state over its name mount point, or the winner's head once a
 * winner exists. Refresh derives the state and its end time from the server bubble's KvK room
 * info. While no winner is known, it schedules itself on a timer for when that state ends, so the
 * display steps through states by itself. Unloading hides both HUDs and deletes any pending timer.
 */
using System;
using Framework;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Render.Scene;
using Logic;
using Map;
using Render;
using GARBEZO;
using alteria;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DisplayComp = Render.Scene.DisplayComp;

namespace UI
{
    public class MapWidgetServerMapKvkSculpture : MapWidgetBase<LocalUnitHandle>
    {
        private UIHUDServerMapKvkSculptureName mNameHud;
        private UIHUDServerMapKvkSculptureHead mHeadHud;
        private long mStateEndTime;
        private KvkBattleState mState;
        /// <summary>
        /// Handle of the pending timer, or 0 when none is scheduled.
        /// </summary>
        private long mTimer;
        
        public MapWidgetServerMapKvkSculpture(HUDMapManager manager) : base(manager)
        {
            mNameHud = this.CreateElement<UIHUDServerMapKvkSculptureName>();
            mHeadHud = this.CreateElement<UIHUDServerMapKvkSculptureHead>();
        }
        
        protected override void OnLoadUnit()
        {
            base.OnLoadUnit();
            var display = Data.GetComponent<DisplayComp>();
            mFollowUnitObj = display.NameMountPoint;
            mHeadHud.FollowTrans = display.HeadMountPoint;
            mNameHud.FollowTrans = display.NameMountPoint;
            // The 0 fills the dt parameter that the timer callback signature needs.
            Refresh(0);
        }
        
        protected override void OnUnLoadUnit()
        {
            mNameHud.Hide();
            mHeadHud.Hide();
            if (mTimer != 0)
            {
                G.Timer.DelTimer(mTimer);
                mTimer = 0;
            }
            base.OnUnLoadUnit();
        }
        
        private void Refresh(float dt)
        {
            // Clears the handle first: when the timer calls this, that timer has already fired, so
            // the check below can schedule the next one.
            mTimer = 0;
            var serverBubble = Data.GetComponent<ServerBubbleComp>();
            var kvkInfo = serverBubble.Data.kvkRoomInfo;
            // A kvkCfgID of 0 means no configured KvK, so the state is Preview and it ends at
            // startTime.
            if (kvkInfo.kvkCfgID != 0)
            {
                mState = ActivityUtils.GetKvkActivityState(kvkInfo.kvkCfgID, kvkInfo.startTime, GameTime.Time, kvkInfo.voteOpenHour, out mStateEndTime);
            }
            else
            {
                mState = KvkBattleState.Preview;
                mStateEndTime = kvkInfo.startTime;
            }
            if (kvkInfo.winnerID != 0)     // 如果有冠军则使用冠军头像
            {
                mNameHud.Active = false;
                mNameHud.Hide();
                mHeadHud.Active = true;
                mHeadHud.Show(kvkInfo.winnerID);
            }
            else
            {
                mHeadHud.Active = false;
                mHeadHud.Hide();
                mNameHud.Active = true;
                mNameHud.Show(mState, mStateEndTime);
                
                // With a state end of 1000 and a current time of 940, Refresh is scheduled in 60.
                // Once the end has passed, no timer is set.
                if (GameTime.Time < mStateEndTime && mTimer == 0)
                {
                    var time = mStateEndTime - GameTime.Time;
                    mTimer = G.Timer.AddTimer(time, Refresh);
                }
            }
        }
    }
}
