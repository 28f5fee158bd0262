using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// One named entry of a display type asset pairing a key with a Unity object.
    /// </summary>
    [Serializable]
    public class H1DisplayAttr
    {
        /// <summary>
        /// 属性键值
        /// </summary>
        public string key;

        /// <summary>
        /// 属性类型
        /// </summary>
        public string type;

        /// <summary>
        /// 属性描述
        /// </summary>
        public string desc = string.Empty;

        /// <summary>
        /// 值
        /// </summary>
        public UnityEngine.Object obj;

        /// <summary>
        /// 是否需要导出代码(改变字段名，防止与UGUI的冲突，比如camera、gameobject)
        /// </summary>
        public bool exportCode = false;

        /// <summary>
        /// Reads obj.name, so this throws when obj is unassigned.
        /// </summary>
        public override string ToString()
        {
            return "DisplayAttr[key:" + key + ", desc:" + desc + ", obj:" + obj.name + "]";
        }
    }

    /// <summary>
    /// Asset describing a display type by name and its list of attributes.
    /// </summary>
    [Serializable]
    public class H1DisplayType : ScriptableObject
    {
        /// <summary>
        /// 配置类型
        /// </summary>
        public string type = string.Empty;

        /// <summary>
        /// 属性列表
        /// </summary>
        public List<H1DisplayAttr> values = new List<H1DisplayAttr>();
    }
}
