/*
 * Provides shared UI helpers: affix comparisons for DateMemory values, control of DOTween
 * animation components, the boot progress slider, endow item display and tips, pointer listeners,
 * click throttling, function jumps and world-map building and teleport entry points. Every tween
 * helper collects DOTweenAnimation components into a pooled list that goes back to the pool when
 * its using block ends. The endow item setters branch on the item type, so a type with no case
 * leaves the passed views untouched. Teleport and building entry points first reach the world map,
 * then run the TeleportSystem call from a callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DataModel;
using DG.Tweening;
using Extend;
using GameBootInstall;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameCommon.Pool;
using Logic;
using Map;
using Red;
using alteria;
using GARBEZO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI 
{
	public static partial class UIHelper
	{
        /// <summary>
        /// The comparison itself is done by GetImprovedAffixes; this overload only pulls the affix
        /// infos out of both memories, and the caller's list is filled through the ref parameter.
        /// </summary>
        public static void GetDateMemoryImprovedAffixes(DateMemory fromData, DateMemory toData,
            ref List<AffixImproveData> improveDatas)
        {
            fromData.GetDateMemoryAffixInfos(out var fromAffixInfos);
            toData.GetDateMemoryAffixInfos(out var toAffixInfos);

            GetImprovedAffixes(fromAffixInfos, toAffixInfos, ref improveDatas);
        }
        
        /// <summary>
        /// Builds the level config id from cfgId and lv, then returns a new one-entry dictionary
        /// that maps the level's PropType to PropNum cast to int.
        /// </summary>
        public static IReadOnlyDictionary<int, int> GetDateMemoryImprovedAffixes(int cfgId, int lv)
        {
            var levelCfg = CMemorialCardLevel.I(GameCommon.MemorialCard.MemorialCardUtils.GenMemorialCardLevelID(cfgId, lv));
            return new Dictionary<int, int>() { { levelCfg.PropType, (int)levelCfg.PropNum } };
        }
        
        
        /// <summary>
        /// With containsChildren false only the components on go itself are used. With true,
        /// descendants are included, but inactive ones are skipped because the first argument is
        /// false.
        /// </summary>
        public static void RestartAllTweenAnims(GameObject go, bool containsChildren = false)
        {
            // The pooled list is returned when the using block ends, so it must not be kept or
            // handed out past this block.
            using (ListPool<DOTweenAnimation>.Get(out var animations))
            {
                if (containsChildren)
                {
                    go.GetComponentsInChildren(false, animations);
                }
                else
                {
                    go.GetComponents(animations);
                }

                foreach (var anim in animations)
                {
                    // CreateTween comes first so a tween exists for DORestart to act on.
                    anim.CreateTween();
                    anim.DORestart();
                }
            }
        }

        /// <summary>
        /// Includes components on inactive children, unlike RestartAllTweenAnims.
        /// </summary>
        public static void RewindAllTweenAnims(GameObject go)
        {
            using (ListPool<DOTweenAnimation>.Get(out var animations))
            {
                go.GetComponentsInChildren(true, animations);
                RewindAllTweenAnims(animations);
            }
        }
        
        /// <summary>
        /// Includes inactive children, then plays every animation forward through the list
        /// overload.
        /// </summary>
        public static void PlayAllTweenAnims(GameObject go)
        {
            using (ListPool<DOTweenAnimation>.Get(out var animations))
            {
                go.GetComponentsInChildren(true, animations);
                PlayAllTweenAnims(animations);
            }
        }

        /// <summary>
        /// Only rewinds; no tween is created here, so the result depends on each animation already
        /// having one.
        /// </summary>
        public static void RewindAllTweenAnims(IReadOnlyList<DOTweenAnimation> anims)
        {
            foreach (var anim in anims)
            {
                anim.DORewind();
            }
        }
        
        /// <summary>
        /// Each animation gets a tween created before DOPlayForward, the same order as the restart
        /// helper.
        /// </summary>
        public static void PlayAllTweenAnims(IReadOnlyList<DOTweenAnimation> anims)
        {
            foreach (var anim in anims)
            {
                anim.CreateTween();
                anim.DOPlayForward();
            }
        }

        /// <summary>
        /// 将所有的DOTween动画移到尾帧
        /// </summary>
        /// <param name="go"></param>
        public static void GoToEndAllTweenAnims(GameObject go)
        {
            using (ListPool<DOTweenAnimation>.Get(out var animations))
            {
                go.GetComponentsInChildren(true, animations);
                foreach (var anim in animations)
                {
                    anim.CreateTween();
                    // The target time includes the start delay, so delay 0.2 and duration 0.5 put
                    // the tween at 0.7, its last frame.
                    anim.tween.Goto(anim.delay + anim.duration);
                }
            }
        }

        /// <summary>
        /// 游戏开始的滚动条执行进度条
        /// </summary>
        /// <param name="targetPhase"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="delaySec"></param>
        /// <param name="singleDuration"></param>
        /// <param name="maxT"></param>
        public static async UniTaskVoid DoTweenGameBootProgressSliderAsync(GameBootPhase targetPhase, CancellationToken cancellationToken, float delaySec = 0f, float singleDuration = 0.5f, float maxT = 0.95f)
        {
            // The optional wait happens before any progress step and is cancelled by the same
            // token as the loop.
            if (delaySec > 0f)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(delaySec), cancellationToken: cancellationToken);
            }

            // t is the progress fraction sent to the logo, elapsed is unscaled time since the last
            // step, and attenuation shrinks each step.
            var t = 0f;
            var elapsed = 0f;
            var attenuation = 1f;
            while (true)
            {
                // t == 0 makes the first pass step at once; after that a step fires whenever
                // elapsed reaches singleDuration. On that first pass elapsed drops to
                // -singleDuration, so the second step comes after two durations.
                if (elapsed >= singleDuration || t == 0f)
                {
                    // The check runs before the increment, so the step that reaches maxT is still
                    // sent to the logo and the loop ends at the next step boundary.
                    if (Mathf.Approximately(t, maxT))
                    {
                        break;
                    }

                    // Subtracting keeps the frame overshoot instead of dropping it, so step timing
                    // does not drift.
                    elapsed -= singleDuration;
                    // With the defaults, t goes 0.3, 0.54, 0.72, 0.84, 0.90, 0.93, then is capped
                    // at 0.95. The 0.1 floor on attenuation keeps t rising until it hits maxT.
                    t = Mathf.Min(t + 0.3f * attenuation, maxT);
                    attenuation = Mathf.Max(attenuation - 0.2f, 0.1f);
                    GameBoot.UILogo.LerpProgressToPhase(targetPhase, t, singleDuration);
                }

                // Cancelling the token makes UniTask throw OperationCanceledException here, which
                // is how the loop stops early.
                await UniTask.NextFrame(cancellationToken);
                // Unscaled time keeps the slider pace independent of Time.timeScale.
                elapsed += Time.unscaledDeltaTime;
            }
        }

        public static void SetEndowItemBasicInfo(EndowItemData data, GARBEZO.UI.GARBEZOImage iconImage, GARBEZO.UI.GARBEZOText nameText = null, GARBEZO.UI.GARBEZOText numText = null, bool heroFullbody = false)
        {
            // A preview string from the data wins; the formatted count is built only when there is
            // a text to show it, e.g. num 12345 gives "x12,345" under a culture with comma
            // grouping.
            var numStr = data.previewNumStr;
            if (string.IsNullOrEmpty(numStr) && numText != null)
            {
                numStr = $"x{data.num:N0}";
            }

            switch ((EndowItemType)data.itemType)
            {
                case EndowItemType.Item:
                    // Only the Item case passes numStr and heroFullbody. Blueprints show the
                    // linked item without the count string, and other types set nothing.
                    SetItemBasicInfo(data.itemID, iconImage: iconImage, nameText: nameText, numStr: numStr, numText: numText, heroFullbody: heroFullbody);
                    break;
                case EndowItemType.Blueprints:
                    SetItemBasicInfo(CBlueprints.I(data.itemID).ItemLink, iconImage: iconImage, nameText: nameText, numText: numText);
                    break;
            }
        }
        
        /// <summary>
        /// The background is shown only for blueprints; types with no case keep the image's current
        /// enabled state.
        /// </summary>
        public static void SetEndowItemBgEnabled(EndowItemData data, GARBEZO.UI.GARBEZOImage bgImage)
        {
            switch ((EndowItemType)data.itemType)
            {
                case EndowItemType.Item:
                    bgImage.enabled = false;
                    break;
                case EndowItemType.Blueprints:
                    bgImage.enabled = true;
                    break;
            }
        }
        
        /// <summary>
        /// Blueprints enable the quality image and take its sprite from the blueprint's background
        /// display key; items hide it.
        /// </summary>
        public static void SetEndowItemQuality(EndowItemData data, GARBEZO.UI.GARBEZOImage qualityImage)
        {
            switch ((EndowItemType)data.itemType)
            {
                case EndowItemType.Item:
                    qualityImage.enabled = false;
                    break;
                case EndowItemType.Blueprints:
                    qualityImage.enabled = true;
                    var cfg = CBlueprints.I(data.itemID);
                    SetImageWithDisplayKey(qualityImage, cfg.DKBackground);
                    break;
            }
        }

        public static void SetEndowItemTireLevel(EndowItemData data, GameObject levelRootObject, GARBEZO.UI.GARBEZOText levelText, GameObject subTitleObject = null, GARBEZO.UI.GARBEZOText subTitleText = null)
        {
            // The subtitle is hidden up front so a reused view does not keep an old subtitle. It
            // is turned back on only for an Item whose config has one.
            var hasSubTitleObject = false;
            if (subTitleObject != null)
            {
                subTitleObject.SetActive(false);
                hasSubTitleObject = true;
            }
            
            switch ((EndowItemType)data.itemType)
            {
                case EndowItemType.Item:
                    SetTierLevel(data.itemID, levelRootObject, levelText);
                    // When subTitleObject is given, subTitleText must be given too, since it is
                    // written without a null check.
                    if (hasSubTitleObject)
                    {
                        // The item id is mapped to its config id before the config is read, and a
                        // missing config simply leaves the subtitle hidden.
                        var itemCfg = CItem.I(ItemUtils.GetItemCfgID(data.itemID));
                        if (itemCfg != null && !string.IsNullOrEmpty(itemCfg.Subtitle))
                        {
                            subTitleObject.SetActive(true);
                            subTitleText.text = itemCfg.Subtitle; // 目前需求不需要走语言包
                        }
                    }
                    break;
                case EndowItemType.Blueprints:
                    // Blueprints show the tier of the item they link to.
                    SetTierLevel(CBlueprints.I(data.itemID).ItemLink, levelRootObject, levelText);
                    break;
            }
            
        }
        
        /// <summary>
        /// Items and rewards open a bubble anchored to rectTransform with the given arrow.
        /// Blueprints open the detail view and ignore the anchor and arrow.
        /// </summary>
        public static void ShowEndowItemTips(EndowItemData data, RectTransform rectTransform, ArrowDir arrowDir = ArrowDir.Down)
        {
            switch ((EndowItemType)data.itemType)
            {
                case EndowItemType.Item:
                    UIBubbleTip.ShowItemTips(
                        GameCommon.ItemUtils.GetItemCfgID(data.itemID),
                        data.previewRewardID,
                        arrowDir,
                        rectTransform);
                    break;
                case EndowItemType.Blueprints:
                    ShowBlueprintsDetailInfo(data.itemID); 
                    break;
                case EndowItemType.Reward:
                    UIBubbleTip.ShowEquipTips(data.itemID, arrowDir, rectTransform);
                    break;
            }
        }
        
        public static void ShowEndowItemTips(int reward, RectTransform rectTransform, ArrowDir arrowDir = ArrowDir.Down)
        {
            // Wraps the single reward so it goes through the list overload.
            ShowEndowItemTips(new List<int>() {reward}, rectTransform, arrowDir);
        }
        
        /// <summary>
        /// Only the first preview item gets a tip; an empty result shows nothing.
        /// </summary>
        public static void ShowEndowItemTips(List<int> rewards, RectTransform rectTransform, ArrowDir arrowDir = ArrowDir.Down)
        {
            var items = EndowHelper.GetPreviewEndowItems(rewards);
            if (items.Count > 0)
            {
                ShowEndowItemTips(items[0], rectTransform, arrowDir);
            }
        }

        /// <summary>
        /// 显示奖励概率统计数据
        /// </summary>
        /// <param name="rewardId"></param>
        public static void ShowEndowRewardProb(int rewardId)
        {
            // A null or empty result logs an error and opens no window.
            var probs = EndowHelper.GetEndowRewardProbs(rewardId);
            if (probs == null || probs.Count == 0)
            {
                D.I?.ErrorFormat("ShowEndowRewardProb rewardId {0} not found!", rewardId);
                return;
            }
            WndMgr.Show<UIActvLuckyWheelProb>(new UIActvLuckyWheelProbData() { Probs = probs });
        }
        
        #region 委托事件

        /// <summary>
        /// An EventTriggerListener is added when missing. Removal runs only in the else branch,
        /// because a freshly added listener has nothing to remove.
        /// </summary>
        public static void AddListener(EventTriggerType eventType,  GameObject gameObject,
            UnityAction<GameObject, PointerEventData> handler, bool isRemoveHaveSameTypeListener = false)
	    {
		    if (gameObject == null)
		    {
			    D.I?.Error("AddListener gameObject is null!");
			    return;
		    }

		    var trigger = gameObject.GetComponent<EventTriggerListener>();
		    if (trigger == null)
		    {
			    trigger = gameObject.AddComponent<EventTriggerListener>();
		    }
		    else if (isRemoveHaveSameTypeListener) // 移除跟第一个参数相同的监听事件
		    {
                trigger.RemoveListener(eventType);
            }
		    trigger.AddListener(eventType, handler);
	    }
        
        /// <summary>
        /// The wrapped handler needs two activations: the first shows the DoubleConfirm overlay,
        /// and the second hides it and calls the real handler. The optional predict gate can block
        /// both.
        /// </summary>
        public static void AddDoubleConfirmListener(EventTriggerType eventType,  GameObject gameObject,
            UnityAction<GameObject, PointerEventData> handler, Func<bool> predict = null, bool isRemoveHaveSameTypeListener = false, GARBEZO.UI.GARBEZOImage btnImage = null, GARBEZO.UI.GARBEZOText btnTextTitle = null, GARBEZO.UI.GARBEZOText btnTextConfirm = null)
        {
            if (gameObject == null)
            {
                D.I?.Error("AddListener gameObject is null!");
                return;
            }

            var trigger = gameObject.GetComponent<EventTriggerListener>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTriggerListener>();
            }
            else if (isRemoveHaveSameTypeListener) // 移除跟第一个参数相同的监听事件
            {
                trigger.RemoveListener(eventType);
            }
            
            // 二次确认能力
            if (btnImage == null)
            {
                // When no image is passed, the first active image named "BtnBg" in the hierarchy,
                // the object itself included, is used.
                var imageList = gameObject.transform.GetComponentsInChildren<GARBEZO.UI.GARBEZOImage>();
                foreach (var image in imageList)
                {
                    if (image.gameObject.name == "BtnBg")
                    {
                        btnImage = image;
                        break;
                    }
                }
            }

            // The overlay is looked up from go, the sender, but created under gameObject, the
            // object passed at registration.
            var handlerNew = new UnityAction<GameObject, PointerEventData>((go, data) =>
            {
                if (predict == null || predict())
                {
                    // The lookup includes inactive children, so a hidden overlay made on an
                    // earlier click is reused instead of being created again.
                    var doubleConfirm = go.GetComponentInChildren<DoubleConfirm>(true);
                    if (doubleConfirm == null)
                    {
                        // A new overlay is reset to local origin and unit scale under the button,
                        // and it starts inactive so the code below treats this click as the first
                        // one.
                        var doubleConfirmGo = GARBEZO.Settings.ScriptableObjectSingleton<GlobalAssetReferences>.Instance
                            .InstantiateDoubleConfirm();
                        doubleConfirmGo.transform.SetParent(gameObject.transform);
                        doubleConfirmGo.transform.localPosition = Vector3.zero;
                        doubleConfirmGo.transform.localScale = Vector3.one;
                        doubleConfirm = doubleConfirmGo.GetComponent<DoubleConfirm>();
                        doubleConfirm.gameObject.SetActive(false);
                    }
                    // Configured on every click, so the overlay always has the handler and visuals
                    // from this registration.
                    doubleConfirm.SetDoubleConfirm(handler, btnImage, btnTextTitle, btnTextConfirm);
                    // An active overlay means the first click already happened, so this click
                    // confirms.
                    if (doubleConfirm.gameObject.activeSelf)
                    {
                        doubleConfirm.Hide();
                        handler(go, data);
                    }
                    else
                    {
                        doubleConfirm.Show();
                    }
                }
            });

            trigger.AddListener(eventType, handlerNew);
        }

        /// <summary>
        /// 让二次确认按钮回到初始状态
        /// </summary>
        /// <param name="gameObject"></param>
        public static void ResetDoubleConfirm(GameObject gameObject)
        {
            // Without includeInactive a hidden overlay is not found, which is harmless because it
            // is already in its initial state.
            var doubleConfirm = gameObject.GetComponentInChildren<DoubleConfirm>();
            if (doubleConfirm != null)
            {
                doubleConfirm.Hide();
            }
        }

        /// <summary>
        /// Looks the child up by full path and reports success; unlike the other overload, it never
        /// removes existing listeners, and gameObject must not be null.
        /// </summary>
        public static bool AddListener(EventTriggerType eventType, GameObject gameObject,
		    string childPath, UnityAction<GameObject, PointerEventData> handler, out GameObject childGo)
	    {
		    childGo = gameObject.FindByFullPath(childPath);
		    if (childGo == null)
		    {
			    D.I?.Error("AddListener child is null! childPath:" + childPath);
			    return false;
		    }

		    // TryGetComponent avoids a second lookup before adding the listener component.
		    if (!childGo.TryGetComponent(out EventTriggerListener trigger))
		    {
			    trigger = childGo.AddComponent<EventTriggerListener>();
		    }

		    trigger.AddListener(eventType, handler);
		    return true;
	    }

	    /// <summary>
	    /// Removes only the handlers for eventType. A missing object logs an error and a missing
	    /// listener component logs a warning.
	    /// </summary>
	    public static void RemoveListener(EventTriggerType eventType,  GameObject gameObject)
	    {
		    if (gameObject == null)
		    {
			    D.I?.Error("RemoveListener gameObject is null!");
			    return;
		    }

		    var trigger = gameObject.GetComponent<EventTriggerListener>();
		    if (trigger == null)
		    {
			    D.I?.Warn("Failed to find EventTriggerListener on " + gameObject.name + ".");
			    return;
		    }
		    trigger.RemoveListener(eventType);
	    }

        /// <summary>
        /// gameObject must not be null here, since it is used without a check.
        /// </summary>
        public static void RemoveAllListener(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<EventTriggerListener>();
            if (trigger == null)
            {
                D.I?.Error("Component EventTriggerListener not found");
                return;
            }
            trigger.RemoveAllListener();
        }

        #endregion

        /// <summary>
        /// limitTime &lt;= 0 falls back to a 0.5 second window. With lastClickTime 10.0, a click at
        /// 10.4 returns false and leaves the time unchanged, and a click at 10.6 returns true and
        /// stores 10.6.
        /// </summary>
        public static bool CheckClick(ref float lastClickTime, float limitTime = 0)
        {
            if (limitTime > 0)
            {
                if (Time.realtimeSinceStartup - lastClickTime <= limitTime)
                {
                    return false;
                }
            }
            else
            {
                if (Time.realtimeSinceStartup - lastClickTime <= 0.5f)
                {
                    return false;
                }
            }

            // Only accepted clicks update the timestamp, so the window is measured from the last
            // accepted click.
            lastClickTime = Time.realtimeSinceStartup;

            return true;
        }

        /// <summary>
        /// 获得游戏对象上实现了指定接口的组件列表
        /// </summary>
        /// <param name="go"> 游戏对象 </param>
        /// <param name="results"> 返回结果列表 </param>
        /// <typeparam name="T"> 接口类型 </typeparam>
        /// <exception cref="ArgumentException"></exception>
        public static void GetEventList<T>(GameObject go, IList<IEventSystemHandler> results)
            where T : IEventSystemHandler
        {
            // Results are appended, not cleared, so the caller decides whether to reuse a filled
            // list.
            if (results == null)
            {
                throw new ArgumentException("Results array is null", nameof(results));
            }

            // An inactive or null object adds nothing.
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }

            using (ListPool<T>.Get(out var components))
            {
                go.GetComponents(components);

                foreach (var handler in components)
                {
                    // Components that are not Behaviours have no enabled flag, so they are always
                    // kept.
                    if (handler is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                    {
                        // 如果组件处于禁用状态，则跳过不参与事件触发
                        continue;
                    }

                    results.Add(handler);
                }
            }
        }

		/// 全局通用跳转功能
        public static bool GoToFunction(FunctionType functionType, bool tips = true)
        {
            // A locked function returns false, with a tip shown by default. Any unlocked type
            // returns true, including types with no case below.
            if (! IsUnlock(functionType, tips))
            {
                return false;
            }

            switch (functionType)
            {
                //gem充值
                case FunctionType.GemsShop:
                {
                    WndMgr.Show<UIShop>();
                    break;
                }
                //世界趋势
                case FunctionType.WorldTrend:
                {
                    G.Player.GetMeta<WorldTrendMeta>().ReqGetWorldTrendInfo();
                    var bestStage = G.Player.GetMeta<WorldTrendMeta>().GetBestWorldTrendStageID();
                    // A best stage of 0 opens the overview window; any other stage id opens the
                    // popup for that stage.
                    if (bestStage == 0)
                    {
                        WndMgr.Show<UIWorldTrend>();
                    }
                    else
                    {
                        var uiData = new UIWorldTrendPopupData() {StageID = bestStage};
                        WndMgr.Show<UIWorldTrendPopup>(uiData);
                    }
                    break;
                }
                //点赞
                case FunctionType.Like:
                {
                    WndMgr.Show<UIVisitLike>();
                    break;
                }
                //黑市
                case FunctionType.BlackMarket:
                {
                    WndMgr.Show<UIBlackMarket>();
                    break;
                } 
                //出海日志
                case FunctionType.Ledger:
                {
                    WndMgr.Show<UILedger>();
                    break;
                }
                //主动技能
                case FunctionType.ActiveSkill:
                {
                    WndMgr.Show<UIActiveSkill>();
                    break;
                }
                //船
                case FunctionType.Ship:
                {
                    WndMgr.Show<UIShipMain>();
                    break;
                }
                //荣耀榜
                case FunctionType.GloryRank:
                {
                    WndMgr.Show<UIRankList>();
                    break;
                }
                //神秘商店
                case FunctionType.MysteryShop:
                {
                    // The red point is marked read before the shop opens on the given shop id.
                    RedPointManager.Instance.Read(RedPointType.MysteryShop);
                    WndMgr.Show<UIShop>(new UIShopData(){SelectedShopID = 105});
                    break;
                }
                //充值
                case FunctionType.Recharge:
                {
                    WndMgr.Show<UIRecharge>();
                    break;
                }
                //挂机
                case FunctionType.Idle:
                {
                    // Idle changes the game state instead of opening a window.
                    GameApp.I.GetModule<GameStateModule>().EnterFishing();
                    break;
                }
                //邮箱
                case FunctionType.Mail:
                {
                    WndMgr.Show<UIMail>();
                    break;
                }
                //斗技场
                case FunctionType.Arena:
                {
                    WndMgr.Show<UIArena>();
                    break;
                }
                //兵种强化
                case FunctionType.SoldierEnhance:
                {
                    WndMgr.Show<UISoldierEnhance>();
                    break;
                }
                //临时英雄
                case FunctionType.TryOutHero:
                {
                    ShowHeroTryOut(0);//跳转活动列表页
                    break;
                }
                //航路
                case FunctionType.Route:
                {
                    WndMgr.Show<UIRoute>();
                    break;
                }
                //纪念卡弹窗
                case FunctionType.MemorialCardPop:
                {
                    // When the player already has every popup card, the memory list opens on its
                    // memorial tab; otherwise the card popup opens.
                    if (G.Player.GetMeta<MemorialCardMeta>().CheckHasAllPopMemorialCards())
                    {
                        var uiData = new UIMemoryList.UIMemoryListData(){showType = UIMemoryList.UIMemoryListType.Memorial};
                        WndMgr.Show<UIMemoryList>(uiData);
                    }
                    else
                    {
                        WndMgr.Show<UIMemorialCardPop>();
                    }
                    break;
                }
            }

            return true;
        }
        
        /// 检查显示功能是否开启
        public static bool IsUnlock(this FunctionType functionType, bool tips = false)
        {
            // Returns false when there is no player. Tips default to off here, while GoToFunction
            // passes true by default.
            return G.Player?.GetMeta<FunctionUnlockMeta>().IsUnlock(functionType, tips) ?? false;
        }
        
        public static string GetQuestGearText(int gear)
        {
            // Zero or negative gears have no text, so an empty string is returned.
            if (gear <= 0)
            {
                return "";
            }
            
            // For example, gear 3 gives "Text_Quest_Evalution_3".
            return $"Text_Quest_Evalution_{gear}";
        }
        
        public static void StartCreateBuilding(Vector3 center, int unitType, int typeID, Action<bool, Vector3> onConfirm)
        {
            // With a scene loaded, placement starts at once. Otherwise the world map is entered at
            // center, and placement starts in the callback once a scene exists.
            if (G.CurScene != null)
            {
                G.CurScene?.GetSystem<TeleportSystem>()?.StartCreateBuildingAsync(center, unitType, typeID, onConfirm).Forget();
            }
            else
            {
                G.Player.GetMeta<SceneMeta>().TryEnterWorldMap(center, action: () =>
                {
                     G.CurScene?.GetSystem<TeleportSystem>().StartCreateBuildingAsync(center, unitType, typeID, onConfirm).Forget();
                });
            }
        }

        /// <summary>
        /// 传送船
        /// </summary>
        public static void TeleportUnionShip()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // ec is tested as a bool; a false result shows its error tips and stops.
            var ec = unionMeta.CheckCanTeleportUnionShip();
            if (!ec)
            {
                    PopErrCodeTips(ec);
                    return;
            }
            // 传送船
            GoToWorldByUnitID(unionMeta.UnionShipId,() =>
            {
                // The teleport starts only after GoToWorldByUnitID has reached the ship's unit in
                // the world.
                G.CurScene.GetSystem<TeleportSystem>().GoToWorldByUnitIDAndStartTeleportAsync(unionMeta.UnionShipId, 0, true).Forget();
            }, true);
        }
        
        /// <summary>
        /// 传送城市使用的道具表，根据道具id查询场景内单位，并在此单位开始传送
        /// </summary>
        /// <param name="teleportItemCfgID"></param>
        public static void TeleportCityByItem(int teleportItemCfgID)
        {
            // The item id is matched against three config ids. Guild teleport targets the union
            // leader's city and needs a union, free teleport targets the player's own city, and
            // random teleport picks a position.
            if (teleportItemCfgID == CConstCfg.Instance.GuildTeleportItemID)
            {
                var unionMeta = G.Player.GetMeta<UnionMeta>();
                if (!unionMeta.HaveUnion)
                {
                    PopTips("Text_union_not_joined_union");
                    return;
                }
                GoToWorldByUnitIDAndTeleportCity(teleportItemCfgID, unionMeta.UnionLeaderCityID);
            }
            else if (teleportItemCfgID == CConstCfg.Instance.FreedomTeleportItemID)
            {
                GoToWorldByUnitIDAndTeleportCity(teleportItemCfgID, G.Player.GetMeta<SceneMeta>().CityID);
            }
            else if (teleportItemCfgID == CConstCfg.Instance.RandomTeleportItemID)
            {
                GoToWorldAndTeleportCityToRandomPos();
            }
            else
            {
                // An id matching none of the three only logs an error.
                D.I?.ErrorFormat("UIItemInfo.OnBtnUseTrigger: unknown teleport item id {0}", teleportItemCfgID);
            }
        }

        public static void GoToWorldByUnitIDAndTeleportCity(int teleportItemCfgID, long unitID)
        {
            // The teleport runs in a callback so it starts after the world view has moved to
            // unitID.
            Action action = () =>
            {
                G.CurScene.GetSystem<TeleportSystem>().GoToWorldByUnitIDAndStartTeleportAsync(unitID, teleportItemCfgID).Forget();
            };
            GoToWorldByUnitID(unitID,action, true);
        }
        
        public static void GoToWorldAndTeleportCityToRandomPos()
        {
            // Only the first configuration entry of the current scene is used, and its random
            // position is limited to the player's sea area.
            var configuration = DataImportTool.GetSceneData<SceneConfiguration>(G.CurSceneName);
            if (configuration == null || configuration.Count == 0)
            {
                D.I?.Error("GoToWorldRandomPosAndStartTeleport Can't find scene configuration");
                return;
            }
            // The position is chosen before moving, so the camera and the teleport use the same
            // center.
            var center = configuration[0].RandomPos(G.Player.GetMeta<BasicMeta>().SeaArea);
            Action action = () =>
            {
                G.CurScene.GetSystem<TeleportSystem>().GoToWorldRandomPosAndStartTeleportAsync(center).Forget();
            };
            GoToWorldByPosition(center, action, true);
        }
        
    }
}
