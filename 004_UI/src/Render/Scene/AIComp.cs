/*
 * Drives a scene unit's AI and click handling while it is in the scene. On entering, it loads a
 * state-machine asset named by AIAssetDisplayKey, builds and starts a machine for Master, and
 * hooks a collider and click event on the sibling DisplayComp. Each IUpdate tick advances the
 * machine. A click calls Select, which teases through the interact handler and lets the active
 * state respond if it implements IUnitSelectResponder. Interaction and emotes share one
 * UnitInteractHandler, created on first use and disabled on exit.
 */
using GameCommon;
using GameCommon.Const;
using Logic;
using Render.AI;
using Render.FSM;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Render.Scene
{
    public class AIComp : UnitComp, IUpdate, IHandleActive
    {
        public string AIAssetDisplayKey { get; set; }

        public override void OnEnterScene()
        {
            base.OnEnterScene();
            // The StateMachineCreator asset is loaded against the DisplayComp's GameObject, so
            // that GameObject must already exist here. DisplayComp calls Master.EnterScene() only
            // after it has loaded and placed its GameObject.
            var stateMachineCreator =
                    GARBEZO.ResourceMgr.LoadScriptableObject<StateMachineCreator>(
                                                                              GetComponent<DisplayComp>()
                                                                                  .GameObject, 
                                                                              AIAssetDisplayKey.ToDisplayKeyAssetPath());
            mStateMachine = stateMachineCreator.Create(Master);
            mStateMachine.Start();

            var displayComp = GetComponent<DisplayComp>();
            // A collider is added only if the object has none. Its enabled state comes from
            // mClickable, so an EnableSelect or DisableSelect call made before entering the scene
            // still takes effect.
            displayComp.CheckAddCollider();
            displayComp.SetColliderEnabled(mClickable);
            displayComp.OnClick += OnClick;
        }

        public override void OnExitScene()
        {
            var displayComp = GetComponent<DisplayComp>();
            // Unsubscribing before DeInit stops a late click from reaching Select while the
            // machine is being torn down.
            displayComp.OnClick -= OnClick;
            
            mStateMachine.DeInit();
            mInteractHandler?.Disable();
            base.OnExitScene();
        }

        #region Interface

        void IUpdate.Update(float deltaTime)
        {
            mStateMachine.Update(deltaTime);
        }

        void IHandleActive.HandleActive(bool active)
        {
            if (active)
            {
                EnableSelect();
            }
            else
            {
                DisableSelect();
            }
        }

        #endregion

        /// <summary>
        /// Returns without doing anything if the subscriber, its data or its interactConfig is
        /// null, or if interactableType is 0. Otherwise one handler is created lazily and reused by
        /// later calls.
        /// </summary>
        public void EnableInteract(UnitInteractSubscriber subscriber)
        {
            if (subscriber?.data == null || subscriber.data.interactConfig == null ||
                subscriber.data.interactableType == 0)
            {
                return;
            }

            mInteractHandler ??= new UnitInteractHandler(Master);
            mInteractHandler.Enable(subscriber);
        }

        public void DisableInteract()
        {
            mInteractHandler?.Disable();
        }

        /// <summary>
        /// Unlike EnableInteract, this creates the handler when none exists yet, so an emote can
        /// play without interaction having been enabled first.
        /// </summary>
        public void PlayEmote(UnitInteractConfig.Emote emote)
        {
            mInteractHandler ??= new UnitInteractHandler(Master);
            mInteractHandler.PlayEmote(emote);
        }

        public void CloseEmote()
        {
            mInteractHandler?.CloseEmote();
        }

        /// <summary>
        /// Both steps are skipped quietly when there is no handler or state machine, or when the
        /// active state does not implement IUnitSelectResponder.
        /// </summary>
        public void Select()
        {
            mInteractHandler?.Tease();
            if (mStateMachine?.GetActiveState() is IUnitSelectResponder unitSelectResponder)
            {
                unitSelectResponder.OnRespond(Master);
            }
        }

        public void EnableSelect()
        {
            mClickable = true;
            GetComponent<DisplayComp>().SetColliderEnabled(mClickable);
        }

        public void DisableSelect()
        {
            mClickable = false;
            GetComponent<DisplayComp>().SetColliderEnabled(false);
        }

        /// <summary>
        /// A unit with IsFaker set reports every function as unlocked. Otherwise the result comes
        /// from the player's FunctionUnlockMeta, and it is false when G.Player is null.
        /// </summary>
        public bool IsFunctionUnlocked(FunctionType functionType, bool tips = false, params object[] param)
        {
            if (IsFaker)
            {
                return true;
            }

            return G.Player?.GetMeta<FunctionUnlockMeta>().IsUnlock(functionType, tips, param) ?? false;
        }

        private void OnClick(GameObject go, PointerEventData data)
        {
            Select();
        }

        public bool IsFaker { get; set; }

        private bool mClickable = true;

        #region

        private StateMachine mStateMachine;
        private UnitInteractHandler mInteractHandler;

        #endregion
    }
}
