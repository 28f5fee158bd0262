namespace UI
{
    /// <summary>
    /// 界面数据
    /// </summary>
    public class UIPackPopUpData : UIData
    {
        /// <summary>
        /// 礼包ID
        /// </summary>
        public long packID;
    }
}
