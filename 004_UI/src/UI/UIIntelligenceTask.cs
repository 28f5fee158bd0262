/*
 * Represents one intelligence task as a clickable card. It is embedded in UIIntelligencePop and
 * can be placed on a UI map through CalcPosition. SetData stores the task and paints the icon and
 * background from the task config. It also attaches a red point, refreshes the troop-status badge,
 * optionally shows a level badge, and for type 7 starts a countdown that hides the card when it
 * ends. A click opens the detail window for unfinished tasks. For finished tasks it plays a mail
 * battle replay when the config allows one, then requests the reward, either directly or once the
 * replay window closes.
 */
namespace UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using MoreMountains.Feedbacks;
    using GARBEZO;
    using GARBEZO.UI;
    using GARBEZO.Localization;
    using GameCommon;
    using GameCommon.Cfg;
    using UnityEngine.EventSystems;
    using alteria;
    using Logic;
    using TGS;
    using Red;

    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Intelligence/UIIntelligenceTask.prefab")]
    public class UIIntelligenceTask : UIWidget
    {
        private Transform mTransform;
        /// <summary>
        /// Task set by SetData and read by the click, march-status and mail handlers. OnHide sets
        /// it back to null.
        /// </summary>
        private IntelligenceTaskData mTaskData;

        #region auto code -- 不要编辑这块代码

        protected GameObject mGoRed;
        protected GameObject mGoTroopStatus;
        protected GameObject mGoLevel;
        protected GameObject mGoTime;
        

        protected GARBEZOImage mImgIcon;
        protected Image mImgBG;
        protected GARBEZOText mTextLevel;
        protected GARBEZOText mTextTime;
        

        protected override void OnLoad()
        {
            OnAutoLoad();
            mTransform = mGo.transform;
            // The click listener is added once here and removed again in OnDestroyed.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnClick);
        }

        void OnAutoLoad()
        {
            mGoRed = mGo.FindByFullPath("Root/Red");
            mGoTroopStatus = mGo.FindByFullPath("Root/TroopStatus");
            mGoLevel = mGo.FindByFullPath("Root/Level");
            mGoTime = mGo.FindByFullPath("Root/Time");

            mImgIcon = mGo.GetComponent<GARBEZOImage>("Root/Mask/Icon");
            mImgBG = mGo.GetComponent<UnityEngine.UI.Image>("Root/BG");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Root/Level/Text");
            mTextTime = mGo.GetComponent<GARBEZOText>("Root/Time/Txt");
        }
        #endregion

        public UIIntelligenceTask()
        {
        }

        public UIIntelligenceTask(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnHide()
        {
            mTaskData = null;

            // 停止计时
            UIHelper.StopTiming(mTextTime);
        }

        protected override void OnDestroyed()
        {
            UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerClick, mGo);
        }


        public Transform Transform => mTransform;
        

        public IntelligenceTaskData TaskData
        {
            get { return mTaskData; }
        }

        public void SetData(IntelligenceTaskData taskData, bool showLevel)
        {
            // Show runs first, so the card becomes visible even if the config lookup then fails.
            Show();

            mTaskData = taskData;
            var cfg = CIntelligenceTask.I(taskData.cfgID);
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImgIcon, cfg.DKIcon);
                UIHelper.SetImageWithDisplayKey(mImgBG, cfg.DKIconBg);
                // The red point is keyed by the task instance ID, so each card tracks its own
                // task.
                mGoRed.AddRedPoint(RedPointType.Intelligence, taskData.id);
                RefreshMarchStatus();
                // Renames the card's object from the config ID and type. For example, cfgID 12
                // with type 7 gives task12_7.
                GameObject.name = String.Format("task{0}_{1}", taskData.cfgID, cfg.Type);
            }
            else
            {
                D.I?.ErrorFormat("IntelligenceTaskData cfgID:{0} not found", taskData.cfgID);
                // Returning here skips the level and countdown setup, so those keep their state
                // from any earlier task.
                return;
            }

            // 只有主线海盗才显示等级
            if (showLevel)
            {
                // Only type 1 shows a level, and the number shown is the meta's PirateLevel rather
                // than a value from this task.
                var isStaticBarberin = cfg.Type == 1;
                mGoLevel.SetActive(isStaticBarberin);
                if (isStaticBarberin)
                {
                    var meta = G.Player?.GetMeta<IntelligenceMeta>();
                    if (meta != null)
                    {
                        mTextLevel.text = LocalizationMgr.Format("Text_Title_Level", meta.PirateLevel);
                    }
                }
            }
            else
            {
                mGoLevel.SetActive(false);
            }

            // 刷新倒计时
            UIHelper.StopTiming<GARBEZOText>(mTextTime);
            // Any countdown from an earlier task was stopped just above, so a reused card never
            // runs two timers. Only type 7 starts a new one.
            var showTime = cfg.Type == 7;
            mGoTime.SetActive(showTime);
            if (showTime)
            {
                // When the countdown reaches destroyTime, the card hides itself.
                UIHelper.StartTiming(mTextTime, taskData.destroyTime, onEnd: Hide);
            }
        }

        public void RefreshMarchStatus()
        {
            // Reads mTaskData, so SetData must have run first.
            mGoTroopStatus.SetActive(IntelligenceUtils.IsTroopMarchingOrFightingIntelligenceMonster(mTaskData.id, G.Player));
        }

        public void CalcPosition(IntelligenceTaskData taskData, Vector2 uiMapRadius)
        {
            // Without a position, the card sits at the centre of the map.
            if (taskData.pos == null)
            {
                // 参数错误
                mTransform.localPosition = Vector3.zero;
                return;
            }

            // 计算位置
            // 1. 得到世界坐标与中心的坐标偏移量
            var cityPos = G.CityPosition;
            var worldPos = taskData.pos.Pos3 - cityPos;

            var normalUnitRange = IntelligenceUtils.GetNormalUnitCreateRange();
            var pirateUnitRange = IntelligenceUtils.GetPirateUnitCreateRange();
            // The larger outer radius of the two spawn ranges is the world distance that maps to
            // the edge of the UI map.
            var maxDisance = Mathf.Max(normalUnitRange.max, pirateUnitRange.max);

            // 如果已完成并超出一定安全范围，需要设置一个范围
            if (taskData.status == IntelligenceTaskStatus.Finished)
            {
                // Only finished tasks are moved. Types 1 and 4 are checked against the pirate
                // range and other types against the normal range. A new offset is drawn when the
                // distance from the city falls outside that range.
                var distance = worldPos.magnitude;
                var cfg = CIntelligenceTask.I(taskData.cfgID);
                if (cfg != null && (cfg.Type == 1 || cfg.Type == 4))
                {
                    if (distance > pirateUnitRange.max || distance < pirateUnitRange.min)
                    {
                        var randomPoint = UnityEngine.Random.insideUnitCircle;
                        // Lerp clamps its factor to 0..1, so each axis lands between min and max,
                        // and negative circle components give min. For example, min 10, max 30 and
                        // x 0.5 give 20.
                        worldPos = new Vector3(Mathf.Lerp(pirateUnitRange.min, pirateUnitRange.max, randomPoint.x), 0,
                            Mathf.Lerp(pirateUnitRange.min, pirateUnitRange.max, randomPoint.y));
                        // The new point is written back into the task data, so the task's stored
                        // position changes as well.
                        taskData.pos.Pos3 = cityPos + worldPos;
                    }
                }
                else if (distance > normalUnitRange.max || distance < normalUnitRange.min)
                {
                    var randomPoint = UnityEngine.Random.insideUnitCircle;
                    worldPos = new Vector3(Mathf.Lerp(normalUnitRange.min, normalUnitRange.max, randomPoint.x), 0,
                        Mathf.Lerp(normalUnitRange.min, normalUnitRange.max, randomPoint.y));
                    taskData.pos.Pos3 = cityPos + worldPos;
                }
            }

            // 2. 缩放映射到UI地图半径
            var xScale = uiMapRadius.x / maxDisance;
            var zScale = uiMapRadius.y / maxDisance;

            // 3. 取端点
            var uiPos = new Vector3(worldPos.x * xScale, 0, worldPos.z * zScale);
            uiPos.x = Mathf.Clamp(uiPos.x, -uiMapRadius.x, uiMapRadius.x);
            uiPos.z = Mathf.Clamp(uiPos.z, -uiMapRadius.y, uiMapRadius.y);

            // World z becomes UI y, so the example above ends at local position (150, -200, 0).
            mTransform.localPosition = new Vector3(uiPos.x, uiPos.z, 0);
        }
        
        void OnClick(GameObject go, PointerEventData data)
        {
            // Any status not listed here leaves the click without effect.
            switch (mTaskData.status)
            {
                case IntelligenceTaskStatus.NotStarted:
                case IntelligenceTaskStatus.Started:
                    WndMgr.ShowAsSub<UICommandRoom, UIIntelligencePop>(new UIIntelligencePopData() { taskID = mTaskData.id });
                    return;
                case IntelligenceTaskStatus.Finished:
                    // 已完成获得奖励
                    var taskCfg = CIntelligenceTask.I(mTaskData.cfgID);
                    // A replay is tried only when the config allows it and a mail exists for this
                    // task ID. Otherwise the reward is requested straight away.
                    if (taskCfg is { BattleReplay: 1 })
                    {
                        //策划需求如果可以回放 先请求邮件内容 然后获取邮件数据打开战斗回放
                        var mailBriefEx = TgsHelper.Instance.GetMailBriefByUniqueID(mTaskData.id);
                        if (mailBriefEx !=null)
                        {
                            TgsHelper.Instance.GetMailContent(mailBriefEx.MailId,OnMailContent);
                            // In this case the reward request is made in OnMailContent after the
                            // mail arrives.
                            return;
                        }
                    }
                    G.Player.GetMeta<IntelligenceMeta>().RequestReceiveTaskReward(mTaskData.id);
                    break;
            }
        }

        private void OnMailContent(MailDataEx mailContent)
        {
            // A replay needs mail content with at least one fight entry. Anything else falls
            // through to a direct reward request.
            if (mailContent is { ReplayInfos: { fightInfos: {Count: > 0} } })
            {
                var taskCfg = CIntelligenceTask.I(mTaskData.cfgID);
                var battleReplayData = WndMgr.Show<UIBattleReplay>(new UIBattleReplayData()
                {
                    replayInfos = mailContent.ReplayInfos,
                    startNpcDialogueID = taskCfg.DialogueAfter,//剧情ID ，可以为0 代表就是没有剧情
                    endNpcDialogueID = taskCfg.DialogueBefore,//结束 剧情ID
                    showSkip = false,//不显示跳过
                    showBackBtn = false,//没有返回按钮
                    replayType = UIBattleReplayData.ReplayType.Fighting, // 避免跟联盟对抗的逻辑冲突 单独传ReplayType
                });
                
                //先保存ID 回调回来再请求 服务端结果
                var taskID = mTaskData.id;
                // The ID was copied first because OnHide can clear mTaskData before the replay
                // window closes. The reward is requested only when that window is hidden.
                battleReplayData.OnHiddenCallback += () =>
                {
                    G.Player?.GetMeta<IntelligenceMeta>().RequestReceiveTaskReward(taskID);
                };
            }
            else
            {
                //不能回放就没有邮件数据 、或者回放加载失败正常跳转 （比如回放的太久之类的 回放异常中断这种）
                G.Player.GetMeta<IntelligenceMeta>().RequestReceiveTaskReward(mTaskData.id);
            }
        }
    }
}
