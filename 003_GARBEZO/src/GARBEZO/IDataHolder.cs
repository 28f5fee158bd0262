/*
 * Default implementations that let a typed holder satisfy the untyped IDataHolder. The
 * object-level members check the runtime type and forward to typed overloads, which store the
 * value in Data. If the holder also implements the nested ICustomBehavior, that interface adds its
 * own validation and fully takes over assigning and dropping. AssignData(object) casts without
 * checking, so a value of the wrong type makes the cast throw unless ValidateInputData(object)
 * rejected it first.
 */
using System;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// 存储指定类型的数据。
    /// </summary>
    /// <remarks>
    /// 它会在装载时自动检测数据是否是装载条件的，否则丢弃。
    /// </remarks>
    public interface IDataHolder<T> : IDataHolder
    {
        /// <summary>
        /// 约束的数据类型
        /// </summary>
        Type IDataHolder.TargetDataType => typeof(T);
        /// <summary>
        /// 校验数据类型及数据是否合法
        /// </summary>
        /// <param name="data"></param>
        /// <returns>合法返回true,否则false</returns>
        bool IDataHolder.ValidateInputData(object data)
        {
            if (data != null && !(data is T))
            {
                D.I?.ErrorFormat("{0} requires data type {1} but got {2}", GetType().FullName, 
                    TargetDataType.FullName,  data.GetType().FullName);
                return false;
            }

            // default(T) is non-null only for non-nullable value types, e.g. T = int rejects null
            // while string or int? passes on.
            if (data == null && default(T) != null)
            {
                D.I?.ErrorFormat("{0} requires data type {1} but data is null", GetType().FullName,
                    TargetDataType.FullName);
                return false;
            }

            // Null only reaches this cast for reference or nullable T.
            return ValidateInputData((T)data);
        }

        /// <summary>
        /// 指定该持有器是否需要数据
        /// </summary>
        bool ValidateInputData(T data)
        {
            // 默认情况下，持有器如果在场景中就必须要有数据
            if (IsInputDataRequired && data == null)
            {
                // IsInputDataRequired decides whether null is accepted for reference and nullable
                // types.
                D.I?.ErrorFormat("{0} requires data type {1} but data is null", GetType().FullName,
                    TargetDataType.FullName);
                return false;
            }

            // Custom validation runs only after the null check passes; holders without
            // ICustomBehavior accept here.
            return !(this is ICustomBehavior customBehavior) || customBehavior.ValidateInputData(data);
        }

        /// <summary>
        /// 装载数据
        /// </summary>
        void IDataHolder.AssignData(object data)
        {
            AssignData((T)data);
        }

        /// <summary>
        /// 装载数据
        /// </summary>
        void AssignData(T data)
        {
            // With ICustomBehavior the Data property is not written at all; the implementer
            // decides where the value goes.
            if (this is ICustomBehavior customBehavior)
            {
                customBehavior.AssignData(data);
                return;
            }

            Data = data;
        }

        /// <summary>
        /// 卸载数据
        /// </summary>
        void IDataHolder.DropData()
        {
            if(this is ICustomBehavior customBehavior)
            {
                customBehavior.DropData();
                return;
            }
            Data = default(T);
        }

        /// <summary>
        /// Returns Data even for custom holders, so GetData reflects only what the implementer
        /// stored there.
        /// </summary>
        object IDataHolder.GetData()
        {
            return Data;
        }
        
        /// <summary>
        /// 获取和设置当前的Data
        /// </summary>
        T Data { get; set; }

        /// <summary>
        /// 自定义行为接口
        /// </summary>
        interface ICustomBehavior
        {
            /// <summary>
            /// 指定该持有器是否需要数据
            /// </summary>
            bool ValidateInputData(T data);
            /// <summary>
            /// 装载数据
            /// </summary>
            void AssignData(T data);
            
            /// <summary>
            /// 卸载数据
            /// </summary>
            void DropData();
        }
    }
}
