using UnityEngine;

namespace UI
{
    /// <summary>
    /// 子节点刷新
    /// </summary>
    public interface IChildRefresh
    {
        /// <summary>
        /// Refreshes the child at the given index; Release frees a single child.
        /// </summary>
        void Refresh(int index, GameObject go);//刷新
        void Release(int index, GameObject go);//释放
        void ReleaseAll();//释放所有
        T GetBindObject<T>(GameObject go);
    }
}
