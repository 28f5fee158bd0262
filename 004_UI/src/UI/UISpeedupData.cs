/*
 * An init-only UIData payload: speed-up type, total time, gem cost per minute, and extra info.
 */
namespace UI
{
    public class UISpeedupData: UIData
    {
        public int SpeedUpType { get; init; }
        
        public long TotalTime { get; init; }
        
        public float GemCostPerMinute { get; init; }
        
        public alteria.SpeedUpExtraInfo ExtraInfo { get; init; }
    }
}
