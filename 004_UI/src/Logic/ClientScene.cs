/*
 * Loads the map scene that belongs to this entity, without blocking, once the entity is set up
 * from its serialized data. The bytes are parsed into MapSceneData, and the scene mode taken from
 * them decides whether the scene becomes G.CurSceneID and G.CurScene. When the load succeeds, the
 * scene's MsgSystem is wired to send its outgoing messages through this entity, and OnSceneCreated
 * is fired. DestroyScene undoes all of this and is shared by re-creation, destruction during a
 * load, and OnDestroy.
 */
using Cysharp.Threading.Tasks;
using Map;
using GARBEZO;
using UnityEngine;

namespace Logic
{
    public class ClientScene : ClientEntity
    {
        /// <summary>
        /// Set in CreateScene and reported again in OnSceneDestroyed; until then it holds the
        /// enum's default.
        /// </summary>
        private alteria.SceneMode mSceneMode;

        public override void InitFromData(byte[] entityData)
        {
            base.InitFromData(entityData);
            // Fire-and-forget: InitFromData returns before the scene exists, and CreateScene
            // catches its own exceptions.
            CreateScene(entityData).Forget();
        }

        private async UniTaskVoid CreateScene(byte[] entityData)
        {
            try
            {
                // A scene already registered under this ID is removed first, which also fires
                // OnSceneDestroyed for it.
                if (GameApp.I.GetModule<MapSceneModule>().HasScene(ID))
                {
                    DestroyScene();
                }

                var  sceneData = GameCommon.ProtoUtility.BytesToMsg(entityData) as alteria.MapSceneData;
                // Missing or unreadable data counts as Map mode.
                mSceneMode          = sceneData?.basicData?.sceneMode ?? alteria.SceneMode.Map;
                // Expd scenes never become current; for other modes the ID is claimed before the
                // await, so it is already set while loading.
                if (mSceneMode != alteria.SceneMode.Expd)
                {
                    G.CurSceneID = ID;
                }

                var scene = await GameApp.I.GetModule<MapSceneModule>().CreateSceneAsync(ID, sceneData);
                if (scene == null)
                {
                    // The early claim is undone only if no other scene took G.CurSceneID during
                    // the load.
                    if (G.CurSceneID == ID)
                    {
                        G.CurSceneID = 0;
                    }

                    return;
                }

                // The entity may have been destroyed during the load; its scene is then removed.
                if (IsDestroyed)
                {
                    DestroyScene();
                    return;
                }

                if (mSceneMode != alteria.SceneMode.Expd)
                {
                    G.CurScene = scene;
                }

                // Outgoing messages from the scene's MsgSystem go through SendSceneMsg.
                scene.GetSystem<MsgSystem>().MessageSendGameDelegate = SendSceneMsg;

                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnSceneCreated, ID, mSceneMode, sceneData.enterPos);
            }
            catch (System.Exception e)
            {
                // Exceptions are logged and not rethrown; as a UniTaskVoid, nothing else observes
                // them.
                D.I?.Error(e.ToString());
            }
        }

        public override void OnDestroy()
        {
            DestroyScene();
            base.OnDestroy();
        }

        private void DestroyScene()
        {
            // With no registered scene this returns at once, so a repeated call fires
            // OnSceneDestroyed only once per loaded scene.
            if (!GameApp.I.GetModule<MapSceneModule>().HasScene(ID))
            {
                return;
            }

            if (G.CurSceneID == ID)
            {
                G.CurSceneID = 0;
            }
            // Checked apart from G.CurSceneID, since each may have been set or cleared on its own.
            if (G.CurScene?.ID == ID)
            {
                // If the current scene is destroyed, set it to null
                G.CurScene = null;
            }

            GameApp.I.GetModule<MapSceneModule>().RemoveScene(ID);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnSceneDestroyed, ID, mSceneMode);
        }

        public void OnSceneMessageNtf(alteria.SceneMessageNtf msg)
        {
            // The lookup uses msg.sceneID, the same ID by which EntityManager found this entity.
            var scene = GameApp.I.GetModule<MapSceneModule>().GetScene(msg.sceneID);
            if (scene == null)
            {
                D.I?.Error($"OnSceneMessageNtf: scene is null");
                return;
            }
            scene.GetSystem<MsgSystem>().OnReceiveMsg(null, msg);
        }
        
        private void SendSceneMsg(GARBEZO.Google.Protobuf.IMessage msg, long arg)
        {
            // Once the entity is destroyed, outgoing scene messages are dropped.
            if (IsDestroyed)
            {
                return;
            }
            Network.NetManager.Instance.Send(msg);
        }
    }
}
