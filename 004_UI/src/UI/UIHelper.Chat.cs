/*
 * Builds chat share messages for many kinds of content and sends them to chat rooms. Most public
 * entry points check that chat is unlocked, build the payload, and open UISharePopup with an
 * onClick callback that takes the chosen room. That callback runs a private *Imp method, which
 * checks the room again and then sends. A few shares (union help, activity donation, union
 * recruit, visit, gif) skip the popup and send straight to a given or fixed room. A per-role
 * "LastShareTime" value acts as a shared cooldown: CheckShareTime reads it and AddShareTime writes
 * it. Some paths only read it, some only write it, and the visit and gif paths touch it in neither
 * way.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using System.Collections.Generic;
using Map;
using UnityEngine;
using UnityEngine.UI;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using Logic;
using Cfg = GameCommon.Cfg;
using MoreMountains.Feedbacks;
using Newtonsoft.Json;
using GARBEZO.Localization;
using Global;
using Network;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// Finds the unit in the scene, adds display details based on the unit type, and copies its
        /// map data into a ChatShareEntityInfo. Nothing is sent here; sending happens only when the
        /// user picks a room in the popup. The method returns silently if the scene is null, chat
        /// is locked, or the unit is not found.
        /// </summary>
        public static void ShareEntityToChat(Scene scene, long unitID, int serverId, ChatShareEntityExtraInfo extraInfo = null)
        {
            if (scene == null)
            {
                return;
            }

            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            Unit unit = scene.GetSystem<UnitSystem>().GetUnit(unitID);

            if (unit == null)
            {
                return;
            }

            // Pit, ExpdFort and ExpdPit use the unit name only when the caller gave no content.
            // ExpdMonster always replaces the content, arguments, image and level. Any other unit
            // type keeps extraInfo as passed in, which may still be null.
            switch (unit.UnitType)
            {
                case (int)alteria.UnitType.Pit:
                case (int)alteria.UnitType.ExpdFort:
                case (int)alteria.UnitType.ExpdPit:
                    // When extraInfo is null, `extraInfo?.content` is null, so this branch runs
                    // and the line below creates the object before writing to it.
                    if (string.IsNullOrEmpty(extraInfo?.content))
                    {
                        if (extraInfo == null)
                        {
                            extraInfo = new ChatShareEntityExtraInfo();
                        }
                        extraInfo.content = unit.Name;
                    }
                    break;
                case (int)alteria.UnitType.ExpdMonster:
                    ExpdMonsterComp monsterComp = unit.GetComponent<ExpdMonsterComp>();
                    if (extraInfo == null)
                    {
                        extraInfo = new ChatShareEntityExtraInfo();
                    }
                    
                    extraInfo.content = "Text_KVKEchoMonster_Name";
                    // Clearing first means a reused extraInfo ends up with exactly one argument,
                    // the unit name, for the localization key above.
                    extraInfo.contentArgs.Clear();
                    extraInfo.contentArgs.Add(unit.Name);
                    extraInfo.imageDk = "DK_img_research_monsteravatar";
                    extraInfo.level = monsterComp.Level;
                    break;
            }

            // Only expedition scenes get a display position, computed from the scene id and the
            // unit's world position. This may also create extraInfo for unit types the switch left
            // untouched.
            if (scene.SceneMode == alteria.SceneMode.Expd)
            {
                if (extraInfo == null)
                {
                    extraInfo = new ChatShareEntityExtraInfo();
                }

                extraInfo.showPos = GetUnitShowPosition(scene.ID, unit.Position);
            }
            
            // The share's map y comes from the world z axis, because x and z span the ground
            // plane.
            int x = MapInt(unit.Position.x);
            int y = MapInt(unit.Position.z);
            // Unit fields are read now, while the popup opens. A later change to the unit will not
            // reach the message, but the extraInfo object itself is shared by reference.
            ChatShareEntityInfo shareEntityInfo = new ChatShareEntityInfo
            {
                x = x,
                y = y,
                unitType = unit.UnitType,
                typeID = unit.TypeID,
                unitID = unitID,
                extraInfo = extraInfo,
                skinId = unit.SkinID,
                serverId = serverId,
                sceneId = scene.ID,
                isExpdScene = scene.SceneMode == alteria.SceneMode.Expd
            };
            var numericComp = unit.GetComponent<NumericComp>();
            // A unit with no NumericComp is shared with combat power 0.
            shareEntityInfo.combatPower = numericComp?.MaxCombatPower ?? 0;

            // The lambda captures shareEntityInfo, so the same payload is sent to whichever room
            // the user clicks.
            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareEntityToChatImp(roomName, shareEntityInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// The tile is looked up in the player's expedition meta by tileId, not in the scene. The
        /// tile id is then sent in the unitID field.
        /// </summary>
        public static void ShareExpdTileToChat(Scene scene, int tileId, int serverId, int wonderCfgID, ChatShareEntityExtraInfo extraInfo = null)
        {
            if (scene == null)
            {
                return;
            }

            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            Extend.StaticExpdTile expdTile = G.Player.GetMeta<ExpdMeta>().GetExpdTile(tileId);
            if (expdTile == null)
            {
                return;
            }

            // By default the share is an unlock tile with type id 8001. A positive wonderCfgID
            // below replaces both values.
            int unitType = (int)alteria.UnitType.ExpdUnlockTile;
            int typeId = 8001;
            if (extraInfo == null)
            {
                extraInfo = new ChatShareEntityExtraInfo();
            }
            extraInfo.showPos = expdTile.ShowPos;

            // A wonderCfgID of zero or less keeps the unlock-tile defaults. A positive id takes
            // the content from the wonder config name and the type id from the model of its cell
            // template.
            if (wonderCfgID > 0)
            {
                var cfg = Cfg.CKVKWonder.I(wonderCfgID);
                extraInfo.content = cfg.Name;
                unitType = (int)alteria.UnitType.ExpdWonder;
                typeId = Cfg.CKVKCellTemplate.I(cfg.CellTemplateID).Model;
            }

            // The tile centre is the shared position, with its x and z mapped to the share's x and
            // y.
            Vector3 shareUnitPosition = expdTile.Center;
            int x = MapInt(shareUnitPosition.x);
            int y = MapInt(shareUnitPosition.z);
            alteria.ChatShareEntityInfo shareEntityInfo = new alteria.ChatShareEntityInfo
            {
                x = x,
                y = y,
                unitType = unitType,
                typeID = typeId,
                unitID = tileId,
                extraInfo = extraInfo,
                skinId = 0,
                serverId = serverId,
                sceneId = scene.ID,
                isExpdScene = scene.SceneMode == alteria.SceneMode.Expd,
                combatPower = 0,
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) => { ShareEntityToChatImp(roomName, shareEntityInfo); }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// Everything comes from the rally-pack data and its config monster id. No extraInfo,
        /// serverId or sceneId is set, so those fields keep the default values of
        /// ChatShareEntityInfo.
        /// </summary>
        public static void ShareRallyMonsterEntityToChat(PackRallyMonsterInfo packRallyMonsterInfo)
        {

            if (packRallyMonsterInfo == null)
            {
                return;
            }

            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            int x = MapInt(packRallyMonsterInfo.position.Pos3.x);
            int y = MapInt(packRallyMonsterInfo.position.Pos3.z);

            int packRallyCfgId = packRallyMonsterInfo.packRallyCfgID;
            long unitID = packRallyMonsterInfo.unitID;
            var cfg = GameCommon.Cfg.CPackRally.I(packRallyCfgId);
            ChatShareEntityInfo shareEntityInfo = new ChatShareEntityInfo
            {
                x = x,
                y = y,
                unitType = (int)UnitType.RallyBigMonster,
                typeID = cfg.MonsterID,
                unitID = unitID,
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) => { ShareEntityToChatImp(roomName, shareEntityInfo); }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// A mail can be shared only when it exists, reports IsCanShare, and a share payload was
        /// given. The popup callback then hands off to ShareMailToChatImp.
        /// </summary>
        public static void ShareMailToChat(TGS.MailDataEx mailData, ChatShareMailInfo shareMailInfo)
        {
            if (mailData == null || !mailData.IsCanShare() || shareMailInfo == null)
            {
                return;
            }

            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (room) => { ShareMailToChatImp(room, shareMailInfo); }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// 检测每次分享的请求时间限制
        /// </summary>
        /// <param name="showError">CD时弹出提示</param>
        /// <returns></returns>
        private static ErrorCode CheckShareTime(bool showError = true)
        {
            // The last share time is stored per role and is 0 when never set. Example: if
            // GuildHelpShareCD is 60, the last share was at 100 and now is 130, then deltaTime is
            // 30. Since 30 <= 60, the share is blocked, and the remaining 30 is formatted into the
            // tip.
            var lastShareTime = GamePlayerPrefs.GetLongByRole("LastShareTime", 0L);
            var nowTime = GameTime.Time;
            var deltaTime = nowTime - lastShareTime;
            // The test uses <=, so a share exactly at the cooldown boundary (deltaTime equal to
            // the CD) is still blocked.
            if (deltaTime <= GameCommon.Cfg.CConstCfg.Instance.GuildHelpShareCD)
            {
                long dTime = GameCommon.Cfg.CConstCfg.Instance.GuildHelpShareCD - deltaTime;
                if (showError)
                {
                    PopTips(LocalizationMgr.Format("Text_Chat_Share_cd_tip", FormatTimeStr(dTime)));
                }

                // Callers test the result with `!`. Returning this code instead of success makes
                // them stop without sending.
                return ErrCode.ErrCodeShareChatCd;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// AddShareTime is the only writer of LastShareTime in this class, so each caller that
        /// reaches it restarts the cooldown for every share path that checks it.
        /// </summary>
        private static void AddShareTime()
        {
            var now = GameTime.Time;
            GamePlayerPrefs.SetLongByRole("LastShareTime", now);
        }

        /// <summary>
        /// Chat unlock is checked again because the popup may have been open for a while before the
        /// click.
        /// </summary>
        private static void ShareMailToChatImp(Logic.ChatRoomName roomName, ChatShareMailInfo shareMailInfo)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            if (shareMailInfo == null)
            {
                return;
            }

            // The message is sent only if both the room-level ShareCheck and ChatMessageCheck
            // pass.
            if (!ShareCheck(roomName) || !ChatRoomNameHelper.ChatMessageCheck(roomName))
            {
                return;
            }

            // For mail, the cooldown is checked at click time, after a room is chosen. The time is
            // stamped only after the send call below.
            ErrorCode checkRes = CheckShareTime();
            if (!checkRes)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.Mail,
                    mailInfo = shareMailInfo
                }
            };
            ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);

            AddShareTime();
        }

        /// <summary>
        /// 地图标记：聊天分享
        /// </summary>
        public static void ShareMapMarkToChat(MapMarkData markData)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            // The payload carries the mark's own name and the icon from its CMapMark config, with
            // a fixed title key.
            var extraInfo = new ChatShareEntityExtraInfo();
            var cfg = Cfg.CMapMark.I(markData.cfgId);
            extraInfo.content = markData.name;
            extraInfo.imageDk = cfg.MarkIcon;
            extraInfo.titleText = "Text_Map_Unit_Share_desc_3";	//地图标记：

            // A mark with no coord is shared at the origin. Positions are truncated with plain int
            // casts, so 12.7 becomes 12 and -3.4 becomes -3.
            Vector3 pos = markData.coord?.Pos3 ?? Vector3.zero;
            // Whether this is an expedition scene is decided by the mark's sceneId through
            // ExpdMeta, because no Scene object is available here.
            bool isExpdScene = G.Player.GetMeta<ExpdMeta>().IsExpdScene(markData.sceneId);
            var shareEntityInfo = new ChatShareEntityInfo
            {
                x = (int)pos.x,
                y = (int)pos.z,
                extraInfo = extraInfo,
                serverId = markData.serverId,
                sceneId = markData.sceneId,
                isExpdScene = isExpdScene,
            };

            // Setting showPos after shareEntityInfo is built still reaches the message, because
            // the info holds a reference to this same extraInfo.
            if (isExpdScene)
            {
                extraInfo.showPos = GetUnitShowPosition(markData.sceneId, pos);
            }

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) => { ShareEntityToChatImp(roomName, shareEntityInfo); }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// Shared target for entity, tile, rally-monster and map-mark shares. It does not call
        /// CheckShareTime, so these shares are never blocked by the cooldown, yet each send still
        /// restarts it.
        /// </summary>
        private static void ShareEntityToChatImp(Logic.ChatRoomName roomName, ChatShareEntityInfo shareEntityInfo)
        {
            if (shareEntityInfo == null)
            {
                return;
            }

            if (!ShareCheck(roomName) || !ChatRoomNameHelper.ChatMessageCheck(roomName))
            {
                return;
            }
            
            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.Entity,
                    entityInfo = shareEntityInfo
                }
            };
            ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);

            AddShareTime();
        }

        /// <summary>
        /// Only the player's own help requests can be shared. They always go to the player's union
        /// room, without a popup.
        /// </summary>
        public static void ShareUnionHelpToUnionChat(UnionHelpInfo unionHelpInfo)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            if (unionHelpInfo == null)
            {
                return;
            }

            if (unionHelpInfo.playerID != G.PlayerID)
            {
                return;
            }

            Logic.ChatRoomName roomName = Logic.ChatRoomName.SelfUnion;
            if (!ShareCheck(roomName) || !ChatRoomNameHelper.ChatMessageCheck(roomName))
            {
                return;
            }
            
            //分享互助请求先检查CD，CD中不发请求
            ErrorCode checkRes = CheckShareTime();
            if (!checkRes)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.UnionHelp,
                    unionHelpInfo = new ChatShareUnionHelpInfo()
                    {
                        helpInfo = unionHelpInfo
                    }
                }
            };
            AddShareTime();
            ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);
            PopTips("Text_Map_Unit_Share_success");
        }

        /// <summary>
        /// Convenience overload that posts the recruit message to the world room.
        /// </summary>
        public static async UniTask<ErrorCode> ShareUnionRecruitToChat()
        {
            return await ShareUnionRecruitToChat(ChatRoomName.SelfWorld);
        }

        /// <summary>
        /// Returns an ErrorCode so callers can react. The message must pass the room check, and a
        /// failed ShareCheck is reported as not being in a union. Local-server rooms also need
        /// enough of item 1002 to cover UnionOpenRecruitGems.
        /// </summary>
        public static async UniTask<ErrorCode> ShareUnionRecruitToChat(ChatRoomName roomName)
        {
            ErrorCode res = ChatRoomNameHelper.ChatMessageCheck(roomName);
            if (!res)
            {
                return res;
            }
            
            if (!ShareCheck(roomName))
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            UnionMeta meta = G.Player.GetMeta<UnionMeta>();
            if (!meta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (roomName.IsLocalServerChat())
            {
                res = G.Player.GetMeta<StorageMeta>().CheckItemEnough(1002, GameCommon.Cfg.CConstCfg.Instance.UnionOpenRecruitGems);
                if (!res)
                {
                    return res;
                }
            }


            // Power and member counts fall back to 0 when the union's detailed info has not been
            // loaded.
            ChatShareUnionRecruitInfo unionRecruitInfo = new ChatShareUnionRecruitInfo()
            {
                unionID = meta.UnionID,
                nickName = meta.UnionNickName,
                name = meta.UnionName,
                flag = meta.UnionFlag,
                power = meta.UnionInfo?.power ?? 0,
                num = meta.UnionInfo?.num ?? 0,
                maxNum = meta.UnionInfo?.maxNum ?? 0,
            };
            ChatUserDefineInfo chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.UnionRecruit,
                    unionRecruitInfo = unionRecruitInfo
                }
            };
            // The send is awaited. If it fails, a chat cooldown gets its own tip and any other
            // error gets the generic error tip. In both cases the method returns without stamping
            // the share time.
            res = await ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);
            if (!res)
            {
                if (res == ErrCode.ErrCodeChatCoolDown)
                {
                    PopTips("Text_Union_share_In_CD");
                }
                else
                {
                    PopErrCodeTips(res);
                }

                return res;
            }
            
            // The cost is charged only after the message has been sent. If UnionOpenRecruit fails,
            // the message is already out, but the share time is not stamped.
            if (roomName.IsLocalServerChat())
            {
                //仅世界频道向服务器发送请求（服务器扣除开启资源招募话费用）
                res = meta.UnionOpenRecruit();
                if (!res)
                {
                    return res;
                }
            }


            // The time is stamped and the tip shown only when every step above succeeded. This
            // path never reads CheckShareTime; it relies on the send's own cooldown error instead.
            AddShareTime();
            PopTips("Text_Union_Share_Success");

            return ErrCodeCommon.ErrCodeSuccess;
            
        }

        /// <summary>
        /// The cooldown is checked once, before the popup opens, and not again when the room is
        /// clicked. ShareNomalInfoToChatImp stamps the time once the user chooses a room.
        /// </summary>
        public static void ShareShipEquipInfoToChat(ShipEquipData shipEquipData)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.ShipEquip,
                    shipEquipInfo = new ChatShareShipEquipInfo()
                    {
                        equipInfo = shipEquipData
                    }
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);

        }

        public static void ShareHeroSecretToChat(int heroCfgId, List<string> args)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }
            
            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.HeroSecret,
                    heroSecretInfo = new ChatShareHeroSecretInfo()
                    {
                        heroCfgId = heroCfgId,
                    }
                }
            };
            // The hero id is set in the initializer. The text arguments are appended afterwards
            // into the payload's own args list.
            chatUserDefineInfo.shareInfo.heroSecretInfo.args.AddRange(args);

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);

        }

        /// <summary>
        /// Same flow as the ship-equip share: cooldown check, then popup, then
        /// ShareNomalInfoToChatImp. The payload type is HeroEquip.
        /// </summary>
        public static void ShareHeroEquipInfoToChat(HeroEquipData shipEquipData)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.HeroEquip,
                    heroEquipInfo = new ChatShareHeroEquipInfo()
                    {
                        equipInfo = shipEquipData
                    }
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// The item goes into ChatShareItemInfo under the ItemInfo share type.
        /// </summary>
        public static void ShareItemInfoToChat(EndowItemData itemData)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.ItemInfo,
                    itemInfo = new ChatShareItemInfo()
                    {
                        itemInfo = itemData
                    }
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// Differs from ShareItemInfoToChat only in the ManufactureInfo share type. The same
        /// ChatShareItemInfo container carries the item.
        /// </summary>
        public static void ShareManufactureInfoToChat(EndowItemData itemData)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.ManufactureInfo,
                    itemInfo = new ChatShareItemInfo()
                    {
                        itemInfo = itemData
                    }
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        public static void ShareHeroInfoToChat(HeroData heroData, Dictionary<long, HeroEquipData> heroEquipDatas, HeroExtraInfo heroExtraInfo)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            // The current expedition season config id and the player's season value for this hero
            // are read at click time and sent with the hero data.
            ChatShareHeroInfo pbInfo = new ChatShareHeroInfo
            {
                heroInfo = heroData,
                seasonNum = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID,
                heroExtraInfo = heroExtraInfo,
                seasonHeroVal = G.Player.GetMeta<HeroMeta>().GetSeasonHeroVal(heroData.cfgID),
            };
            // Equipment is copied entry by entry into the payload's map, keyed by the same long
            // ids as the source dictionary.
            foreach (var kv in heroEquipDatas)
            {
                pbInfo.heroEquipDatas[kv.Key] = kv.Value;
            }

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.HeroInfo,
                    heroInfo = pbInfo
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);

        }

        /// <summary>
        /// Like the union-help share, this always goes to the union room with no popup, is gated by
        /// the cooldown, and stamps the time before sending.
        /// </summary>
        public static void ShareActivityDonateInfoToChat(ActivityDonatePlayerHelpInfo donateInfo, long activityId, long score)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            Logic.ChatRoomName roomName = Logic.ChatRoomName.SelfUnion;
            if (!ShareCheck(roomName) || !ChatRoomNameHelper.ChatMessageCheck(roomName))
            {
                return;
            }
            
            //分享捐献消息先检查CD，CD中不发请求
            ErrorCode checkRes = CheckShareTime();
            if (!checkRes)
            {
                return;
            }

            // The payload records the local player as donor, plus the donated total, the score and
            // the item id.
            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.ActivityDonateInfo,
                    activityDonateInfo = new ChatShareActivityDonateInfo()
                    {
                        playerId = G.PlayerID,
                        activityId = activityId,
                        num = donateInfo.totalNum,
                        score = score,
                        itemId = donateInfo.itemId,
                    }
                }
            };
            AddShareTime();
            ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);
            PopTips("Text_Map_Unit_Share_success");
        }

        /// <summary>
        /// The news index, content template and time are sent with the arguments appended to the
        /// payload's args list.
        /// </summary>
        public static void ShareNewsInfoToChat(int index, string content, List<string> args, long time)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            ChatShareNewsInfo info = new ChatShareNewsInfo
            {
                index = index,
                content = content,
                time = time,
            };
            info.args.AddRange(args);

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.NewsInfo,
                    newsInfo = info,
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// Only the player id and point are sent, so receivers must rebuild the sticker from those
        /// two values.
        /// </summary>
        public static void ShareHeroStickerToChat(long playerId, int point)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return;
            }

            ErrorCode res = CheckShareTime();
            if (!res)
            {
                return;
            }

            var sticker = new ChatShareHeroStickerInfo
            {
                playerId = playerId,
                point = point,
            };

            var chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.HeroSticker,
                    heroStickerInfo = sticker,
                }
            };

            UISharePopupData popupData = new UISharePopupData
            {
                onClick = (roomName) =>
                {
                    ShareNomalInfoToChatImp(roomName, chatUserDefineInfo);
                }
            };
            WndMgr.Show<UISharePopup>(popupData);
        }

        /// <summary>
        /// Shared target for the popup-based shares that were built as a complete
        /// ChatUserDefineInfo. The cooldown is not checked again here, and the time is stamped
        /// before the send call, not after.
        /// </summary>
        private static void ShareNomalInfoToChatImp(Logic.ChatRoomName roomName, ChatUserDefineInfo userDefineInfo)
        {
            if (userDefineInfo == null)
            {
                return;
            }

            if (!ShareCheck(roomName) ||!ChatRoomNameHelper.ChatMessageCheck(roomName))
            {
                return;
            }
            AddShareTime();
            ChatRoomNameHelper.SendUserDefinedMessage(roomName, userDefineInfo);
        }

        /// <summary>
        /// Requires both Chat and Like to be unlocked. It neither checks nor stamps the share
        /// cooldown, and it returns the awaited send result.
        /// </summary>
        public static async UniTask<ErrorCode> ShareVisitToChat(ChatRoomName roomName, long playerId)
        {
            if (!IsUnlock(FunctionType.Chat) || !IsUnlock(FunctionType.Like))
            {
                return ErrCode.ErrCodeChatFunctionNotOpen;
            }

            ChatUserDefineInfo chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.Share,
                shareInfo = new ChatShareInfo()
                {
                    shareType = ChatShareType.Visit,
                    visitInfo = new ChatShareVisitInfo()
                    {
                        playerId = playerId,
                    }
                }
            };


            return await ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);
        }

        /// <summary>
        /// A gif goes out as a File message, not a Share, and takes no part in the share cooldown.
        /// It is sent only when the emotion check passes; showItemObtains is passed on to that
        /// check.
        /// </summary>
        public static async UniTask<ErrorCode> ShareGifToChat(Logic.ChatRoomName roomName, int gifCfgId, bool showItemObtains = true)
        {
            if (!IsUnlock(FunctionType.Chat))
            {
                return ErrCode.ErrCodeChatFunctionNotOpen;
            }

            //发送前检查表情Gif是否可以发送（自己解锁了未过期才能发送）
            ErrorCode res = G.Player.GetMeta<SocialMeta>().CheckUnlockEmotionReq(gifCfgId, showItemObtains);

            if (!res)
            {
                return res;
            }
            
            ChatUserDefineInfo chatUserDefineInfo = new ChatUserDefineInfo()
            {
                chatType = ChatUserDefineType.File,
                fileChatInfo = new FileChatInfo()
                {
                    fileType = FileChatType.Gif,
                    cfgId = gifCfgId,
                }
            };


            return await ChatRoomNameHelper.SendUserDefinedMessage(roomName, chatUserDefineInfo);
        }
    }
}
