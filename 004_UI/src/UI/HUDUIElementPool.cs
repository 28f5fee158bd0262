/*
 * Stack pool for one widget type. Get pops a pooled element or clones the template and wraps the
 * clone with Activator, then calls OnGet. Release moves the element under the mark-0 parent, calls
 * OnRelease and pushes it back. Root objects and parents come from the HUDElementPoolRoot set by
 * SetChildParentManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI
{
    public class HUDUIElementPool
    {
        private HUDElementPoolRoot mChildParentMgr;
        private GameObject mTemplate;
        public HUDElementPoolRoot RootMgr
        {
            get { return mChildParentMgr; }
        }

        private readonly Stack<HUDUIElement> Pool = new Stack<HUDUIElement>();
        private readonly Type TemplateType;
        public GameObject Template => mTemplate;

        public HUDUIElementPool(GameObject template, Type templateType)
        {
            TemplateType = templateType;
            mTemplate = template;
        }

        public void SetChildParentManager(HUDElementPoolRoot childParentMgr)
        {
            this.mChildParentMgr = childParentMgr;
        }

        public Transform GetParent(int mark, bool add = true)
        {
            if (mChildParentMgr != null)
                return mChildParentMgr.GetParent(mark, add);
            // Without a root manager, the template's own parent serves for every mark.
            return mTemplate == null ? null :mTemplate.transform.parent;
        }

        public Transform GetWidgetRoot(int mark, long id, bool add = true)
        {
            if (mChildParentMgr == null)
                return null;
            return mChildParentMgr.GetUseRoot(id, mark, add);
        }

        public void ReleaseRoot(long id)
        {
            if (mChildParentMgr == null)
                return;
            mChildParentMgr.ReleaseRoot(id);
        }

        public Transform GetDefaultParent()
        {
            return GetParent(0, true);
        }

        public void Clear()
        {
            // Drops the template and the pooled wrappers; their GameObjects are not destroyed
            // here.
            mTemplate = null;
            Pool.Clear();
        }

        public HUDUIElement Get()
        {
            var element = Pool.Count > 0 ? Pool.Pop() : Instantiate();
            element.OnGet();
            return element;
        }

        public void Release(HUDUIElement element)
        {
            element.SetParent(GetDefaultParent());
            element.OnRelease();
            Pool.Push(element);
        }
        
        private HUDUIElement Instantiate()
        {
            var obj = GameObject.Instantiate(mTemplate);
            obj.name = mTemplate.name;
            // TemplateType needs a constructor that takes the clone as its only argument, and a
            // type that is not a HUDUIElement yields null.
            return Activator.CreateInstance(TemplateType, args: obj) as HUDUIElement;
        }
    }
}
