/*
 * Builds a tree of named nodes, each holding an optional typed Variable and a map of children
 * keyed by name that is created on first use. Children are made only through GetOrAddChild or
 * AddChild, which set the child's parent, and FullName walks these parent links to form a dotted
 * path. SetData and the typed getters read and write the node's Variable; SetData replaces it with
 * a new one from VariableUtils.Create when the stored type doesn't match. Child lookups and
 * additions require a name that is not null or empty.
 */
using System;
using System.Collections.Generic;

namespace Services.DataNode
{
    using GARBEZO.Collections;

    /// <summary>
    /// 数据结点类。
    /// </summary>
    public class DataNode
    {
        /// <summary>
        /// 数据结点名称的分隔符数组。
        /// </summary>
        private static readonly string[] PathSplitSeparator = new string[]{ ".", "/", "\\" };

        private string mName;
        private Variable mVariable;
        private DataNode mParent;
        /// <summary>
        /// Stays null until the first child is added, so the count and lookup members treat null as
        /// having no children.
        /// </summary>
        private OrderedDictionary<string, DataNode> mChildren;

        /// <summary>
        /// 初始化黑板数据结点的新实例。
        /// </summary>
        /// <param name="name">黑板数据结点名称。</param>
        public DataNode(string name)
        {
            mName = name;
        }

        /// <summary>
        /// 获取数据结点名称。
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// 获取数据结点全名。
        /// </summary>
        public string FullName
        {
            get
            {
                if (mParent != null)
                {
                    // Built recursively from the root: a root "ui" with child "panel" and
                    // grandchild "title" gives "ui.panel.title".
                    return mParent.FullName + "." + mName;
                }

                return mName;
            }
        }

        /// <summary>
        /// 获取父数据结点。
        /// </summary>
        public DataNode Parent
        {
            get
            {
                return mParent;
            }
        }

        /// <summary>
        /// 获取子数据结点数量。
        /// </summary>
        public int ChildCount
        {
            get
            {
                return mChildren?.Count ?? 0;
            }
        }

        /// <summary>
        /// 获取或设置变量。
        /// </summary>
        public Variable Variable
        {
            get
            {
                return mVariable;
            }

            set
            {
                mVariable = value;
            }
        }

        /// <summary>
        /// 设置数据。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="data">数据。</param>
        public void SetData<T>(T data)
        {
            // The stored Variable is reused only when it is a Variable<T> for the same T;
            // otherwise it is replaced, so SetData(1.5f) on a node holding an int stores a new
            // VariableFloat.
            var variable = mVariable as Variable<T>;
            if (variable != null)
            {
                variable.Value = data;
                return;
            }

            mVariable = VariableUtils.Create(data);
        }

        /// <summary>
        /// 获取数据。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <returns>数据。</returns>
        public T GetData<T>()
        {
            // T must match exactly: a node holding a VariableInt returns its value for
            // GetData<int> but default for GetData<object> or GetData<long>, because generic
            // classes aren't covariant.
            if (mVariable is Variable<T> variable)
            {
                return variable.Value;
            }
            return default;
        }

        /// <summary>
        /// 获取数据。
        /// </summary>
        /// <typeparam name="T">数据类型。</typeparam>
        /// <param name="data">数据。</param>
        public bool TryGetData<T>(out T data)
        {
            // Follows the same type rule as GetData, but the bool tells a stored default value
            // apart from a missing or mismatched one.
            if (mVariable is Variable<T> variable)
            {
                data = variable.Value;
                return true;
            }

            data = default;
            return false;
        }

        /// <summary>
        /// 获取子结点。
        /// </summary>
        /// <param name="name">子结点名称。</param>
        /// <returns>名称对应的子黑板数据结点，若不存在则返回空。</returns>
        public DataNode GetChild(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException($"child name {name} is invalid.");
            }

            DataNode child = null;
            // Returns null if the name is missing or the node has no children yet; null or empty
            // names throw before this point.
            mChildren?.TryGetValue(name, out child);
            return child;
        }

        /// <summary>
        /// 获取子数据结点是否存在。
        /// </summary>
        /// <param name="name">子数据结点名称。</param>
        /// <returns>子数据结点是否存在。</returns>
        public bool HasChild(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException($"child name {name} is invalid.");
            }

            return mChildren?.ContainsKey(name) ?? false;
        }

        /// <summary>
        /// 获取子数据结点。
        /// </summary>
        /// <param name="name">子数据结点名称。</param>
        /// <returns>子数据结点。</returns>
        public DataNode GetOrAddChild(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException($"child name {name} is invalid.");
            }

            mChildren ??= new OrderedDictionary<string, DataNode>();
            // Returns the existing child unchanged, or else creates one whose parent is this node.
            if (!mChildren.TryGetValue(name, out var child))
            {
                child = new DataNode(name)
                {
                    mParent = this,
                };
                mChildren.Add(name, child);
            }

            return child;
        }
        
        /// <summary>
        /// 增加子数据结点。
        /// </summary>
        /// <param name="name">子数据结点名称。</param>
        /// <returns>子数据结点。</returns>
        public DataNode AddChild(string name)
        {
            if (!IsValidName(name))
            {
                throw new ArgumentException($"child name {name} is invalid.");
            }

            mChildren ??= new OrderedDictionary<string, DataNode>();
            // Unlike GetOrAddChild, an existing name throws instead of returning the child.
            if (mChildren.ContainsKey(name))
            {
                throw new ArgumentException($"child name {name} already exist.");
            }

            var child = new DataNode(name)
            {
                mParent = this,
            };
            mChildren.Add(name, child);
            return child;
        }

        /// <summary>
        /// 移除子结点黑板数据结点。
        /// </summary>
        /// <param name="name">黑板数据结点名称。</param>
        public void RemoveChild(string name)
        {
            // The name is not validated here, and an unknown name is ignored; the removed node
            // keeps its Parent reference.
            mChildren?.Remove(name);
        }

        /// <summary>
        /// 获取黑板数据结点列表。
        /// </summary>
        /// <returns>黑板数据结点列表。</returns>
        public DataNode[] GetChildren()
        {
            if (mChildren == null)
            {
                // Returns a shared empty array rather than null when there are no children.
                return Array.Empty<DataNode>();
            }

            // Copies the children, so adding or removing children after this call doesn't change
            // the returned array.
            var nodes = new DataNode[mChildren.Count];
            mChildren.Values.CopyTo(nodes, 0);
            return nodes;
        }

        /// <summary>
        /// 获取黑板数据结点列表。
        /// </summary>
        /// <param name="children">子数据结点列表。</param>
        public void GetChildren(ICollection<DataNode> children)
        {
            if (mChildren == null)
            {
                return;
            }

            // Appends to the caller's collection without clearing it first.
            foreach (var child in mChildren.Values)
            {
                children.Add(child);
            }
        }

        /// <summary>
        /// 清除数据结点。
        /// </summary>
        public void Clear()
        {
            // Clears only this node's variable and its direct child map; the detached children
            // keep their own data and children.
            mVariable = null;
            mChildren?.Clear();
        }

        /// <summary>
        /// Rejects only null and empty strings, so a single name may contain dots or slashes.
        /// </summary>
        private static bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            return true;
        }
    }
}
