/*
 * Forwards prop mounting to a PropMountCtrl on the unit's display model. RandomMount returns -1
 * when the model has no such controller.
 */
using Render.Effect;
using Render.Scene;
using UnityEngine;

namespace Render.Scene
{
    public class PropMountComponent : UnitComp
    {
        public int RandomMount(string propDisplayKey, MountableConfig.MountType mountType)
        {
            if (this.GetComponent<DisplayComp>().GameObject.TryGetComponent(out PropMountCtrl ctrl))
            {
                return ctrl.RandomMount(propDisplayKey, mountType);
            }

            return -1;
        }

        public void ReleaseMount(int index)
        {
            if (this.GetComponent<DisplayComp>().GameObject.TryGetComponent(out PropMountCtrl ctrl))
            {
                ctrl.ReleaseMount(index);
            }
        }
    }
}
