/*
 * Shows a tap-to-close tooltip bubble for either a hero skill or a timed buff, chosen by
 * Data.bubbleType. Each show first resets the shared widgets (battle tags, tips, upgrade texts and
 * the countdown on mTextUpDesc), then one branch fills them. The skill branch reads the skill
 * config and, when the player owns the skill's hero, that hero's star data. The activity, invasion
 * and limited-buff branches each gather a title, an end time and an affix table, then hand them to
 * the shared RefreshBuffView overload. Both the skill branch and that overload finish by placing
 * the bubble at Data.pos with Data.arrowDir.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

namespace UI
{
[GameCommon.Identifier(1447891830)]
[UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroSkillBubble.prefab", "Window")]
public class UIHeroSkillBubble : UIBase<UIHeroSkillBubbleData>
{
    #region auto code !please do not modify!
    protected GameObject mGoTips;
    protected GameObject mGoUIBattleTags;
    protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
    protected GARBEZOText mTextName;
    protected GARBEZOText mTextDesc;
    protected GARBEZOText mTextUpName;
    /// <summary>
    /// mTextUpDesc serves as the skill upgrade preview and as the buff countdown, so every path
    /// stops its timer before reusing it.
    /// </summary>
    protected GARBEZOText mTextUpDesc;
    protected GameObject mBtnTouch;
    private UIBattleTags mUIBattleTags;
    private void OnAutoLoad()
    {
        mGoTips = GameObject.FindByFullPath($"Touch/Root/Content/Tips");
        mGoUIBattleTags = GameObject.FindByFullPath($"Touch/Root/Content/UIBattleTags");
        mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>($"Touch/Root");
        mTextName = GameObject.GetComponent<GARBEZOText>($"Touch/Root/Content/txt_name");
        mTextDesc = GameObject.GetComponent<GARBEZOText>($"Touch/Root/Content/txt_desc");
        mTextUpName = GameObject.GetComponent<GARBEZOText>($"Touch/Root/Content/txt_title");
        mTextUpDesc = GameObject.GetComponent<GARBEZOText>($"Touch/Root/Content/txt_Preview");
        // The listener sits on the whole Touch object, so a click anywhere on it closes the
        // bubble.
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, $"Touch", OnBtnTouchTrigger, out mBtnTouch);
    }
    #endregion

    protected override void OnLoad()
    {
        OnAutoLoad();
        // The tags widget is bound after OnAutoLoad because it needs mGoUIBattleTags to be found
        // first.
        mUIBattleTags = (UIBattleTags)WidgetContainer.AddSingle<UIBattleTags>(mGoUIBattleTags);
    }

    protected override void OnShown()
    {
        base.OnShown();
        RefreshView();
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        // Stopping the timer keeps the countdown from rewriting mTextUpDesc while the bubble is
        // hidden.
        UIHelper.StopTiming(mTextUpDesc);
    }

    private void RefreshView()
    {
        // The same instance is shown again with new data, so tags, tips and any running timer left
        // by the previous show are cleared first. An unsupported type only logs an error and
        // leaves these parts cleared.
        mUIBattleTags.Hide();
        mGoTips.SetActive(false);
        UIHelper.StopTiming(mTextUpDesc);
        switch (Data.bubbleType)
        {
            case BubbleType.Skill:
            case BubbleType.SkillWithoutUp:
                RefreshSkillView();
                break;
            case BubbleType.Buff:
                RefreshBuffView();
                break;
            case BubbleType.ActivityInvade:
                RefreshActivityInvadeView();
                break;
            case BubbleType.LimitBuff:
                RefreshLimitBuffView();
                break;
            default:
                D.I?.Error("RefreshView Error, bubbleType is not support");
                break;
        }
        
    }
    
    private void RefreshSkillView()
    {
        UIHelper.StopTiming(mTextUpDesc);
        bool needUpGrate = Data.bubbleType == BubbleType.Skill;
        mTextUpName.gameObject.SetActive(needUpGrate);
        mTextUpDesc.gameObject.SetActive(needUpGrate);
        
        mGoTips.SetActive(Data.showTips);
        // Battle tags appear only when the config exists and lists at least one tag; otherwise
        // they stay hidden from the reset.
        var (heroSkillCfgID, skillLevel) = HeroUtils.ParseHeroSkillID(Data.skillCfgID);
        CHeroSkillInfoCfg skillCfg = CHeroSkillInfo.I(heroSkillCfgID);
        if(skillCfg != null)
        {
            var tags = skillCfg.BattleTags;
            if (tags.Count > 0)
            {
                mUIBattleTags.ShowByTags(tags);
            }
        }
        
        int maxLevel = HeroUtils.GetMaxSkillLevel(heroSkillCfgID);
        // This overrides the title visibility set above, so at the top level (for example level 5
        // of max 5) the upgrade title hides while the preview text keeps its earlier state.
        mTextUpName.gameObject.SetActive(needUpGrate && skillLevel < maxLevel);

        // These defaults describe the skill exactly as passed in, with no hero star data.
        int heroStar = 0, heroStep = 0, skillID = Data.skillCfgID;
        //主将/副将英雄技能
        int groupID = HeroUtils.GetHeroGroupIDBySkillID(heroSkillCfgID);
        HeroData heroData = null;
        // Only a positive group ID is looked up. heroData stays null when the hero is not owned,
        // and it is passed on even at max level. Star, step and the level HeroUtils derives for
        // that hero replace the defaults only below max level.
        if (groupID > 0)
        {
            heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(groupID);
            if (skillLevel < maxLevel && heroData != null)
            {
                heroStar = heroData.starLevel;
                heroStep = heroData.starStep;
                int nextSkillLevel = HeroUtils.GetHeroSkillLevelBySkillID(heroSkillCfgID, heroData);
                skillID = HeroUtils.GenHeroSkillID(heroSkillCfgID, nextSkillLevel);
            }
        }
        // The helper fills the name, the description and the preview text from the chosen skill ID
        // and hero state.
        UIHelper.SetSkillBaseInfo(skillID, heroData, heroStar, heroStep, mTextName, mTextDesc, mTextUpDesc);
        
        // Forget starts the async placement without awaiting it, so refresh returns at once.
        mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
    }
    
    public void RefreshActivityInvadeView()
    {
        // If there is no config for this debuff level, the bubble closes instead of showing empty
        // content.
        CActvInvasionDebuffCfg invadeDebuffLevelCfg = CActvInvasionDebuff.I(Data.invadeDebuffLevel);
        if (invadeDebuffLevelCfg == null)
        {
            CloseSelf();
            return;
        }
        var actvBase = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityID);
        // A missing activity or invade record yields 0, which the shared renderer treats as no
        // countdown.
        long endTime = actvBase?.invadeData?.invadeEndTime ?? 0;
        RefreshBuffView(invadeDebuffLevelCfg.BuffName, endTime, invadeDebuffLevelCfg.AffixInfos);
    }

    private void RefreshBuffView()
    {
        ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
        var activityConfig = activityMeta.GetActivityCfg(Data.activityID);
        
        string name = "";
        // Without an activity config the title stays empty and the null affix table leaves the
        // description empty.
        if (activityConfig != null)
        {
            name = LocalizationMgr.Format("Text_Actv_Buff_Title_Main", LocalizationMgr.Get(activityConfig.ActvName));
        }
        var activityData = activityMeta.GetActivityData(Data.activityID);
        long endTime = activityData.endTime;
        RefreshBuffView(name, endTime, activityConfig?.AffixInfos);
    }
    
    private void RefreshLimitBuffView()
    {
        BuffMeta buffMeta = G.Player.GetMeta<BuffMeta>();
        BuffNumericInfo buffInfo = buffMeta.GetBuff(Data.buffId);

        if (buffInfo == null)
        {
            CloseSelf();
            return;
        }
        
        string name = "";
        string timeTxt = "";
        // Each source picks a title and the localization key for its remaining-time line. Debuff
        // passes its key string through as the name unchanged. Any other source type leaves both
        // the title and the key empty.
        switch (buffInfo.sourceType)
        {
            case BuffSourceType.Activity:
                var activityConfig = CActvOnline.I(buffInfo.cfgId);
                if (activityConfig != null)
                {
                    name = LocalizationMgr.Format("Text_Actv_Buff_Title_Main", LocalizationMgr.Get(activityConfig.ActvName));
                }
                timeTxt = "Text_Actv_Time_Left";
                break;
            case BuffSourceType.Privilege:
                var privilegeConfig = CPrivilege.I(buffInfo.cfgId);
                if (privilegeConfig!= null)
                {
                    name = privilegeConfig.PrivilegeName2;
                }
                timeTxt = "Text_WorldTrend_State_2";
                break;
            case BuffSourceType.Item:
                name = CItem.I(buffInfo.cfgId)?.Name ?? "";
                timeTxt = "Text_Speedup_left_time";
                break;
            case BuffSourceType.Debuff:
                name = "Text_DebuffTitle";
                timeTxt = "Text_DebuffTime";
                break;
        }
        
        RefreshBuffView(name, buffInfo.endTime, buffInfo.buffs, timeTxt);
    }

    /// <summary>
    /// Clears the title, description and upgrade texts, then writes name as given. It shows one
    /// affix line per entry and a countdown only for a positive end time other than the constant
    /// checked below.
    /// </summary>
    private void RefreshBuffView(string name, long endTime, IReadOnlyDictionary<int,int> affixInfos, string timeTxt = "Text_Actv_Time_Left")
    {
        mTextName.text = string.Empty;
        mTextDesc.text = string.Empty;
        mTextUpName.gameObject.SetActive(false);
        mTextUpDesc.gameObject.SetActive(false);
        
        mTextName.text = name;
        UIHelper.StopTiming(mTextUpDesc);
        
        // Each affix adds one line ending in "\n". For example, two entries give "A\nB\n", which
        // keeps a trailing newline.
        if (affixInfos != null && affixInfos.Count > 0)
        {
            string affixDesc = string.Empty;
            foreach (KeyValuePair<int,int> item in affixInfos)
            {
                int affixType = item.Key;
                int affixValue = item.Value;

                affixDesc += UIHelper.GetAffixInfo(affixType, affixValue);
                affixDesc += "\n";
            }
            mTextDesc.text = affixDesc;
        }
        // A zero or negative end time, or this exact value, leaves the countdown text empty and
        // keeps mTextUpDesc inactive from the reset above.
        if (endTime <= 0 || endTime == 253402300799999L)
        {
            mTextUpDesc.text = string.Empty;
        }
        else
        {
            mTextUpDesc.gameObject.SetActive(true);
            // The format is empty because onUpdateFormat builds the full text on each tick from
            // the remaining time.
            UIHelper.StartTiming(mTextUpDesc, endTime, 
                format: string.Empty,
                onUpdateFormat: deltaTime =>
                {
                    // A zero day count is left out of the remaining time, which is then placed
                    // into the source-specific timeTxt key.
                    return LocalizationMgr.Format(timeTxt, 
                        UIHelper.GetFormatTime(deltaTime));
                });
        }
        
        mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
    }
    
    private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
    {
        CloseSelf();
    }
}
}
