/*
 * Item info origin: None, which is 0 and the default, or Warehouse, which is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GameCommon;

namespace UI
{
    /// <summary>
    /// 道具信息来源 
    /// </summary>
    public enum ItemInfoFrom
    {
        None,
        Warehouse   // 仓库
    }
}
