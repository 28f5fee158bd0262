/*
 * Shows one of three child objects, Soldier1 to Soldier3, matching a soldier type number, and
 * OnLoad must find them by path before ShowSoldierType can toggle them.
 */
namespace UI{using System;
using DG.Tweening;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;

[UINodeDescribe(null,"Assets/Res/UI/Prefab/Soldier/SoldierType.prefab")]
public class SoldierType: UIWidget
{
	UnityEngine.GameObject mGoSoldier1;
	UnityEngine.GameObject mGoSoldier2;
	UnityEngine.GameObject mGoSoldier3;

	public SoldierType()
	{}


	public SoldierType(UnityEngine.GameObject go)
	{
		GameObject = go;
	}
	// 自动加载组件与事件绑定函数
	void OnAutoLoad()
	{
		// 绑定成员字段
		mGoSoldier1 = mGo.FindByFullPath("Soldier1");
		mGoSoldier2 = mGo.FindByFullPath("Soldier2");
		mGoSoldier3 = mGo.FindByFullPath("Soldier3");

	}

    protected override void OnLoad()
    {
		OnAutoLoad();

	}

	public void ShowSoldierType(int type)
	{
		if(!IsActive)
		{
			Show();
		}
		// For example, type 2 activates only Soldier2, and any type outside 1 to 3 hides all three
		// while the widget itself stays shown.
		mGoSoldier1.SetActive(type == 1);
		mGoSoldier2.SetActive(type == 2);
		mGoSoldier3.SetActive(type == 3);
	}
}}
