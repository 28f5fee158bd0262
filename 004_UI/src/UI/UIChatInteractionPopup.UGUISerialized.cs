/*
 * Binds the interaction popup's prefab children by full path, and attaches pointer-click handlers,
 * defined in the companion partial class, to the profile, chat, visit, block and background
 * buttons. OnLoad first runs the auto-binding and then wraps the skill unit object as a widget
 * whose click triggers the treaty-skill handler.
 */
using Framework;
using GARBEZO;

namespace UI {
    [GameCommon.Identifier(0b1001001001100100011011001011101)]
    [UIDescribe(@"Assets/Res/UI/Prefab/Chat/UIChatInteractionPopup.prefab", "Window")]//prefab path and core ui widget type
    public partial class UIChatInteractionPopup : UIBase<UIChatInteractionPopupData> {
        protected UnityEngine.GameObject mGoSkillList;
        protected UnityEngine.GameObject mGoUIHeroSkillUnit;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipBG;
        protected UnityEngine.GameObject mBtnBtnOpt;
        protected UnityEngine.GameObject mBtnBtnChat;
        protected UnityEngine.GameObject mBtnRoot;
        protected UnityEngine.GameObject mBtnBtnVisit;
        protected UnityEngine.GameObject mBtnBtnBlock;

        protected override void OnLoad() {
            // Must run first, because the widget setup below needs mGoUIHeroSkillUnit to be bound.
            OnAutoLoad();
            // The field this assigns is declared in the companion partial class together with the
            // shown-time logic.
            mUIHeroSkillReciprocalTreaty = (UIHeroSkillUnit)this.WidgetContainer.AddSingle<UIHeroSkillUnit>(mGoUIHeroSkillUnit);
            mUIHeroSkillReciprocalTreaty.OnClickHeroSkill = OnBtnHeroSkillReciprocalTreaty;
        }
        private void OnAutoLoad() {
            mGoSkillList = GameObject.FindByFullPath("Root/FloatDesc/BG/Grid/SkillList");
            mGoUIHeroSkillUnit = GameObject.FindByFullPath("Root/FloatDesc/BG/Grid/SkillList/UIHeroSkillUnit");
            mAutoFollowBubbleTipBG = GameObject.GetComponent<AutoFollowBubbleTip>("Root/FloatDesc/BG");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/FloatDesc/BG/Grid/BtnOpt", OnBtnBtnOptTrigger, out mBtnBtnOpt);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/FloatDesc/BG/Grid/BtnChat", OnBtnBtnChatTrigger, out mBtnBtnChat);
            // A click anywhere on the root closes the popup.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root", OnBtnRootTrigger, out mBtnRoot);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/FloatDesc/BG/Grid/BtnVisit", OnBtnBtnVisitTrigger, out mBtnBtnVisit);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/FloatDesc/BG/Grid/BtnBlock", OnBtnBtnBlockTrigger, out mBtnBtnBlock);
        }
    }
}
