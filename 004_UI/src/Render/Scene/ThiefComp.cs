/*
 * Runs the thief frisk mini-game. On entering the scene it sorts the ThiefPart children into
 * hideout and non-hideout lists, clears their effects, turns off their colliders and picks one
 * hideout part at random as the target. Clicking the thief (wired only for NPCs with a nonzero
 * linkID) or calling StartFrisk blocks further selection, points the camera at the thief, listens
 * for pointer-down on ThiefRoot and opens UIFriskSelect. Each part click fires ThiefTouchPartClick
 * with whether the target was hit. When the window hides, the camera watch and listener are
 * removed, the Qibu and then Pao animations play, FinishFrisk is set and the stored callback runs.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Random;
using GameEvent;
using Logic;
using Render.Anim;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Render.Scene
{
    /// <summary>
    /// 窃贼玩法
    /// </summary>
    public class ThiefComp : NPCCompBase, IHandleActive
    {
        public long FurnitureID { set; get; } = -1;

        public void HandleActive(bool active)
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
        public void DeleteThief()
        {
            G.Player.GetMeta<NPCMeta>().DeleteThief();
        }

        public void EnableSelect()
        {
            mClickable = true;
            // The collider follows mClickable, so while selection is off the thief cannot receive
            // clicks at all.
            GetComponent<DisplayComp>().SetColliderEnabled(mClickable);
        }

        public void DisableSelect()
        {
            mClickable = false;
            GetComponent<DisplayComp>().SetColliderEnabled(false);
        }

        public void ThiefFrisk(int friskType, System.Action callback = null)
        {
            var displayComp = GetComponent<DisplayComp>();
            // Types 2 and 4 only play Mincing, and type 3 plays Frisk and then Mincing. The
            // callback runs right away, not after the animation ends. Any other type does nothing
            // and never invokes the callback.
            switch (friskType)
            {
                case 2:
                    displayComp.PlayAnim("Thief@Mincing");
                    callback?.Invoke();
                    break;
                case 4:
                    displayComp.PlayAnim("Thief@Mincing");
                    callback?.Invoke();
                    break;
                case 3:
                    var playableState = displayComp.PlayAnim("Thief@Frisk");
                    if (playableState != null)
                    {
                        // If PlayAnim returns null for Frisk, no Mincing follow-up is scheduled.
                        playableState.OnEndOnce += () => { displayComp.PlayAnim("Thief@Mincing"); };
                    }
                    callback?.Invoke();
                    break;
                default:
                    break;
            }
        }

        void FindThiefParts()
        {
            // Both lists are cleared first, so entering the scene again does not add duplicate
            // parts.
            mThiefPartList.Clear();
            mNoThiefPartList.Clear();

            var displayComp = GetComponent<DisplayComp>();
            // Passing true includes inactive children, so hidden parts are sorted as well.
            var parts = displayComp.GameObject.GetComponentsInChildren<ThiefPart>(true);
            foreach (var part in parts)
            {
                //复原效果
                part.ShowEffect(string.Empty);
                // Only hideout parts can become the frisk target or show the flash effect;
                // non-hideout parts only have their colliders switched.
                if (part.isHideout)
                    mThiefPartList.Add(part);
                else
                    mNoThiefPartList.Add(part);
            }
            
            mThiefRoot = displayComp.GameObject.GetComponentInChildren<ThiefRoot>();
            if (mThiefRoot == null)
            {
                // With no ThiefRoot, the error is logged and RegisterPartEvent and
                // UnregisterPartEvent skip the pointer listener.
                D.I?.Error("ThiefRoot not found");
            }
        }
        void OnClickThief(GameObject go, PointerEventData data)
        {
            // mClickable is false while a frisk is in progress, so repeated clicks do not open a
            // second window.
            if (!mClickable)
                return;

            StartFrisk();
        }
        void RegisterPartEvent()
        {
            if (mThiefRoot != null)
            {
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mThiefRoot.gameObject, HandlePartClick, true);
            }
            
            // Part colliders are switched off on register as well as on unregister;
            // EnableThiefPartTouch is public for turning them on.
            EnableThiefPartTouch(false);
        }
        void UnregisterPartEvent()
        {
            if (mThiefRoot != null)
            {
                UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerDown, mThiefRoot.gameObject);
            }

            EnableThiefPartTouch(false);
        }
        public void EnableThiefPartTouch(bool enable)
        {
            foreach (var part in mThiefPartList)
            {
                part.EnableCollider(enable);
            }
            foreach (var part in mNoThiefPartList)
            {
                part.EnableCollider(enable);
            }
        }
        void HandlePartClick(GameObject go, PointerEventData data)
        {
            // A direct hit on the target counts first. Otherwise every object under the pointer is
            // raycast, so the target still counts when another collider lies in front of it.
            bool found = go.GetInstanceID() == mTargetPartInstanceID;
            if (!found)
            {
                var raycastResults = new System.Collections.Generic.List<RaycastResult>();
                UnityEngine.EventSystems.EventSystem.current.RaycastAll(data, raycastResults);
                found = raycastResults.Exists(result => result.gameObject.GetInstanceID() == mTargetPartInstanceID);
            }
            EventMgr.I.FireEvent(TEventType.ThiefTouchPartClick, found);
        }
        
        public void ShowPartEffect()
        {
            foreach (var part in mThiefPartList)
            {
                // Only the target part gets the flash effect; the other hideout parts have their
                // effect cleared.
                var effetcDK = part.gameObject.GetInstanceID() == mTargetPartInstanceID ? "DK_Fx_Glow_Flash" : string.Empty;
                part.ShowEffect(effetcDK);
            }
        }
        
        public void HidePartEffect()
        {
            foreach (var part in mThiefPartList)
            {
                part.ShowEffect(string.Empty);
            }
        }

        void OnUIHidden()
        {
            SceneCameraManager.I?.Current.CancelWatch();
            GetSystem<ActiveUnitSystem>().ShowThiefFrisk(false);
            UnregisterPartEvent();
            var displayComp = GetComponent<DisplayComp>();
            var playableState = displayComp.PlayAnim("Thief@Qibu");
            if (playableState != null)
            {
                // FinishFrisk and mActionHidden depend on the Qibu animation ending. If PlayAnim
                // returns null, neither happens.
                playableState.OnEndOnce += () =>
                {
                    displayComp.PlayAnim("Thief@Pao");
                    FinishFrisk = true;
                    mActionHidden?.Invoke();
                };
            }
        }
        
        public void StartFrisk(System.Action actionHidden = null)
        {
            // Only one callback is kept, and each call replaces the previous one.
            mActionHidden = actionHidden;
            DisableSelect();
            WatchThief();
            GetSystem<ActiveUnitSystem>().ShowThiefFrisk(true);
            RegisterPartEvent();
            var wnd = WndMgr.Show<UIFriskSelect>(new UIFriskSelectData
            {
                ThiefComp = this
            });
            // OnUIHidden undoes the camera watch, frisk display and part listener set up here.
            wnd.OnHiddenCallback += OnUIHidden;
        }

        public void RotateToCamera()
        {
            if (G.MainCamera != null)
            {
                this.GetComponent<MovementComp>()?.RotateTo(G.MainCamera.transform.position, 180);
            }
        }
        
        void WatchThief()
        {
            var cameraController = SceneCameraManager.I?.Current;
            switch (cameraController)
            {
                // Only normal and guide camera controllers are moved; with any other controller,
                // or none, the camera stays where it is.
                case CameraControllerNormal or CameraControllerGuide:
                {
                    // The watch point is 1 unit above the thief's position.
                    var position = GetComponent<DisplayComp>().Position + new Vector3(0, 1f, 0);
                    var lensParam = CConstCfg.Instance.FriskGameLensParam;
                    
                    SceneCameraManager.I?.BackDefault();
                    // Lens values are stored multiplied by 10000, so a stored 15000 becomes 1.5.
                    // Element 1 is the first argument, element 0 the second and element 2 the
                    // third.
                    SceneCameraManager.I?.Current.WatchTarget(position, lensParam[1] / 10000f, lensParam[0] / 10000f,
                        lensParam[2] / 10000f);
                    break;
                }
            }
        }

        /// <summary>
        /// Set true only in the Qibu end callback after the frisk window hides.
        /// </summary>
        public bool FinishFrisk { get; set; }

        private System.Collections.Generic.List<ThiefPart> mThiefPartList = new System.Collections.Generic.List<ThiefPart>();
        private System.Collections.Generic.List<ThiefPart> mNoThiefPartList = new System.Collections.Generic.List<ThiefPart>();

        private ThiefRoot mThiefRoot;
        private System.Action mActionHidden;
        private bool mClickable;
        /// <summary>
        /// Zero means no target was chosen, which happens when there are no hideout parts.
        /// </summary>
        private int mTargetPartInstanceID;
        public override void OnEnterScene()
        {
            base.OnEnterScene();

            FindThiefParts();
            HidePartEffect();
            EnableThiefPartTouch(false);

            // Only linked NPCs get the click handler; other thieves can only start a frisk through
            // StartFrisk.
            if (NpcData.linkID != 0)
                GetComponent<DisplayComp>().OnClick += OnClickThief;

            // Selection is reset on every entry, even if a previous frisk left it disabled.
            mClickable = true;
            mTargetPartInstanceID = 0;
            if (mThiefPartList.Count == 0)
            {
                D.I?.Error("ThiefPartGoList is empty. Cannot select a part to frisk.");
            }
            else
            {
                // A new target is drawn on each entry, so the hideout can change between visits.
                var index = RandomUtils.Range(0, mThiefPartList.Count - 1);
                mTargetPartInstanceID = mThiefPartList[index].gameObject.GetInstanceID();
            }
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            if (NpcData.linkID != 0)
                GetComponent<DisplayComp>().OnClick -= OnClickThief;

            // Removes any events registered with this component as owner.
            GetSystem<EventSystem>().UnregisterEvent(this);
        }
    }
}
