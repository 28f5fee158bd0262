/*
 * Opens the recharge window on the mall that sells a pack and, for some mall types, points at that
 * pack's purchase button. The pack config supplies PackType, CPackTypeInfo maps that to a
 * MallType, and GiftConst.MallUIType gives the window type whose Name becomes the guide owner.
 * Mall types 3 and 4 share one button path, while 6 and 7 each have their own. Other types only
 * open the window. The guides are fire-and-forget, so Success means the window was opened, not
 * that anything was bought.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("跳转到礼包购买")]
    [TaskCategory("Custom/Action")]
    public class GuideToBuyGift : Action
    {
        [SerializeField]
        [Tooltip("Shop的ID配置")]
        private SharedInt giftCfgID;

        [SerializeField]
        [Tooltip("参数")]
        private SharedInt param;


        public override TaskStatus OnUpdate()
        {
            var giftID = giftCfgID.Value;
            var giftCfg = CPack.I(giftID);
            if (giftCfg == null)
            {
                return TaskStatus.Failure;
            }

            var packTypeInfoCfg = CPackTypeInfo.I(giftCfg.PackType);
            if (packTypeInfoCfg == null)
            {
                return TaskStatus.Failure;
            }

            // The window is opened for every pack with valid configs, even when no guide follows.
            WndMgr.Show<UIRecharge>(new UIRechargeData
            {
                mallType = packTypeInfoCfg.MallType,
                packCfgID = giftID,
            });

            // Mall types missing from MallUIType skip the guide but still return Success.
            if (GiftConst.MallUIType.TryGetValue(packTypeInfoCfg.MallType, out var mallUI))
            {
                switch (packTypeInfoCfg.MallType)
                {
                    case 3:
                    case 4:
                        // For types 3 and 4 the item sits under Root/LoopScroll and its button
                        // under Button. For example, pack 501 gives
                        // ".../RechargeItem_501/Button/UIBtnPurchase/UIBtnCurrency".
                        UIHelper.GuideAsync(new Guide.CustomGuideActionCfg(),
                            new Guide.CustomerGuideTargetCfg()
                            {
                                ownerName = mallUI.Name,
                                targetPath = string.Format("Root/LoopScroll/Viewport/Content/RechargeItem_{0}/Button/UIBtnPurchase/UIBtnCurrency", giftID),
                            }, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                        break;
                    case 6:
                    {
                        // param is looked up in Piece2Hero. If it maps to a hero that is not the
                        // daily pack's currently selected hero, the guide points at
                        // Root/ChangeBtn. If there is no entry, or the hero is already selected,
                        // it points at the purchase button under Root/Middle.
                        UIHelper.GuideAsync(new Guide.CustomGuideActionCfg(),
                            new Guide.CustomerGuideTargetCfg()
                            {
                                ownerName = mallUI.Name,
                                //此处只适用于英雄礼包对应指定英雄ID购买
                                targetPath = CHero.Instance.Piece2Hero.TryGetValue(param.Value, out var heroID) && G.Player.GetMeta<GiftMeta>().DailyPackSelectedHeroID != heroID ?
                                    string.Format("Root/ChangeBtn") :
                                    string.Format("Root/Middle/LoopScroll/Viewport/Content/RechargeItem_{0}/Btn/UIBtnPurchase/UIBtnCurrency", giftID),
                            }, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                    }
                        break;
                    case 7:
                        // Type 7 uses the Root/Middle list and the Btn node rather than Button.
                        UIHelper.GuideAsync(new Guide.CustomGuideActionCfg(),
                            new Guide.CustomerGuideTargetCfg()
                            {
                                ownerName = mallUI.Name,
                                targetPath = string.Format("Root/Middle/LoopScroll/Viewport/Content/RechargeItem_{0}/Btn/UIBtnPurchase/UIBtnCurrency", giftID),
                            }, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                        break;
                }
            }
            return TaskStatus.Success;
        }
    }
}
