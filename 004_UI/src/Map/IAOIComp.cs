/*
 * Per-unit AOI component contract: hooks for entering a scene and for changing sea area, and
 * broadcasts of scene or unit messages that skip either the IDs in exceptIDs or the unit itself.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace Map
{
	/**
	* @brief COMP组件 aoi自动更新AOI,广播ＡＯＩ消息
	*/
	public interface IAOIComp
	{
		void OnPostEnterScene();
		void BroadcastAOISceneMessage(IMessage msg, HashSet<long> exceptIDs);
		void BroadcastAOISceneMessageExceptSelf(IMessage msg);
		void BroadcastAOIUnitMessage(long id, IMessage msg, HashSet<long> exceptIDs);
		void BroadcastAOIUnitMessageExceptSelf(long id, IMessage msg);
		void OnSeaAreaChanged(SeaAreaFlag seaArea);
	}
}
