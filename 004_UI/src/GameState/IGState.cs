using Cysharp.Threading.Tasks;
using System;
using System.Threading;

namespace GameState
{
    /// <summary>
    /// 游戏状态的接口
    /// </summary>
    public interface IGState
    {
        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// 状态的ID
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 初始 UI，生成有延时
        /// 切换状态时由底层准备完成，但状态中的逻辑必须可以同步生成它
        /// </summary>
        Type InitialUIType { get; }
        
        /// <summary>
        /// 准备阶段，包括进度条处理等
        /// </summary>
        /// <returns>不为null，则直接切换到该状态</returns>
        UniTask<bool> Prepare(CancellationToken token);

        /// <summary>
        /// 准备阶段进度条进度，含调用事件【OnPrepareProgressChanged】
        /// </summary>
        float PrepareProgress { get; set; }

        /// <summary>
        /// 准备阶段进度条进度变化事件，volumn 为进度变化的百分比，不变化时为负数
        /// </summary>
        event Action<float /*porgress volume if positive*/> OnPrepareProgressChanged;
        
        /// <summary>
        /// 进入场景，此事件必须在 UnityScene 显示前回调
        /// </summary>
        void Enter(IGState fromState);

        /// <summary>
        /// 退出场景，此事件必须在 UnityScene 隐藏后回调
        /// </summary>
        void Exit(IGState toState);

        /// <summary>
        /// 自动断线时回调，重连后回调 <OnReconnected>
        /// silent = true 指底层不弹出断线重连对话框
        /// </summary>
        void OnDisconnected(bool silent);

        /// <summary>
        /// 自动断线重连成功后回调
        /// silent = true 指底层不弹出断线重连对话框
        /// </summary>
        UniTask<bool> OnReconnected(bool silent, CancellationToken token);

        /// <summary>
        /// Destroy the state; this is separate from Exit.
        /// </summary>
        void Destroy();

        /// <summary>
        /// 添加插件
        /// </summary>
        /// <param name="data">附带数据</param>
        /// <typeparam name="T">目标插件</typeparam>
        void AddPlugin<T>(object data = null) where T : IGStatePlugin, new();

        /// <summary>
        /// 卸载 宿主 上目标类型的插件【首个】
        /// </summary>
        /// <typeparam name="T">目标插件类型（若继承，用基类是否等于T来判定）</typeparam>
        void RemovePlugin<T>() where T : IGStatePlugin;

        /// <summary>
        /// 卸载 宿主 上目标插件【首个】
        /// </summary>
        void RemovePlugin(IGStatePlugin plugin);

        /// <summary>
        /// 宿主 是否已经拥有目标类型插件
        /// </summary>
        /// <typeparam name="T">目标插件类型（若继承，用基类是否等于T来判定）</typeparam>
        bool HasPlugin<T>() where T : IGStatePlugin;
    }
}
