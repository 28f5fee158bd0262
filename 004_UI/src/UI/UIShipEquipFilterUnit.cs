/*
 * A reusable toggle cell for filter lists. RefreshDesc stores an ID and a label, SetSelect shows
 * or hides the selection marker, and a click on the background is passed to whatever clickEvent
 * the owner has assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GameCommon;
using GARBEZO;
using GameEvent;
using GARBEZO.UI;
using Game.Extensions;
using static Logic.G;
using alteria;

namespace UI
{
public class UIShipEquipFilterUnit : UIWidget
{
	private GameObject mGoSelect;
	private GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
	private GameObject mBtnBg;
	public UIShipEquipFilterUnit (){}
	public UIShipEquipFilterUnit(GameObject go)
	{
		GameObject = go;
	}

    /// <summary>
    /// Set by RefreshDesc and read back by the owner in its click handler to learn which option was
    /// tapped.
    /// </summary>
    public int ID{get;private set;}

	private void OnAutoLoad()
    {
        mGoSelect = GameObjectExtensions.FindByFullPath(mGo, "bg/Select");
        mGARBEZOTextDesc = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Desc");
        mBtnBg = GameObjectExtensions.FindByFullPath(mGo, "bg");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBg, OnBtnBgTrigger);
    }

	protected override void OnLoad()
	{
		OnAutoLoad();
	}

    public void RefreshDesc(int id,string mDesc)
    {
        ID = id;
        mGARBEZOTextDesc.text = mDesc;
    }

    public void SetSelect(bool select)
    {
        mGoSelect.SetActive(select);
    }

    /// <summary>
    /// The owner assigns this again each time it fills the cell; with no handler set, clicks are
    /// ignored.
    /// </summary>
    public System.Action<UIShipEquipFilterUnit> clickEvent;

    private void OnBtnBgTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
    {
        clickEvent?.Invoke(this);
    }
}
}
