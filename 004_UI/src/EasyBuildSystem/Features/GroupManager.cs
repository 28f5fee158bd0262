/*
 * Lazily creates and caches one group object per group name and one root transform per root name.
 * Each group is parented under its root, and each root under the serialized newRoot. When newRoot
 * is unassigned, GetRoot returns null and new groups stay at the scene's top level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class GroupManager : BuildManagerBase
    {
        private Dictionary<string, GroupBehaviour> mGroupBehaviours;
        private Dictionary<string, Transform> mRoots = new Dictionary<string, Transform>();

        [SerializeField] private Transform newRoot;

        /// <summary>
        /// Lookups use the name alone, so a later call with the same name but another rootName
        /// returns the first group unchanged.
        /// </summary>
        public GroupBehaviour GetGroupBehaviour(string name,string rootName)
        {
            mGroupBehaviours ??= new Dictionary<string, GroupBehaviour>();
            if (!mGroupBehaviours.TryGetValue(name, out var groupBehaviour))
            {
                var obj = new GameObject(name);
                groupBehaviour = obj.AddComponent<GroupBehaviour>();
      
                var parent = GetRoot(rootName);
                obj.transform.SetParent(parent);
                if (parent!=null)
                {
                    obj.transform.SetParent(parent);
                }
                    
                // CreateRoot runs once per group, before the group is cached.
                groupBehaviour.CreateRoot();
                mGroupBehaviours.Add(name, groupBehaviour);
            }

            return groupBehaviour;
        }

        /// <summary>
        /// Returns null without caching when newRoot is unassigned; otherwise each name gets one
        /// child with identity local position, rotation and scale, created on the first request.
        /// </summary>
        public Transform GetRoot(string name)
        {
            if (newRoot == null)
            {
                return null;
            }
            if (!mRoots.TryGetValue(name, out var tran))
            {
                var obj = new GameObject(name);
                tran = obj.transform;
                obj.transform.SetParent(newRoot);
                tran.localPosition = Vector3.zero;
                tran.localRotation = Quaternion.identity;
                tran.localScale = Vector3.one;
                mRoots.Add(name, tran);
            }

            return tran;
        }
    }
}
