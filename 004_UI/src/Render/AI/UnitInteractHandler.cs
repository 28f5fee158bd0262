/*
 * Mediates between an AI state and the shared InteractSystem. A state enables the handler with a
 * subscriber, and the handler then decides whether an interaction may start, tracks the one in
 * progress and plays the matching emote. StartInteract needs an enabled subscriber; CheckInteract
 * confirms one exists and that no interaction is running. StartInteract calls onStart and then
 * shows the emote. EndInteract records the cooldown, closes the emote and calls onEnd. Emotes run
 * as cancellable UniTask work tied to one CancellationTokenSource.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using GameCommon.Random;
using Render.Scene;
using System.Threading;
using UnityEngine;

namespace Render.AI
{
    /// <summary>
    /// interactableType is used as bit flags: several types can be ticked, and CheckInteract
    /// requires every bit of the type asked for.
    /// </summary>
    [System.Serializable]
    public class UnitInteractData
    {
        /// <summary>
        /// 互动相关参数
        /// </summary>
        public UnitInteractConfig interactConfig;
        /// <summary>
        /// 互动类型（只有勾选了相关类型，下列1号接口才会被触发）
        /// </summary>
        public UnitInteractType interactableType;
    }

    /// <summary>
    /// 互动订阅者
    /// 状态收到互动事件1号接口时，触发回调
    /// </summary>
    public class UnitInteractSubscriber
    {
        /// <summary>
        /// 判定回调，判断当前是否满足互动条件，可为空
        /// </summary>
        public System.Func<UnitInteractType, bool> check;
        /// <summary>
        /// 订阅互动配置
        /// </summary>
        public UnitInteractData data;
        /// <summary>
        /// 接收到互动1号接口时的回调，参数是具体的互动类型
        /// </summary>
        public System.Action<UnitInteractType> onStart;
        /// <summary>
        /// 失去互动能力时的回调，参数是最后一次的互动类型
        /// </summary>
        public System.Action<UnitInteractType> onEnd;
        
        /// <summary>
        /// Read through UnitInteractHandler.IsDrunk, which gives false when no subscriber is set.
        /// </summary>
        public bool isDrunk;
    }

    /// <summary>
    /// 管理互动流程和数据的一个类，不是UnitComp
    /// 和状态的解耦：
    /// 1、状态给Unit挂载此类
    /// 2、给互动对象发送互动能力
    /// 3、触发时回调状态
    /// 状态完全不用关心挂表、播动作
    /// </summary>
    public class UnitInteractHandler
    {
        private Collider mQuarrelCollider;
        private Collider mBrawlCollider;

        /// <summary>
        /// None means idle. CheckInteract rejects any new type while this holds another value, so
        /// only one interaction runs at a time.
        /// </summary>
        private UnitInteractType mInteractType;
        /// <summary>
        /// Starts at 0, so quarrel and brawl are also refused during the first cooldown seconds of
        /// play. For example, with a cooldown of 3 and Time.time at 2, 2 - 0 &lt; 3.
        /// </summary>
        private float mLastQuarrelOrBrawlTime;
        private readonly PopupEmote PopupEmote = new PopupEmote();
        private CancellationTokenSource mEmoteCts;
        private UnitInteractSubscriber mSubscriber;

        public UnitInteractHandler(Unit unit)
        {
            Unit = unit;
            // Needs a DisplayComp on the unit; the popup is attached to its GameObject.
            PopupEmote.SetHost(unit.GetComponent<DisplayComp>().GameObject);
        }

        public Unit Unit { get; }
        public UnitInteractType InteractableType => mSubscriber?.data.interactableType ?? UnitInteractType.None;
        public UnitInteractConfig InteractConfig => mSubscriber?.data.interactConfig;
        public bool IsDrunk => mSubscriber?.isDrunk ?? false;

        public void Enable(UnitInteractSubscriber subscriber)
        {
            mSubscriber = subscriber;
            var interactableType = subscriber.data.interactableType;
            // Only a quarrel or brawl ability registers the handler with InteractSystem; a
            // tease-only subscriber is stored but not added. The null-conditional skips the call
            // when there is no InteractSystem.
            if ((interactableType & UnitInteractType.Quarrel) == UnitInteractType.Quarrel ||
                (interactableType & UnitInteractType.Brawl) == UnitInteractType.Brawl)
            {
                Unit.GetSystem<InteractSystem>()?.AddUnitInteractHandler(this);
            }
        }

        public void Disable()
        {
            // The emote is closed and any running behavior is broken up before removal; the
            // subscriber is cleared last, after which CheckInteract returns false.
            CloseEmote();
            Unit.GetSystem<InteractSystem>()?.BreakupBehavior(this);
            Unit.GetSystem<InteractSystem>()?.RemoveUnitInteractHandler(this);
            mSubscriber = null;
        }

        public bool Tease()
        {
            // Returns false when the unit has no InteractSystem.
            return Unit.GetSystem<InteractSystem>()?.PlayTease(this) ?? false;
        }

        /// <summary>
        /// Cancels the earlier emote's task, pending pool fetch included, before the new one
        /// starts on a fresh token.
        /// </summary>
        public void PlayEmote(UnitInteractConfig.Emote emote)
        {
            CloseEmote();
            mEmoteCts ??= new CancellationTokenSource();
            EmoteAsync(emote, mEmoteCts.Token).Forget();
        }

        public void CloseEmote()
        {
            if (mEmoteCts != null)
            {
                // Cancel comes before Dispose so a running EmoteAsync sees the cancellation.
                // Nulling the field lets PlayEmote create a fresh source.
                mEmoteCts.Cancel();
                mEmoteCts.Dispose();
                mEmoteCts = null;
            }
            PopupEmote.CloseEmote();
        }

        public bool CheckInteract(UnitInteractType type)
        {
            if (mSubscriber == null)
            {
                return false;
            }
            if (mInteractType != UnitInteractType.None)
            {
                return false;
            }
            // For example, with flags Tease|Quarrel and a request for Brawl, Tease|Quarrel & Brawl
            // is 0, which differs from Brawl, so the answer is false.
            if ((mSubscriber.data.interactableType & type) != type)
            {
                return false;
            }

            if (type == UnitInteractType.Tease && Unit.GetComponent<AIComp>().IsFaker)
            {
                return false;
            }
            
            if (type == UnitInteractType.Quarrel || type == UnitInteractType.Brawl)
            {
                if (Time.time - mLastQuarrelOrBrawlTime < mSubscriber.data.interactConfig.quarrelAndBrawlCooldown)
                {
                    return false;
                }

                if (type == UnitInteractType.Quarrel &&
                    !Unit.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorQuarrel))
                {
                    return false;
                }
                
                if (type == UnitInteractType.Brawl &&
                    !Unit.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorBrawl))
                {
                    return false;
                }
            }
            
            // The subscriber's own check runs last, so it can only veto what the handler's rules
            // already allow.
            if (mSubscriber.check != null && mSubscriber.check(type) == false)
            {
                return false;
            }

            return true;
        }

        public void StartInteract(UnitInteractType type)
        {
            // Set before onStart so the callback already sees the interaction as running.
            mInteractType = type;
            // 通知外面的状态开始
            mSubscriber.onStart?.Invoke(type);
            UnitInteractConfig.Emote emote = null;
            // Any other type leaves emote null, and nothing is played.
            switch (type)
            {
                case UnitInteractType.Tease:
                    emote = mSubscriber.data.interactConfig.teaseEmote;
                    break;
                case UnitInteractType.Brawl:
                    emote = mSubscriber.data.interactConfig.brawlEmote;
                    break;
                case UnitInteractType.Quarrel:
                    emote = mSubscriber.data.interactConfig.quarrelEmote;
                    break;
            }
            if (emote != null)
            {
                PlayEmote(emote);
            }
        }

        public void EndInteract()
        {
            switch (mInteractType)
            {
                case UnitInteractType.Quarrel:
                case UnitInteractType.Brawl:
                    // The cooldown is measured from when a quarrel or brawl ends, not from when it
                    // started.
                    mLastQuarrelOrBrawlTime = Time.time;
                    break;
            }

            CloseEmote();
            var lastInteractType = mInteractType;
            // The type is reset before onEnd, so the callback can start another interaction at
            // once. The null-conditional covers an EndInteract that follows Disable.
            mInteractType = UnitInteractType.None;
            // 再通知外面的状态结束
            mSubscriber?.onEnd?.Invoke(lastInteractType);
        }
        
        private async UniTaskVoid EmoteAsync(UnitInteractConfig.Emote emote, CancellationToken cancellationToken)
        {
            // Rolls RandomUtils.Range(0, 10000). With the default triggerProbability of 1000, any
            // roll above 1000 skips the emote, so roughly one in ten is shown.
            var rand = RandomUtils.Range(0, 10000);
            if (emote.triggerProbability < rand)
            {
                return;
            }
            // Every await takes the token, so CloseEmote or a new PlayEmote stops the sequence
            // while it waits, while it shows or while it is visible.
            await UniTask.Delay(System.TimeSpan.FromSeconds(emote.triggerDelay), false, PlayerLoopTiming.Update, cancellationToken);
            await PopupEmote.ShowEmoteAsync(emote, cancellationToken);
            await UniTask.Delay(System.TimeSpan.FromSeconds(emote.duration), false, PlayerLoopTiming.Update, cancellationToken);
            PopupEmote.CloseEmote();
        }
    }
}
