/*
 * Tracks the player's unlocked skins with their expiry times and the skin in use for each skin
 * type, answering queries from SkinData and updating it from server messages. ReqUseSkin checks
 * the request locally before sending it. The server's ack, unlock notice and used-skin notice then
 * write into the same Data maps, clear expired skins and fire UI events. An expiry time of -1
 * marks a permanent skin.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DataModel;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Red;
using UI;

namespace Logic
{
    public class SkinMeta : PlayerMetaBase<SkinData>
    {
	    /// <summary>
	    /// Returns 0 when no skin of that type is recorded as in use.
	    /// </summary>
	    public int UsedSkinCfgId(int skinType)
	    {
		    return Data.usedSkinType2Ids.GetValueOrDefault(skinType);
	    }

	    public bool IsUnlockSkin(int skinCfgId)
	    {
		    return Data.IsUnlockSkin(skinCfgId);
	    }

	    public long GetSkinExpireTime(int skinCfgId)
	    {
		    // Returns 0 for a skin that is not in the map.
		    return Data.unlockSkins.GetValueOrDefault(skinCfgId);
	    }

	    /// <summary>
	    /// 获取已解锁的皮肤列表
	    /// </summary>
	    /// <param name="skinType">0则返回全部，否则只返回指定皮肤类型的列表</param>
	    public List<int> GetUnlockSkins(int skinType = 0)
	    {
		    // An entry is kept only if Data.IsUnlockSkin also accepts it, so a key in unlockSkins
		    // is not enough on its own.
		    return Data.unlockSkins.Where(kv => IsUnlockSkin(kv.Key))
			    .Where(kv =>
			    {
				    if (skinType != 0)
				    {
					    // With a type filter, a skin that has no config is dropped; with skinType
					    // 0, every entry passes.
					    var cfg = CSkin.I(kv.Key);
					    if (cfg == null) return false;
					    return cfg.SkinType == skinType;
				    }

				    return true;
			    }).Select(kv => kv.Key)
			    .ToList();
	    }

	    public ErrorCode ReqUseSkin(int skinCfgId)
	    {
		    // A failed check is returned unchanged, and no message is sent.
		    var checkRs = CheckCanUseSkin(skinCfgId);
		    if (!checkRs)
		    {
			    return checkRs;
		    }

		    
		    SendGameMsg(new alteria.UseSkinReq
		    {
			    skinCfgId = skinCfgId
		    });
		    // Success only means the request was sent; local state changes later, in OnUseSkinAck.
		    return ErrCodeCommon.ErrCodeSuccess;
	    }
	    
	    /// <summary>
	    /// 是否永久拥有该皮肤(不考虑其他皮肤类型的情况)
	    /// </summary>
	    public bool IsHavePermanentSkin(int skinId)
	    {
		    if (!Data.IsHaveSkin(skinId))
			    return false;
		    return Data.GetExpiredTime(skinId) == -1;
	    }

        #region 接收消息

        /// <summary>
        /// 使用皮肤回应
        /// </summary>
        [MsgHandler]
        private void OnUseSkinAck(alteria.UseSkinAck ack)
        {
	        // A failed ack leaves Data untouched and fires no event.
	        if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }
	        
	        var skinId = (int)ack.skinCfgId;
	        var cfg = CSkin.I(skinId);
	        if (cfg == null) return;
	        // Each type holds one skin, so using a skin replaces the previous skin of that type.
	        Data.usedSkinType2Ids[(int)cfg.SkinType] = skinId;
	        Data.ClearExpireSkins();
	        
	        EventMgr.I.FireEvent(TEventType.UsedSkin, skinId);
        }

        [MsgHandler]
        private void OnUnlockSkinNtf(alteria.UnlockSkinNtf ntf)
        {
	        foreach (var kv in ntf.unlockSkins)
	        {
		        Data.unlockSkins[kv.Key] = kv.Value;
		        // Opens the get-skin window once for each unlocked skin.
		        UIGetSkin.OpenWithSkin(kv.Key);
	        }

	        // The pooled list collects the skins removed as expired and is returned to the pool
	        // when the method exits.
	        using var _ = ListPool<int>.Get(out var expiredSkins);
	        Data.ClearExpireSkins(expiredSkins);
	        // New unlocks are passed to the Skin red point with true, and expired skins with
	        // false.
	        Singleton<RedPointManager>.Instance.UpdateReadData(RedPointType.Skin,ntf.unlockSkins.Keys.ToList(),true);
	        Singleton<RedPointManager>.Instance.UpdateReadData(RedPointType.Skin,expiredSkins,false);
	        EventMgr.I.FireEvent(TEventType.RefreshSkinUI, ntf.unlockSkins);
        }

        [MsgHandler]
        private void OnUpdateUsedSkinNtf(alteria.UpdateUsedSkinNtf ntf)
        {
	        foreach (var kv in ntf.usedSkinType2Ids)
	        {
		        Data.usedSkinType2Ids[kv.Key] = kv.Value;
	        }

	        Data.ClearExpireSkins();
	        // Passes 0 instead of a skin id, because the notice may update several types.
	        EventMgr.I.FireEvent(TEventType.UsedSkin, 0);
        }
        #endregion

        #region Private method
		
		
        /// <summary>
        /// 请求使用前检查能否使用该皮肤
        /// </summary>
        private ErrorCode CheckCanUseSkin(int skinCfgId)
        {
	        var skinCfg = CSkin.I(skinCfgId);
	        if (skinCfg == null)
	        {
		        return ErrCode.ErrCodeInvalidCfgId;
	        }

	        var skinType = skinCfg.SkinType;
	        // Choosing the skin already in use for its type is rejected before the unlock check.
	        if (Data.usedSkinType2Ids.TryGetValue(skinType, out var usedSkinId) && usedSkinId == skinCfgId)
	        {
		        return ErrCode.ErrCodeSkinAlreadyUsed;
	        }

	        // Example: an expireTime of 500 succeeds while GameTime.Time is 400. At 500 or later,
	        // the entry is removed from unlockSkins and the skin is reported as locked.
	        if (Data.unlockSkins.TryGetValue(skinCfgId, out var expireTime))
	        {
                //无限时间
                if (expireTime == -1)
                    return ErrCodeCommon.ErrCodeSuccess;
                //未超时
                else if (expireTime > GameTime.Time)
                    return ErrCodeCommon.ErrCodeSuccess;
                else
                {
                    //清除过期皮肤
                    Data.unlockSkins.Remove(skinCfgId);
					return ErrCode.ErrCodeSkinLocked;
                }
            }

	        return ErrCode.ErrCodeSkinLocked;
        }

        #endregion
    }
}
