/*
 * Owns every player meta component. The constructor takes one pooled instance of each IPlayerMeta
 * subtype, binds it to this player and stores it by name, keeping insertion order, and by type.
 * InitFromData reads the entity data as a BSON document and gives each meta the sub-document under
 * its name, then sets G.CityID and G.ServerID and runs every OnPostInit in a second pass, so
 * post-init code can read any meta's data. OnDestroy tears the metas down in reverse order and
 * returns them to the pool, and day and week updates reach each meta with exceptions caught per
 * meta.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using alteria;
using GameCommon;
using GameEvent;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using GARBEZO;
using GARBEZO.Collections;

namespace Logic
{
    public class ClientPlayer : ClientEntity, IComponentProvider<IPlayerMeta>, IScannable
    {
        /// <summary>
        /// The insertion order of this map sets the init order, and its reverse sets the destroy
        /// order.
        /// </summary>
        GARBEZO.Collections.OrderedDictionary<string, IPlayerMeta> mMetas = new GARBEZO.Collections.OrderedDictionary<string, IPlayerMeta>();
        /// <summary>
        /// Holds the same objects as mMetas, keyed by concrete type for GetMeta&lt;T&gt; and
        /// GetComponent(Type).
        /// </summary>
        Dictionary<Type, IPlayerMeta> mMetasByType = new Dictionary<Type, IPlayerMeta>();

        public ClientPlayer()
        {
            D.I?.Info("ClientPlayer");
            Singleton<SdkManager>.Instance.TraceApplicationLog("ClientPlayer_New", null);
            Singleton<TgsHelper>.Instance.CancelAllNotifications();
            foreach (var metaInfo in Singleton<TypeManager>.Instance.CollectSubtypes(typeof(IPlayerMeta), true))
            {
                var metaName = metaInfo.name;
                var metaType = metaInfo.type;
                var metaObj = Singleton<GameCommon.Pool.RecyclableObjectPool>.Instance.Get(metaType) as IPlayerMeta;
                // A meta is bound to this player before Initialize runs, so Initialize can already
                // reach its master.
                if (metaObj is IMasterBindable bindable)
                {
                    bindable.OnBindMaster(this);
                }

                if (metaObj is GameCommon.Pool.IRecyclableObject recyclableObject)
                {
                    recyclableObject.Initialize();
                }

                // If a later subtype has the same name or type, it replaces the earlier entry in
                // that map.
                mMetas[metaName] = metaObj;
                mMetasByType[metaType] = metaObj;
            }
        }

        /// <summary>
        /// 当前的城市ID
        /// </summary>
        public long CityID => GetMeta<SceneMeta>().CityID;

        /// <summary>
        /// 当前服务器ID
        /// </summary>
        public int ServerID => GetMeta<BasicMeta>().ServerID;

        public GameCommon.Timer.ITimerManager Timer => G.Timer;
        public IEventMgr Event => EventMgr.I;

        /// <summary>
        /// 用指定的类型查询已经存在的 <see cref="IPlayerMeta"/> 的组件, 如果不存在则返回 <c>null</c>.
        /// </summary>
        /// <param name="type">组件类型</param>
        /// <returns>查询到的组件, 或为 <c>null</c></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPlayerMeta GetComponent(Type type)
        {
            return mMetasByType.GetValueOrDefault(type);
        }

        /// <summary>
        /// 用组件名称查询已经存在的 <see cref="IPlayerMeta"/> 的组件, 如果不存在则返回 <c>null</c>.
        /// </summary>
        /// <param name="name">组件名称</param>
        /// <returns>查询到的组件, 或为 <c>null</c></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPlayerMeta GetComponent(string name)
        {
            return mMetas.GetValueOrDefault(name);
        }

        /// <summary>
        /// 用指定的类型查询已经存在的 <see cref="IPlayerMeta"/> 的组件, 如果不存在则返回 <c>null</c>.
        /// </summary>
        /// <typeparam name="T">组件类型</typeparam>
        /// <returns>查询到的组件, 或为 <c>null</c></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T GetMeta<T>() where T : class, IPlayerMeta
        {
            // The lookup is keyed by the exact registered type, so asking for a base class or
            // interface returns null.
            return mMetasByType.GetValueOrDefault(typeof(T)) as T;
        }

        /// <summary>
        /// 用组件名称查询已经存在的 <see cref="IPlayerMeta"/> 的组件, 如果不存在则返回 <c>null</c>.
        /// </summary>
        /// <param name="name">组件名称</param>
        /// <returns>查询到的组件, 或为 <c>null</c></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPlayerMeta GetMeta(string name)
        {
            return mMetas.GetValueOrDefault(name);
        }
        
        public override void InitFromData(byte[] entityData)
        {
            G.Player = this;

            // Null data becomes an empty document, so every meta is still initialized, with empty
            // data.
            var redom = entityData != null
                ? BsonSerializer.Deserialize<BsonDocument>(entityData)
                : new BsonDocument();

            foreach (var meta in mMetas)
            {
                redom.TryGetValue(meta.Key, out var metaData);
                // A missing key gives that meta an empty document. A value that is not a document,
                // such as an array, is logged and that meta skips all three init calls.
                if (metaData == null)
                {
                    metaData = new BsonDocument();
                }

                var obj = meta.Value;
                if (metaData is BsonDocument bsonDocument)
                {
                    obj.OnBeforeInit(bsonDocument);
                    obj.InitFromData(bsonDocument);
                    obj.OnInit();
                }
                else
                {
                    D.I?.ErrorFormat("InitFromData error: data for meta {0} is not a BsonDocument but a {1}", obj.GetType(), metaData.GetType());
                }
            }

            // This runs after every meta is initialized because CityID and ServerID are read from
            // SceneMeta and BasicMeta.
            G.CityID = CityID;
            G.ServerID = GetMeta<BasicMeta>().ServerID;

            // OnPostInit runs in a separate pass so each meta sees all the others already loaded.
            foreach (var meta in this.mMetas.Values)
            {
                meta.OnPostInit();
            }
            
            Singleton<SdkManager>.Instance.TraceApplicationLog("ClientPlayer_Inited", null);
            EventMgr.I.FireEvent(TEventType.ClientPlayerCreated);
            D.I?.Info("ClientPlayerCreated");
        }

        public override void OnDestroy()
        {
            // The event fires before teardown, so listeners can still read the metas.
            EventMgr.I.FireEvent(TEventType.ClientPlayerDestroyed);

            // Metas are torn down in the reverse of creation order: each gets OnDestroy, then
            // Reset if it is recyclable, then goes back to the pool.
            foreach (var (_, meta) in mMetas.Reversed)
            {
                meta.OnDestroy();
                if (meta is GameCommon.Pool.IRecyclableObject recyclableObject)
                {
                    recyclableObject.Reset();
                }
                
                Singleton<GameCommon.Pool.RecyclableObjectPool>.Instance.Return(meta);
            }

            G.Player = null;
            G.CityID = 0;

            // Once the maps are null, any later GetMeta, GetComponent or update call on this
            // player throws a NullReferenceException.
            mMetas = null;
            mMetasByType = null;
            base.OnDestroy();
        }
        
        public void OnDayUpdate()
        {
            D.I?.Info("OnDayUpdate");
            
            // Every meta receives the same timestamp for this day change.
            var now = GameTime.Time;
            foreach (var meta in mMetas.Values)
            {
                // An exception in one meta is logged and the remaining metas are still updated.
                try
                {
                    meta.OnDayUpdate(now);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("OnDayUpdate error: {0}", e);
                }
            }
        }

        public void OnWeekUpdate()
        {
            D.I?.Info("OnWeekUpdate");
            
            // The week update works the same way as the day update: one shared timestamp, and
            // exceptions caught per meta.
            var now = GameTime.Time;
            foreach (var meta in mMetas.Values)
            {
                try
                {
                    meta.OnWeekUpdate(now);
                }
                catch (Exception e)
                {
                    D.I?.ErrorFormat("OnWeekUpdate error: {0}", e);
                }
            }
        }
    }
}
