/*
 * Handles summoning a hero from its pieces. The checks ask StorageMeta whether it holds the hero
 * config's PiecesNum of PiecesID, HeroFusion sends HeroFusionReq, and the ack fires the gain event
 * and may open the hero info window.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Hero;
    using UI;
    using GameEvent;
    using Red;

    public sealed partial class HeroMeta
    {
        // 检查英雄是否碎片足够无法召唤
        public bool IsCanFusionHero(long heroID)
        {
            HeroData heroData = GetHeroWithID(heroID);
            if (heroData == null)
                return false;

            CHeroCfg cfg = CHero.I(heroData.cfgID);
            if (cfg == null)
            {
                return false;
            }
            // For an owned hero this only reports whether enough pieces are stored, with no obtain
            // prompt.
            return this.GetMeta<StorageMeta>().CheckItemEnough(cfg.PiecesID, cfg.PiecesNum, showObtain: false);
        }

        // 检查英雄是否碎片足够无法召唤
        public ErrorCode IsCanFusionHeroWithCfgID(int cfgID, bool showObtain = false)
        {
            CHeroCfg cfg = CHero.I(cfgID);

            if (cfg == null)
            {
                return ErrCode.ErrCodeHeroCfgNotFound;
            }

            // An existing hero found for this cfg id blocks fusion before materials are checked.
            if (IsHaveGroupHero(cfgID))
                return ErrCode.ErrCodeHeroAlreadyExists;

            return this.GetMeta<StorageMeta>().CheckItemEnough(cfg.PiecesID, cfg.PiecesNum, showObtain: showObtain);
        }

        // 进行英雄召唤,操作
        public ErrorCode HeroFusion(int heroCfgID)
        {
            if (CHero.I(heroCfgID) == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            if (IsHaveHero(heroCfgID))
                return ErrCode.ErrCodeHeroAlreadyExists;

            // HeroFusion passes showObtain true so a shortage can surface an obtain prompt;
            // ErrorCode's bool conversion decides whether to continue.
            ErrorCode errCode = IsCanFusionHeroWithCfgID(heroCfgID, true);
            if (!errCode)
            {
                return errCode;
            }
            
            var msg = new HeroFusionReq();
            msg.heroCfgID = heroCfgID;

            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        //将领召唤回应
        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroFusionAck(HeroFusionAck ack)
        {
            // The gain event and red point refresh fire for failures too, carrying the error code;
            // the info window opens only on success and only if it is not already open with focus.
            EventMgr.I.FireEvent(TEventType.GainHero, (ErrorCode)ack.errCode, ack.heroCfgID, ack.heroID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroFusion);

            // 打开界面查看
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                var heroInfoUI = WndMgr.Get<UIHeroInfo>();
                if (heroInfoUI == null || heroInfoUI.HasFocus == false)
                    WndMgr.Show<UIHeroInfo>(new UIHeroInfoData { heroCfgID = ack.heroCfgID});
            }
        }
    }
}
