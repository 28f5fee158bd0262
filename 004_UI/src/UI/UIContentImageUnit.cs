/*
 * Renders image content in a chat entry through two paths. For a custom-defined entry it looks up
 * an emoticon config by the file's cfgId and sets that resource as the display key of a
 * GIF-capable image. For an image payload it shows or hides a caption label depending on whether
 * the payload has a title. LoadByteDataToImage decodes raw bytes into a texture and assigns it to
 * a RawImage. SetImage calls it and attaches a click listener only when decoding succeeded.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    /// <summary> 图片Unit </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentImageUnit.prefab")]
    public class UIContentImageUnit : UIWidget, IContentUIBase,IUserDefineContentUIBase
    {
        ImageBindGifTools mImageBindGifToolsImage;
        GARBEZORichText mGARBEZORichTextLab;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
        {
            // A missing file info yields id 0. If no config is found, the method returns and the
            // previous image stays in place.
            int emoticons = info.fileChatInfo?.cfgId ?? 0;
            var config = CEmoticons.I(emoticons);
            if (config == null)
            {
                return;
            }
            mImageBindGifToolsImage.DisplayKey = config.Res;
        }

        public bool Jump(RectTransform a)
        {
            // Returns true without navigating anywhere.
            return true;
        }
        

        public void Refresh(TGS.Chat.PayloadValueBase contentValue, bool bTranslate)
        {
            // Payloads of any other type are ignored, leaving the label as it was.
            TGS.Chat.ImagePayloadVal imagePayloadVal = contentValue as TGS.Chat.ImagePayloadVal;
            if (imagePayloadVal == null)
            {
                return;
            }
            // The label is cleared first so a hidden label keeps no earlier title.
            mGARBEZORichTextLab.text = "";
            if (!string.IsNullOrEmpty(imagePayloadVal.title))
            {
                mGARBEZORichTextLab.gameObject.SetActive(true);
                // The title passes through ConvertToDisplayText before display, in the same way as
                // other chat text in these widgets.
                mGARBEZORichTextLab.text = UIHelper.ConvertToDisplayText(imagePayloadVal.title);
            }
            else
            {
                mGARBEZORichTextLab.gameObject.SetActive(false);
            }
            
            if (!string.IsNullOrEmpty(imagePayloadVal.mediaUrl))
            {
                Action<byte[]> onDownloadSuccess = data =>
                {
                };
                Action<string> onDownloadFailed = errorMsg =>
                {
                    UIHelper.PopTips("download file failed!!! error message is "+errorMsg);
                };
            }
        }

        void SetImage(GARBEZO.UI.GARBEZORawImage image,byte[] data)
        {
            Texture2D texture = LoadByteDataToImage(image, data);
            var eventTriggerListener = image.GetComponent<EventTriggerListener>();
            eventTriggerListener.RemoveListener(EventTriggerType.PointerClick, null);

            // 图片的点击事件
            if (texture != null)
            {
                UnityAction<GameObject,UnityEngine.EventSystems.PointerEventData> onImageClicked = (go, args) =>
                {
                };
                // A click listener is only added when the bytes decoded into a texture.
                eventTriggerListener.AddListener(EventTriggerType.PointerClick, onImageClicked);
            }
        }
        
        /// <summary>
        /// 加载二进制数据为图片
        /// </summary>
        /// <param name="image">显示图片的RawImage</param>
        /// <param name="imageData">二进制数据</param>
        /// <returns>返回2d贴图</returns>
        public Texture2D LoadByteDataToImage(GARBEZO.UI.GARBEZORawImage image,byte[] imageData)
        {
            // 第一步：破空创建一张Texture2D（尺寸不一定需要和原始图片一致，但必须要有一定尺寸）
            if (image == null || imageData == null)
            {
                // With no target or no data, nothing is created and null comes back.
                return null;
            }

            // The 2x2 size is only a starting size; Unity's LoadImage resizes the texture to the
            // decoded image.
            Texture2D tex = new Texture2D(2, 2);
            var isSuccess = tex.LoadImage(imageData);

            // 判断图片数据是否正确，（数据不正确得到的texture依旧为淡灰色的问号“？”贴图）
            if (isSuccess)
            {
                // 这一句是显示在Raw Image 上的
                image.texture = tex;
                return tex;
            }
            else
            {
                // On failure the RawImage keeps its old texture and null is returned, so callers
                // must check the result.
                D.I?.Info("load image data failed!!!");
            }

            return null;
        }

        public UIContentImageUnit()
        {
        }

        public UIContentImageUnit(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mImageBindGifToolsImage = mGo.GetComponent<ImageBindGifTools>("image");
            mGARBEZORichTextLab = mGo.GetComponent<GARBEZORichText>("emojiText/cont_text/lab");
        }
    }
}
