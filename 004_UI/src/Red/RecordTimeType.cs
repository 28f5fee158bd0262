namespace Red
{
	/// <summary>
	/// 记录枚举
	/// </summary>
	public enum RecordTimeType
	{
		Login,                    // 登录时间
		Day,                      // 每日
		Week,                     // 每周
		Month,                    // 每月
		Forever,                  // 永久
		Dynamic,                  // 自定义
	}
}
