namespace UI
{
    /// <summary>
    /// 武将抽卡画面的ui数据，view作某些事件驱动且需要记录当前驱动时的状态的时候，使用该数据结构告知一些info。
    /// </summary>
    public class UIHeroLotteryData : UIData
    {
        /// <summary>
        /// 当前选中项的抽卡id
        /// </summary>
        public int selectedDrawCardID;
    }
}
