/*
 * Maps condition IDs to shared ConditionTask instances.
 */
using System.Collections.Generic;
using UI.Guide.Condition;

namespace UI.Guide
{
	public class ConditionMgr
	{
		private static Dictionary<int, ConditionTask> m_Conditions = new Dictionary<int, ConditionTask>()
		{
			// 需要创建的类
			{ (int)GuideConditionEnum.FinishQuest, new QuestCondition() },
		};

		public static ConditionTask GetCondition(int id)
		{
			if (m_Conditions.TryGetValue(id, out var condition))
			{
				return condition;
			}

			// Unknown IDs get a new ConditionTask that succeeds on its first update.
			return new ConditionTask();
		}
	}
}
