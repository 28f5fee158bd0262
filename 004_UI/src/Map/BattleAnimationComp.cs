/*
 * Drives a unit's animation from a cached UnitAnimationState, turning each state into a clip name
 * through UnitAnimationHelper and playing it on the unit's DisplayComp. SetState swaps in a
 * simpler state when a clip is missing, then either plays directly on init, runs a transition
 * through UpdateAnimation, or only restarts a clip that has stopped. Lead-in and one-shot clips
 * such as MoveStart, MoveEnd, Rise and Attack are followed up in OnAnimEnd. That only works after
 * EnterScene has subscribed to the display's end event, and ExitScene removes the subscription
 * again.
 */
using UnityEngine;
using Render.Anim;

namespace Map
{
    /// <summary>
    /// 战斗角色动画组件
    /// </summary>
    public class BattleAnimationComp : UnitComp
    {
        /// <summary>
        /// 当前的动画状态
        /// </summary>
        private UnitAnimationState mAnimationState;

        public override void Initialize()
        {
            base.Initialize();

            //默认状态是idle
            mAnimationState = UnitAnimationState.Idle;
        }

        public override void EnterScene()
        {
            var display = GetComponent<DisplayComp>();

            //监听动画播放完成事件
            display.OnAnimEnd += OnAnimEnd;


            // Resumes the cached state's clip on entering the scene; CheckAnimation leaves it
            // alone if it is already playing.
            CheckAnimation(mAnimationState);
        }


        public override void ExitScene()
        {
            base.ExitScene();

            //取消动画播放完成的事件监听
            GetComponent<DisplayComp>().OnAnimEnd -= OnAnimEnd;
        }

        /// <summary>
        /// 当一个动画播放完成时
        /// </summary>
        /// <param name="animationName">播放完成的动画</param>
        private void OnAnimEnd(string animationName)
        {
            // Clip names are compared, so when two states resolve to the same name the earlier
            // branch here wins.
            var moveStartAnimName = GetAnimationName(UnitAnimationState.MoveStart);
            if (animationName == moveStartAnimName)
            {
                // The cache is not touched: it already holds Move when UpdateAnimation played
                // MoveStart as a lead-in, or MoveStart when that state was requested directly;
                // either way the walk clip follows.
                CheckAnimation(UnitAnimationState.Move);
                return;
            }

            var moveEndAnimName = GetAnimationName(UnitAnimationState.MoveEnd);
            if (animationName == moveEndAnimName)
            {
                // The stop clip ends by replaying whatever state is cached, for example Idle after
                // a move that ended in Idle.
                CheckAnimation(mAnimationState);
                return;
            }

            var riseAnimationName = GetAnimationName(UnitAnimationState.Rise);
            if (animationName == riseAnimationName)
            {
                //播放完起身动画之后，强制设置一次动画状态为待机
                SetState(UnitAnimationState.Idle);
                return;
            }

            var attackAnimationName = GetAnimationName(UnitAnimationState.Attack);
            if (animationName == attackAnimationName)
            {
                //和起身一样的处理
                SetState(UnitAnimationState.Idle);
                return;
            }
        }

        /// <summary>
        /// 设置动画状态
        /// </summary>
        /// <remarks>根据传入的动画状态设置角色动画状态</remarks>
        /// <param name="state">当前状态</param>
        public void SetState(UnitAnimationState state, bool isInit = false)
        {
            // Example: Run defaults to the name "idle"; if the display has no such clip, Run falls
            // back to Move when the walk clip exists, otherwise to Idle.
            string stateAnimName = GetAnimationName(state);

            var display = GetComponent<DisplayComp>();
            //如果没找到对应的动画
            if (string.IsNullOrEmpty(stateAnimName) || !display.Exists(stateAnimName))
            {
                // The switch only runs when the requested clip is missing; Dead, and any state
                // without a case, leave the current animation and cache untouched.
                switch (state)
                {
                    //入侵和移动、起步动画的回退, 相同表现的动画优先级
                    case UnitAnimationState.Run:
                    case UnitAnimationState.MoveStart:
                        //如果没找到奔跑动画，回退到移动动画
                        state = display.Exists(GetAnimationName(UnitAnimationState.Move)) ? UnitAnimationState.Move : UnitAnimationState.Idle;
                        break;
                    //攻击和采矿、停止动画的回退，不需要持续状态的动画优先级
                    case UnitAnimationState.Attack:
                    case UnitAnimationState.Work:
                    case UnitAnimationState.MoveEnd:
                    case UnitAnimationState.Rise:
                        state = UnitAnimationState.Idle;
                        break;
                    case UnitAnimationState.Dead:
                        return;//如果是死亡状态，则不要播放了
                    default:
                        return;
                }
            }

            // The fallback state is checked again, since Move or Idle may have no clip either.
            if(!display.Exists(GetAnimationName(state)))
            {
                return; //层级回退之后还是获取不到就算了
            }
            
            //缓存动画
            if (isInit)
            {
                // On init the cache is overwritten and the clip played with no transition; a Dead
                // unit starts at normalized time 1, the end of its clip.
                mAnimationState = state;
                float normalizedTime = state == UnitAnimationState.Dead? 1:0;
                PlayAnimationState(state, normalizedTime: normalizedTime);
            }
            else if (mAnimationState != state)
            {
                var cur = mAnimationState;
                mAnimationState = state;

                // The old state is passed along so UpdateAnimation can put MoveStart, MoveEnd or
                // Rise between the two.
                UpdateAnimation(cur, state);
            }
            else
            {
                // Same state requested again: the clip is only restarted if it has stopped.
                CheckAnimation(state);
            }
        }

        public void ResetState(UnitAnimationState state)
        {
            // No fallback or transition is applied, and bReset restarts the clip even while it is
            // playing; BattlePerformManager uses this to restart Attack on each perform.
            mAnimationState = state;
            PlayAnimationState(state, bReset: true);
        }

        /// <summary>
        /// 是否需要添加移动开始动画
        /// </summary>
        /// <param name="state">当前状态</param>
        /// <returns></returns>
        private bool IsNeedMoveStart(UnitAnimationState state)
        {
            // Any state except Move gets the start lead-in when a move begins.
            switch (state)
            {
                //移动动画不开头
                case UnitAnimationState.Move:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 是否需要添加移动结束动画
        /// </summary>
        /// <param name="state">当前状态</param>
        /// <returns></returns>
        private bool IsNeedMoveEnd(UnitAnimationState state)
        {
            // Only a move that ends in Idle or Work plays the stop clip; other next states cut
            // straight in.
            switch (state)
            {
                //待机不打断
                case UnitAnimationState.Idle:
                //挖矿不打断
                case UnitAnimationState.Work:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 更新角色动画
        /// </summary>
        /// <param name="cur">当前状态缓存的角色动画</param>
        /// <param name="next">下一个动画状态</param>
        private void UpdateAnimation(UnitAnimationState cur, UnitAnimationState next)
        {
            // The transitions are tried in order, and the first whose clip exists is played
            // instead of next; next is already cached and is played later from OnAnimEnd.
            var display = GetComponent<DisplayComp>();

            //设置了MoveState
            if (IsNeedMoveStart(cur) && 
                next == UnitAnimationState.Move &&
                display.Exists(GetAnimationName(UnitAnimationState.MoveStart)))
            {
                PlayAnimationState(UnitAnimationState.MoveStart);
                return;
            }
            if (cur == UnitAnimationState.Move && 
                IsNeedMoveEnd(next) && 
                display.Exists(GetAnimationName(UnitAnimationState.MoveEnd)))
            {
                PlayAnimationState(UnitAnimationState.MoveEnd);
                return;
            }
            if(cur == UnitAnimationState.Dead && 
                next == UnitAnimationState.Idle &&
                display.Exists(GetAnimationName(UnitAnimationState.Rise)))
            {
                PlayAnimationState(UnitAnimationState.Rise);
                return;
            }

            // No transition applies, so next is played, and a clip that is already playing is left
            // running.
            PlayAnimationState(next);

          
        }

        private void CheckAnimation(UnitAnimationState cur)
        {
            var stateAnimName = GetAnimationName(cur);

            var display = GetComponent<DisplayComp>();

            var playableState = display.GetPlayableState(stateAnimName);
            // Restarts the clip only when it has no playable state or has stopped, so repeated
            // calls don't rewind a looping clip.
            if (playableState == null || !playableState.IsPlaying)
            {
                display.PlayAnim(stateAnimName);
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="cur">当前正在播放的动画状态</param>
        /// <param name="bReset">是否强制刷新</param>
        private void PlayAnimationState(UnitAnimationState cur, bool bReset = false, float normalizedTime = 0.0f)
        {
            var stateAnimName = GetAnimationName(cur);

            var display = GetComponent<DisplayComp>();

            var playableState = display.GetPlayableState(stateAnimName);
            // bReset forces a restart from normalizedTime even while the clip is playing.
            if (playableState == null || (!playableState.IsPlaying || bReset))
            {
                display.PlayAnim(stateAnimName, normalizedTime);
            }
        }

        /// <summary>
        /// 获取配置中对应的动画名称
        /// </summary>
        /// <param name="state">状态</param>
        /// <returns></returns>
        private string GetAnimationName(UnitAnimationState state)
        {
            var display = GetComponent<DisplayComp>();
            // With no DisplayComp the name is empty, which SetState treats as a missing clip.
            if (display != null)
            {
                return UnitAnimationHelper.GetAnimationName(display.GameObject, state);
            }
            return string.Empty;
        }
    
}
}
