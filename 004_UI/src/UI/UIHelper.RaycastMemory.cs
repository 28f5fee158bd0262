using System;
using System.Collections.Generic;
using DG.Tweening;
using Global;
using UnityEngine;
using UnityEngine.UI;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;

using Spine.Unity;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using alteria;
using Network;
using TGS;
using Cfg = GameCommon.Cfg;
using G = Logic.G;

#if TGDS_ANDROID_1_0_0_AND_UP
using Google.Android.PerformanceTuner;
#endif

using Random = UnityEngine.Random;

namespace UI
{
    /// <summary>
    /// UIs-Util-UIHelper
    /// 通用界面接口
    ///
    /// PS：增加新方法，按字母顺序
    /// </summary>
    public static partial class UIHelper
    {
        #region 界面功能

        public static void ClearCache()
        {
            sHeroSkillDesc.Clear();
            sHeroSkillUpDesc.Clear();
        }

        public static bool IsOverUI(Vector2 position, bool checkGraphic = true)
        {
            using (ListPool<RaycastResult>.Get(out var results))
            {
                RaycastAll(position, results);
                foreach (RaycastResult result in results)
                {
                    GameObject go = result.gameObject;
                    if (go.layer == (int)UnityLayers.UI)
                    {
                        return true;
                    }

                    if (checkGraphic && go.GetComponent<UnityEngine.UI.Graphic>() != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 使用Cache的PointerEventData进行UI检测
        /// </summary>
        public static void RaycastAll(Vector2 pos, List<RaycastResult> results)
        {
            if (EventSystem.current == null)
            {
                return;
            }

            if (sPointerEventData == null)
            {
                sPointerEventData = new PointerEventData(EventSystem.current);
            }
            
            sPointerEventData.position = pos;
            sPointerEventData.pressPosition = pos;
            
            EventSystem.current.RaycastAll(sPointerEventData, results);
        }
        #endregion

        #region 日记记忆回忆

        public static void ShowMemoryDialogue(int memoryID, bool showSkip, bool canSkip, Action onClose = null)
        {
            var cfgData = Cfg.CMemory.I(memoryID);
            if (cfgData != null)
            {
                UINpcDialogueData data = new UINpcDialogueData
                {
                    firstDialogueCfgID = cfgData.Dialogue,
                    showSkip = showSkip,
                    canSkip = canSkip,
                };
                var wndBase = WndMgr.Show<UINpcDialogue>(data);
                if (onClose != null)
                {
                    wndBase.OnHiddenCallback += onClose;
                }
            }
        }

        public static void ShowNewMemoryUI(int memoryId, MemoryChipConvertType convertType, int convertValue)
        {
            if (G.Player == null)
            {
                return;
            }
            var data = new UIMemoryNewData
            {
                memoryID = memoryId,
                convertType = convertType,
                convertValue = convertValue,
            };

            WndMgr.Show<UIMemoryNew>(data);
        }

        public static void ShowMemoryStarUp(int memoryID)
        {
            var data = new UIMemoryStarUpData
            {
                memoryID = memoryID,
            };
            WndMgr.Show<UIMemoryStarUp>(data);
        }

        #endregion
    }
}
