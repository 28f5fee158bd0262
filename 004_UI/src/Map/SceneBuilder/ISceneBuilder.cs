/*
 * Scene builder contract: reports its scene mode and lists the scene system types that go with it.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;

namespace Map.SceneBuilder
{
	public interface ISceneBuilder:IScannable
	{
		SceneMode SceneMode();
		IReadOnlyCollection<Type> GetSceneSystemTypes();
	}
}
