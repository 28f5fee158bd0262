/*
 * Condition check that may change a red count through ref and returns a ConditionResult.
 */
namespace Red
{
	public interface IRedPointCondition
	{
		ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount);
	}
}
