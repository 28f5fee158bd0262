using GameCommon.Gift;
using Framework;
using UnityEngine.UI;

namespace GameState
{
    /// <summary>
    /// GState 的插件接口
    /// </summary>
    public interface IGStatePlugin
    {
        /// <summary>
        /// 插件的唯一数据接口，任何 外部访问 都必须经由此通道
        /// </summary>
        IGState Master { init; }

        /// <summary>
        /// 准备阶段，对于前一个状态中启用的插件，宿主会调用强制退出，并实时触发休眠后的插件加载
        /// </summary>
        /// <returns>是否允许切入下一个状态</returns>
        bool Prepare();

        /// <summary>
        /// 正式进入目标状态
        /// </summary>
        void Enter();

        /// <summary>
        /// 目标状态退出
        /// </summary>
        /// <param name="reason">退出插件的原因</param>
        void Exit(GsStatePluginExitReason reason);

        /// <summary>
        /// 在 GState 进入断线状态的时候会调用【只会调用一次】
        /// </summary>
        /// <returns>返回 allSilent 的 且运算支持合法性。
        /// allSilent 指示 plugin 是否 静默 处理断线处理，若具备弹窗等抢占式操作 或者 需要阻塞当前阶段 → 则应返回 false</returns>
        bool OnDisconnected(bool silent);

        /// <summary>
        /// 在底层弹窗后经过用户确认连接成功时回调【只会调用一次】
        /// </summary>
        /// <returns>返回 allSilent 的 且运算支持合法性。
        /// allSilent 指示 plugin 是否 静默 处理断线处理，若具备弹窗等抢占式操作 或者 需要阻塞当前阶段 → 则应返回 false</returns>
        bool OnReconnected(bool silent);
    }
}
