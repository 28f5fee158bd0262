/*
 * Owns a unit's visual GameObject, taken from a pool by display key, and exposes its transform,
 * visibility, animations, collider and clicks to the other unit components. The object loads
 * asynchronously. Until it arrives, position, rotation, scale and visibility writes are kept in
 * nullable fields, then applied once and cleared when InitGameObjectAsync places the object under
 * its parent. Only after that does it call Master.EnterScene(), so entering the scene happens
 * after the object exists. Clicks pass through a UIHelper pointer listener registered on entering
 * the scene and are re-raised as the OnClick event. On destroy, the object goes back to the pool.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Render.Anim;
using Services.Pool.UObjectPool;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Render.Scene
{
    public class DisplayComp : UnitComp, IEnterSceneNotifier, IHandleActive
    {
        public event Action<GameObject, PointerEventData> OnClick;

        /// <summary>
        /// Does nothing when there is no GameObject yet or it already has any Collider. The
        /// optional delegate lets a caller choose a collider shape, and the default is a box.
        /// </summary>
        public void CheckAddCollider(Action<GameObject> add = null)
        {
            if (!mGameObject || mGameObject.TryGetComponent<Collider>(out _))
            {
                return;
            }

            add ??= AddBoxColliderAction;
            add(mGameObject);
        }

        public void SetColliderEnabled(bool enabled)
        {
            if (mGameObject != null && mGameObject.TryGetComponent<Collider>(out var collider))
            {
                collider.enabled = enabled;
            }
        }

        private static readonly Action<GameObject> AddBoxColliderAction = AddBoxCollider;

        private static void AddBoxCollider(GameObject gameObject)
        {
            var collider = gameObject.AddComponent<BoxCollider>();
            // Center y = 1 with height 2 makes the box span local y from 0 to 2, sitting on the
            // object's origin rather than sinking below it.
            collider.center = new Vector3(0, 1, 0);
            collider.size = new Vector3(1, 2, 1);
        }

        private void RegisterClick()
        {
            if (mGameObject != null)
            {
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, HandleClick, true);
            }
        }

        private void UnregisterClick()
        {
            if (mGameObject != null)
            {
                UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerClick, mGameObject);
            }
        }

        private void HandleClick(GameObject go, PointerEventData data)
        {
            OnClick?.Invoke(go, data);
        }

        public string DisplayKey
        {
            get => mDisplayKey;
            init => mDisplayKey = value;
        }

        public string Name { get; set; }

        public Transform Parent { get; set; }

        public override void InitFromData(UnitData data)
        {
            InitGameObjectAsync(Master.GetCancellationToken()).Forget();
        }

        /// <summary>
        /// Nulling both references sends the property getters and setters back to their
        /// cached-field paths, so a released object is never touched again.
        /// </summary>
        public override void OnDestroy()
        {
            if (GameObject != null)
            {
                GameObjectPool.Instance.Release(mGameObject);
                mGameObject = null;
                mTransform = null;
            }
        }

        public override void OnEnterScene()
        {
            base.OnEnterScene();

            RegisterClick();
        }

        public override void OnExitScene()
        {
            UnregisterClick();

            base.OnExitScene();
        }

        public GameObject GameObject => mGameObject;

        public Transform Transform => mTransform;

        /// <summary>
        /// Before the object loads, reads return the cached value or a default (zero position,
        /// identity rotation, unit scale). Writes are stored and applied by InitGameObjectAsync.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return mTransform != null
                    ? mTransform.position
                    : mPosition ?? Vector3.zero;
            }
            set
            {
                if (mTransform != null)
                {
                    mTransform.position = value;
                }
                else
                {
                    mPosition = value;
                }
            }
        }

        public Quaternion Rotation
        {
            get
            {
                return mTransform != null
                    ? mTransform.rotation
                    : mRotation ?? Quaternion.identity;
            }
            set
            {
                if (mTransform != null)
                {
                    mTransform.rotation = value;
                }
                else
                {
                    mRotation = value;
                }
            }
        }

        public Vector3 LocalScale
        {
            get
            {
                return mTransform != null
                    ? mTransform.localScale
                    : mLocalScale ?? Vector3.one;
            }
            set
            {
                if (mTransform != null)
                {
                    mTransform.localScale = value;
                }
                else
                {
                    mLocalScale = value;
                }
            }
        }

        void IHandleActive.HandleActive(bool active)
        {
            SetVisible(active);
        }

        /// <summary>
        /// Inactive children are included, so renderers under disabled sub-objects change too.
        /// Without a GameObject, the flag is stored for InitGameObjectAsync to apply.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (mGameObject != null)
            {
                using var listPool = ListPool<Renderer>.Get(out var renderers);
                mGameObject.GetComponentsInChildren(true, renderers);
                foreach (var renderer in renderers)
                {
                    renderer.enabled = visible;
                }
            }
            else
            {
                mVisible = visible;
            }
        }

        public void PlayIdle()
        {
            if (mPlayableCtrl != null)
            {
                mPlayableCtrl.Play(mPlayableCtrl.IdleStateName);
            }
        }

        public void PlayMove()
        {
            if (mPlayableCtrl != null)
            {
                mPlayableCtrl.Play(mPlayableCtrl.MoveStateName);
            }
        }

        /// <summary>
        /// Returns null when the loaded object has no IPlayableCtrl or has not loaded yet, so
        /// callers must handle null.
        /// </summary>
        public IPlayableState PlayAnim(string animName)
        {
            return mPlayableCtrl?.Play(animName);
        }

        private async UniTaskVoid InitGameObjectAsync(CancellationToken cancellationToken)
        {
            // The Master's cancellation token ties the pooled load to the unit's life.
            // Cancellation ends this method at the await, before any of the setup below.
            mGameObject = await GameObjectPool.Instance.GetWithDisplayKeyAsync(mDisplayKey, 0, cancellationToken);
            if (!string.IsNullOrEmpty(Name))
            {
                mGameObject.name = Name;
            }

            mGameObject.SetActive(true);
            mTransform = mGameObject.transform;
            // An explicit Parent wins. Otherwise the object goes under the UnitSystem root for the
            // unit's type. SetParent with false keeps local values, which the steps below then
            // set.
            Parent = Parent != null ? Parent : this.GetSystem<UnitSystem>().GetOrCreateUnitRoot(Master.Type);
            mTransform.SetParent(Parent, false);

            // A cached world position is applied and cleared. Without one, the object sits at its
            // parent's origin. Rotation and scale below follow the same pattern.
            if (mPosition.HasValue)
            {
                mTransform.position = mPosition.Value;
                mPosition = null;
            }
            else
            {
                mTransform.localPosition = Vector3.zero;
            }

            if (mRotation.HasValue)
            {
                mTransform.rotation = mRotation.Value;
                mRotation = null;
            }
            else
            {
                mTransform.localRotation = Quaternion.identity;
            }

            if (mLocalScale.HasValue)
            {
                mTransform.localScale = mLocalScale.Value;
                mLocalScale = null;
            }
            else
            {
                mTransform.localScale = Vector3.one;
            }

            // Visibility defaults to visible. Because this goes through SetVisible, every renderer
            // is reset even when no hidden state was cached.
            if (mVisible.HasValue)
            {
                SetVisible(mVisible.Value);
                mVisible = null;
            }
            else
            {
                SetVisible(true);
            }

            mPlayableCtrl = mGameObject.GetComponent<IPlayableCtrl>();

            Master.EnterScene();
        }

        /// <summary>
        /// Looked up lazily by child path and cached. While the transform or child is missing it
        /// stays null and is looked up again on the next access. HeadMountPoint works the same way.
        /// </summary>
        public Transform NameMountPoint
        {
            get
            {
                if (mNameMountPoint == null && mTransform != null)
                {
                    mNameMountPoint = mTransform.Find("uiMountPoint/Name");
                }

                return mNameMountPoint;
            }
        }

        public Transform HeadMountPoint
        {
            get
            {
                if (mHeadMountPoint == null && mTransform != null)
                {
                    mHeadMountPoint = mTransform.Find("uiMountPoint/Head");
                }

                return mHeadMountPoint;
            }
        }

        private string mDisplayKey;
        private GameObject mGameObject;
        private Transform mTransform;
        private IPlayableCtrl mPlayableCtrl;

        private bool? mVisible;
        private Vector3? mPosition;
        private Quaternion? mRotation;
        private Vector3? mLocalScale;
        private Transform mNameMountPoint;
        private Transform mHeadMountPoint;
    }
}
