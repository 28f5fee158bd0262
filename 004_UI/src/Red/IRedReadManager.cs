/*
 * Red point read tracking: read, record and clear operations, each keyed by a red point type and a
 * parameter.
 */
using UnityEngine.Assertions;

namespace Red
{
	public interface IRedReadManager
	{
		void Read(RedPointType readPointType, RedPointParamBase param);
		void Record(RedPointType readPointType, RedPointParamBase param);
		void Clear(RedPointType readPointType, RedPointParamBase param);
	}
}
