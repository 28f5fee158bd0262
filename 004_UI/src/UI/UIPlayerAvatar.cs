/*
 * Draws a player avatar as a head image and a frame. The head is either a built-in config image or
 * a custom head loaded from a URL. The frame is an image, an effect prefab, or both. Every Show
 * overload ends in SetFrame and SetHeadImage. For another player, Show(long) fetches cached info
 * asynchronously and then calls Show(PlayerBasicCacheInfo). mPlayerID records whose avatar is
 * displayed, so stale async results are dropped and the default click can open player info. OnHide
 * releases the URL loader and frame effect and puts back a frame sprite saved by
 * SaveFrameSpriteForRestore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Services;
using Services.Effect;

namespace UI
{
    public partial class UIPlayerAvatar
    {
        /// <summary>
        /// Kept so ReleaseLoadUrl can release the loader before another head is set or when the
        /// widget hides.
        /// </summary>
        private LoadUrlHeadIcon mLoadUrlHeadIcon;
        
        private EffectManager.EffectHandler mFrameHandler;

        /// <summary>
        /// Zero means there is no player to open on the default click; OnShow, OnHide and
        /// Show(CustomData) reset it.
        /// </summary>
        private long mPlayerID;
        
        /// <summary>
        /// Set by SaveFrameSpriteForRestore and written back to mFrame in OnHide, since SetFrame
        /// replaces the frame image.
        /// </summary>
        private Sprite mFrameSprite;

        /// <summary>
        /// Called with false before a URL load starts, showing the background and loading
        /// placeholders, and later by the loader's callback with its result.
        /// </summary>
        private void LoadingSuccess(bool success)
        {
            mGoIconCustomBg.SetActive(!success);
            mGoLoading.SetActive(!success);
        }
        
        private void OnBtnRootTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A subscribed OnClick takes precedence; player info opens only when nobody
            // subscribed, the flag is set and a player id is known.
            if (null != OnClick)
            {
                OnClick();
                return;
            }
            if (ShowDefaultClickPlayerAvatar && mPlayerID > 0)
            {
                UIHelper.ShowPlayerInfo(mPlayerID);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            mPlayerID = 0;
        }

        protected override void OnHide()
        {
            base.OnHide();
            mPlayerID = 0;
            ReleaseLoadUrl();
            ReleaseFrameEffect();
            if (mFrameSprite)
            {
                mFrame.sprite = mFrameSprite;
            }
        }

        protected override void OnDestroyed()
        {
            mFrameSprite = null;
            base.OnDestroyed();
        }

        public void Show(long playerID)
        {
            if (playerID == G.PlayerID)
            {
                // For the local player the data comes from BasicMeta; if that meta is missing,
                // nothing is shown and base.Show is not called.
                var meta = G.Player?.GetMeta<BasicMeta>();
                if (null != meta)
                {
                    Show(G.PlayerID, meta.UsedFrameCfgId, meta.PlayerHeadCfgId, meta.CustomHeadUrl);
                }
                return;
            }
            base.Show();
            mPlayerID = playerID;
            // mPlayerID is set before the fetch so ShowOtherPlayerAsync can tell whether the
            // widget still shows this player when the result arrives.
            ShowOtherPlayerAsync(mPlayerID).Forget();
        }

        public void Show(PlayerBasicCacheInfo basicCache)
        {
            mPlayerID = 0;
            if (basicCache == null)
            {
                return;
            }

            // A non-negative expire time in the past switches to the default frame. Example:
            // expire time 500 with the time now 1000 gives PlayerAvatarFrameDefault. A negative
            // expire time keeps the stored frame.
            long exT = basicCache.playerFrameExpireTime;
            int frameId = exT >= 0 && exT < GameTime.Time
                ? CConstCfg.Instance.PlayerAvatarFrameDefault
                : basicCache.playerFrameCfgId;
            
            Show(basicCache.playerID, frameId, basicCache.playerHeadCfgId, basicCache.playerCustomHeadUrl);
        }

        public void Show(long playerId, int frameCfgId, int headCfgId, string customHeadUrl)
        {
            base.Show();
            mPlayerID = playerId;
            SetFrame(frameCfgId);
            SetHeadImage(playerId, headCfgId, customHeadUrl);
        }

        public void Show(CustomData data)
        {
            base.Show();
            mPlayerID = 0;
            // The head comes straight from a display key and mPlayerID stays 0, so the default
            // click does nothing for custom data.
            SetHeadImage(data.headDisplayKey);
            SetFrame(data.frameCfgId);
        }

        /// <summary>
        /// 切换边框
        /// </summary>
        /// <param name="frameId">根据玩家数据切换边框</param>
        public void SetFrame(int frameId)
        {
            // Resetting first releases any previous effect and disables the image; only the
            // config's fields switch them back on, so a missing config leaves an empty frame.
            ResetFrame();
            var frameCfg = CPersonalizeAvatarFrameCfg.I(frameId);
            if (frameCfg != null)
            {
                if (!string.IsNullOrEmpty(frameCfg.FramePrefab))
                {
                    // 创建边框特效
                    this.mFrameHandler = EffectManager.Instance.CreateEffect(frameCfg.FramePrefab, mFrame.transform, Vector3.one);
                    // Once the effect loads, a ChangeMaterialDepth found in its parents is reset
                    // and reapplied; ReleaseFrameEffect does the same after removing the effect.
                    if (ChangeFrameMaterialDepth)
                    {
                        mFrameHandler.GetComponentInParentAsync<ChangeMaterialDepth>().ContinueWith(comp =>
                        {
                            if (comp)
                            {
                                comp.ResetComponents();
                                comp.ChangeRendering();
                            }
                        });
                    }
                }
                if (!string.IsNullOrEmpty(frameCfg.ImgRes))
                {
                    mFrame.enabled = true;
                    mFrame.SetImageWithDisplayKey(frameCfg.ImgRes);
                }
            }
        }

        public void SetFrame(string dkPath)
        {
            ResetFrame();
            mFrame.enabled = true;
            mFrame.SetImageWithDisplayKey(dkPath);
        }

        private void ResetFrame()
        {
            // The frame object is reactivated on every frame change.
            mGoFrame.gameObject.SetActive(true);
            ReleaseFrameEffect();
            mFrame.enabled = false;
        }

        /// <summary>
        /// 切换头像
        /// </summary>
        /// <param name="playerId"> 玩家id </param>
        /// <param name="customHeadUrl"> 玩家头像链接 </param>
        /// <param name="headCfgId"> id 不为 0 时，使用内置资源, id 为 0 时，使用玩家头像链接 </param>
        public void SetHeadImage(long playerId, int headCfgId, string customHeadUrl)
        {
            mPlayerID = playerId;
            ReleaseLoadUrl();
            // A non-zero id uses the built-in image and hides the icon if the config is missing.
            // Zero switches to the custom URL path.
            if (headCfgId != 0)
            {
                mGoCustom.SetActive(false);
                mGoIcon.SetActive(true);
                var headCfg = CPersonalizeAvatarCfg.I(headCfgId);

                if (headCfg != null)
                {
                    mIcon.SetImageWithDisplayKey(headCfg.ImgRes);
                }
                else
                {
                    mGoIcon.SetActive(false);
                }
            }
            else
            {
                mGoCustom.SetActive(true);
                mGoIcon.SetActive(false);
                if (!string.IsNullOrEmpty(customHeadUrl))
                {
                    // The placeholders stay visible until the loader reports back through
                    // LoadingSuccess; an empty URL hides them at once.
                    this.mLoadUrlHeadIcon = UIHelper.GetAddComponent<LoadUrlHeadIcon>(mGoIconCustom);
                    LoadingSuccess(false);
                    this.mLoadUrlHeadIcon.SetLoadSuccessAction(LoadingSuccess);
                    mLoadUrlHeadIcon.Init(playerId, customHeadUrl);
                }
                else
                {
                    LoadingSuccess(true);
                }
            }
        }

        private async UniTaskVoid ShowOtherPlayerAsync(long playerId)
        {
            var cacheInfo = await G.Player.GetMeta<PlayerCacheMeta>()
                .GetPlayerCacheAsync(playerId);
            if (null != cacheInfo)
            {
                // The widget may have been hidden or shown for someone else while the request was
                // pending; the result is applied only if the id still matches.
                if (mPlayerID == cacheInfo.playerID)
                {
                    Show(cacheInfo.BasicInfo);
                }
            }
        }

        private void SetHeadImage(string dkHead)
        {
            ReleaseLoadUrl();
        
            mGoCustom.SetActive(false);
            mGoIcon.SetActive(true);
            mIcon.SetImageWithDisplayKey(dkHead);
        }

        public void SaveFrameSpriteForRestore()
        {
            mFrameSprite = mFrame.sprite;
        }

        private void ReleaseLoadUrl()
        {
            // Unity's bool conversion is false for both null and destroyed components.
            if(mLoadUrlHeadIcon)
            {
                mLoadUrlHeadIcon.Release();
                mLoadUrlHeadIcon = null;
            }
        }
        
        /// <summary>
        /// Data for avatars not tied to a player: a head display key and an optional frame config
        /// id, which defaults to 0.
        /// </summary>
        public struct CustomData
        {
            public string headDisplayKey;
            public int frameCfgId;

            public CustomData(string headDisplayKey, int frameCfgId = 0)
            {
                this.headDisplayKey = headDisplayKey;
                this.frameCfgId = frameCfgId;
            }
        }

        private void ReleaseFrameEffect()
        {
            // The IsValid check lets this run repeatedly, from ResetFrame and from OnHide, without
            // releasing twice.
            if (mFrameHandler.IsValid)
            {
                mFrameHandler.Release(true);
                if (ChangeFrameMaterialDepth)
                {
                    var comp = mGo.GetComponentInParent<ChangeMaterialDepth>();
                    if (comp)
                    {
                        comp.ResetComponents();
                        comp.ChangeRendering();
                    }
                }
                
            }
        }
    }
}
