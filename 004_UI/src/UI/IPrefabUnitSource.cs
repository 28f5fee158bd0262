/*
 * Fills a transform with data for an index, takes transforms back, and exposes its prefab type, an
 * object and a typed binding for each GameObject.
 */
using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 来自预设的单元接口
    /// </summary>
    public interface IPrefabUnitSource
    {
        // 提供数据
        void ProvideData(Transform transform, int idx);
        // 返回对象
        void ReturnObject(Transform trans);
        // 销毁对象
        void Destroy();
        T1 GetBindObject<T1>(GameObject go);
        Type GetPrefabType();
        GameObject GetObject();
    }
}
