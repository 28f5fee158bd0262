/*
 * An init-only UIData payload: barrack type, soldier type (default 1), and a reason string
 * (default empty).
 */
namespace UI
{
    public class UISoldierBarrackData: UIData
    {
        public UISoldierBarrackType SoldierBarrackType { get; init; }
        
        public int SoldierType { get; init; } = 1;
        
        public string Reason { get; init; } = string.Empty;
    }
}
