/*
 * Delivers a numeric change to the handler that HandlerManager holds for the receiver's runtime
 * type and the numeric ID. The handler runs on the receiver itself. When the handler is declared
 * on another type, it runs on the component of that type fetched from the receiver as a component
 * provider. Lookup misses and exceptions inside the call end in a log or a silent return.
 */
using GameCommon.Numeric;
using System;
using GARBEZO;

namespace GameCommon
{
    public static class NumericDispatcher
    {
        public static void Dispatch(object receiver, long numericType, long oldValue, long newValue)
        {
            long specialId;
            //需要兼容旧的直接使用数值ID转换为分发type的方式
            if (numericType > 1 && numericType < 9999)
            {
                // IDs 2 to 9998 serve unchanged as both the lookup key and specialId, while 1 and
                // 9999 take the split path.
                specialId = numericType;
            }
            else
            {
                // 拆分numericType
                var firstType = NumericUtils.SpecialType(numericType);
                var secondType = NumericUtils.SubType(numericType);
                specialId = NumericUtils.SpecialID(numericType);
                // The lookup key is recombined as firstType * 10000 + secondType, so 22 and 10
                // give 220010. The split-off specialId is what the handler receives.
                numericType = (firstType * NumericConst.SCALE_FACTOR + secondType);
            }

            if (Singleton<HandlerManager>.Instance.GetNumericHandler(receiver.GetType(), numericType) is not { } handler)
            {
                return;
            }

            try
            {
                object targetReceiver = receiver;
                //聚合，修饰器类型目标不是加监听的目标，需要获取到容器加监听的组件实例对象
                if (handler.DeclaringType != receiver.GetType())
                {
                    targetReceiver = (receiver as IComponentProvider<object>)?.GetComponent(handler.DeclaringType);
                    if (targetReceiver == null)
                    {
                        GARBEZO.D.I?.ErrorFormatWithoutStackTrace("NumericDispatcher.Dispatch error, no handler found on receiver {0} for numericType {1}", receiver.GetType(), numericType);
                        return; //没有找到对应的组件类型下的方法并处理
                    }
                }

                // The handler receives three boxed longs in this order. A parameter mismatch
                // throws and is caught below.
                handler.Invoke(targetReceiver, new object[] { specialId, oldValue, newValue });
            }
            catch (Exception ex)
            {
                D.I?.ErrorFormat("Dispatch msg error, numericType: {0} receiver: {1} handler: {2} exception: {3}", numericType, receiver.GetType(), handler, ex.ToString());
                return;
            }
        }
    }
}
