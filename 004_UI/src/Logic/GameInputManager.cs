/*
 * Switches the scene's EventSystem off and back on, and sets the build manager's CanOperation flag
 * to match. DeactivateES disables it and records the real time. When Update runs, it turns it back
 * on once 0.5 seconds have passed since that record, and only if it is still inactive.
 * DelayActivateES moves the record back so the wait ends sooner.
 */
using GameCommon;
using UnityEngine.EventSystems;

namespace Logic
{
    public class GameInputManager : Singleton<GameInputManager>
    {
        private EventSystem mEventSystem;
        
        private float mLastDeactivateTime;
        private float mDelayDeactivateTime = 0.5f;
        private float mDelayActivateTime = 0.1f;

        protected override void Awake()
        {
            // The EventSystem is looked up only once here. If none is found, every method below
            // returns without doing anything.
            mEventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
            mLastDeactivateTime = UnityEngine.Time.realtimeSinceStartup;
        }

        protected override void OnDestroy()
        {
            mEventSystem = null;
        }

        public void Update()
        {
            if (mEventSystem == null)
            {
                return;
            }

            // realtimeSinceStartup ignores Time.timeScale, so the wait still runs out while the
            // game is paused.
            if (UnityEngine.Time.realtimeSinceStartup - mLastDeactivateTime < mDelayDeactivateTime)
            {
                return;
            }
            
            if (mEventSystem.gameObject.activeSelf)
            {
                return;
            }
            
            ActivateES();
        }

        public void ActivateES()
        {
            if (mEventSystem == null)
            {
                return;
            }

            mEventSystem.gameObject.SetActive(true);
            
            if (EasyBuildSystem.Features.BuildManager.I != null)
            {
                EasyBuildSystem.Features.BuildManager.I.CanOperation = true;
            }
        }

        public void DelayActivateES()
        {
            if (mEventSystem == null)
            {
                return;
            }

            // Example: the stamp becomes now - 0.5 + 0.1, so the elapsed time reads 0.4 and Update
            // reactivates after another 0.1 seconds. This method does not deactivate anything by
            // itself.
            mLastDeactivateTime = UnityEngine.Time.realtimeSinceStartup - mDelayDeactivateTime + mDelayActivateTime;
        }
        
        public void DeactivateES()
        {
            if (mEventSystem == null)
            {
                return;
            }

            mEventSystem.gameObject.SetActive(false);
            
            if (EasyBuildSystem.Features.BuildManager.I != null)
            {
                EasyBuildSystem.Features.BuildManager.I.CanOperation = false;
            }

            // The stamp is taken after disabling, which starts the 0.5 second wait that Update
            // checks.
            mLastDeactivateTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }
}
