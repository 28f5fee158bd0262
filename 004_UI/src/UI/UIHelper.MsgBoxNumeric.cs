/*
 * Helpers that turn game data into UI text and open common popups: language and culture lookup,
 * jumping to and sharing mail reports, confirm dialogs, and formatting of numbers, coordinates,
 * attributes, affixes and power-up rankings. Every message-box overload ends in one that first
 * asks VerifySecondConfirm whether the popup can be skipped, and only then calls WndMgr.Show with
 * a UIConfirmPopupData. Attribute and affix text starts from a CBuffTemplate, reaches a CProperty
 * through TableAttrID, and is formatted by GetAttrShowVal or NumericUtils. Two static caches are
 * shared by all callers. sCultureNameList is filled on first use, and sGrowthFoundGemCount is
 * filled on the first gem query.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using Game;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Numeric;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.UI;
using ITFWText = GARBEZO.UI.ITFWText;
using GARBEZOText = GARBEZO.UI.GARBEZOText;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// When a config asset exists for the language, it is opened as a stream that the await
        /// using disposes at the end of the block. CurrentLanguage is then set whether or not the
        /// asset exists.
        /// </summary>
        public static async UniTask ChangeLanguageAsync(string language)
        {
            // The language string goes into the asset path as given, with no check.
            var path = $"Assets/Res/Config/ProtoGen/i18n/{language}.bytes";
            if (ResourceMgr.Exists(path))
            {
                await using var stream = await ResourceMgr.LoadTextUnmanagedStreamAsync(path);
            }

            LocalizationMgr.CurrentLanguage = language;
        }

        /// <summary>
        /// 获取culture
        /// </summary>
        /// <param name="keyLang"></param>
        /// <returns></returns>
        public static string GetCultureName(string keyLang)
        {
            // The supported-culture list is built lazily, on the first call from any caller.
            if (sCultureNameList == null)
            {
                InitCultureNameList();
            }

            // This is the result whenever keyLang is not in SetChangeLanguageList.
            string culture_name = "en";

            // SetChangeLanguageList and CultureNameList are parallel lists matched by index: if
            // keyLang sits at index 2, the culture is CultureNameList[2]. CultureNameList must
            // therefore be at least as long as SetChangeLanguageList.
            var index = CConstCfg.Instance.SetChangeLanguageList.IndexOf(keyLang);
            if (index >= 0)
            {
                culture_name = CConstCfg.Instance.CultureNameList[index];
            }

            // Only neutral culture names pass this check. A configured specific name such as
            // "en-US" is not in the list, so it is logged and replaced by "en".
            if (sCultureNameList != null && !sCultureNameList.Contains(culture_name))
            {
                D.I?.ErrorFormat("GetCultureName failed. not support culture name:{0}, use en instead.", culture_name);
                culture_name = "en";
            }

            return culture_name;
        }

        /// <summary>
        /// 初始化支持的语言文化名称列表
        /// </summary>
        private static void InitCultureNameList()
        {
            // This guard lets the method be called more than once without rebuilding the list.
            if (sCultureNameList != null) return;

            sCultureNameList = new();
            // With NeutralCultures, names like "en" or "fr" are collected, and entries with an
            // empty name are skipped below.
            var cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures);
            foreach (var culture in cultures)
            {
                if (!string.IsNullOrEmpty(culture.Name))
                {
                    sCultureNameList.Add(culture.Name);
                }
            }
        }

        /// <summary>
        /// 通过uid跳转邮件详情
        /// </summary>
        /// <param name="uniqueID">唯一ID</param>
        /// <param name="showTips">是否显示提示</param>
        public static void JumpMailByUniqueID(long uniqueID, bool showTips = true)
        {
            // When the unique ID has no cached brief, the method stops after an optional tip.
            // Otherwise it opens the detail window with a one-element list positioned at index 0.
            var mailBrief = Singleton<TgsHelper>.Instance.GetMailBriefByUniqueID(uniqueID);
            if (mailBrief == null)
            {
                if (showTips)
                {
                    PopTips("Text_Mail_Obtain_Not_Found");
                }

                return;
            }

            WndMgr.Show<UILedgerDetail>(new UILedgerDetailData
            {
                MailBriefs = new List<MailBriefEx> { mailBrief },
                Index = 0,
                IsShowUtc = true
            });
        }

        /// <summary>
        /// 获取战报内容
        /// </summary>
        /// <param name="uniqueID"></param>
        /// <param name="callback"></param>
        public static void GetPowerMail(long uniqueID, Action<MailDataEx> callback)
        {
            // When the brief is unknown, the callback gets null at once. Otherwise the mail
            // content is requested by the brief's MailId and delivered through the same callback.
            var mailBrief = Singleton<TgsHelper>.Instance.GetMailBriefByUniqueID(uniqueID);
            if (mailBrief == null)
            {
                callback?.Invoke(null);
                return;
            }

            Singleton<TgsHelper>.Instance.GetMailContent(mailBrief.MailId, callback);
        }

        /// <summary>
        /// 分享战报
        /// </summary>
        /// <param name="mailData"></param>
        /// <param name="shareMailInfo"></param>
        public static void ShareMail(MailDataEx mailData, ChatShareMailInfo shareMailInfo)
        {
            // Nothing happens when the mail is missing, not shareable, or has no share info to
            // fill.
            if (mailData == null || !mailData.IsCanShare() || shareMailInfo == null)
            {
                return;
            }

            // The ID is stamped before either branch, so the chat share always carries this mail's
            // ID.
            shareMailInfo.mailID = mailData.MailId;
            // A mail that is already shared goes straight to chat and skips the server share
            // request.
            if (mailData.IsShared())
            {
                ShareMailToChat(mailData, shareMailInfo);
                return;
            }

            // Chat is updated only when the share request reports success. On failure the method
            // does nothing further.
            Singleton<TgsHelper>.Instance.ShareMail(mailData.MailId, success =>
            {
                if (success)
                {
                    ShareMailToChat(mailData, shareMailInfo);
                }
            });
        }

        /// <summary>
        /// 查看分享战报
        /// </summary>
        /// <param name="mailId"></param>
        public static void ShowShareMail(long mailId)
        {
            // The callback gets null when the shared mail no longer exists, and that case shows a
            // "deleted" tip instead of a window.
            Singleton<TgsHelper>.Instance.ShowShareMail(mailId, data =>
            {
                if (data == null)
                {
                    PopTips("Text_Log_Mail_Deleted");
                    return;
                }

                // A shared report opens with an empty brief list. The window gets its content from
                // SharedMailData instead.
                WndMgr.Show<UILedgerDetail>(new UILedgerDetailData()
                {
                    MailBriefs = new List<MailBriefEx>(),
                    SharedMailData = data,
                    IsShowUtc = true,
                });
            });
        }

        public static void ShowNewMemorialCardUI(List<int> memorialCardIds)
        {
            // This does nothing until a player object exists.
            if (G.Player == null)
            {
                return;
            }

            WndMgr.Show<UIMemorialCardNew>(new UIMemorialCardNewData
            {
                memorialCardIDs = memorialCardIds
            });
        }

        public static void ShowMemorialCardInfo(int memorialCardId)
        {
            // Like ShowNewMemorialCardUI, this does nothing without a player.
            if (G.Player == null)
            {
                return;
            }

            WndMgr.Show<UIMemorialCard>(new UIMemorialCardData
            {
                memorialCardID = memorialCardId
            });
        }

        /// <summary>
        /// 简易对话框
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="action"></param>
        public static void ShowMsgBoxSingle(string title, string content, Action action = null, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // The plain action is wrapped as a blue "sure" button, then forwarded to the
            // button-parameter overload.
            ShowMsgBoxSingle(title, content, MsgBoxColorBtnParam.CreateSure(action, ButtonColorEnum.Blue), openSecondData,endTime);
        }

        /// <summary>
        /// The single button goes into the second-button slots. Each `as` cast leaves null in every
        /// field that does not match the button's concrete type, so only one of btn2data,
        /// btnGemData and btnPurchaseData is set. The second-confirm type is cast through int into
        /// the popup's enum, and it is NULL when no data is given.
        /// </summary>
        public static void ShowMsgBoxSingle(string title, string content, MsgBoxBtnParam btn, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // 二次确认
            if (VerifySecondConfirm(openSecondData, btn))
            {
                // When the second confirm is already settled, no popup is shown. The configured
                // button may already have run.
                return;
            }

            WndMgr.Show<UIConfirmPopup>(new UIConfirmPopupData
            {
                title = title,
                content = content,
                btn2data = btn as MsgBoxColorBtnParam,
                btnGemData = btn as MsgBoxGemBtnParam,
                btnPurchaseData = btn as MsgBoxPurchaseBtnParam,
                openSecondEnum = openSecondData.HasValue ? (OpenSecondEnum)(int)openSecondData.Value.Type : OpenSecondEnum.NULL,
                endTime = endTime
            });
        }

        /// <summary>
        /// 简易选择框
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="cancel"></param>
        /// <param name="sure"></param>
        public static void ShowMsgBoxOptions(string title, string content, Action cancel, Action sure, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // A red cancel button and a green sure button are built, then forwarded to the
            // two-button overload.
            ShowMsgBoxOptions(title, content, MsgBoxColorBtnParam.CreateCancel(cancel, ButtonColorEnum.Red), MsgBoxColorBtnParam.CreateSure(sure, ButtonColorEnum.Green), openSecondData, endTime);
        }

        public static void ShowMsgBoxOptions(string title, string content, Action sure, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // This forwards to the overload taking one MsgBoxBtnParam, which adds a red cancel
            // button with no action.
            ShowMsgBoxOptions(title, content, MsgBoxColorBtnParam.CreateSure(sure, ButtonColorEnum.Green), openSecondData, endTime);
        }

        public static void ShowMsgBoxOptions(string title, string content, MsgBoxBtnParam sure, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // The cancel button has a null action, so pressing it just closes the popup.
            ShowMsgBoxOptions(title, content, MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red), sure, openSecondData, endTime);
        }

        /// <summary>
        /// btn1 is only ever shown as a colour button. btn2 may be a colour, gem or purchase
        /// button, depending on its type.
        /// </summary>
        public static void ShowMsgBoxOptions(string title, string content, MsgBoxBtnParam btn1, MsgBoxBtnParam btn2, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // 二次确认
            if (VerifySecondConfirm(openSecondData, btn1, btn2))
            {
                return;
            }

            WndMgr.Show<UIConfirmPopup>(new UIConfirmPopupData
            {
                title = title,
                content = content,
                btn1data = btn1 as MsgBoxColorBtnParam,
                btn2data = btn2 as MsgBoxColorBtnParam,
                btnGemData = btn2 as MsgBoxGemBtnParam,
                btnPurchaseData = btn2 as MsgBoxPurchaseBtnParam,
                openSecondEnum = openSecondData.HasValue ? (OpenSecondEnum)(int)openSecondData.Value.Type : OpenSecondEnum.NULL,
                endTime = endTime
            });
        }

        /// <summary>
        /// Unlike ShowMsgBoxOptions, this form also runs cancel when the popup is closed without
        /// pressing either button.
        /// </summary>
        public static void ShowMsgBoxEither(string title, string content, Action cancel, Action sure, OpenSecondData? openSecondData = null)
        {
            ShowMsgBoxEither(title, content,
                MsgBoxColorBtnParam.CreateCancel(cancel, ButtonColorEnum.Red),
                MsgBoxColorBtnParam.CreateSure(sure, ButtonColorEnum.Green), openSecondData);
        }

        public static void ShowMsgBoxEither(string title, string content, MsgBoxBtnParam cancel, MsgBoxBtnParam sure, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // 二次确认
            if (VerifySecondConfirm(openSecondData, cancel, sure))
            {
                return;
            }

            var msgBox = WndMgr.Show<UIConfirmPopup>(new UIConfirmPopupData
            {
                title = title,
                content = content,
                btn1data = cancel as MsgBoxColorBtnParam,
                btn2data = sure as MsgBoxColorBtnParam,
                btnGemData = sure as MsgBoxGemBtnParam,
                btnPurchaseData = sure as MsgBoxPurchaseBtnParam,
                openSecondEnum = openSecondData.HasValue ? (OpenSecondEnum)(int)openSecondData.Value.Type : OpenSecondEnum.NULL,
                endTime = endTime
            });
            // On hide, cancel runs only if neither button was pressed. For example, closing the
            // popup from outside leaves both triggered flags false, so cancel is invoked once.
            // When sure is null, `sure?.triggered == false` is false, so cancel is not invoked on
            // hide.
            msgBox.OnHiddenCallback += () =>
            {
                if (cancel != null && !cancel.triggered)
                {
                    if (sure?.triggered == false)
                    {
                        cancel.Invoke();
                    }
                }
            };
        }

        /// <summary>
        /// Cancel is not drawn as a button here. It is only the action run when the popup hides
        /// without sure being pressed. If sure is null, hiding never invokes cancel.
        /// </summary>
        public static void ShowMsgBoxEither(string title, string content, Action cancel, MsgBoxBtnParam sure, OpenSecondData? openSecondData = null, long endTime = 0)
        {
            // 二次确认
            if (VerifySecondConfirm(openSecondData, sure))
            {
                return;
            }

            var msgBox = WndMgr.Show<UIConfirmPopup>(new UIConfirmPopupData()
            {
                title = title,
                content = content,
                btn2data = sure as MsgBoxColorBtnParam,
                btnGemData = sure as MsgBoxGemBtnParam,
                btnPurchaseData = sure as MsgBoxPurchaseBtnParam,
                openSecondEnum = openSecondData.HasValue ? (OpenSecondEnum)(int)openSecondData.Value.Type : OpenSecondEnum.NULL,
                endTime = endTime
            });
            msgBox.OnHiddenCallback += () =>
            {
                // A null sure makes this comparison false, so cancel is skipped.
                if (sure?.triggered == false)
                {
                    cancel?.Invoke();
                }
            };
        }

        /// <summary>
        /// This returns true when the caller must not show the popup. That needs second-confirm
        /// data with a verify type other than NON, and a recorded second-confirm flag for that
        /// type. It then invokes btn1 or btn2 according to the verify type, and any other verify
        /// type returns true without invoking anything. The single-button callers pass their button
        /// as btn1, so for them a BTN2 verify type invokes nothing.
        /// </summary>
        private static bool VerifySecondConfirm(OpenSecondData? openSecondData, MsgBoxBtnParam btn1, MsgBoxBtnParam btn2 = null)
        {
            // 可能不是真二次确认
            if (openSecondData is null || openSecondData.Value.VerifyType == OpenSecondVerifyType.NON)
            {
                return false;
            }

            // If the recorded flag for this type is not set, the popup is shown normally.
            if (!PanelTabRecord.GetSecondConfirm((int)openSecondData.Value.Type))
            {
                return false;
            }

            // 直接选择
            if (openSecondData.Value.VerifyType == OpenSecondVerifyType.CHECKED_INVOKE_BTN1_RETURN)
            {
                btn1?.Invoke();
            }
            else if (openSecondData.Value.VerifyType == OpenSecondVerifyType.CHECKED_INVOKE_BTN2_RETURN)
            {
                btn2?.Invoke();
            }

            return true;
        }

        /// <summary>
        /// 计算分段进度填充值
        /// </summary>
        /// <param name="cur">当前数值</param>
        /// <param name="stageValue">分段进度列表，最后一个为满</param>
        /// <returns>[0,1]</returns>
        public static float CalculateStageFillAmount(int cur, IReadOnlyList<int> stageValue)
        {
            // Each stage gets an equal share of the bar, whatever its numeric width. Example:
            // stages [10, 30, 100] and cur 20 give a share of 1/3 each. Stage 10 is passed fully
            // (0.333). The next section is 30−10=20 wide, and (20−10)/20×0.333 adds 0.167, for a
            // total of 0.5. Stages are expected in ascending order. An empty list returns 0, and a
            // cur below zero can give a negative fill.
            var portionPerSection = 1f / stageValue.Count; // 每个区间占总进度的比例
            var lastValue = 0;
            var fillAmount = 0f;
            for (var i = 0; i < stageValue.Count; i++)
            {
                var tempV = stageValue[i];
                if (cur >= tempV)
                {
                    fillAmount += portionPerSection;
                }
                else
                {
                    var sectionLength = tempV - lastValue;
                    // This partial section is measured from the previous stage, not from zero, so
                    // the stages are treated as cumulative thresholds.
                    fillAmount += (cur - lastValue) / (float)sectionLength * portionPerSection;
                    break;
                }

                lastValue = tempV;
            }

            return fillAmount;
        }

        /// <summary>
        /// 获取带正负号的数值
        /// </summary>
        public static string GetSymbolNumber(int number)
        {
            // Zero gets no sign, and a negative number keeps its own minus sign.
            return number > 0 ? $"+{number}" : $"{number}";
        }

        /// <summary>
        /// 格式化百分比
        /// </summary>
        /// <param name="decimalNumber">此变量需要进行小数位数据的变化（int存储的数据，绝大多数均需进行100倍效果）
        /// decimalNumber = intNumber * 0.01d;</param>
        /// <param name="decimalPlaces">精度（即显示的小数点位数）</param>
        /// <returns></returns>
        public static string FormatPercentage(double decimalNumber, int decimalPlaces = 2)
        {
            // The input is a fraction, so 0.1234 becomes 12.34 and is shown as "12.34%". Because
            // '#' drops trailing zeros, 0.5 shows as "50%". The decimal separator follows the
            // current culture.
            decimalNumber = decimalNumber * 100;
            // 构造格式化字符串，小数点后最多显示decimalPlaces位
            string formatString = "0." + new string('#', decimalPlaces);
            return decimalNumber.ToString(formatString) + "%";
        }

        /// <summary>
        /// map 字符串转int
        /// </summary>
        public static int GetIntFromString(string str)
        {
            int val = -1;
            // int.TryParse writes 0 into val when parsing fails, so a null or non-numeric string
            // yields 0.
            int.TryParse(str, out val);
            return val;
        }

        /// <summary>
        /// 取整
        /// </summary>
        public static int MapInt(float val)
        {
            // This rounds toward positive infinity: 12.1 gives 13, and −12.9 gives −12.
            return Mathf.CeilToInt(val);
        }

        public static string FormatCoord(Vector3 position)
        {
            // Only x and z, the ground plane, are shown. The height is ignored.
            return FormatCoord(position.x, position.z);
        }

        public static string FormatCoord(Coord position)
        {
            // Coord values are scaled down by 1000 before display, so x = 12500 shows as 13 after
            // MapInt rounds it up.
            return FormatCoord(position.x * 0.001f, position.z * 0.001f);
        }

        public static string FormatCoord(Vec3 position)
        {
            return FormatCoord(position.x, position.z);
        }

        public static string FormatCoord(float x, float y)
        {
            // Both axes are rounded up with MapInt, then inserted into the localized coordinate
            // text.
            return LocalizationMgr.Format("Text_UI_oordinate", MapInt(x), MapInt(y));
        }

        public static string RallyMetreToNauticalMile(TargetInfoData target, Vec3 expdTpPos)
        {
            // A null target yields an empty string.
            if (target == null)
            {
                return string.Empty;
            }

            if (expdTpPos != null)
            {
                // When an expedition point is given, the distance is measured to that point and
                // the configured ExpdMapTroopCreateDistance is added. Otherwise the distance to
                // the target position is used.
                return MetreToNauticalMile(
                    UIRallyHelper.GetDistance(expdTpPos.V3) + CConstCfg.Instance.ExpdMapTroopCreateDistance);
            }

            return MetreToNauticalMile(UIRallyHelper.GetDistance(target.targetPos.V3));
        }

        public static string MetreToNauticalMile(int distance)
        {
            // No unit conversion happens here. The distance is passed through
            // ThreeDigitsCommaSeparated into the localized distance text.
            return LocalizationMgr.Format("Text_Map_Unit_Distance", ThreeDigitsCommaSeparated(distance));
        }

        /// <summary>
        /// 阿拉伯数字转罗马数字
        /// </summary>
        public static string ConvertToRoman(int number)
        {
            // Standard Roman numerals cover only 1 to 3999. Any other value yields "N/A".
            if (number < 1 || number > 3999)
            {
                return "N/A";
            }

            string[] romans = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

            string roman = "";
            int i = 0;

            // Greedy subtraction using the largest symbol that still fits. For 1994: M leaves 994,
            // CM leaves 94, XC leaves 4, and IV leaves 0, giving "MCMXCIV".
            while (number > 0)
            {
                if (number - values[i] >= 0)
                {
                    roman += romans[i];
                    number -= values[i];
                }
                else
                {
                    i++;
                }
            }

            return roman;
        }

        /// <summary>
        /// 词条比较， 基本数值优先排位
        /// </summary>
        public static int AffixComparison(int aAffixId, int bAffixId)
        {
            // An unknown affix maps to attribute 0, which then compares with priority 0.
            int aAttrId = CBuffTemplate.I(aAffixId)?.TableAttrID ?? 0;
            int bAttrId = CBuffTemplate.I(bAffixId)?.TableAttrID ?? 0;
            return AttrComparison(aAttrId, bAttrId);
        }

        /// <summary>
        /// 属性比较， 基本数值优先排位
        /// </summary>
        public static int AttrComparison(int aAttrID, int bAttrID)
        {
            // The order is ascending by configured Priority, with unknown attributes treated as 0.
            // Used as a Comparison, lower priority sorts first.
            int aPriority = CProperty.I(aAttrID)?.Priority ?? 0;
            int bPriority = CProperty.I(bAttrID)?.Priority ?? 0;
            return aPriority.CompareTo(bPriority);
        }

        /// <summary>
        /// 获取原始属性名字
        /// </summary>
        /// <param name="attrID">可以是派生属性也可以是原始属性</param>
        public static string GetNumericName(long attrID)
        {
            // A derived attribute ID is first mapped to its parent type, so derived and base
            // attributes share one name.
            return CProperty.I(NumericUtils.GetParentNumericType(attrID))?.Name ?? string.Empty;
        }

        /// <summary>
        /// 获取原始属性icon
        /// </summary>
        /// <param name="attrID">可以是派生属性也可以是原始属性</param>
        public static string GetNumericIconDisplayKey(int attrID)
        {
            return CProperty.I(NumericUtils.GetParentNumericType(attrID))?.DKIcon ?? string.Empty;
        }

        /// <summary>
        /// Buff IDs with no template are skipped, so the result can be shorter than the input. Each
        /// value is the template's own AffixVal.
        /// </summary>
        public static List<(string BuffName, string BuffVal)> GetPreviewBuffNameAndValList(IReadOnlyList<int> buffIds, bool needShowAddPlus = false)
        {
            var previewBuffNameAndValList = new List<(string BuffName, string BuffVal)>(buffIds.Count);
            foreach (var buffId in buffIds)
            {
                var template = CBuffTemplate.I(buffId);
                if (template == null)
                {
                    continue;
                }

                var buffName = GetAffixName(buffId);
                var buffVal = GetAffixShowVal(buffId, template.AffixVal, needShowAddPlus);
                previewBuffNameAndValList.Add((buffName, buffVal));
            }

            return previewBuffNameAndValList;
        }

        public static List<(string BuffName, string BuffVal)> GetPreviewBuffNameAndValList<T>(IReadOnlyDictionary<int, T> buffs, bool needShowAddPlus = false) where T : struct
        {
            var previewBuffNameAndValList = new List<(string BuffName, string BuffVal)>(buffs.Count);
            foreach (var buff in buffs)
            {
                var template = CBuffTemplate.I(buff.Key);
                if (template == null)
                {
                    continue;
                }

                // Convert.ToInt64 turns the struct value into a long. It throws for a value type
                // that cannot be converted.
                long objVal = Convert.ToInt64(buff.Value);

                var buffName = GetAffixName(buff.Key);
                // A value of zero means "use the template default". For example, {101: 0} shows
                // the template's AffixVal, while {101: 250} shows 250.
                long val = objVal == 0 ? template.AffixVal : objVal;
                var buffVal = GetAffixShowVal(buff.Key, val, needShowAddPlus);
                previewBuffNameAndValList.Add((buffName, buffVal));
            }

            return previewBuffNameAndValList;
        }

        public static string GetAffixName(int affixId)
        {
            return CBuffTemplate.I(affixId)?.AffixName ?? string.Empty;
        }

        public static string GetAffixIconDisplayKey(int affixId)
        {
            var buff = CBuffTemplate.I(affixId);
            if (buff == null)
            {
                return string.Empty;
            }

            // The buff's own icon wins. When it is empty, the icon of its attribute is used.
            if (!string.IsNullOrEmpty(buff.DKBuffIcon))
            {
                return buff.DKBuffIcon;
            }

            return CProperty.I(buff.TableAttrID)?.DKIcon ?? string.Empty;
        }

        public static string GetAffixInfo(int affixId, long affixVal, bool needShowAddPlus = false)
        {
            var template = CBuffTemplate.I(affixId);
            if (template == null)
            {
                return string.Empty;
            }

            var valStr = GetAffixShowVal(affixId, affixVal, needShowAddPlus);
            // The template's AffixFormat is used as the localization format, and the formatted
            // value is inserted into it.
            return LocalizationMgr.Format(template.AffixFormat, valStr);
        }

        public static string GetAffixShowVal(int affixId, long affixVal, bool needShowAddPlus = false)
        {
            var template = CBuffTemplate.I(affixId);
            if (template == null)
            {
                return string.Empty;
            }

            var attrId = template.TableAttrID;
            // Attributes listed in IgnoreShowPlusAttrs never get a leading plus, even when the
            // caller asks for one.
            if (needShowAddPlus && IgnoreShowPlusAttrs.Contains(attrId))
            {
                needShowAddPlus = false;
            }

            // The calculation type picks the formatter. Times and FinalPercentage values go to
            // NumericUtils, and all others are formatted by the attribute's own value type.
            var attrValue = template.AffixCalcType switch
            {
                (int)BuffAffixCalcType.Times => GetAttrPctShowVal(affixVal, needShowAddPlus),
                (int)BuffAffixCalcType.FinalPercentage => GetAttrFinalPctShowVal(affixVal, needShowAddPlus),
                _ => GetAttrShowVal(attrId, affixVal, needShowAddPlus),
            };

            return attrValue;
        }

        public static string GetAttrShowVal(long attrID, long attrVal, bool needShowAddPlus = false)
        {
            var cProperty = CProperty.I(attrID);
            if (cProperty == null)
            {
                return string.Empty;
            }

            if (needShowAddPlus && IgnoreShowPlusAttrs.Contains(attrID))
            {
                needShowAddPlus = false;
            }

            // Negative values always take the second branch, so they never get a plus and keep
            // their own minus sign.
            if (attrVal >= 0 && needShowAddPlus)
            {
                switch (attrID)
                {
                    // For attribute 1013, a percent-type value is integer-divided by 100 and shown
                    // without a "%". For example, 123456 becomes 1234 before
                    // ThreeDigitsCommaSeparated.
                    case 1013: //战力特化处理
                        return cProperty.ValType != (int)NumericValType.Percent
                                   ? $"+{ThreeDigitsCommaSeparated(attrVal)}"
                                   : $"+{ThreeDigitsCommaSeparated(attrVal / 100)}";
                    default:
                        // Percent values are stored in hundredths: 1234 shows as "+12.34%". N2
                        // also adds culture group separators, so 1234567 shows as "+12,345.67%".
                        return cProperty.ValType != (int)NumericValType.Percent
                                   ? $"+{ThreeDigitsCommaSeparated(attrVal)}"
                                   : $"+{attrVal / 100f:N2}%";
                }
            }
            else
            {
                switch (attrID)
                {
                    case 1013: //战力特化处理
                        return cProperty.ValType != (int)NumericValType.Percent
                                   ? $"{ThreeDigitsCommaSeparated(attrVal)}"
                                   : $"{ThreeDigitsCommaSeparated(attrVal / 100)}";
                    default:
                        return cProperty.ValType != (int)NumericValType.Percent
                                   ? $"{ThreeDigitsCommaSeparated(attrVal)}"
                                   : $"{attrVal / 100f:N2}%";
                }
            }
        }

        public static string GetAttrPctShowVal(long attrVal, bool needShowAddPlus = false)
        {
            return NumericUtils.GetAttrPctShowVal(attrVal, needShowAddPlus);
        }

        public static string GetAttrFinalPctShowVal(long attrVal, bool needShowAddPlus = false)
        {
            return NumericUtils.GetAttrFinalPctShowVal(attrVal, needShowAddPlus);
        }

        public static string GetPctValueShowVal(int val)
        {
            // The int is in hundredths of a percent, so 5 shows as "0.05%".
            return $"{val / 100f:N2}%";
        }

        public static List<UIAttrUnitData> GetPreviewNumericAffixes(IReadOnlyDictionary<int, long> affixInfos)
        {
            var numericData = new List<UIAttrUnitData>();
            foreach (var affixInfo in affixInfos)
            {
                // Every key must have a CBuffTemplate, because the result is dereferenced without
                // a check. Only affixes whose attribute is missing from CProperty are skipped.
                var attrId = CBuffTemplate.I(affixInfo.Key).TableAttrID;
                var cfg = CProperty.I(attrId);
                if (cfg == null)
                {
                    continue;
                }

                var data = new UIAttrUnitData
                {
                    Name = cfg.Name,
                    Value = GetAttrShowVal(attrId, affixInfo.Value),
                    Icon = GetAffixIconDisplayKey(affixInfo.Key),
                    Priority = cfg.Priority
                };
                numericData.Add(data);
            }

            // This uses UIAttrUnitData's own ordering.
            numericData.Sort();
            return numericData;
        }

        public static void SetNumericUnitAttr(UIAttrUnit attrUnit, UIAttrUnitData data)
        {
            SetNumericAttr(data, attrUnit.TextValue, attrUnit.ImageIcon, attrUnit.TextName);
        }

        public static void SetNumericUnitAttr(UIAttrUnit1 attrUnit, UIAttrUnitData data)
        {
            // UIAttrUnit1 has no name text, so only the value and icon are set.
            SetNumericAttr<GARBEZOText>(data, attrUnit.TextValue, attrUnit.ImageIcon);
        }

        public static void SetNumericAttr<T>(UIAttrUnitData data, T textValue = default, GARBEZO.UI.GARBEZOImage imageIcon = default, T textName = default)
            where T : MonoBehaviour, ITFWText
        {
            // Each target is optional, and a null one is skipped, so the same data can fill units
            // with fewer fields.
            if (textName != null)
            {
                textName.text = data.Name;
            }

            if (textValue != null)
            {
                textValue.text = data.Value;
            }

            if (imageIcon != null)
            {
                SetImageWithDisplayKey(imageIcon, data.Icon);
            }
        }

        public static void GetImprovedAffixes(Dictionary<int, long> fromAffixes, Dictionary<int, long> toAffixes,
            ref List<AffixImproveData> improveDatas)
        {
            // The pooled set goes back to the pool when it is disposed at the end of the method.
            // Using the union of both key sets catches affixes that were added and affixes that
            // were removed.
            using var temp = HashSetPool<int>.Get(out var keys);
            keys.UnionWith(fromAffixes.Keys);
            keys.UnionWith(toAffixes.Keys);

            foreach (var key in keys)
            {
                // A missing key counts as 0. Going from {1:10} to {1:15, 2:5} gives diffs of 5 and
                // 5, and from {3:4} to {} gives −4. Unchanged affixes are dropped.
                var diff = (toAffixes.GetValueOrDefault(key) - fromAffixes.GetValueOrDefault(key));
                if (diff == 0)
                {
                    continue;
                }

                // Each changed key needs both a CBuffTemplate and a CProperty entry, because both
                // lookups are dereferenced directly. The values are narrowed to int.
                var attrId = CBuffTemplate.I(key).TableAttrID;
                var data = new AffixImproveData
                {
                    affixId = key,
                    fromValue = (int)fromAffixes.GetValueOrDefault(key),
                    toValue = (int)toAffixes.GetValueOrDefault(key),
                    diff = (int)diff,
                    attrId = attrId,
                    priority = CProperty.I(attrId).Priority
                };
                improveDatas.Add(data);
            }

            // Entries are appended to whatever the list already holds, and the whole list is then
            // sorted, including any earlier entries.
            improveDatas.Sort();
        }

        // 获取属性来源
        public static string GetNumericChangeSourceStr(long numericType)
        {
            // Only attributes registered for source statistics produce text. For those, G.Player
            // must exist.
            if (!NumericRelation.NeedStatisticSourceAttrs.Contains(numericType))
            {
                return string.Empty;
            }

            var sourceData = G.Player.GetMeta<NumericMeta>().GetSourceChangeInfos(numericType);
            if (sourceData == null)
            {
                return string.Empty;
            }

            // The pooled builder is released when the method ends. The two leading newlines place
            // the breakdown below text that is already shown.
            using var _ = StringBuilderCache.Acquire(out var s);
            s.Append("\n");
            s.Append("\n");
            foreach (var item in sourceData.changeSourceVals)
            {
                var sourceType = (NumericChangeSourceType)item.Key;
                var value = GetAttrShowVal(numericType, item.Value);
                // The key is built from the enum name. A source type named X reads
                // "Text_Popularity_X_Supply", and a value with no enum name produces its number
                // instead.
                var des = "Text_Popularity_" + sourceType + "_Supply";
                s.Append(LocalizationMgr.Format(des, value));
                s.Append("\n");
            }

            return s.ToString();
        }

        /// <summary>
        /// 获取power cfg
        /// <param name="sourceId">权益来源ID</param>
        /// <param name="progressId">影响进度的资源活动ID</param>
        /// </summary>
        public static CPowerNumCfg GetPowerUpCfg(int sourceId, int progressId)
        {
            // This is a composite key. Progress 5 with source 12 looks up 5012, so sourceId must
            // stay below 1000 to keep keys distinct.
            return CPowerNum.I(progressId * 1000 + sourceId);
        }

        /// <summary>
        /// 获取powerup 百分比描述（超过百分之多少玩家）
        /// </summary>
        public static string GetPowerUpScoreDesc(long powerCap, PowerCapSourceTypeData info)
        {
            if (info == null)
            {
                return "";
            }

            if (powerCap == 0)
            {
                // The localization key itself is returned here, not a formatted text, so the
                // caller must resolve it.
                return "Text_Power_Up_Zero_Desc";
            }

            int per = 0;
            var percentiles = CConstCfg.Instance.PowerUpPlayerPercent;
            // The tags are ordered from the highest power threshold down, with percentiles as a
            // parallel list. The first threshold the power reaches decides the result. A tag that
            // is missing from info counts as threshold 0.
            for (var i = 0; i < PowerUpPercentTags.Count; i++)
            {
                var targetPower = info.percentiles.GetValueOrDefault(PowerUpPercentTags[i]);
                if (powerCap >= targetPower)
                {
                    // An exact hit, the first tag or the last tag uses its percentile directly,
                    // with no interpolation.
                    if (powerCap == targetPower || i == PowerUpPercentTags.Count - 1 || i == 0)
                    {
                        per = percentiles[i];
                        break;
                    }

                    var totalPowerRange = info.percentiles.GetValueOrDefault(PowerUpPercentTags[i - 1]) - targetPower;
                    var powerDiff = powerCap - targetPower;

                    var cur = percentiles[i];
                    var last = percentiles[i - 1];
                    // This interpolates linearly toward the next higher tag. For example, with
                    // thresholds 1000/500/100, percentiles 99/90/50 and power 750, tag 1 matches.
                    // The range is 500 and the diff is 250, so per = 90 + 0.5×9 = 94.5, which
                    // truncates to 94.
                    per = (int)(cur + 1f * powerDiff / totalPowerRange * (last - cur));
                    break;
                }
            }

            //限制显示范围
            per = Math.Max(Math.Min(per, percentiles[0]), percentiles[^1]);
            // Power below every threshold leaves per at 0, and the clamp raises it to the last
            // percentile. The clamp expects percentiles[0] to be the largest value.
            return LocalizationMgr.Format("Text_Power_Up_Over_Player", per);
        }

        /// <summary>
        /// 获取powerup 等级描述（教学馆/研究院）
        /// </summary>
        public static string GetPowerUpLevelDesc(long powerCap, int sourceId, int progressId)
        {
            // This returns a localization key, or an empty string when no config exists for the
            // combined ID.
            var cfg = GetPowerUpCfg(sourceId, progressId);
            if (cfg == null)
            {
                return "";
            }

            // The thresholds are tested from Power2 down, and the first one met wins. With
            // Power2/3/4 = 1000/500/200, a power of 600 gets Grade_2 and 150 gets Grade_4.
            if (powerCap >= cfg.Power2)
            {
                return "Text_Power_Up_Grade_1";
            }
            else if (powerCap >= cfg.Power3)
            {
                return "Text_Power_Up_Grade_2";
            }
            else if (powerCap >= cfg.Power4)
            {
                return "Text_Power_Up_Grade_3";
            }

            return "Text_Power_Up_Grade_4";
        }

        /// <summary>
        /// 获取可领取的宝石总数
        /// </summary>
        public static long GetGrowthFoundGems(int cfgID)
        {
            // The cache is built only while it is empty, and only the first preview item of each
            // reward is counted. Key 0 then holds the total across all configs, so a config with
            // ID 0 would be overwritten by that total. An unknown ID returns 0.
            if (sGrowthFoundGemCount.Count == 0)
            {
                long total = 0;
                foreach (var kvp in CGrowthFund.Instance.Configs)
                {
                    var id = kvp.Key;
                    var count = EndowHelper.GetPreviewEndowItems(kvp.Value.RewardID)[0].num;
                    sGrowthFoundGemCount[id] = count;
                    total += count;
                }

                sGrowthFoundGemCount[0] = total;
            }

            return sGrowthFoundGemCount.GetValueOrDefault(cfgID);
        }

        public static void ShowGrowthFoundTotalGems(GARBEZO.UI.GARBEZOText text)
        {
            // Key 0 is the cached total of all growth-fund gems. The `?? ""` keeps the label from
            // being set to null.
            text.text = ThreeDigitsCommaSeparated(GetGrowthFoundGems(0)) ?? "";
        }
    }
}
