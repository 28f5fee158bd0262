namespace Red
{
	/// <summary>
	/// None means no result, not a pass.
	/// </summary>
	public enum ConditionResult
	{
		None = 0, // 无效值
		Pass = 1, // 通过
		Interrupt = 2, // 打断
	}
}
