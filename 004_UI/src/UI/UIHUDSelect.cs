/*
 * A button bar with ten buttons, one per SelectType. OnAutoLoad finds each button under
 * Root/BtnGroup and attaches a click handler. OnLoad then maps each SelectType to its button, so
 * callers can show or hide buttons by type. Callers register a per-type action with SetBtnAction
 * and may also listen to onAnyClickBtn. Every click handler funnels into InvokeBtnAction, which
 * runs the registered action for that type first and then reports the type to onAnyClickBtn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDSelect.prefab")]
    public class UIHUDSelect : HUDUIElement
    {
        /// <summary>
        /// Each value has exactly one button mapped in OnLoad and one click handler that forwards
        /// it.
        /// </summary>
        public enum SelectType
        {
            Info,
            StartPoint,
            Speedup,
            Recall,
            AimPoint,
            Sea,
            TroopPoint,
            Share,
            UnionShipPoint,
            Emoji
        }
        /// <summary>
        /// Button objects found in OnAutoLoad; each also gets its click listener there.
        /// </summary>
        private GameObject mBtnStartPointBtn;
        private GameObject mBtnSpeedupBtn;
        private GameObject mBtnInfoBtn;
        private GameObject mBtnRecallBtn;
        private GameObject mBtnSeaBtn;
        private GameObject mBtnTroopPointBtn;
        private GameObject mBtnUnionShipPointBtn;
        private GameObject mBtnAimPointBtn;
        private GameObject mBtnShareBtn;
        private GameObject mBtnEmojiBtn;//表情按钮
        /// <summary>
        /// Optional per-type click actions; a type with no entry or a null entry still reaches
        /// onAnyClickBtn.
        /// </summary>
        private System.Collections.Generic.Dictionary<SelectType, System.Action> mBtnActionDic = new System.Collections.Generic.Dictionary<SelectType, System.Action>();
        /// <summary>
        /// Type-to-button lookup for SetBtnVisible; it stays empty until OnLoad runs.
        /// </summary>
        private System.Collections.Generic.Dictionary<SelectType, GameObject> mBtnObjs = new System.Collections.Generic.Dictionary<SelectType, GameObject>();
        /// <summary>
        /// Fired after the per-type action on every button click, whether or not an action was
        /// registered.
        /// </summary>
        public System.Action<SelectType> onAnyClickBtn;

        public UIHUDSelect()
        {
        }
        public UIHUDSelect(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mBtnStartPointBtn = mGo.FindByFullPath("Root/BtnGroup/StartPointBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnStartPointBtn, OnBtnStartPointBtnTrigger);
            mBtnSpeedupBtn = mGo.FindByFullPath("Root/BtnGroup/SpeedupBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSpeedupBtn, OnBtnSpeedupBtnTrigger);
            mBtnInfoBtn = mGo.FindByFullPath("Root/BtnGroup/InfoBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnInfoBtn, OnBtnInfoBtnTrigger);
            mBtnRecallBtn = mGo.FindByFullPath("Root/BtnGroup/RecallBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRecallBtn, OnBtnRecallBtnTrigger);
            mBtnSeaBtn = mGo.FindByFullPath("Root/BtnGroup/SeaBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSeaBtn, OnBtnSeaBtnTrigger);
            mBtnTroopPointBtn = mGo.FindByFullPath("Root/BtnGroup/TroopPointBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTroopPointBtn, OnBtnTroopPointBtnTrigger);
            mBtnUnionShipPointBtn = mGo.FindByFullPath("Root/BtnGroup/UnionShipPointBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUnionShipPointBtn, OnBtnUnionShipPointBtnTrigger);
            mBtnAimPointBtn = mGo.FindByFullPath("Root/BtnGroup/AimPointBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnAimPointBtn, OnBtnAimPointBtnTrigger);
            mBtnShareBtn = mGo.FindByFullPath("Root/BtnGroup/ShareBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnShareBtn, OnBtnShareBtnTrigger);
            mBtnEmojiBtn = mGo.FindByFullPath("Root/BtnGroup/EmojiBtn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnEmojiBtn, OnBtnEmojiBtnTrigger);
        }

        protected override void OnLoad()
        {
            // OnAutoLoad must run first, since the mapping below stores the button objects it
            // fills.
            OnAutoLoad();

            // Dictionary.Add throws on a repeated key, so this mapping is built once per instance
            // and each SelectType must appear once.
            mBtnObjs.Add(SelectType.Info, mBtnInfoBtn);
            mBtnObjs.Add(SelectType.StartPoint, mBtnStartPointBtn);
            mBtnObjs.Add(SelectType.Speedup, mBtnSpeedupBtn);
            mBtnObjs.Add(SelectType.Recall, mBtnRecallBtn);
            mBtnObjs.Add(SelectType.AimPoint, mBtnAimPointBtn);
            mBtnObjs.Add(SelectType.Sea, mBtnSeaBtn);
            mBtnObjs.Add(SelectType.TroopPoint, mBtnTroopPointBtn);
            mBtnObjs.Add(SelectType.Share, mBtnShareBtn);
            mBtnObjs.Add(SelectType.UnionShipPoint, mBtnUnionShipPointBtn);
            mBtnObjs.Add(SelectType.Emoji, mBtnEmojiBtn);
        }

        private void InvokeBtnAction(SelectType type)
        {
            // Example: after SetBtnAction(Recall, a), a Recall click runs a and then
            // onAnyClickBtn(Recall); a Share click with no action only raises
            // onAnyClickBtn(Share).
            if (mBtnActionDic.TryGetValue(type, out var action))
            {
                action?.Invoke();
            }

            onAnyClickBtn?.Invoke(type);
        }

        public void SetBtnVisible(SelectType type, bool visible)
        {
            // Types missing from mBtnObjs, as before OnLoad, are silently ignored.
            if (mBtnObjs.TryGetValue(type, out var go))
            {
                go.SetActive(visible);
            }
        }

        public void SetBtnAction(SelectType type, System.Action action)
        {
            // The indexer replaces any earlier action for the type; passing null leaves the type
            // with only onAnyClickBtn.
            mBtnActionDic[type] = action;
        }

        /// <summary>
        /// Each trigger below ignores its GameObject and pointer data and forwards only its own
        /// SelectType.
        /// </summary>
        private void OnBtnInfoBtnTrigger(GameObject go, PointerEventData data)
        {
            InvokeBtnAction(SelectType.Info);
        }

        private void OnBtnStartPointBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.StartPoint);
        }

        private void OnBtnSpeedupBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.Speedup);
        }

        private void OnBtnRecallBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.Recall);
        }

        private void OnBtnAimPointBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.AimPoint);
        }

        private void OnBtnSeaBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.Sea);
        }

        private void OnBtnTroopPointBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.TroopPoint);
        }

        private void OnBtnShareBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.Share);
        }

        private void OnBtnUnionShipPointBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.UnionShipPoint);
        }

        private void OnBtnEmojiBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            InvokeBtnAction(SelectType.Emoji);
        }
    }
}
