/*
 * Hands out 64-bit IDs that pack a per-second counter in the low 18 bits, the server ID in the
 * next 14 bits and the Unix second in the top 32 bits. SetServerID should run first, because
 * _serverID starts at 0 and GenerateId reads it as it stands. A lock serializes generation, so
 * concurrent callers never share a counter value within one second.
 */
using System;
using GARBEZO;

namespace GameCommon
{
    /**
     * ID生成器
     * id(64位) = idCounter(18位) | serverID(14位) | timestamp(32位)
     */
    public class IdGenerater : Singleton<IdGenerater>
    {
        private const int CounterBits = 18;
        private const uint MaxCounterInSecond = (1u << CounterBits) - 1;
        private uint _serverID;
        private uint _idCounter;
        private uint _lastIdTime;
        private readonly object _locker = new();

        public IdGenerater()
        {
            _lastIdTime = 0;
            _idCounter = 0;
        }

        public void SetServerID(int serverID)
        {
            _serverID = (uint)serverID;
            const int maxServerID = (1 << 14) - 1;
            // IDs of 16383 and above are rejected, so the largest accepted ID is 16382.
            if (serverID >= maxServerID)
            {
                D.I?.Error($"serverID: {serverID} is too large, should be less than {maxServerID}", true);
                throw new Exception($"serverID: {serverID} is too large, should be less than {maxServerID}");
            }
        }

        private uint NowSecond()
        {
            return Convert.ToUInt32(new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds());
        }

        public long GenerateId()
        {
            lock (_locker)
            {
                var t = NowSecond();
                // A clock going backwards is logged and the last second is kept, so the counter
                // continues within that second.
                if (t < _lastIdTime)
                {
                    D.I?.Error($"NowSecond: {t} less {_lastIdTime}", true);
                    t = _lastIdTime;
                }

                // A new second resets the counter to 0, so the first ID of each second has counter
                // 0.
                if (t != _lastIdTime)
                {
                    _lastIdTime = t;
                    _idCounter = 0;
                }
                else
                {
                    _idCounter++;
                    if (_idCounter > MaxCounterInSecond)
                    {
                        // The counter is held at its maximum, so every further call in the same
                        // second throws until the clock moves on.
                        _idCounter = MaxCounterInSecond;
                        throw new Exception("ID count per second overflow"); // 1秒内创建超过了最大数量
                    }
                }

                // With counter 2, server 5 and second 100: 2 + (5 << 18) + (100 << 32) = 2 +
                // 1310720 + 429496729600 = 429498040322.
                return 0 | // 保留第一位 符合微软规范
                       _idCounter |
                       (long)_serverID << CounterBits |
                       (long)t << (CounterBits + 14);
            }
        }
    }
}
