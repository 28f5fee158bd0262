/*
 * Lets the player pick one of five decision types, Star or Suit1 through Suit4, using a toggle
 * group. On confirm, it stores the choice in BlackMarketMeta and turns auto-identify on. OnShown
 * preselects the toggle that matches the stored decision and then subscribes to group changes, and
 * OnHidden unsubscribes. mDecisionType tracks the live selection, but confirm reads the toggles
 * again through GetDecisionType. Return closes the window without changing any stored state.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameEvent;
using GameCommon;
using Const = GameCommon.Const;
using Logic;
using Play;

namespace UI
{
    [Identifier(25373767)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketAutoIdentifyDecision.prefab", "Window", UILabel.None),]
    public class UIBlackMarketAutoIdentifyDecision : UIBase
    {
        /// <summary>
        /// Set on show and on each group change. Confirm does not read this field; it recomputes
        /// the choice from the toggles.
        /// </summary>
        private Const.DecisionType mDecisionType;

        /// <summary>
        /// Toggle n maps to a decision: 0 is Star, and 1 through 4 are Suit1 through Suit4, as
        /// GetDecisionType and OnShown encode.
        /// </summary>
        protected ExtensionsToggle mToggleDecision0;
        protected ExtensionsToggle mToggleDecision4;
        protected ExtensionsToggleGroup mToggleGroupDecision;
        protected ExtensionsToggle mToggleDecision1;
        protected ExtensionsToggle mToggleDecision2;
        protected ExtensionsToggle mToggleDecision3;


        protected GameObject mBtnConfirm;
        protected GameObject mBtnReturn;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            mDecisionType = G.Player.GetMeta<BlackMarketMeta>().DecisionType;
            // There is no default case, so a stored value outside these five leaves the toggles in
            // whatever state the prefab or last show left them.
            switch (mDecisionType)
            {
                case Const.DecisionType.Star:
                    mToggleDecision0.IsOn = true;
                    break;
                case Const.DecisionType.Suit1:
                    mToggleDecision1.IsOn = true;
                    break;
                case Const.DecisionType.Suit2:
                    mToggleDecision2.IsOn = true;
                    break;
                case Const.DecisionType.Suit3:
                    mToggleDecision3.IsOn = true;
                    break;
                case Const.DecisionType.Suit4:
                    mToggleDecision4.IsOn = true;
                    break;
            }

            // The listener is attached after the preselection, so setting the initial toggle here
            // does not reach OnToggleGroupChanged through this subscription.
            mToggleGroupDecision.onToggleGroupChanged.AddListener(OnToggleGroupChanged);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Pairs with the AddListener in OnShown so that repeated show and hide cycles do not
            // stack handlers.
            mToggleGroupDecision.onToggleGroupChanged.RemoveListener(OnToggleGroupChanged);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes any registrations owned by this window; RegisterEvent itself adds none here.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The isOn argument is ignored, and the selection is always rebuilt from all five toggles.
        /// </summary>
        private void OnToggleGroupChanged(bool isOn)
        {
            mDecisionType = GetDecisionType();
        }

        /// <summary>
        /// Checks the toggles in order 0 to 4, and the first one that is on wins. For example, if
        /// only Decision3 is on, the result is Suit3. If none is on, the result falls back to Star.
        /// </summary>
        private Const.DecisionType GetDecisionType()
        {
            if (mToggleDecision0.IsOn)
            {
                return Const.DecisionType.Star;
            }
            else if (mToggleDecision1.IsOn)
            {
                return Const.DecisionType.Suit1;
            }
            else if (mToggleDecision2.IsOn)
            {
                return Const.DecisionType.Suit2;
            }
            else if (mToggleDecision3.IsOn)
            {
                return Const.DecisionType.Suit3;
            }
            else if (mToggleDecision4.IsOn)
            {
                return Const.DecisionType.Suit4;
            }
            else
            {
                return Const.DecisionType.Star;
            }
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            BlackMarketMeta meta = G.Player.GetMeta<BlackMarketMeta>();
            // Confirm uses the toggles' current state, not the cached mDecisionType.
            Const.DecisionType decision = GetDecisionType();
            // The decision is stored before auto-identify is enabled. These two values are what
            // the start/stop part later shows through DecisionType and IsAutoIdentify.
            meta.SetDecisionType(decision);
            meta.SetAutoIdentify(true);
            CloseSelf();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            // Closes without touching the meta, so the stored decision and the auto-identify flag
            // stay as they were.
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mToggleDecision0 = GameObject.GetComponent<ExtensionsToggle>("Root/Decision/Decision0");
            mToggleDecision4 = GameObject.GetComponent<ExtensionsToggle>("Root/Decision/Decision4");
            // The group sits on the parent object whose children are the five toggles above.
            mToggleGroupDecision = GameObject.GetComponent<ExtensionsToggleGroup>("Root/Decision");
            mToggleDecision1 = GameObject.GetComponent<ExtensionsToggle>("Root/Decision/Decision1");
            mToggleDecision2 = GameObject.GetComponent<ExtensionsToggle>("Root/Decision/Decision2");
            mToggleDecision3 = GameObject.GetComponent<ExtensionsToggle>("Root/Decision/Decision3");

            // Confirm is the common button under Root, and return is the button in the title bar.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BG/BgTitle/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

    }
}
