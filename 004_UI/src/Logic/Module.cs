/*
 * Base for modules: OnInit reports success by default, and the other lifecycle hooks do nothing.
 */
using GameCommon;

namespace Logic
{
    public abstract class Module : IScannable
    {
        public virtual bool OnInit()
        { return true; }

        public virtual void OnPostInit()
        { }

        public virtual void OnPreDestroy()
        { }

        public virtual void OnDestroy()
        { }
    }
}
