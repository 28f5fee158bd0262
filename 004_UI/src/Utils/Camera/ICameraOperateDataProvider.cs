/*
 * A camera input source that can be enabled or disabled; it gives start and current positions, a
 * nullable delta, pinch and twist, and a Use call.
 */
using UnityEngine;

namespace Utils.Camera
{
    /// <summary>
    /// 镜头操作数据提供者
    /// </summary>
    public interface ICameraOperateDataProvider
    {
        bool IsEnabled { get; }

        void Enable();

        void Disable();

        Vector2 StartPosition { get; }

        Vector2 Position { get; }

        Vector2? Delta { get; }

        float? Pinch { get; }

        float? Twist { get; }

        void Use();
    }
}
