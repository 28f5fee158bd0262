/*
 * Drives the home's room units and the room-expansion presentation. OnSceneLoaded creates a Room
 * unit with a RoomComp for each ID in FurnitureConst.RoomIDList, resets the build manager's room
 * unlock state, and subscribes to expansion, build-mode and language events. CheckRoomState places
 * the expansion guide on the first unowned room in the guide list and wires the guide root's click
 * handler and level text. When an expansion finishes, PlayExpansion runs a timed sequence that
 * replays the start step, waits, applies the finished step, waits again and then shows the result
 * window. mCts lets a newer sequence or OnDestroy cancel a running one.
 */
using System.Threading;
using GameCommon.Cfg;
using alteria;
using Cysharp.Threading.Tasks;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Const;
using Logic;
using Services.Effect;
using Services;
using GARBEZO;
using GARBEZO.Localization;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Object = UnityEngine.Object;

namespace Render.Scene
{
    public class RoomSystem : SceneSystem
    {
        /// <summary>
        /// Cancellation source of the running expansion sequence; it is replaced on each
        /// PlayExpansion and cancelled on destroy.
        /// </summary>
        private CancellationTokenSource mCts;
        /// <summary>
        /// Handle of the level-up effect. PlayExpansionEffect reuses it while it is valid, and it
        /// is released whenever the sequence resets.
        /// </summary>
        private EffectManager.EffectHandler mExpansionEffectHandler;

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            foreach (var roomID in FurnitureConst.RoomIDList)
            {
                AddRoom(roomID);
            }

            BuildManager.ResetRoomUnlock(Scene.GetService<IHomeDataProvider>());
            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.OnRoomStartExpansion, OnRoomStartExpansion, this);
            // The finished event starts the whole scripted sequence rather than only the finished
            // step, while the start event calls OnRoomStartExpansion directly.
            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.OnRoomExpansionFinished, PlayExpansion, this);
            GetSystem<EventSystem>().RegisterEvent<BuildMode, BuildMode>(GameEvent.TEventType.OnBuildModeChanged, OnBuildModeChanged, this);

            LocalizationMgr.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnBuildModeChanged(BuildMode last, BuildMode cur)
        {
            // Only switches into or out of Expansion mode refresh the guide and the room unlock
            // state.
            if (cur == BuildMode.Expansion || last == BuildMode.Expansion)
            {
                CheckRoomState();
                BuildManager.ResetRoomUnlock(Scene.GetService<IHomeDataProvider>());
            }
        }

        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            LocalizationMgr.OnLanguageChanged -= OnLanguageChanged;
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }

            mExpansionEffectHandler.Release(true);
            base.OnDestroy();
        }

        private void OnLanguageChanged(string language)
        {
            // Re-running the state check reloads the guide root instance, so SetText formats the
            // level text again in the new language.
            CheckRoomState();
        }

        private void AddRoom(int id)
        {
            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            // Without a home data provider no room unit is made; the guide check still runs but
            // returns early for the same reason.
            if (homeDataProvider != null)
            {
                var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.Room);
                var room = homeDataProvider.GetRoom(id);
                unit.AddComponent<RoomComp>().SetRoom(id, room);
            }

            CheckRoomState();
        }

        private void CheckRoomState()
        {
            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            // The guide is shown only in the player's own home.
            if (homeDataProvider == null || !homeDataProvider.IsSelf())
            {
                return;
            }

            // Walks the guide list in order and stops at the first room with no data, putting the
            // guide on its unit, or at the first room whose expansion has started. For example,
            // with list A, B, C: if A is owned and B is expanding, no guide is set; if A is owned
            // and B has no data, B gets the guide.
            foreach (var id in FurnitureConst.ShowGuideRoomIDList)
            {
                var room = homeDataProvider.GetRoom(id);
                if (room == null)
                {
                    var unit = GetRoomUnit(id);
                    if (unit == null)
                    {
                        break;
                    }
                    var roomComp = unit.GetComponent<RoomComp>();
                    if (roomComp == null)
                    {
                        break;
                    }
                    roomComp.SetRoomGuide();
                    break;
                }
                
                if (room.startExpansionTime > 0)
                {
                    break;
                }
            }
            var guideRoot = BuildManager.I?.GetManager<RoomManager>()?.guideRoot;
            // The click listener and text callback are attached each time this check runs.
            if (guideRoot != null && guideRoot.TryGetComponent<GameObjectLoader>(out var guideRootLoader))
            {
                UIHelper.AddListener(EventTriggerType.PointerClick, guideRoot, OnClickTipsUnit, true);
                guideRootLoader.GetInstance(SetText);
            }
        }

        private void SetText(GameObject go)
        {
            var furnitureMeta = G.Player?.GetMeta<FurnitureMeta>();
            // Once the maximum room count is reached, the text is left as loaded.
            if (furnitureMeta == null || furnitureMeta.IsReachMaxRoom())
            {
                return;
            }

            var textGo = go.GetComponentInChildren<TextMeshPro>();
            if (textGo == null)
            {
                return;
            }

            var cfg = CExpansions.I(furnitureMeta.GetNextRoomCfgID());
            if (cfg == null)
            {
                return;
            }

            var playerLv = G.Player.GetMeta<BasicMeta>().Level;
            // The required level is wrapped in the first color when the player's level meets it
            // and in the second color otherwise; the last format argument is empty.
            var lvStr = UIHelper.AddColor(cfg.PlayerLevel.ToString(), playerLv >= cfg.PlayerLevel ? "1BFF00FF" : "FF0000FF");
            textGo.text = LocalizationMgr.Format("Text_Expansion_Need_Lv", lvStr, string.Empty);
        }

        private void OnClickTipsUnit(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // Comparing with false lets a null player through this guard, and the count guard
            // below treats a null result as not reaching 1.
            if (G.Player?.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Expand) == false)
            {
                return;
            }
            if (BuildManager.CurMode != BuildMode.None)
            {
                return;
            }
            // Only one expansion may run at a time; if any is in progress, the no-queue error tip
            // is shown.
            if (G.Player?.GetMeta<FurnitureMeta>()?.GetInExpansionCount() >= 1)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeNoRoomExpansionQueue);
                return;
            }
            BuildManager.ChangeBuildMode(BuildMode.Expansion);
            WndMgr.Show<FurnitureExpandEdit>();
        }

        private void PlayExpansion(int id)
        {
            // Cancelling the previous token stops an earlier sequence at its pending delay, so its
            // later steps do not run over this one.
            mCts?.Cancel();
            mCts?.Dispose();
            ResetPlayComplete();
            
            mCts = new CancellationTokenSource();
            AsyncPlayExpansion(id, mCts.Token).Forget();
        }

        private async UniTaskVoid AsyncPlayExpansion(int id, CancellationToken token)
        {
            // Timeline: the start step runs at 0, the finished step after 3000 ms, and the reset
            // after another 2000 ms. All delays run on the Update player loop and can be cancelled
            // by the token.
            OnRoomStartExpansion(id);
            await UniTask.Delay(3000, false, PlayerLoopTiming.Update, token);
            OnRoomExpansionFinished(id);
            await UniTask.Delay(2000, false, PlayerLoopTiming.Update, token);
            ResetPlayComplete();
            BuildManager.ExitModel();
            // The result window reports the previous and current expansion levels, for example 2
            // and 3 when GetExpandLevel returns 3.
            var expandLv = G.Player.GetMeta<FurnitureMeta>().GetExpandLevel();
            WndMgr.Show<UIExpandFinish>(new UIExpandFinishData
            {
                lastLevel = expandLv - 1,
                curLevel = expandLv
            });
        }

        private void OnRoomStartExpansion(int id)
        {
            var unit = GetRoomUnit(id);
            if (unit == null)
            {
                return;
            }

            // When no room unit has this ID, the method returns before the camera move and the
            // window hide.
            unit.GetComponent<RoomComp>().RoomStartExpansion();
            BuildManager.ResetRoomUnlock(Scene.GetService<IHomeDataProvider>());
            var room = BuildManager.I.GetManager<RoomManager>().GetRoom(id);
            var currentCamera = GetSystem<CameraSystem>().Current;
            // The camera target is the room's UI follow root, taken from the build-side
            // RoomManager rather than from the unit.
            currentCamera.MoveToLookTargetLowHeight(room.UIFollowRoot.position, true);
            WndMgr.Hide<FurnitureExpandEdit>(false);
        }

        private void OnRoomExpansionFinished(int id)
        {
            var unit = GetRoomUnit(id);
            if (unit == null)
            {
                return;
            }

            unit.GetComponent<RoomComp>().RoomExpansionFinished();
            CheckRoomState();
            BuildManager.ResetRoomUnlock(Scene.GetService<IHomeDataProvider>());
            BuildManager.ResetWallpaperSkin(Scene.GetService<IHomeDataProvider>());
            BuildManager.PlayRoomCompleteAnimation(id, 1.5f);
            // After the finished step, the camera position is reset and the level-up effect plays.
            GetSystem<CameraSystem>().Current.ResetPos(true);
            PlayExpansionEffect();
        }

        private Unit GetRoomUnit(int roomID)
        {
            foreach (var unit in GetSystem<UnitSystem>().GetUnitsByType((int)UnitType.Room))
            {
                var comp = unit.GetComponent<RoomComp>();
                if (comp != null && comp.RoomID == roomID)
                {
                    return unit;
                }
            }

            return null;
        }

        private void ResetPlayComplete()
        {
            // Brings the expand edit window back and frees the effect. PlayExpansion calls this
            // before starting a new sequence, and the sequence calls it at its end.
            WndMgr.Show<FurnitureExpandEdit>();
            mExpansionEffectHandler.Release(true);
        }

        private void PlayExpansionEffect()
        {
            // A live handle is restarted by refreshing its cooldown and toggling it off and on,
            // instead of creating a second effect.
            if (mExpansionEffectHandler.IsValid)
            {
                mExpansionEffectHandler.ReCooldown();
                mExpansionEffectHandler.SetActive(false);
                mExpansionEffectHandler.SetActive(true);
                return;
            }

            // A new effect is spawned at the world origin, rotated -90 degrees about X, at four
            // times scale.
            mExpansionEffectHandler = Singleton<EffectManager>.Instance.CreateEffect("DK_FX_Tavern_levelup", Vector3.zero,
                Quaternion.Euler(-90f, 0f, 0f),
                new Vector3(4, 4, 4));
        }
    }
}
