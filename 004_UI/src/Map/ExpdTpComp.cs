/*
 * Keeps a teleport point's union, server and scene IDs from its unit info. For a point with no
 * union it also pushes its season config ID into UnionSystem, both at init and again on exit.
 */
using GameCommon;
using GameCommon.Const;
using GameEvent;
using UI;
namespace Map
{
    /// <summary>
    /// 传送阵Component
    /// </summary>
    [Name("ExpdTpComp")]
    public sealed class ExpdTpComp : UnitComp, IExpdTpComp
    {
        private alteria.ExpdTpUnitInfo mExpdTpInfo;

        public long UnionID => mExpdTpInfo.unionID;
        public int ServerID => mExpdTpInfo.expdServerID;
        public long SceneID => mExpdTpInfo.expdSceneID;
        
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);

            mExpdTpInfo = unitInfo.expdTpInfo;

            // 城外传送点特殊代理设置赛季配置ID，保证客户端可以拿到静态配置数据
            if (UnionID == 0)
            {
                GetSystem<UnionSystem>().ExpdSeasonCfgID = mExpdTpInfo.seasonCfgId;
            }
        }

        public override void EnterScene()
        {
            base.EnterScene();
        }

        public override void ExitScene()
        {
            // 城外传送点特殊代理设置赛季配置ID，保证客户端可以拿到静态配置数据
            if (UnionID == 0)
            {
                // This runs before base.ExitScene, so UnionSystem keeps this season ID after the
                // point leaves.
                GetSystem<UnionSystem>().ExpdSeasonCfgID = mExpdTpInfo.seasonCfgId;
            }

            base.ExitScene();
        }
    }
}
