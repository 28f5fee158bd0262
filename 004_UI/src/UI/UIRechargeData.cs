/*
 * Recharge panel input: a mall type and an optional pack config ID.
 */
namespace UI
{
    public class UIRechargeData : UIData
    {
        public int mallType;
        
        //如果从礼包解锁打开，则带上礼包cfgID
        public int packCfgID;
    }
}
