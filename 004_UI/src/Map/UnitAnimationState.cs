namespace Map
{
	/// <summary>
	/// 动画表现执行动作
	/// </summary>
	public enum UnitAnimationState
	{
		/// <summary>
		/// 无状态无表现状态
		/// </summary>
		None = 0,
		/// <summary>
		/// 站立
		/// </summary>
		Idle,
		/// <summary>
		/// 行走
		/// </summary>
		Move,
		/// <summary>
		/// 奔跑
		/// </summary>
		Run,
		/// <summary>
		/// 攻击
		/// </summary>
		Attack,
		/// <summary>
		/// 工作
		/// </summary>
		Work,
		/// <summary>
		/// 死亡
		/// </summary>
		Dead,
		/// <summary>
		/// 起步
		/// </summary>
		MoveStart,
		/// <summary>
		/// 停止
		/// </summary>
		MoveEnd,
		/// <summary>
		/// 起身死亡
		/// </summary>
		Rise,
		/// <summary>
		/// Skill cast; UnitAnimationHelper plays idle for it by default.
		/// </summary>
		Skill,
	}
}
