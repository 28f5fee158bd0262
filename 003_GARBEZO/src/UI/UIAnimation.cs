/*
 * Plays groups of DOTweenAnimation components by id and lets callers await the end of playback.
 * Awake sorts allAnimations into GroupedAnimations, keyed by each animation's id, so every Play
 * method depends on Awake having run; before that, no id is found. Show and hide each name a list
 * of ids and a direction. Forward restarts every group and backward plays it in reverse; the call
 * then polls once per frame until no tween in the listed groups is playing. PlayAnimAsync does the
 * same for a single id, and reports a missing id through its failure callback and a false result.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GARBEZO;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI
{
    /// <summary>
    /// UI动画控制组件
    /// </summary>
    public class UIAnimation : MonoBehaviour
    {
        /// <summary>
        /// 显示动画
        /// </summary>
        [SerializeField]
        private List<string> showAnimIDs = new ();
        /// <summary>
        /// When false, the show ids are played with DOPlayBackwards instead of being restarted;
        /// isForwardHide does the same for the hide ids.
        /// </summary>
        [SerializeField]
        private bool isForwardShow = true;

        /// <summary>
        /// 隐藏动画
        /// </summary>
        [SerializeField]
        private List<string> hideAnimIDs = new ();
        [SerializeField]
        private bool isForwardHide = true;

        /// <summary>
        /// 全部动画（编辑器模式下手动赋值，运行时将会自动将关联的动画组进行赋值）
        /// </summary>
        [SerializeField]
        private List<DOTweenAnimation> allAnimations = new ();
    
        /// <summary>
        /// Filled only in Awake from allAnimations; several animations sharing one id form one
        /// group, which is started together and waited on as one unit.
        /// </summary>
        private readonly Dictionary<string, List<DOTweenAnimation>> GroupedAnimations = new();

        private void Awake()
        {
            GroupingAnimations();
        }
    
        /// <summary>
        /// 显示动画是否正向播放
        /// </summary>
        public bool IsForwardShow
        {
            get => isForwardShow;
            set => isForwardShow = value;
        }
    
        /// <summary>
        /// 隐藏动画是否正向播放
        /// </summary>
        public bool IsForwardHide
        {
            get => isForwardHide;
            set => isForwardHide = value;
        }
    
        /// <summary>
        /// 异步播放显示动画
        /// </summary>
        /// <param name="token">取消令牌</param>
        /// <returns>是否成功播放动画</returns>
        public async UniTask<bool> PlayShowAsync(CancellationToken token)
        {
            // An unset or empty list completes at once with true, without waiting a frame.
            if (showAnimIDs != null && showAnimIDs.Count > 0)
            {
                return await PlayAsync(showAnimIDs, IsForwardShow, token);
            }
            return true;
        }
    
        /// <summary>
        /// 异步播放隐藏动画
        /// </summary>
        /// <param name="token">取消令牌</param>
        /// <returns>是否成功播放动画</returns>
        public async UniTask<bool> PlayHideAsync(CancellationToken token)
        {
            if (hideAnimIDs != null && hideAnimIDs.Count > 0)
            {
                return await PlayAsync(hideAnimIDs, IsForwardHide, token);
            }
            return true;
        }
    
        /// <summary>
        /// 异步播放指定ID的动画
        /// </summary>
        /// <param name="animID">动画ID</param>
        /// <param name="token">取消令牌</param>
        /// <param name="onComplete">完成回调</param>
        /// <param name="onFailure">失败回调</param>
        /// <returns>是否成功播放动画</returns>
        public async UniTask<bool> PlayAnimAsync(string animID, CancellationToken token = default, System.Action onComplete = null, System.Action onFailure = null)
        {
            // The single id is always restarted forward, whatever the show and hide direction
            // flags say.
            if (GroupedAnimations.TryGetValue(animID, out var anims))
            {
                RestartAnimations(anims);
                bool anyPlaying;
                do
                {
                    // The check comes before the frame wait, so the method resumes one frame after
                    // the last tween stops; a cancelled token makes NextFrame throw before either
                    // callback runs.
                    anyPlaying = IsAnyPlaying(anims);
                    await UniTask.NextFrame(token);
                } while (anyPlaying);
                    
                onComplete?.Invoke();
                return true;
            }

            onFailure?.Invoke();
            return false;
        }
    
        /// <summary>
        /// 将关联的动画组进行赋值
        /// </summary>
        private void GroupingAnimations()
        {
            // Entries are appended to existing groups and the dictionary is not cleared here; it
            // is called only from Awake.
            for (int i = 0, count = allAnimations.Count; i < count; i++)
            {
                DOTweenAnimation anim = allAnimations[i];
                if (anim == null)
                {
                    // A null slot is logged with its index and skipped, so the remaining
                    // animations still get grouped.
                    D.I?.ErrorFormat("{0}'s animation at index {1} is missing",
                        transform.GetHierarchyPath(),
                        i);
                    continue;
                }

                // An animation without an id cannot be looked up, so this component never plays
                // it.
                if (string.IsNullOrEmpty(anim.id))
                {
                    continue;
                }

                if (!GroupedAnimations.TryGetValue(anim.id, out var list))
                {
                    list = new List<DOTweenAnimation>();
                    GroupedAnimations.Add(anim.id, list);
                }

                list.Add(anim);
            }
        }
    
        /// <summary>
        /// 异步播放动画组
        /// </summary>
        /// <param name="animIDs">动画ID列表</param>
        /// <param name="playForward">是否正向播放</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns>是否成功播放动画</returns>
        private async UniTask<bool> PlayAsync(IReadOnlyList<string> animIDs, bool playForward, CancellationToken cancellationToken)
        {
            // Cancellation is reported by throwing, not by a false result; this method itself only
            // ever returns true.
            cancellationToken.ThrowIfCancellationRequested();

            if (playForward)
            {
                // Ids with no matching group are skipped silently in both branches.
                foreach (var t in animIDs)
                {
                    if (GroupedAnimations.TryGetValue(t, out var anims))
                    {
                        RestartAnimations(anims);
                    }
                }
            }
            else
            {
                foreach (var t in animIDs)
                {
                    if (GroupedAnimations.TryGetValue(t, out var anims))
                    {
                        PlayBackwardsAnimations(anims);
                    }
                }
            }

            bool anyPlaying;
            do
            {
                // Each pass asks whether any listed group still has a playing tween and stops at
                // the first one found; the loop waits one more frame after the pass that finds
                // none. Example: groups lasting 0.2 s and 0.5 s keep the loop alive until the 0.5
                // s group ends.
                anyPlaying = false;
                foreach (var t in animIDs)
                {
                    if (GroupedAnimations.TryGetValue(t, out var anims) && IsAnyPlaying(anims))
                    {
                        anyPlaying = true;
                        break;
                    }
                }
                    
                await UniTask.NextFrame(cancellationToken);
            } while (anyPlaying);

            return true;
        }
    
        /// <summary>
        /// 重新启动动画组
        /// </summary>
        /// <param name="anims">动画列表</param>
        private void RestartAnimations(IReadOnlyList<DOTweenAnimation> anims)
        {
            foreach (var anim in anims)
            {
                if (anim != null)
                {
                    // CreateTween with both flags false makes sure a tween exists without starting
                    // it, so DORestart below has a tween to restart.
                    anim.CreateTween(false, false);
                    anim.DORestart();
                }
                else
                {
                    // Unlike during grouping, a null here is only logged, and the other animations
                    // in the group are still restarted.
                    D.I?.ErrorFormat("{0}'s animation is null",
                        transform.GetHierarchyPath());
                }
            }
        }
    
        /// <summary>
        /// 反向播放动画组
        /// </summary>
        /// <param name="anims">动画列表</param>
        private void PlayBackwardsAnimations(IReadOnlyList<DOTweenAnimation> anims)
        {
            foreach (var anim in anims)
            {
                if (anim != null)
                {
                    anim.CreateTween(false, false);
                    anim.DOPlayBackwards();
                }
                else
                {
                    D.I?.ErrorFormat("{0}'s animation is null",
                        transform.GetHierarchyPath());
                }
            }
        }

        /// <summary>
        /// 检查动画组中是否有动画正在播放
        /// </summary>
        /// <param name="anims">动画列表</param>
        /// <returns>是否有动画正在播放</returns>
        private bool IsAnyPlaying(IReadOnlyList<DOTweenAnimation> anims)
        {
            foreach (var anim in anims)
            {
                // An animation whose tween was never created counts as not playing, so it cannot
                // hold a wait open.
                if (anim != null && anim.tween != null && anim.tween.IsPlaying())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
