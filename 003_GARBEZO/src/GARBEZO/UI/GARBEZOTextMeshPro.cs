/*
 * A TextMeshPro whose getter treats the stored string as a localization key and returns
 * LocalizationMgr's result with "\n" turned into newlines. The setter stores the raw value, and
 * GARBEZOTextMeshProUGUI has no members.
 */
using GARBEZO.Localization;
using TMPro;

namespace GARBEZO.UI
{
    /// <summary>
    /// TMP的Text控件在语言转换功能上，并没有做特殊的设置
    /// 只是继承了UnityEngine.UI.Text的部分实现类，并没有继承完，所以只能复用部分配置了
    /// 所以在语言转换上需要给TMP的Text控件定制语言转换功能
    /// </summary>
    public class GARBEZOTextMeshPro : TextMeshPro, ITFWText
    {
        public override string text
        {
            get
            {
                var content = base.text;
                if (!string.IsNullOrEmpty(content))
                {
                    // Translation happens on every read, so the stored value stays the key.
                    content = LocalizationMgr.Get(content);
                    content = content.Replace("\\n", "\n");
                }

                return content;
            }
            set => base.text = value;
        }

        public long AsyncReqId { get; set; } = 0;
    }

    public class GARBEZOTextMeshProUGUI
    {
        // 如果需要在TMP的文字控件上实现一些特殊功能，可以参考TFWText
        // TMP的文字控件和Unity的不同，需要继承TMP的基础类
    }
}
