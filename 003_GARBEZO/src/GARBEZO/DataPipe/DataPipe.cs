/*
 * A ScriptableObject asset that hands a value from one producer to many consumers. Deliver stores
 * the latest value and pushes it to each registered taker in order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.DataPipe
{
    public abstract class DataPipe<T> : ScriptableObject
    {
        T mData = default;
        readonly List<IDataTaker<T>> Takers = new List<IDataTaker<T>>();
        
        public void Deliver(T data)
        {
            mData = data;
            foreach (var taker in Takers)
                taker.Take(data);
        }

        public void AddTaker(IDataTaker<T> taker)
        {
            Takers.Add(taker);
            // A late taker receives the stored value at once, unless that value is null.
            if (mData != null)
                taker.Take(mData);
        }
        public void RemoveTaker(IDataTaker<T> taker)
        {
            Takers.Remove(taker);
        }

        public IReadOnlyList<IDataTaker<T>> GetTakers() => Takers;
    }
}
