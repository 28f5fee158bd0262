/*
 * Reports success on the first update, the same as ConditionTask.
 */
using GameCommon.Cfg;

namespace UI.Guide.Condition
{
	public class QuestCondition : ConditionTask
	{
		protected override void OnStart()
		{
			guideStatus = TaskStatus.None;
		}

		protected override void OnUpdate()
		{
			guideStatus = TaskStatus.Success;
		}
	}
}
