/*
 * Shows a player's head icon from a URL on the GARBEZOSpriteRawImage of this object, through the
 * HeadIconManage singleton. Init reuses a cached texture when one exists, or asks the manager to
 * load it. Before switching URL, Init drops this image's registration for the old one, and
 * OnDestroy and Release do the same cleanup. The success callback must be set before Init, because
 * Init hands the current delegate to the manager.
 */
using System;
using Logic;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 网络头像图片加载组件
/// </summary>
[RequireComponent(typeof(GARBEZO.UI.GARBEZORawImage))]
public class LoadUrlHeadIcon : MonoBehaviour
{
    public void Init(long playerId, string url)
    {
        //设置成同一张图不重载了，，需要重新加载就调用Release
        if (url == mUrl && !string.IsNullOrEmpty(url))
        {
            if (mSuccessAct != null)
                mSuccessAct(true);
            return;
        }
        
        // Unregisters this image from the previous URL first, so the manager no longer targets it
        // for that URL.
        if (!String.IsNullOrEmpty(mUrl))
        {
            Singleton<HeadIconManage>.Instance.RemoveHeadIconData(mUrl, RawImage);
        }
        mUrl = url;
        
        var tex = Singleton<HeadIconManage>.Instance.GetHeadIconData(mUrl);
        if(tex != null)
        {
            if(RawImage != null)
            {
                RawImage.texture = tex;
            }
            if(mSuccessAct != null)
                mSuccessAct(true); 
        }
        else
        {
            Singleton<HeadIconManage>.Instance.LoadUrl(playerId, mUrl, RawImage, mSuccessAct);            
        }
    }

    public void Release()
    {       
        // OnDestroy returns early when no URL is set, so this extra clear still drops the cached
        // image reference.
        OnDestroy();
        mRawImage = null;
    }

    /// <summary>
    /// 【注意】：一定要提前设置Action，不然会有同时触发的情况发生
    /// </summary>
    public void SetLoadSuccessAction(Action<bool> act)
    {
        mSuccessAct = act;
    }

    private void OnDestroy()
    {
        if (string.IsNullOrEmpty(mUrl))
        {
            return;
        }
        Singleton<HeadIconManage>.Instance.RemoveHeadIconData(mUrl, RawImage);
        mSuccessAct = null;
        mRawImage = null;
        mUrl = null;
    }
    
    

    GARBEZOSpriteRawImage RawImage
    {
        get
        {
            if (mRawImage != null)
                return mRawImage;

            mRawImage = gameObject.GetComponent<GARBEZOSpriteRawImage>();
            return mRawImage;
        }
    }
    private Action<bool> mSuccessAct = null;
    private string mUrl;
    private GARBEZOSpriteRawImage mRawImage = null;
}
