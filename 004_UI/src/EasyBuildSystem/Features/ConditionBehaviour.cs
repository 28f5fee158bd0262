/*
 * Declares the attribute that marks placement-condition components and the base class they derive
 * from. The attribute carries a display name, a description, a target and a sort key, while its
 * Behaviour type is filled in by reflection in ConditionHelper. Subclasses override
 * CheckForPlacement and reach the piece on the same GameObject through the cached Piece property.
 */
using System;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    [AttributeUsage(AttributeTargets.Class)]
    
    public class ConditionAttribute : Attribute
    {
        public readonly string Name;
        public readonly string Description;
        public ConditionTarget Target;
        public Type Behaviour;
        /// <summary>
        /// Sort key: GetConditionsByTarget orders ascending, so -999 comes before 0.
        /// </summary>
        public int DrawerProperty;

        public ConditionAttribute(string name, string description, ConditionTarget target, int drawerProperty = 0)
        {
            Name = name;
            Description = description;
            Target = target;
            DrawerProperty = drawerProperty;
        }
    }
    
    /// <summary>
    /// 条件查询工具类 类似于一个条件过滤器用来判断所有被选中的目标件是否能正常放置 全部返回True就能够放置
    /// </summary>
    public class ConditionBehaviour : MonoBehaviour
    {
        private PieceBehaviour _Piece;
        protected PieceBehaviour Piece
        {
            get
            {
                // Looked up once and cached; a null result is retried on the next access.
                if (_Piece == null)
                {
                    _Piece = GetComponent<PieceBehaviour>();
                }

                return _Piece;
            }
        }

        /// <summary>
        /// The default implementation never blocks placement.
        /// </summary>
        public virtual bool CheckForPlacement()
        {
            return true;
        }
    }
}
