/*
 * Shows a prefab instance at an index, hides one, has an argument-free Destroy, and fetches a
 * typed object bound to an instance.
 */
using UnityEngine;

namespace UI 
{
    /// <summary>
    /// 初始化事件
    /// </summary>
    public interface IPrefabInitEvent
    {
        void Show(int index, GameObject go);  //刷新
        void Hide(GameObject go);             //隐藏
        void Destroy();                       //销毁
        T GetBindObject<T>(GameObject go);
    }
}
