/*
 * Base class for game states, which manage plugins and run the enter and exit sequence. Enter runs
 * the subclass hook and then starts an async callback on the previous state, bound to a token this
 * state owns. Exit notifies the next state, cancels that token, removes every plugin, resets
 * prepare progress and then runs the subclass hook. Disconnect and reconnect cancel the token and
 * let each plugin decide whether it stays. Prepare progress is raised as an event for loading
 * displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameEvent;
using GARBEZO;
using UnityEngine;

namespace GameState
{
    public abstract class GSBase : IGState
    {
        private float mPrepareProgress;
        private CancellationTokenSource mCts;

        /// <summary>
        /// Holds at most one plugin per concrete type, in the order they were added.
        /// </summary>
        private readonly List<IGStatePlugin> Plugins = new List<IGStatePlugin>();

        protected GSBase(int id, Type initialUIType)
        {
            ID = id;
            InitialUIType = initialUIType;
        }

        public int ID { get; }
        public Type InitialUIType { get; }


        /// <summary>
        /// Setting a value approximately equal to the current one does nothing, so listeners hear
        /// only real changes; for example, setting 1 twice fires the event once.
        /// </summary>
        public float PrepareProgress
        {
            get => mPrepareProgress;
            set
            {
                if (Mathf.Approximately(mPrepareProgress, value)) return;
                mPrepareProgress = value;
                OnPrepareProgressChanged?.Invoke(mPrepareProgress);
            }
        }

        public event Action<float> OnPrepareProgressChanged;

        /// <summary>
        /// The default state needs no preparation, so it reports full progress and succeeds at
        /// once.
        /// </summary>
        public virtual UniTask<bool> Prepare(CancellationToken token)
        {
            PrepareProgress = 1f;
            return UniTask.FromResult(true);
        }

        /// <summary>
        /// The previous state's OnEnterAfter runs fire-and-forget; its token is cancelled when this
        /// state exits or disconnects.
        /// </summary>
        public void Enter(IGState fromState)
        {
            EnterImpl(fromState);

            if (fromState is IChangeGameStateListener fromListener)
            {
                mCts ??= new CancellationTokenSource();
                fromListener.OnEnterAfter(this, mCts.Token).Forget();
            }
        }

        /// <summary>
        /// The next state is notified before plugins are cleared and before ExitImpl runs, and
        /// progress returns to 0 so a later Prepare starts from zero.
        /// </summary>
        public void Exit(IGState toState)
        {
            if (toState is IChangeGameStateListener toListener)
            {
                toListener.OnExitBefore(this);
            }

            CancelCts();

            ClearPlugins();

            PrepareProgress = 0f;
            ExitImpl(toState);
        }

        protected abstract void EnterImpl(IGState fromState);
        protected abstract void ExitImpl(IGState toState);

        public void OnDisconnected(bool silent)
        {
            CancelCts();
            DisconnectPlugins(silent);
            OnDisconnectedImpl(silent);
        }

        /// <summary>
        /// Plugins are given their reconnect decision before the subclass's async reconnect runs.
        /// </summary>
        public async UniTask<bool> OnReconnected(bool silent, CancellationToken token)
        {
            ReconnectPlugins(silent);
            return await OnReconnectedImplAsync(silent, token);
        }

        public virtual void Destroy() { }

        protected virtual void OnDisconnectedImpl(bool silent) { }

        /// <summary>
        /// Returns false by default; subclasses override this to report their own reconnect result.
        /// </summary>
        protected virtual UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token)
        {
            return UniTask.FromResult(false);
        }

        /// <summary>
        /// The field is cleared before Cancel so a callback run by the cancellation does not find
        /// the old source, and a new one can be created later.
        /// </summary>
        private void CancelCts()
        {
            if (mCts == null) return;
            var lastCts = mCts;
            mCts = null;
            lastCts.Cancel();
            lastCts.Dispose();
        }


        /// <summary>
        /// Duplicate types are rejected; a data-holding plugin must accept the data, and any plugin
        /// must return true from Prepare, before it is added and entered.
        /// </summary>
        public void AddPlugin<T>(object data = null) where T : IGStatePlugin, new()
        {
            if (HasPlugin<T>())
            {
                D.I?.ErrorFormat($"{GetType().Name} already has plugin {typeof(T).Name}");
                return;
            }

            var plugin = new T { Master = this };
            var holder = plugin as IDataHolder;
            if (holder != null)
            {
                if (holder.ValidateInputData(data))
                {
                    holder.AssignData(data);
                }
                else
                {
                    D.I?.DebugFormat("plugin {0} preparation failed, data is invalid", typeof(T).Name);
                    return;
                }
            }

            if (!plugin.Prepare())
            {
                // Data already assigned is dropped when Prepare fails, so a rejected plugin holds
                // no data.
                holder?.DropData();
                D.I?.DebugFormat("plugin {0} preparation failed, not adding to {1}", typeof(T).Name, GetType().Name);
                return;
            }

            Plugins.Add(plugin);
            plugin.Enter();
            OnPluginEnter(plugin);

            D.I?.DebugFormat("Added plugin {0} to {1}", typeof(T).Name, GetType().Name);
        }

        public void RemovePlugin<T>() where T : IGStatePlugin
        {
            var plugin = FindPlugin<T>();
            if (plugin != null)
            {
                RemovePlugin(plugin, GsStatePluginExitReason.MANUAL);
            }
            else
            {
                D.I?.ErrorFormat($"{GetType().Name} does not have plugin {typeof(T).Name}");
            }
        }

        public void RemovePlugin(IGStatePlugin plugin)
        {
            RemovePlugin(plugin, GsStatePluginExitReason.MANUAL);
        }

        public bool HasPlugin<T>() where T : IGStatePlugin
        {
            return FindPlugin<T>() != null;
        }

        /// <summary>
        /// Matches the exact runtime type only, so a subclass of T is not found by
        /// FindPlugin&lt;T&gt;.
        /// </summary>
        private IGStatePlugin FindPlugin<T>()
        {
            var type = typeof(T);
            foreach (var plugin in Plugins)
            {
                if (plugin.GetType() == type)
                {
                    return plugin;
                }
            }

            return null;
        }

        /// <summary>
        /// Exit runs before data is dropped, so the plugin can still read its data while exiting.
        /// </summary>
        private void RemovePlugin(IGStatePlugin plugin, GsStatePluginExitReason reason)
        {
            if (!Plugins.Remove(plugin))
            {
                D.I?.ErrorFormat($"{GetType().Name} does not have plugin {plugin.GetType().Name}");
                return;
            }

            plugin.Exit(reason);
            (plugin as IDataHolder)?.DropData();
            OnPluginExit(plugin);

            D.I?.DebugFormat("Removed plugin {0} from {1}", plugin.GetType().Name, GetType().Name);
        }

        private void DisconnectPlugins(bool silent)
        {
            // The index moves on only when a plugin stays, because a removal shifts the next
            // plugin into slot i; a plugin returning true from OnDisconnected is removed.
            for (int i = 0; i < Plugins.Count;)
            {
                var plugin = Plugins[i];
                if (plugin.OnDisconnected(silent))
                {
                    RemovePlugin(plugin, GsStatePluginExitReason.DISCONNECTED);
                }
                else
                {
                    ++i;
                }
            }
        }

        private void ReconnectPlugins(bool silent)
        {
            // The reverse rule of DisconnectPlugins: a plugin returning false from OnReconnected
            // is removed.
            for (int i = 0; i < Plugins.Count;)
            {
                var plugin = Plugins[i];
                if (plugin.OnReconnected(silent))
                {
                    ++i;
                }
                else
                {
                    RemovePlugin(plugin, GsStatePluginExitReason.RECONNECTED);
                }
            }
        }

        private void ClearPlugins()
        {
            // Each removal shifts the list down, so slot 0 is removed until the list is empty.
            for (int i = 0; i < Plugins.Count;)
            {
                var plugin = Plugins[i];
                RemovePlugin(plugin, GsStatePluginExitReason.CLEANUP);
            }
        }

        protected virtual void OnPluginEnter(IGStatePlugin plugin)
        {
        }

        protected virtual void OnPluginExit(IGStatePlugin plugin)
        {
        }
    }
}
