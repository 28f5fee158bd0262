/*
 * Defines key descriptors that each carry an integer primary key through the abstract KeyBase,
 * with subclasses for zero, one or two parameters. The generic types only constrain the parameter
 * types to IConvertible and are never stored. The optional description strings default to empty
 * when not given.
 */
using System;

namespace GameCommon.Const
{
    public abstract class KeyBase
    {
        protected KeyBase(int primaryKey)
        {
            PrimaryKey = primaryKey;
        }

        public int PrimaryKey { get; }
    }
    
    public class NoParameterKey : KeyBase
    {
        public NoParameterKey(int primaryKey) : base(primaryKey)
        {
           
        }
    }
    
    public class OneParameterKey<T> : KeyBase where T : IConvertible
    {
        public string ParamDesc { get; }
        public OneParameterKey(int primaryKey, string paramDesc = "") : base(primaryKey)
        {
            ParamDesc = paramDesc;
        }
    }
    
    public class TwoParameterKey<T1,T2> : KeyBase where T1 : IConvertible where T2: IConvertible
    {
        public string ParamDesc1 { get; }
        public string ParamDesc2 { get; }
        public TwoParameterKey(int primaryKey,string paramDesc1 = "",string paramDesc2 = "") : base(primaryKey)
        {
            ParamDesc1 = paramDesc1;
            ParamDesc2 = paramDesc2;
        }
    }
}
