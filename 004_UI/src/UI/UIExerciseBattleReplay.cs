/*
 * Plays back an exercise battle from the replay infos in the window data, then opens a settlement
 * panel. OnShown builds an ExerciseBattleField from the replay infos and starts RefreshAsync,
 * which waits for the field to initialise before handing it to the UIReplayUnit. The replay unit
 * calls back into this window to build total-damage roll actions. When its performance ends,
 * OnPerformEnd opens the settlement sub-window. OnHidden stops the replay, destroys the field and
 * sets it to null, and a RefreshAsync that is still running checks for that null.
 */
using System;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using System.Threading;
using Red;
using Newtonsoft.Json;

namespace UI
{
	[GameCommon.Identifier(-1374883725)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/BattleReplay/UIExerciseBattleReplay.prefab", "Window", (UILabel)3)]
	public class UIExerciseBattleReplay : UIBase<UIExerciseBattleReplayData>
	{
	    protected UnityEngine.GameObject mGoRoot;
	    protected UnityEngine.GameObject mGoDamage;
	    protected UnityEngine.GameObject mGoUIReplayUnit;
	    protected GARBEZO.UI.GARBEZOText mDamageText;
	    protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips;
	    protected UnityEngine.GameObject mBtnBtnBack;

	    /// <summary>
	    /// Created on each show in OnShown and set to null in OnHidden. RefreshAsync and
	    /// ShowBattleResult both read it, so it can be null once the window is hidden.
	    /// </summary>
	    Map.IBattleField mBattleField;
	    UIReplayUnit mUIReplayUnit;
	    UITextNumberRollUnit mRollUnit;

	    void OnAutoLoad()
	    {
	        mGoRoot = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root");
	        mGoDamage = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Damage");
	        mGoUIReplayUnit = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/UIReplayUnit");
	        mDamageText = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Damage/DamageText");
	        mGARBEZOTextTips = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Tips");
	        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_back", OnBtnBtnBackTrigger, out mBtnBtnBack);
	    }

	    protected override void OnLoad()
    	{
    	    OnAutoLoad();
    	    // The replay unit is built once per load and reused across shows. Its two callbacks
    	    // send the end of playback and total-damage updates back to this window.
    	    mUIReplayUnit = new UIReplayUnit(mGoUIReplayUnit)
    	    {
    	        onPerformEnd = OnPerformEnd,
    	        GetTotalDamageChange = OnTotalDamageChange
    	    };
    	    // The roll unit animates the damage text and casts each rolled value to long before
    	    // formatting it, so fractional steps show as whole numbers.
    	    mRollUnit = new UITextNumberRollUnit(mDamageText, (p) => UIHelper.ThreeDigitsCommaSeparated((long)p));
    	}

    	protected override void OnShown()
        {
    	    base.OnShown();
    	    ReplayInfos infos = Data.replayInfos;
    	    mUIReplayUnit.ReplayInfos = Data.replayInfos;
    	    mBattleField = new Map.ExerciseBattleField(infos)
    	    {
    	        IncludeTryOutHero = Data.includeTryOut
    	    };

    	    // The token is tied to hiding, so hiding the window before initialisation finishes
    	    // makes RefreshAsync stop at ThrowIfCancellationRequested.
    	    RefreshAsync(GetCancellationTokenOnHide()).Forget();

    	}

        protected override void OnHidden()
        {
    	    base.OnHidden();
    	    mUIReplayUnit.Hide();
    	    mRollUnit.Hide();
    	    mBattleField?.Destroy();
    	    mBattleField = null;
    	}

    	async UniTaskVoid RefreshAsync(CancellationToken cancellationToken)
    	{
    	    try
    	    {
    	        await mBattleField.InitAsync();
    	        cancellationToken.ThrowIfCancellationRequested();
    	        // InitAsync can complete after OnHidden has run. The cancellation check covers a
    	        // token cancelled by hiding, and this null check covers a field cleared in the
    	        // meantime, so Show never receives a null field.
    	        if (mBattleField == null)
    	        {
    	            return;
    	        }
    	        mUIReplayUnit.Show(mBattleField, 0);
    	        // The damage block is switched on or off on each show from the data flag. When it
    	        // is visible, the roll restarts at 0.
    	        mGoDamage.SetActive(Data.showTotalDamage);
    	        if (Data.showTotalDamage)
    	        {
    	            mRollUnit.Show();
    	            mRollUnit.Set(0, false);
    	        }
    	        ShowBattleResult(false);
    	    }
    	    catch (OperationCanceledException)
    	    {
    	        D.I?.Debug("RefreshAsync canceled");
    	    }
        }

        /// <summary>
        /// The replay unit calls this each time total damage changes. It returns a perform action
        /// that drives mRollUnit to the new total with the given replacement text; the attack ID is
        /// not passed on.
        /// </summary>
        UIReplayPerformBase OnTotalDamageChange(long attackId, long totalDamage, string replaceStr)
        {
            return new TotalDamageRollAction(mRollUnit, totalDamage, replaceStr, null, 0);
        }

    	void OnBtnBtnBackTrigger(GameObject go, PointerEventData data)
    	{
    	    CloseSelf();
    	}

    	/// <summary>
    	/// Runs when the replay unit reports that its performance has ended, and opens the
    	/// settlement panel with the full result.
    	/// </summary>
    	void OnPerformEnd()
    	{
    	    ShowBattleResult();
    	    StartExit();
    	}

    	void ShowBattleResult(bool bRet = true)
    	{
    	    UIFightSettlementData data = new UIFightSettlementData();
    	    if (!bRet)
    	    {
    	        data.settlementType = UIFightSettlementData.SettlementType.End;
    	        return;
    	    }
    	    // Runs that include tried-out heroes settle as a win. Otherwise the result is End, and
    	    // it carries the field's total damage only when the window was asked to show damage,
    	    // else 0. If the field is not an ExerciseBattleField, for example null after hiding,
    	    // totalDamage keeps its default.
    	    if (Data.includeTryOut)
    	    {
    	        data.settlementType = UIFightSettlementData.SettlementType.Win;
    	    }
    	    else
    	    {
    	        data.settlementType = UIFightSettlementData.SettlementType.End;
    	        if (mBattleField is Map.ExerciseBattleField eb)
    	        {
    	            data.totalDamage = Data.showTotalDamage ? eb.TotalDamage : 0;
    	        }
    	    }
    	    mUIReplayUnit.FillHeroSkillData(data, Data.replayInfos);
    	    // The settlement panel is shown as a sub-window of this replay window.
    	    WndMgr.ShowAsSub<UIExerciseBattleReplay, UIFightSettlementPanel>(data);
    	}

    	void StartExit()
    	{
    	}

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
    	    // The handler is registered with this window as the owner key, the same key
    	    // UnregisterEvent passes when removing handlers.
    	    GameEvent.EventMgr.I.RegisterEvent<long, Map.PerformType, bool>(GameEvent.TEventType.OnReplayUnitPerformStateChange, OnReplayUnitPerformStateChange, this);
    	}

    	void OnReplayUnitPerformStateChange(long id, Map.PerformType performType, bool start)
        {
            // Forwards each start or end of a performance for a replay unit ID to the replay unit,
            // with this window's type as the generic argument.
            mUIReplayUnit.OnReplayUnitPerformStateChange<UIExerciseBattleReplay>(id, performType, start);
        }

    	protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
    	    GameEvent.EventMgr.I.UnregisterEvent(this);
    	}
    }
}
