/*
 * Base for per-player modules: a ClientPlayer binds itself as master, and InitFromData
 * deserializes the module's BSON document into Data. The remaining virtual hooks are empty for
 * subclasses to override. Timer, Event, GetMeta and SendGameMsg all forward to the bound player.
 * The non-generic PlayerMetaBase uses DummyData, seals InitFromData as a no-op so no document is
 * deserialized, and hides Data behind a property that is never assigned.
 */
using System.Runtime.CompilerServices;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Timer;
using GameEvent;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace Logic
{
    public abstract class PlayerMetaBase<TData> : IPlayerMeta, IScannable, IRecyclableObject, IMasterBindable
    {
        public void OnBindMaster(object master)
        {
            // Throws InvalidCastException if the master is not a ClientPlayer.
            Player = (ClientPlayer)master;
        }
        
        public virtual void Initialize()
        {
            
        }
        
        public virtual void Reset()
        {
            
        }

        #region Basic

        [BsonIgnore] protected ClientPlayer Player { get; private set; }

        /// <summary>
        /// Timer and Event dereference Player directly, so they throw before binding and after
        /// OnDestroy.
        /// </summary>
        public ITimerManager Timer => Player.Timer;
        public IEventMgr Event => Player.Event;

        #endregion

        [BsonIgnore] protected TData Data { get; private set; }


        #region 库和模块管理
        
        public virtual void OnBeforeInit(BsonDocument data)
        {
            
        }
        
        public virtual void InitFromData(BsonDocument data)
        {
            Data = BsonSerializer.Deserialize<TData>(data);
        }
        
        public virtual void OnInit()
        {
            
        }
        
        public virtual void OnPostInit()
        {
            
        }

        public virtual void OnDayUpdate(long now)
        {
        }

        public virtual void OnWeekUpdate(long now)
        {
            
        }


        public virtual void OnDestroy()
        {
            // Clearing Player turns GetMeta and SendGameMsg into no-ops; overrides that unregister
            // elsewhere still call this base so these steps run.
            Player?.Event.UnregisterEvent(this);
            Player = null;
        }

        #endregion

        #region 大管家

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetMeta<T>() where T : class, IPlayerMeta
        {
            return Player?.GetMeta<T>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void SendGameMsg(IMessage msg)
        {
            Player?.SendGameMsg(msg);
        }

        #endregion
    }

    public class DummyData
    {
    }

    public abstract class PlayerMetaBase : PlayerMetaBase<DummyData>
    {
        #region sealed override

        /// <summary>
        /// Hides the inherited Data, and nothing assigns it, so it stays null.
        /// </summary>
        [BsonIgnore] protected new DummyData Data { get; private set; }

        public sealed override void OnBeforeInit(BsonDocument data)
        {
            base.OnBeforeInit(data);
        }

        /// <summary>
        /// Left empty so the incoming document is never deserialized into DummyData.
        /// </summary>
        public sealed override void InitFromData(BsonDocument data)
        {
        }

        #endregion
    }
}
