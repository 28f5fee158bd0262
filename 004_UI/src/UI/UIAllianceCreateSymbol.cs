/*
 * Runs a window for picking an alliance flag: a symbol pattern chosen from a grid of toggles and a
 * background shading chosen on a stepped colour slider, both shown live in a preview unit. OnLoad
 * binds the widgets through OnAutoLoad, then sizes the slider and colours the swatches from the
 * first horde config's BarColors. OnShown takes the flag from the window data, or else converts
 * the player's stored union flag, and RefreshView pushes it into the toggles, slider and preview.
 * Every edit changes the one shared mUnionFlagInfo; confirm passes it to Data.OnOK, the dice
 * button swaps in a random flag, and an OnExitUnion event closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1052051703)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceCreateSymbol.prefab", "Window")]
    public class UIAllianceCreateSymbol : UIBase<UIAllianceCreateSymbolData>
    {
        protected override void OnLoad()
        {
            // Must run first, because every later line here reads fields that OnAutoLoad fills.
            OnAutoLoad();
            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            mChildGroupCtrSymbol.AddRefreshBarEvent<UIAllianceChangeSymbolItem>(OnRefreshBar);
            mUnionFlagColorSlider.onValueChanged.AddListener(OnColorSliderValueChanged);

            mImageColors.Add(mImageColor1);
            mImageColors.Add(mImageColor2);
            mImageColors.Add(mImageColor3);
            mImageColors.Add(mImageColor4);
            mImageColors.Add(mImageColor5);
            mImageColors.Add(mImageColor6);
            mImageColors.Add(mImageColor7);
            mImageColors.Add(mImageColor8);
            var barColors = CHordeCfg.Instance.Configs.FirstOrDefault().Value.BarColors;
            mUnionFlagColorSlider.minValue = 0;
            // Each whole slider step maps to one colour index, so with 5 bar colours the range is
            // 0 to 4.
            mUnionFlagColorSlider.maxValue = barColors.Count - 1;
            // Swatches past the configured colour count are hidden; with 5 colours, Color6 to
            // Color8 are switched off.
            for (var i = 0; i < mImageColors.Count; i++)
            {
                if (i < barColors.Count)
                {
                    mImageColors[i].color = barColors[i];
                    mImageColors[i].gameObject.SetActive(true);
                }
                else
                {
                    mImageColors[i].gameObject.SetActive(false);
                }
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A flag supplied by the caller wins; only when it is null is the player's current
            // union flag converted.
            mUnionFlagInfo = Data.UnionFlagInfo ?? UIHelper.UnionFlag2Table(G.Player.GetMeta<UnionMeta>().UnionFlag);
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }
        
        private void RefreshView()
        {
            // One toggle is made per entry of UnionFlagDisplayKey, so Pattern is used as an index
            // into that grid.
            mChildGroupCtrSymbol.RefreshChildCount(ClientText.ClientTextConst.UnionFlagDisplayKey.Length);
            var index = mUnionFlagInfo.Pattern;
            mChildGroupCtrSymbol.GetChildBindObject<UIAllianceChangeSymbolItem>(index).ToggleSymbol.isOn = true;
            // Setting a new slider value raises onValueChanged, whose handler then finds Shading
            // already equal and skips its refresh; RefreshFlag below updates the preview either
            // way.
            mUnionFlagColorSlider.value = mUnionFlagInfo.Shading;
            RefreshFlag();
        }

        private void RefreshFlag()
        {
            mSymbolUnit.Refresh(mUnionFlagInfo);
        }

        private void OnColorSliderValueChanged(float value)
        {
            // Snaps a dragged value down to a whole step, for example 2.7 becomes 2; writing it
            // back moves the thumb onto that step and re-enters this handler with 2, which then
            // changes nothing.
            var newIndex = (int)Mathf.Floor(value);
            mUnionFlagColorSlider.value = newIndex;
            // The preview is redrawn only when the shading index really changes.
            if (!mUnionFlagInfo.Shading.Equals(newIndex))
            {
                mUnionFlagInfo.Shading = newIndex;
                RefreshFlag();
            }
        }

        private void OnRefreshBar(int index, UIAllianceChangeSymbolItem model)
        {
            // Each toggle item gets its index, the shared flag info and RefreshFlag as a callback,
            // so a pick in the grid can update the preview.
            model.Refresh(index, mUnionFlagInfo, RefreshFlag);
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // The caller receives the edited flag info; with no callback set, confirming just
            // closes the window.
            Data.OnOK?.Invoke(mUnionFlagInfo);
            CloseSelf();
        }

        private void OnBtnDiceTrigger(GameObject go, PointerEventData data)
        {
            mUnionFlagInfo = G.Player.GetMeta<UnionMeta>().RandomUnionFlagDisplayInfo();
            // The random flag replaces the whole info, so RefreshView must resync the toggle, the
            // slider and the preview.
            RefreshView();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // All paths are relative to the window's root object and must match the prefab's
            // hierarchy.
            mGoSymbol1 = GameObject.FindByFullPath("CentreOther/Animation/Symbol/Gird/Symbol");
            mGoUIAllianceSymbolUnit = GameObject.FindByFullPath("CentreOther/Animation/UIAllianceSymbolUnit");
            mUnionFlagColorSlider = GameObject.GetComponent<Slider>("CentreOther/Animation/SymbolBGColor/Main/Slider");
            mImageColor8 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color8");
            mImageColor7 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color7");
            mImageColor6 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color6");
            mImageColor5 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color5");
            mImageColor4 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color4");
            mImageColor3 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color3");
            mImageColor2 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color2");
            mImageColor1 = GameObject.GetComponent<GARBEZOImage>("CentreOther/Animation/SymbolBGColor/Main/ColorBar/Color1");
            mChildGroupCtrSymbol = GameObject.GetComponent<ChildGroupController>("CentreOther/Animation/Symbol");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "CentreOther/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "CentreOther/Animation/BtnDice", OnBtnDiceTrigger, out mBtnDice);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "CentreOther/Animation/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        private UIAllianceSymbolUnit mSymbolUnit;
        protected GameObject mGoSymbol1;
        protected GameObject mGoUIAllianceSymbolUnit;
        protected Slider mUnionFlagColorSlider;
        protected GARBEZOImage mImageColor8;
        protected GARBEZOImage mImageColor7;
        protected GARBEZOImage mImageColor6;
        protected GARBEZOImage mImageColor5;
        protected GARBEZOImage mImageColor4;
        protected GARBEZOImage mImageColor3;
        protected GARBEZOImage mImageColor2;
        protected GARBEZOImage mImageColor1;
        protected ChildGroupController mChildGroupCtrSymbol;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnDice;
        protected GameObject mBtnClose;
        /// <summary>
        /// Filled in OnLoad in Color1 to Color8 order, so position i shows BarColors[i].
        /// </summary>
        private List<GARBEZOImage> mImageColors = new List<GARBEZOImage>();
        /// <summary>
        /// Only a placeholder until OnShown assigns the real flag info.
        /// </summary>
        private UnionFlagInfo mUnionFlagInfo = new UnionFlagInfo();
    }
}
