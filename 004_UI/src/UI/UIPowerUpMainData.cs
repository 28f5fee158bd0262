namespace UI {
    /// <summary>
    /// 变强中心打开界面参数
    /// </summary>
    public class UIPowerUpMainData : UIData {
        /// <summary>
        /// 打开的类型 0默认打开主城 > 1 船长勋章  3 机甲加成 4城市改良 5 搜索顺位
        /// </summary>
        public int ShowType;
    }
}
