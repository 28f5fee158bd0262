/*
 * Keeps one shared blurred backdrop just beneath the topmost canvas that asked for blur. AddBlur
 * and RemoveBlur maintain a list of canvases, and the one with the highest sortingOrder is chosen.
 * Once a canvas is registered the state is WAITING, and SetTexture turns it into SHOWING and shows
 * the image. ShowCallback fires one frame later, and HideCallback fires only after a ShowCallback
 * has been raised.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RenderSystem;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面动态模糊背景处理
/// </summary>
[DisallowMultipleComponent]
public class UICommonBluredBackground : MonoBehaviour, UIBlurFeature.IUser
{
	public static event System.Action<UICommonBluredBackground> ShowCallback;
	public static event System.Action<UICommonBluredBackground> HideCallback;

	[SerializeField]
	private RawImage imageBluredBackground; // 模糊背景图片

	/// <summary>
	/// Holds each registered canvas at most once; FindTopmostBlurKey prunes destroyed ones.
	/// </summary>
	private readonly List<Canvas> BlurCanvases = new();

	private Canvas mCanvas;
	private Canvas mCurBlurCanvas;
	private BlurState mBlurState;
	private bool mInvokedShowCallback;
	private int mVersion;

	/// <summary>
	/// True only between a blur request and the arrival of a texture.
	/// </summary>
	public bool NeedBlur => mBlurState == BlurState.WAITING;

	/// <summary>
	/// 添加模糊背景处理，需要模糊背景的界面或子界面创建时调用
	/// 参数用已创建的canvas即可，无需创建独立组件
	/// </summary>
	/// <param name="canvas"></param>
	public void AddBlur(Canvas canvas)
	{
		if (!BlurCanvases.Contains(canvas))
		{
			BlurCanvases.Add(canvas);
		}

		if (FindTopmostBlurKey(out mCurBlurCanvas))
		{
			// Already showing: just move beneath the new topmost canvas, without waiting for
			// another texture.
			if (mBlurState == BlurState.SHOWING)
			{
				Refresh();
			}
			else
			{
				mBlurState = BlurState.WAITING;
			}
		}
	}

	/// <summary>
	/// 删除模糊背景处理，在需要模糊背景的界面或子界面删除时调用
	/// </summary>
	/// <param name="canvas"></param>
	public void RemoveBlur(Canvas canvas)
	{
		if (!BlurCanvases.Remove(canvas))
		{
			return;
		}

		// Removing a canvas other than the current one leaves the backdrop unchanged.
		if (canvas != mCurBlurCanvas)
		{
			return;
		}

		if (FindTopmostBlurKey(out mCurBlurCanvas))
		{
			if (mBlurState == BlurState.SHOWING)
			{
				Refresh();
			}
		}
		else
		{
			mBlurState = BlurState.NONE;
			DoHide();
		}
	}

	public void SetTexture(RenderTexture tex)
	{
		if (mBlurState == BlurState.WAITING)
		{
			mBlurState = BlurState.SHOWING;
			imageBluredBackground.texture = tex;
			DoShowAsync().Forget();
		}
	}

	private void Awake()
	{
		UIBlurFeature.User = this;
	}

	private void OnDestroy()
	{
		mVersion++;
		UIBlurFeature.User = null;
	}

	private void OnEnable()
	{
		// 背景整体需要在所有物体绘制之前绘制
		if (TryGetComponent(out mCanvas))
		{
			mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			mCanvas.worldCamera = WndMgr.UICamera;
		}

		if (imageBluredBackground)
		{
			imageBluredBackground.enabled = false;
		}
	}

	private bool FindTopmostBlurKey(out Canvas topmostCanvas)
	{
		topmostCanvas = default;
		var max = int.MinValue;
		// i advances only when nothing was removed, so the element that shifted into slot i is
		// still checked. The comparison is strict, so on a tie the earliest canvas wins.
		for (int i = 0; i < BlurCanvases.Count;)
		{
			var canvas = BlurCanvases[i];
			if (!canvas)
			{
				BlurCanvases.RemoveAt(i);
				D.I?.Error("UICommonBluredBackground exists invalid canvas");
				continue;
			}

			if (canvas.sortingOrder > max)
			{
				max = canvas.sortingOrder;
				topmostCanvas = canvas;
			}

			i++;
		}

		// Unity's bool conversion returns true here only when a live canvas was found.
		return topmostCanvas;
	}

	private async UniTaskVoid DoShowAsync()
	{
		if (!Refresh())
		{
			return;
		}

		// A fresh version lets DoHide, OnDestroy or a later show cancel this pending callback.
		var version = ++mVersion;
		mInvokedShowCallback = false;
		await UniTask.NextFrame();
		if (mVersion != version)
		{
			return;
		}

		mInvokedShowCallback = true;
		ShowCallback?.Invoke(this);
	}

	private bool Refresh()
	{
		if (!mCurBlurCanvas)
		{
			return false;
		}

		// UICommonBluredBackground的sortingOrder要小于需要模糊界面的sortingOrder
		// 所以在此先显示模糊背景
		if (imageBluredBackground)
		{
			imageBluredBackground.enabled = true;
		}

		// A topmost canvas at order 100 puts the backdrop at 99.
		mCanvas.sortingOrder = mCurBlurCanvas.sortingOrder - 1;
		return true;
	}

	private void DoHide()
	{
		// 隐藏逻辑
		if (imageBluredBackground)
		{
			imageBluredBackground.enabled = false;
			imageBluredBackground.texture = null;
		}

		// 作废异步显示模糊背景图逻辑
		mVersion++;

		// 让界面的监听知道，本类已经模糊背景关掉了
		if (mInvokedShowCallback)
		{
			HideCallback?.Invoke(this);
		}
	}

	private enum BlurState
	{
		NONE,           // 初始状态
		WAITING,        // 等待渲染
		SHOWING,        // 正在显示
	}
}
