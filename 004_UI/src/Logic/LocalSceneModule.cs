/*
 * Wraps a scene manager created in OnInit. It exposes scene creation, removal and lookup by ID,
 * and forwards fixed, normal and late update ticks to that manager. It also searches every scene
 * the manager holds for particular units. Both unit lookups walk the manager's scenes in
 * enumeration order, ask each scene's system for a match, and return the first hit or null.
 */
using alteria;
using GameCommon;
using Render;
using Render.Scene;
using GARBEZO;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 本地场景模块
    /// </summary>
    [Order(5)]
    public sealed class LocalSceneModule : Module, IFixedUpdate, IUpdate, ILateUpdate
    {
        /// <summary>
        /// 本地场景管理器
        /// </summary>
        private SceneManager mSceneManager;

        public override bool OnInit()
        {
            // Every other member dereferences this field, so calling any of them before OnInit
            // throws a NullReferenceException.
            mSceneManager = new SceneManager();
            return base.OnInit();
        }

        /// <summary>
        /// 创建场景
        /// </summary>
        /// <param name="id">场景ID</param>
        /// <param name="builder">场景构造器</param>
        /// <param name="data">场景数据</param>
        /// <returns>场景</returns>
        public Scene CreateScene(long id, ISceneBuilder builder, SceneData data)
        {
            return mSceneManager.CreateScene(id, builder, data);
        }

        /// <summary>
        /// 移除场景
        /// </summary>
        /// <param name="id">场景ID</param>
        /// <param name="ignoreISceneLoader">是否忽略场景加载器</param>
        /// <returns>是否移除成功</returns>
        public bool RemoveScene(long id, bool ignoreISceneLoader = false)
        {
            return mSceneManager.RemoveScene(id, ignoreISceneLoader);
        }

        /// <summary>
        /// 获取场景
        /// </summary>
        /// <param name="id">场景ID</param>
        /// <returns>场景</returns>
        public Scene GetScene(long id)
        { return mSceneManager.GetScene(id); }

        public Unit GetNpcUnit(NPCKind kind, int npcCfgID = 0, long linkID = 0)
        {
            // A scene without an NPCSystem yields null through the ?. operator and is skipped. If
            // two scenes both hold a matching unit, the one enumerated first is returned.
            foreach (var scene in mSceneManager.AllScenes)
            {
                var npcSys = scene.GetSystem<NPCSystem>();
                var unit = npcSys?.GetUnit(kind, npcCfgID, linkID);
                if (unit != null)
                    return unit;
            }

            return null;
        }

        public Unit GetGuideCustomerUnit(int cfgID)
        {
            foreach (var scene in mSceneManager.AllScenes)
            {
                // Only scenes that have a ShopTradeSystem are asked for the guide customer; a null
                // from one scene moves the search on to the next.
                var sys = scene.GetSystem<ShopTradeSystem>();
                if (sys != null)
                {
                    var unit = sys.GetGuideCustomer(cfgID);
                    if (unit != null)
                        return unit;
                }
            }

            return null;
        }

        /// <summary>
        /// These tick methods are implemented explicitly, so they can be reached only through their
        /// interfaces, not on the module type.
        /// </summary>
        void IFixedUpdate.FixedUpdate(float deltaTime)
        { mSceneManager.FixedUpdate(deltaTime); }

        void IUpdate.Update(float deltaTime)
        { mSceneManager.Update(deltaTime); }

        void ILateUpdate.LateUpdate(float deltaTime)
        { mSceneManager.LateUpdate(deltaTime); }
    }
}
