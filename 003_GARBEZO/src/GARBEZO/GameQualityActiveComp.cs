/*
 * Turns the listed behaviours on while the current tier is at least the serialized threshold and
 * off below it; with none listed, it toggles the whole GameObject instead. It reapplies this on
 * enable and on each tier change, through GameQuality's handler registry.
 */
using GARBEZO;
using UnityEngine;

namespace GARBEZO
{
    public class
        GameQualityActiveComp : MonoBehaviour, IGameQualityChangeHandler
    {
        /// <summary>
        /// Threshold tier, e.g. MediumQuality keeps things on for Medium, High and VeryHigh and off
        /// for Low.
        /// </summary>
        [SerializeField] private GameQuality.RenderQuality renderQuality;
        [SerializeField] private MonoBehaviour[] monoBehaviours;

        /// <summary>
        /// Last applied state; null until the first Deal, so the first call always applies.
        /// </summary>
        private bool? mActive;
        
        private void Start()
        {
            if (TryGetComponent(out Camera cam))
            {
                cam.forceIntoRenderTexture = false;
            }
        }
        
        private void OnEnable()
        {
            GameQuality.RegisterQualityChangeHandler(this);
            Deal();
        }

        private void OnDisable()
        {
            // Registration is kept only when Deal deactivated the whole object; OnDestroy still
            // removes it.
            if (mActive == false && monoBehaviours is not {Length: > 0})
            {
                return;
            }
            GameQuality.UnregisterQualityChangeHandler(this);
        }

        private void OnDestroy()
        {
            GameQuality.UnregisterQualityChangeHandler(this);
        }

        public void OnQualityChanged(GameQuality.RenderQuality oldQuality, GameQuality.RenderQuality newQuality)
        {
            Deal();
        }

        private void Deal()
        {
            var small = GameQuality.Quality >= renderQuality;
            
            if (mActive is {} active
                && active == small)
            {
                return;
            }
            mActive = small;
            if (monoBehaviours is not {Length: > 0})
            {
                // With no behaviours listed, the whole GameObject is toggled. Turning it off runs
                // OnDisable, which keeps the handler registered, so it turns itself back on
                // when the tier rises.
                gameObject.SetActive(small);
                return;
            }

            foreach (var mono in monoBehaviours)
            {
                if (mono != null)
                {
                    mono.enabled = small;
                }
            }
        }
    }
}
