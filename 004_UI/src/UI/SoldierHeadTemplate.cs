/*
 * Shows one soldier's head icon, level, optional count and localized name in a UI widget. OnLoad
 * binds the four child components by path, so Refresh and SetGray need the widget loaded first.
 * Refresh looks up the soldier config and, if none is found, leaves the previous display
 * unchanged.
 */
namespace UI{using System;
using DG.Tweening;
using GameCommon.Cfg;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;

public class SoldierHeadTemplate: UIWidget
{
	GARBEZOImage mGARBEZOImageHead;
	GARBEZOText mTxtLv;
	GARBEZOText mTxtCount;
	GARBEZOText mTxtName;

	public SoldierHeadTemplate()
	{}


	public SoldierHeadTemplate(UnityEngine.GameObject go)
	{
		GameObject = go;
	}
	// 自动加载组件与事件绑定函数
	void OnAutoLoad()
	{
		// 绑定成员字段
		mGARBEZOImageHead = mGo.GetComponent<GARBEZOImage>("Head");
		mTxtLv = mGo.GetComponent<GARBEZOText>("Level/txt_lv");
		mTxtCount = mGo.GetComponent<GARBEZOText>("txt_count");
		mTxtName = mGo.GetComponent<GARBEZOText>("txt_name");

	}

    protected override void OnLoad()
    {
		OnAutoLoad();

	}

	/// <summary>
	/// Any count below zero, including the default -1, hides the count text, while 0 still shows
	/// "0".
	/// </summary>
	public void Refresh(int soldierID,int count = -1)
	{
		CSoldierCfg cfg = CSoldier.I(soldierID);
		if(cfg != null)
		{
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageHead,cfg.DKHeadIcon,false);
			mTxtLv.text = cfg.Level.ToString();
			if (count >= 0)
			{
				mTxtCount.gameObject.SetActive(true);
				mTxtCount.text = count.ToString();
			}
			else
			{
				mTxtCount.gameObject.SetActive(false);
			}
			mTxtName.text = GARBEZO.Localization.LocalizationMgr.Get(cfg.Name);
		}
	}
	public void SetGray(bool grey)
	{
		UIHelper.SetGray(mGARBEZOImageHead,grey);
	}
}}
