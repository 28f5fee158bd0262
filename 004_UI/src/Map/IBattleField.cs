using System.Collections.Generic;
using alteria;
using UnityEngine;

namespace Map
{
	/// <summary>
	/// 和显示层联动的战场体
	/// </summary>
	public interface IBattleField
	{
		/// <summary>
		/// Must finish before BattleStart is called.
		/// </summary>
		System.Threading.Tasks.Task InitAsync();
		void BattleStart();
		void BattleEnd();
		/// <summary>
		/// 战斗没结束返回true, 结束返回false
		/// </summary>
		/// <returns></returns>
		bool RoundBattle();
		void Destroy();
		/// <summary>
		/// IDs of the units that take part in the replay.
		/// </summary>
		List<long> ReplayUnitIds { get; }
		long AttackerBaseDamage { get; }
		long DefenderBaseDamage { get; }
		/// <summary>
		/// Per-side results, read once the battle is over.
		/// </summary>
		ReplayFightBattleResultInfo AttackerBattleResultInfos { get; }
		ReplayFightBattleResultInfo DefenderBattleResultInfos { get; }
		
		/// <summary>
		/// Looks up a member of this battle by unit ID.
		/// </summary>
		Unit GetUnit(long unitId);
		
		/// <summary>
		/// Result from the point of view of the attacker side.
		/// </summary>
		bool IsWin { get; }
		/// <summary>
		/// 通过unitId获取战斗单位显示索引
		/// </summary>
		/// <param name="unitId"></param>
		/// <returns></returns>
		int GetShowIndex(long unitId);
		/// <summary>
		/// 通过unitId获取战斗单位战斗索引
		/// </summary>
		/// <param name="unitId"></param>
		/// <returns></returns>
		int GetBattleIndex(long unitId);
		/// <summary>
		/// 获取unitId的基础伤害
		/// </summary>
		/// <param name="unitId"></param>
		/// <returns></returns>
		long BaseDamage(long unitId);
		
		/// <summary>
		/// 获取战场成员数量
		/// </summary>
		/// <returns></returns>
		int MemberCount();
		
		/// <summary>
		/// 每波战斗会跟新坐标
		/// </summary>
		/// <param name="unitId"></param>
		/// <param name="position"></param>
		void UpdatePosition(int unitId, Vector3 position);
		
		int MaxRoundCount { get; }
		
		int RoundCount { get; }
	}
}
