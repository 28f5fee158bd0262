/*
 * Unit builder contract: reports its unit type, looks up a config by type ID, and lists the
 * component types its units use.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;

namespace Map.UnitBuilder
{
	public interface IUnitBuilder:IScannable
	{
		int UnitType();
		IUnitConfigBase GetUnitConfig(int typeid);
		IReadOnlyCollection<Type> GetUnitCompTypes();
	}
}
