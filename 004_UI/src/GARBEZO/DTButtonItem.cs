/*
 * Plain data: a description, fixed value or value function, and self-receiving callback.
 */
using System;

namespace GARBEZO
{
    public class DTButtonItem
    {
        public string Description;
        
        
        public object Value;
        public Func<object> valueFunc;

        public Action<DTButtonItem> Callback;
    }
}
