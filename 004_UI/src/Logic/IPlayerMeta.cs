/*
 * Declares the lifecycle a pooled, scannable player data module implements: loading from a BSON
 * document, init stages, destruction, and daily and weekly ticks that receive the current time.
 */
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO;

namespace Logic
{
	public interface IPlayerMeta : IScannable, IRecyclableObject
	{
		/// <summary>
		/// 在InitFromData前调用， 用于打开临时开关从旧数据里读取数据以及进行数据搬迁
		/// </summary>
		/// <param name="data"></param>
		void OnBeforeInit(BsonDocument data);
		void InitFromData(BsonDocument data);
		void OnInit();
		// OnPostInit要确保只会调用一遍
		void OnPostInit();
		void OnDestroy();
		void OnDayUpdate(long now);
		void OnWeekUpdate(long now);
	}
}
