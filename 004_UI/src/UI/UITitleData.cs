namespace UI
{
    /// <summary>
    /// 名字跟随图标界面数据
    /// </summary>
    public class UITitleData
    {
        /// <summary>
        /// 标题名
        /// </summary>
        public string title;
    }
}
