/*
 * Shows a server bubble unit in one of two ways, chosen by Data.type. A SERVER bubble gets a
 * ServerBubble HUD widget and a click handler that moves the camera to it and then opens the
 * server info window. A KVK_ROOM bubble gets a floor effect scaled by KvkRoomRadius and a
 * ServerMapKvkSculpture HUD widget. OnExitScene reads Data.type again to undo what OnEnterScene
 * set up, so Data must be set at creation and KvkRoomRadius before the unit enters the scene.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using GameCommon;
using GameEvent;
using Services.Effect;
using GARBEZO;
using UI;
using UnityEngine;

namespace Render.Scene
{
    public class ServerBubbleComp : UnitComp
    {
        public alteria.ServerBubble Data { get; init; }
        /// <summary>
        /// Read only when a KVK_ROOM bubble enters the scene, where it becomes a uniform scale for
        /// all three axes: a radius of 3 gives a scale of (3, 3, 3).
        /// </summary>
        public float KvkRoomRadius { get; set; }
        
        /// <summary>
        /// Assigned only for KVK_ROOM bubbles in OnEnterScene and released in OnExitScene; for any
        /// other type it stays unset.
        /// </summary>
        private EffectManager.EffectHandler mEffectHandler;

        public override void OnEnterScene()
        {
            base.OnEnterScene();

            // Bubble types other than SERVER and KVK_ROOM get no HUD widget, click handler or
            // effect.
            if (Data.type == alteria.ServerBubbleType.SERVER)
            {
                UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, HudTypes.ServerBubble, (LocalUnitHandle)Master);
                GetComponent<DisplayComp>().OnClick += OnClick;
                // The early return keeps a SERVER bubble from reaching the KVK_ROOM check below.
                return;
            }

            if (Data.type == alteria.ServerBubbleType.KVK_ROOM)
            {
                var scale = new Vector3(KvkRoomRadius, KvkRoomRadius, KvkRoomRadius);
                var displayComp = GetComponent<DisplayComp>();
                mEffectHandler = EffectManager.Instance.CreateEffect("DK_KVK_Fight_wonder_Floor",
                    displayComp.Position, displayComp.Rotation,
                    scale);
                UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, HudTypes.ServerMapKvkSculpture, (LocalUnitHandle)Master);
            }
        }

        public override void OnExitScene()
        {
            // Hiding runs for every bubble type, including types for which OnEnterScene showed
            // nothing.
            UIHUDMapWidgets.HideUnit(Master.ID);
            if (Data.type == alteria.ServerBubbleType.SERVER)
            {
                // Removes the handler added on entry, so a bubble that re-enters the scene does
                // not get two handlers.
                GetComponent<DisplayComp>().OnClick -= OnClick;
            }
            else if (Data.type == alteria.ServerBubbleType.KVK_ROOM)
            {
                // Returns the floor effect created on entry; mEffectHandler is only assigned for
                // KVK_ROOM, which matches this branch.
                mEffectHandler.Release(true);
            }
            
            base.OnExitScene();
        }

        public void Select()
        {
            // Uses the master unit's cancellation token, so the info window is not opened once
            // that token is cancelled.
            ShowInfoAsync(Master.GetCancellationToken()).Forget();
        }

        private void OnClick(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Select();
        }
        
        async UniTaskVoid ShowInfoAsync(CancellationToken cancellationToken)
        {
            var cameraController = SceneCameraManager.I?.Current;
            if (cameraController == null)
            {
                return;
            }
            // The camera move reports completion through a callback; the completion source turns
            // that callback into something the method can await.
            var tcs = new UniTaskCompletionSource();
            var position = GetComponent<DisplayComp>().Position;
            cameraController.MoveToLookTargetCurHeight(position, false, () => tcs.TrySetResult());
            await tcs.Task;
            
            // Cancellation is checked only after the camera has finished moving; the move itself
            // still runs to the end.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            WndMgr.Show<UIServerUnitInfo>(new UIServerUnitInfoData
            {
                unit = (LocalUnitHandle)Master
            });
        }
    }
}
