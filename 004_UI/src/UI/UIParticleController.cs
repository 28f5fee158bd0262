/*
 * Forwards play, stop and pause to each UIParticle in the assigned array, in array order, through
 * the Sirenix ForEach extension.
 */
using Sirenix.Utilities;
using GARBEZO;
using Coffee.UIExtensions;
using UnityEngine;

namespace UI
{
    public class UIParticleController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; every slot needs a particle, since each lambda calls into its
        /// element unchecked.
        /// </summary>
        public UIParticle[] uiParticles;

        public void PlayParticle()
        {
            uiParticles.ForEach(particle =>
            {
                particle.Play();
            });
        }
        public void StopParticle()
        {
            uiParticles.ForEach(particle =>
            {
                particle.Stop();
            });
        }
        public void PauseParticle()
        {
            uiParticles.ForEach(particle =>
            {
                particle.Pause();
            });
        }
    }
}
