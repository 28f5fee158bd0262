/*
 * Extension methods that put a red-point badge on a UI GameObject and ask whether it is showing.
 * Every AddRedPoint overload packs its zero to five typed arguments into a RedPointParam object
 * and hands off to AddRedPointInternet. That method can first move the target to a child named by
 * DEFAULT_PATH, creating the child if it is missing. It then gets a RedPointUnit for the target
 * and calls Init with the type, parameters and mode. HaveRedDisplaying reads the Count of a
 * RedPointUnit found under the object.
 */
using UnityEngine;
using GARBEZO;
using Red;

/// <summary>
/// RedPointComponent扩展方法集合
/// </summary>
public static class RedPointComponentHelper
{
	private const string DEFAULT_PATH = "Red";

	/// <summary>
	/// 默认大小(在prefab没有的时候自动生成)
	/// </summary>
	static readonly Vector2 DefaultSize = new Vector2(40, 40);

	/// <summary>
	/// A newly built child is anchored and pivoted at the parent's top-right corner (Vector2.one)
	/// with zero offset. It gets the 40x40 DefaultSize, so the badge sits inside that corner.
	/// </summary>
	private static GameObject FindRedPoint(GameObject root)
	{
		GameObject child = GameObjectExtensions.FindByFullPath(root, DEFAULT_PATH);
		if (child == null)
		{
			child = new GameObject(DEFAULT_PATH);
			var tf = child.AddComponent<RectTransform>();
			tf.SetParent(root.transform);
			tf.anchorMin = Vector2.one;
			tf.anchorMax = Vector2.one;
			tf.pivot = Vector2.one;
			tf.localPosition = Vector3.zero;
			tf.anchoredPosition = Vector2.zero;
			tf.localScale = Vector3.one;
			tf.sizeDelta = DefaultSize;
		}

		return child;
	}

	public static RedPointUnit AddRedPoint(this GameObject goParent, RedPointType redPointType, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		// With no extra arguments, the parameter passed on is the default value of RedPointParam.
		return AddRedPointInternet(goParent, redPointType, default(RedPointParam), redPointMode, bAdap);
	}

	public static RedPointUnit AddRedPoint<T1>(this GameObject goParent, RedPointType redPointType, T1 param, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		var redParam = new RedPointParam<T1>(param);
		return AddRedPointInternet(goParent, redPointType, redParam, redPointMode, bAdap);
	}

	public static RedPointUnit AddRedPoint<T1,T2>(this GameObject goParent, RedPointType redPointType, T1 p1, T2 p2, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		var redParam = new RedPointParam<T1, T2>(p1, p2);
		return AddRedPointInternet(goParent, redPointType, redParam, redPointMode, bAdap);
	}

	public static RedPointUnit AddRedPoint<T1, T2, T3>(this GameObject goParent, RedPointType redPointType, T1 p1, T2 p2, T3 p3, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		var redParam = new RedPointParam<T1, T2, T3>(p1, p2, p3);
		return AddRedPointInternet(goParent, redPointType, redParam, redPointMode, bAdap);
	}

	public static RedPointUnit AddRedPoint<T1, T2, T3, T4>(this GameObject goParent, RedPointType redPointType, T1 p1, T2 p2, T3 p3, T4 p4, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		var redParam = new RedPointParam<T1, T2, T3, T4>(p1, p2, p3, p4);
		return AddRedPointInternet(goParent, redPointType, redParam, redPointMode, bAdap);
	}

	public static RedPointUnit AddRedPoint<T1, T2, T3, T4,T5>(this GameObject goParent, RedPointType redPointType, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, RedPointMode redPointMode = RedPointMode.Count, bool bAdap = false)
	{
		var redParam = new RedPointParam<T1, T2, T3, T4, T5>(p1, p2, p3, p4, p5);
		return AddRedPointInternet(goParent, redPointType, redParam, redPointMode, bAdap);
	}

	static RedPointUnit AddRedPointInternet(GameObject goParent, RedPointType redPointType, RedPointParamBase redParam, RedPointMode redPointMode, bool bAdap)
	{
		if (goParent == null)
			return null;

		// When bAdap is true, the unit is attached to the badge child instead of goParent itself.
		if(bAdap)
		{
			goParent = FindRedPoint(goParent);
		}

		if (goParent == null)
			return null;

		RedPointUnit redPointComponent = RedPointUnit.Get(goParent);
		redPointComponent.Init(redPointType, redParam, redPointMode);

		return redPointComponent;
	}

	public static bool HaveRedDisplaying(this GameObject goParent)
	{
		// Unity's GetComponentInChildren checks goParent too, skips inactive objects and returns
		// only the first match.
		RedPointUnit redPont = goParent.GetComponentInChildren<RedPointUnit>();
		if (redPont == null)
			return false;

		return redPont.Count > 0;
	}
}
