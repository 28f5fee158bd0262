/*
 * Holds one purchase request: config type, config id, price id, a long id and extra gift info.
 * Every setter is private, so the values are fixed once by the constructor.
 */
using alteria;

namespace GARBEZO
{
    public class BuyProductExtension
    {
        //配置表类型
        public int CfgType
        {
            get;
            private set;
        }
        //配置表ID
        public int CfgId
        {
            get;
            private set;
        }
        //价格表ID
        public string PriceId
        {
            get;
            private set;
        }

        public long Id
        {
            get;
            private set;
        }

        public BuyGiftExtraInfo ExtraInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// No argument is checked, so a null priceId or extraInfo is stored as given.
        /// </summary>
        public BuyProductExtension(int cfgType, int cfgId, string priceId, long id, BuyGiftExtraInfo extraInfo)
        {
            CfgType = cfgType;
            CfgId = cfgId;
            PriceId = priceId;
            Id = id;
            ExtraInfo = extraInfo;
        }
    }
}
