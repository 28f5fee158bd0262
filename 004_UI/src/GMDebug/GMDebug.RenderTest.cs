/*
 * Mixed UI test commands: opening specific windows with hand-filled data, firing render and guide
 * events, creating or deleting NPCs, and fading the main-interface elements listed in HidePathList
 * out or back in. Several of the open commands first check the config or player data they rely on
 * and do nothing when it is missing.
 */
using GameCommon.GM;
using GARBEZO;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using alteria;
using UI;
using GameEvent;
using UnityEngine;
using System.Linq;
using UnityEngine.Rendering;

namespace GMDebug
{
    public partial class GMDebug
    {
        /// <summary>
        /// The int cType is cast directly to MemoryChipConvertType, and convertValue is fixed at 1.
        /// </summary>
        [GMHandler(GMMenuType.Mail, "[界面_约会]打开获取新回忆界面")]
        private void GMOpenNewMemUI(int memoryId,int cType)
        {
            WndMgr.Show<UIMemoryNew>(new UIMemoryNewData
            {
                memoryID = memoryId,
                convertType = (alteria.MemoryChipConvertType)cType,
                convertValue = 1
            });
        }
        /// <summary>
        /// Only fires PrintVariantsValue with the integer; the printing is done by whatever listens
        /// for that event.
        /// </summary>
        [GMHandler(GMMenuType.RenderTest, "[程序_材质]打印材质变体")]
        private void GMPrintVariantsValue(int enumValue)
        {
            EventMgr.I.FireEvent<int>(TEventType.PrintVariantsValue, enumValue);
        }
        [GMHandler(GMMenuType.RenderTest, "[程序_引导]玩成指定任务")]
        private void GMCompleteGuideTask(int taskId)
        {
            EventMgr.I.FireEvent<int>(TEventType.FinishGuideTask, taskId);
        }
        [GMHandler(GMMenuType.RenderTest, "[程序_预览]打开皮肤道具预览")]
        private void GMOpenSkinPreview(int itemId)
        {
            WndMgr.Show<UI.UISkinPreview>(new UISkinPreviewData
            {
                cfgId = itemId
            });
        }
        
        
        
        /// <summary>
        /// For each HidePathList key, takes the first direct child of the UI root whose name
        /// contains the key ('UIMain' would match a child named 'UIMainWindow'), then finds each
        /// listed path beneath it. Found nodes are made invisible and non-interactive through a
        /// CanvasGroup, added if missing, rather than deactivated, so their objects stay active.
        /// Missing containers or paths are skipped.
        /// </summary>
        [GMHandler(GMMenuType.RenderTest, "[程序_主界面]隐藏主界面UI")]
        private void GMHideUIMainNode()
        {
            Transform uiRootNode = WndMgr.UIRoot.transform;
            if (uiRootNode == null) return;

            foreach (var item in HidePathList)
            {
                Transform containerNode = null;
                for (int i = 0; i < uiRootNode.childCount; i++)
                {
                    var child = uiRootNode.GetChild(i);
                    if (child.name.Contains(item.Key))
                    {
                        containerNode = child;
                        break;
                    }
                }
                if (containerNode != null)
                {
                    foreach (var pathStr in item.Value)
                    {
                        Transform targetNode = containerNode.Find(pathStr);
                        if(targetNode != null)
                        {
                            var cg = targetNode.gameObject.CheckAddComponent<CanvasGroup>();
                            cg.alpha = 0;
                            cg.interactable = false;
                            cg.blocksRaycasts = false;
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Reverses GMHideUIMainNode using the same lookup, restoring alpha 1, interaction and
        /// raycasts; nodes that were never hidden also get a CanvasGroup added.
        /// </summary>
        [GMHandler(GMMenuType.RenderTest, "[程序_主界面]显示主界面UI")]
        private void GMShowUIMainNode()
        {
            Transform uiRootNode = WndMgr.UIRoot.transform;
            if (uiRootNode == null) return;

            foreach (var item in HidePathList)
            {
                Transform containerNode = null;
                for (int i = 0; i < uiRootNode.childCount; i++)
                {
                    var child = uiRootNode.GetChild(i);
                    if (child.name.Contains(item.Key))
                    {
                        containerNode = child;
                        break;
                    }
                }
                if (containerNode != null)
                {
                    foreach (var pathStr in item.Value)
                    {
                        Transform targetNode = containerNode.Find(pathStr);
                        if (targetNode != null)
                        {
                            var cg = targetNode.gameObject.CheckAddComponent<CanvasGroup>();
                            cg.alpha = 1;
                            cg.interactable = true;
                            cg.blocksRaycasts = true;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Parses comma-separated panel IDs. Pieces that fail to parse become 0 rather than being
        /// dropped, so '12,ab,7' yields [12, 0, 7]. An empty string does nothing.
        /// </summary>
        [GMHandler(GMMenuType.RenderTest, "[程序_跳转]打开界面")]
        private void GMOpenPanels(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return;
            var list = ids.Split(',').Select(s =>
            {
                int.TryParse(s, out var id);
                return id;
            }).ToList();
            GameApp.I.GetModule<FunctionJump>().JumpWithParameters(FunctionJumpType.OpenPanelByIDs, list);
        }

        /// <summary>
        /// Uses the fixed KVK config 102001, as do the two commands after it. The score task view
        /// for its score group opens only if that config exists.
        /// </summary>
        [GMHandler(GMMenuType.Activity, "[界面_kvk积分获取]打开kvk积分获取界面")]
        private void GMOpenKvkScore()
        {
            var cfg = CActvKvk.I(102001);
            if (cfg != null)
            {
                UIHelper.ShowActivityScoreTask(cfg.ScoreGroup);
            }
        }
        
        [GMHandler(GMMenuType.Activity, "[界面_kvk风暴领主特权]打开kvk风暴领主特权界面")]
        private void GMOpenKvkLordReward()
        {
            WndMgr.Show<UIActvLordReward>(new UIActvLordRewardData
            {
                actvKvkCfgID = 102001
            });
        }
        
        [GMHandler(GMMenuType.Activity, "[界面_kvk风暴领主展示]打开kvk风暴领主展示界面")]
        private void GMOpenKvkResult()
        {
            var playerId = G.Player.ID;
            WndMgr.Show<UIActvKvkResult>(new UIActvKvkResultData
            {
                actvKvkCfgID = 102001,
                playerID = playerId
            });
        }

        /// <summary>
        /// Unknown draw card IDs are ignored, and the window is pushed rather than shown.
        /// </summary>
        [GMHandler(GMMenuType.DrawCards, "[界面_UP卡池]打开UP卡池提醒界面")]
        private void GMOpenUpCardPool(int drawCardID)
        {
            if (CDrawCards.I(drawCardID) == null)
            {
                return;
            }
            WndMgr.Push<UIHeroUpShow>(new UIHeroUpShowData
            {
                drawCardID = drawCardID
            });
        }

        /// <summary>
        /// Requires the player to own a hero of that config. The window starts one break level
        /// below the current one, so current level 3 gives fromBreakLevel 2.
        /// </summary>
        [GMHandler(GMMenuType.Hero, "[英雄_突破]打开英雄突破界面")]
        private void GMOpenHeroBreak(int heroCfgID)
        {
            HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
            {
                return;
            }
            WndMgr.Show<UIHeroBreak>(new UIHeroBreakData
            {
                heroData = heroData,
                fromBreakLevel = heroData.breakLevel - 1
            });
        }

        [GMHandler(GMMenuType.NPC, "[NPC_小偷]创建小偷NPC")]
        private void GMCreateThiefNPC()
        {
            G.Player.GetMeta<NPCMeta>().RequestCreateNPC(NPCKind.Thief, 1000000);
        }

        /// <summary>
        /// Deletes the existing thief NPC by its instance ID; does nothing if none exists.
        /// </summary>
        [GMHandler(GMMenuType.NPC, "[NPC_小偷]删除小偷NPC")]
        private void GMDeleteThiefNPC()
        {
            var npcMeta = G.Player.GetMeta<NPCMeta>();
            var npcData = npcMeta.GetNPCByKind(NPCKind.Thief);
            if (npcData == null)
            {
                return;
            }
            npcMeta.RequestDeleteNPC(npcData.id);
        }

        /// <summary>
        /// The hero config ID comes from the skin config's Group field; unknown skin IDs are
        /// ignored.
        /// </summary>
        [GMHandler(GMMenuType.Skin, "[皮肤]打开获取新皮肤界面")]
        private void GMOpenSkin(int skinID)
        {
            var cfg = CHeroSkin.I(skinID);
            if (cfg == null)
            {
                return;
            }
            WndMgr.Push<UIGetHeroShow>(new UIGetHeroData
            {
                HeroCfgID = cfg.Group,
                SkinID = skinID
            });
        }

        /// <summary>
        /// The same ID is used as both the activity ID and the config ID.
        /// </summary>
        [GMHandler(GMMenuType.Activity, "[活动_进度礼包]打开进度礼包界面")]
        private void GMOpenActvSchedulePack(int cfgId)
        {
            if (CActvOnline.I(cfgId) == null)
            {
                return;
            }
            WndMgr.Show<UIActvSchedulePack>(new UIActivityData
            {
                ActivityId = cfgId,
                CfgId = cfgId
            });
        }

        [GMHandler(GMMenuType.NPC, "[科技_kvk科技]打开kvk科技界面")]
        private void GMOpenKVKTech()
        {
            WndMgr.Show<UIKVKResearchMain>();
        }


        [GMHandler(GMMenuType.UpHeroNPC, "[NPC_UP卡池NPC]创建UP卡池NPC")]
        private void GMCreateUpHeroNPC(int heroCfgID, int drawCardCfgID)
        {
            G.Player.GetMeta<NPCMeta>().CreateUpHeroNPC(heroCfgID, drawCardCfgID);
        }
        
        [GMHandler(GMMenuType.UpHeroNPC, "[NPC_UP卡池NPC]删除UP卡池NPC")]
        private void GMDeleteUpHeroNPC()
        {
            G.Player.GetMeta<NPCMeta>().DeleteUpHeroNPC();
        }

        [GMHandler(GMMenuType.ReciprocalTreatyNPC, "[NPC_UP卡池NPC]创建互惠条约NPC")]
        private void GMCreateReciprocalTreatyNPC()
        {
            G.Player.GetMeta<NPCMeta>().CreateReciprocalTreatyNPC();
        }

        [GMHandler(GMMenuType.ReciprocalTreatyNPC, "[NPC_UP卡池NPC]删除互惠条约NPC")]
        private void GMDeleteReciprocalTreatyNPC()
        {
            G.Player.GetMeta<NPCMeta>().DeleteReciprocalTreatyNPC();
        }

        /// <summary>
        /// Stores isClose directly into NotSwitchCameraEditView.
        /// </summary>
        [GMHandler(GMMenuType.CameraDebug, "[界面_相机]是否需要家具编辑视角")]
        private void GMChangeCameraViewToggle(bool isClose)
        {
            PanelTabRecord.TabIndex.NotSwitchCameraEditView = isClose;
        }
    }
}
