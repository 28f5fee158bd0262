namespace UI
{
    /// <summary> 引导不会全屏遮罩、可以点击弹窗按钮等 </summary>
    public class GuideCustomData : CustomData
    {
        /// <summary>标记该界面为引导 (引导遮罩不会出现在该界面)</summary>
        public bool isGuide = false;
        /// <summary>任意情况引导界面打断引导 并向服务器提交信息 (调试性质功能) 引导界面关闭过程中有弹窗出现时 认为弹窗非引导界面 视为引导打断</summary>
        public bool isBreak = false;
        /// <summary>额外内容</summary>
        public int guideExtra = 0;
        /// <summary>额外内容</summary>
        public string guideExtraData = null;
    }
}
