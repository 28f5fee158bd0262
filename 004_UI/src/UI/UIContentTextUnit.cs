/*
 * Chat message widget that shows plain text in a rich-text label, taken either from a user-defined
 * chat info or from a text payload with an optional translation appended. OnLoad caches the label,
 * its LayoutElement and the max-width component, all on the widget's root object. Both Refresh
 * overloads reduce their input to one string and hand it to RefreshPlayerMessageWidget, which
 * measures the text unwrapped and switches to wrapping at the maximum width only when the text is
 * too wide. The Show and Hide of both interfaces forward to the widget's own Show and Hide.
 */
using UI;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TGS.Chat;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentTextUnit.prefab")]
	public class UIContentTextUnit : UIWidget,IContentUIBase,IUserDefineContentUIBase
	{
		private GARBEZORichText labTxt;
		private UnityEngine.UI.LayoutElement labLayoutElement;

		private UIChatMaxLayout mChatMaxLayout;

		public UIChatMaxLayout ChatMaxLayout
		{
			get { return mChatMaxLayout; }
		}

		public UIContentTextUnit()
		{
		}

		public UIContentTextUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			labTxt = UIHelper.GetComponent<GARBEZO.UI.GARBEZORichText>(mGo,"");
			labLayoutElement = UIHelper.GetComponent<UnityEngine.UI.LayoutElement>(mGo,"");
			mChatMaxLayout = UIHelper.GetComponent<UIChatMaxLayout>(mGo, "");
		}

		/// <summary>
		/// There is no jump action here; any rect, including null, yields true.
		/// </summary>
		public bool Jump(RectTransform a)
		{
			return true;
		}

        void IContentUIBase.Show()
        {
            Show();
        }

        void IContentUIBase.Hide()
        {
            Hide();
        }

        void IUserDefineContentUIBase.Show()
        {
            Show();
        }

        void IUserDefineContentUIBase.Hide()
        {
            Hide();
        }

        public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
        {
			var content = info.Content;
            // Empty content returns before Show, so the widget keeps its previous visibility and
            // text.
            if (content == null || string.IsNullOrEmpty(content))
            {
                return;
            }
            Show();
            RefreshPlayerMessageWidget(content);
        }

        public void Refresh(PayloadValueBase valueBase, bool bTranslate)
		{
			var content = valueBase as TextPayloadVal;
			if (content == null || string.IsNullOrEmpty(content.content))
			{
				return;
			}

			// With translation on, content "hi" and translation "salut" become "hi\nsalut"; an
			// empty translation falls back to the display text, so the original is shown on both
			// lines.
			string displayContent = UIHelper.ConvertToDisplayText(content.content);
			if (bTranslate)
			{
				string translatedContent = Logic.ChatHelper.GetTranslatedContent(content.contentTranslated);
				if (string.IsNullOrEmpty(translatedContent))
				{
					translatedContent = displayContent;
				}
				else
				{
					translatedContent = UIHelper.ConvertToDisplayText(translatedContent);
				}
				displayContent = displayContent + "\n" + translatedContent;
			}
			RefreshPlayerMessageWidget(displayContent);
		}

		private void RefreshPlayerMessageWidget(string content)
		{
			// Without a LayoutElement the text is set with no width handling at all.
			if (labLayoutElement == null)
			{
				labTxt.text = content;
				return;
			}

			// In Unity a preferred width of -1 means the element sets no width. Resetting it lets
			// a reused widget measure new text without the previous message's cap.
			labLayoutElement.preferredWidth = -1;
			labTxt.text = content;
			// Overflow keeps the text on one line, so the label's preferredWidth below is the full
			// single-line width.
			labTxt.horizontalOverflow = UnityEngine.HorizontalWrapMode.Overflow;
			labTxt.SetLayoutDirty();

			// With MaxWidth 400, text measuring 520 pins the element to 400 and turns wrapping on,
			// so it breaks into lines; text measuring 300 keeps its natural width.
			if (labTxt.preferredWidth > mChatMaxLayout.MaxWidth)
			{
				labLayoutElement.preferredWidth = mChatMaxLayout.MaxWidth;
				labTxt.horizontalOverflow = UnityEngine.HorizontalWrapMode.Wrap;
				labTxt.SetLayoutDirty();
			}
		}
	}
}
