/*
 * Adapts a component provider into an INumericOwner: each init-value query fetches the component
 * registered under mCompName at call time, with no caching, and forwards the query to that
 * component's own GetNumericInitVal.
 */
namespace GameCommon.Numeric
{
    /// <summary>
    /// 容器通过 mCompName 获取组件作为 NumericOwner
    /// </summary>
    public class ComponentProviderNumericOwner : INumericOwner
    {
        private IComponentProvider<object> mComponentProvider;
        private string mCompName;

        public long GetNumericInitVal(long numericType)
        {
            var comp = mComponentProvider.GetComponent(mCompName);
            return (comp as INumericOwner).GetNumericInitVal(numericType);
        }

        public ComponentProviderNumericOwner(IComponentProvider<object> componentProvider, string compName)
        {
            mComponentProvider = componentProvider;
            mCompName = compName;
        }
    }
}
