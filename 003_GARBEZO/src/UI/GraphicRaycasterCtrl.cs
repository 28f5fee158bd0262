/*
 * Turns a set of GraphicRaycasters on and off with the owner's visibility, and can delay turning
 * them back on. Awake collects the raycasters on this object, or on it and its children when
 * hierarchy is set. Becoming visible or being enabled disables them and schedules an enable after
 * enableDelayTime seconds, while becoming invisible disables them at once. Every enable or disable
 * increments mVersion, and the delayed task enables only if the version it captured is still
 * current, so any later call supersedes a pending enable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class GraphicRaycasterCtrl : MonoBehaviour, IChangeVisibilityListener
    {
        [SerializeField] private bool hierarchy;
        [SerializeField] private float enableDelayTime;

        public bool Hierarchy => hierarchy;

        public float EnableDelayTime
        {
            get => enableDelayTime;
            set => enableDelayTime = value;
        }

        private List<GraphicRaycaster> mGraphicRaycasters = new List<GraphicRaycaster>();
        private int mVersion;

        // 下面变量表示EnableRaycast的版本。如果使用了DelayEnableRaycast立刻调用了 DisableRaycast。由于异步操作可能在调用DisableRaycast后进行了EnableRaycast。
        // 可使用一个版本号，在每次DisableRaycast时将当前版本号+1，在延迟完成后对比当前版本号和延长开始时记录的版本号。来解决这个问题。
        
        public void EnableRaycast()
        {
            ++mVersion;
            mGraphicRaycasters.ForEach(gr => { gr.enabled = true;});
        }

        public void DelayEnableRaycast()
        {
            if (enableDelayTime > 0)
            {
                DisableRaycast();
                // The version is read after DisableRaycast has incremented it, e.g. 4 becomes 5,
                // so the task enables only if mVersion is still 5 when the wait ends; the token
                // stops the wait if the GameObject is destroyed.
                DelayEnableAsync(enableDelayTime, mVersion, gameObject.GetCancellationTokenOnDestroy()).Forget();
            }
            else
            {
                EnableRaycast();
            }
        }
        
        public void DisableRaycast()
        {
            ++mVersion;
            mGraphicRaycasters.ForEach(gr => { gr.enabled = false;});
        }

        async UniTaskVoid DelayEnableAsync(float time, int version, CancellationToken cancellationToken)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(time),
                cancellationToken: cancellationToken);
            if(version == mVersion)
                EnableRaycast();
        }

        void IChangeVisibilityListener.OnBecomeVisible()
        {
            DelayEnableRaycast();
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            DisableRaycast();
        }

        private void Awake()
        {
            if (hierarchy)
            {
                // The list is filled once here, so raycasters added later are not switched.
                gameObject.GetComponentsInChildren(mGraphicRaycasters);
            }
            else
            {
                gameObject.GetComponents(mGraphicRaycasters);
            }
        }

        void OnEnable()
        {
            DelayEnableRaycast();
        }

        void OnDisable()
        {
            // On disable the raycasters are left enabled, and the version increment discards any
            // pending delayed enable.
            EnableRaycast();
        }
    }
}
