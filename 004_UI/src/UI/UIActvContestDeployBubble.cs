/*
 * Displays a small bubble next to a deployment unit that lets the player move it to one of three
 * GvG directions. The caller passes the anchor, unit type, current direction and IDs in
 * UIActvContestDeployBubbleData. Each time the bubble is shown, it hides the button for the
 * current direction and starts positioning the bubble at the anchor. A direction click sends the
 * member-troop or flagship request through ActivityMeta. On success the bubble closes; on failure
 * it shows the error tip and stays open. Tapping the outer touch area also closes it.
 */
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using GameCommon;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIActvContestDeployBubbleData : UIData
    {
        public RectTransform rectTransform;

        /// <summary>
        /// Target point the bubble follows, used together with rectTransform.
        /// </summary>
        public Vector3 pos;

        public long activityId;

        public long playerID;

        /// <summary>
        /// Selects which request a direction click sends; a type other than MEMBER or FLAGSHIP
        /// makes the clicks do nothing.
        /// </summary>
        public GvGDeployUnitType type;

        /// <summary>
        /// Used to hide the direction button the unit already has.
        /// </summary>
        public GvGDir currentDir;

        public ArrowDir arrowDir = ArrowDir.Auto;

        /// <summary>
        /// Used only by MEMBER requests, sent as a one-element list; it stays 0 unless the caller
        /// sets it.
        /// </summary>
        public long troopID = 0L;
    }

    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvContestDeployBubble.prefab")]
    [Identifier(437144069)]
    public class UIActvContestDeployBubble : UIBase<UIActvContestDeployBubbleData>
    {
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GameObject mBtnLeft;
        protected GameObject mBtnTouch;
        protected GameObject mBtnMiddle;
        protected GameObject mBtnRight;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            // The out parameter gives the button object that OnShown later shows or hides.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch/Root/BtnGoto/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch/Root/BtnGoto/BtnMiddle", OnBtnMiddleTrigger, out mBtnMiddle);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch/Root/BtnGoto/BtnRight", OnBtnRightTrigger, out mBtnRight);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Recomputed on every show, so reusing the bubble for another unit refreshes which
            // moves are offered: a unit at Center gets only Left and Right.
            mBtnLeft.SetActive(Data.currentDir != GvGDir.Left);
            mBtnMiddle.SetActive(Data.currentDir != GvGDir.Center);
            mBtnRight.SetActive(Data.currentDir != GvGDir.Right);
            
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// 取消事件注册
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// 刷新视图
        /// </summary>
        private void RefreshView()
        {
            // The positioning task runs in the background through Forget and is not awaited.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
        }

        private void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            AdjustGvGDir(GvGDir.Left);
        }

        private void OnBtnMiddleTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            AdjustGvGDir(GvGDir.Center);
        }

        private void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            AdjustGvGDir(GvGDir.Right);
        }

        private void AdjustGvGDir(GvGDir dir)
        {
            switch (Data.type)
            {
                case GvGDeployUnitType.MEMBER:
                    BatchAdjustGvGTroopsDir(dir);
                    break;
                case GvGDeployUnitType.FLAGSHIP:
                    AdjustGvGFlagshipDir(dir);
                    break;
            }
        }

        /// <summary>
        /// 请求调整联盟战旗舰方向
        /// </summary>
        private void AdjustGvGFlagshipDir(GvGDir dir)
        {
            var ret = Logic.G.Player.GetMeta<ActivityMeta>().ReqAdjustGvGFlagshipDir(Data.activityId, dir);
            // The bubble closes only on success, so after an error the player can pick another
            // direction.
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
            else
            {
                CloseSelf();
            }
        }

        /// <summary>
        /// 批量请求调整联盟战部队方向
        /// </summary>
        private void BatchAdjustGvGTroopsDir(GvGDir dir)
        {
            // A batch request carrying only this bubble's single troop ID.
            var ret = Logic.G.Player.GetMeta<ActivityMeta>().ReqBatchAdjustGvGTroopsDir(Data.activityId, new List<long> { Data.troopID }, dir);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
            else
            {
                CloseSelf();
            }
        }

        private void OnBtnTouchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
    }
}
