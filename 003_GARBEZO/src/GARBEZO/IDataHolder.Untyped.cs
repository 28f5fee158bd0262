/*
 * Untyped data holder: it reports its target Type and whether input is required, validates and
 * assigns an object, drops it and returns it.
 */
using System;

namespace GARBEZO
{
    public interface IDataHolder
    {
        Type TargetDataType { get; }
        bool IsInputDataRequired { get;}
        bool ValidateInputData(object data);
        void AssignData(object data);
        void DropData();
        object GetData();
    }
}
