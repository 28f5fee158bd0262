/*
 * Base component for build objects: reaches managers through the static BuildManager.Internal and
 * offers lookups that fill a caller-held cache field once.
 */
using UnityEngine;

namespace EasyBuildSystem.Features{
    public class BuildBehaviour : MonoBehaviour{
        
        public bool mIsStatic;
        public BuildBehaviour mParentBehaviour;

        public virtual int GetStaticTypeID()
        {
            return 0;
        }

        public virtual IDStaticParser StaticID => new PieceIDParser();
        

        protected virtual void DrawGizmos()
        {
            
        }

        protected static BuildManager Mgr => BuildManager.Internal;
        protected static BuildMode CurrentMode => Mgr.CurrentMode;
        
        public T GetManager<T>() where T : BuildManagerBase
        {
            // Returns null when no BuildManager instance exists, so callers running during
            // teardown must handle null.
            return Mgr == null ? null : Mgr.GetManager<T>();
        }
        
        /// <summary>
        /// Searches only while ret is null; after a hit, the same ref field answers without a new
        /// search.
        /// </summary>
        protected T GetBehaviourInChild<T>(ref T ret) where T : Component
        {
            if (ret == null)
            {
                ret = GetComponentInChildren<T>();
            }

            return ret;
        }
        
        protected T GetBehaviourInParent<T>(ref T ret) where T : Component
        {
            if (ret == null)
            {
                ret = GetComponentInParent<T>();
            }

            return ret;
        }
        
        protected System.Collections.Generic.List<T> GetBehavioursInChild<T>(ref System.Collections.Generic.List<T> retList,bool filterSelf = false) where T : MonoBehaviour
        {
            // Re-searches only when the list is null or empty, so a search that finds nothing runs
            // again on the next call; inactive children are included, and filterSelf removes the
            // component on this object.
            if (retList == null || retList.Count == 0)
            {
                retList ??= new System.Collections.Generic.List<T>();
                gameObject.GetComponentsInChildren(true, retList);
                if (filterSelf)
                {
                    var self = gameObject.GetComponent<T>();
                    if (self != null)
                    {
                        retList.Remove(self);
                    }
                }
            }

            return retList;
        }
    }

}
