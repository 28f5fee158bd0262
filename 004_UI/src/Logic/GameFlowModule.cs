/*
 * Abstract base for framework modules that follow the game flow. It adds an async startup step and
 * player lifecycle hooks for player created, server lost, player destroyed and player refreshed.
 * Each hook does nothing by default, so subclasses override only the hooks they need.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Framework;
using GameEvent;
using GameState;
using GARBEZO;
using UI;
using UI.Guide;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 基于游戏流程的FW模块（如状态机） 
    /// </summary>
    public abstract class GameFlowModule : Module
    {
        public virtual async UniTask<bool> StartupAsync(CancellationToken cancellationToken)
        {
            return await UniTask.FromResult(true);
        }

        public virtual void Abort()
        {
        }
        
        public virtual async UniTask OnPlayerCreatedAsync(bool isReconnected, CancellationToken cancellationToken)
        {
            await UniTask.CompletedTask;
        }

        public virtual void OnLoseServer() { }

        public virtual void OnPlayerDestroyed(bool silent) { }

        public virtual void OnPlayerRefresh() { }
    }
}
