// Stand-in for the Cinemachine package's Cinemachine.CinemachineVirtualCameraBase: a virtual camera; the one enabled last is live.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        // Enabled virtual cameras, the one enabled last at the end.
        static readonly List<CinemachineVirtualCameraBase> sEnabled = new List<CinemachineVirtualCameraBase>();

        // The live virtual camera: the one enabled last, or null.
        internal static CinemachineVirtualCameraBase Live
        {
            get
            {
                for (int i = sEnabled.Count - 1; i >= 0; i--)
                {
                    if (sEnabled[i] != null) return sEnabled[i];
                    sEnabled.RemoveAt(i);
                }
                return null;
            }
        }

        protected virtual void OnEnable()
        {
            sEnabled.Remove(this);
            sEnabled.Add(this);
        }

        protected virtual void OnDisable()
        {
            sEnabled.Remove(this);
        }
    }
}
