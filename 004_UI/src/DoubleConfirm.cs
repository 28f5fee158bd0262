/*
 * Turns a button into a two-step confirm. Show activates this overlay, lifts its Canvas one
 * sorting step above its recorded order and gives the button a green confirm look. The next click
 * then either confirms or cancels. Awake hooks the click of the child EventTriggerListener to
 * OnClickEvent, and Start records the Canvas order. SetDoubleConfirm supplies the handler and the
 * button parts whose look is swapped. A click whose pointer lands inside the parent's rectangle
 * runs the handler, and any other click just closes the overlay.
 */
using HedgehogTeam.EasyTouch;
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DoubleConfirm : MonoBehaviour
{
    private Canvas mCanvas;
    private int mOriSortOrder;
    private GARBEZOImage mBtnImage;
    private Color mBtnOriColor;
    private GARBEZOText mBtnTextTitle;
    private GARBEZOText mBtnTextConfirm;
    
    private GARBEZO.EventTriggerListener mListener;
    private UnityAction<GameObject, PointerEventData> mConfirmHandler;
    private void Awake()
    {
        if (mListener == null)
        {
            mListener = GetComponentInChildren<GARBEZO.EventTriggerListener>();
        }

        if (mListener != null)
        {
            mListener.AddListener(GARBEZO.EventTriggerType.Click, OnClickEvent);
        }
    }

    private void Start()
    {
        if (mCanvas == null)
        {
            mCanvas = GetComponent<Canvas>();
        }
        if (mCanvas != null)
        {
            mOriSortOrder = mCanvas.sortingOrder;
            // Override sorting lets this nested Canvas take its own order, and Show and Hide
            // switch between the stored order and the one above it.
            mCanvas.overrideSorting = true;
            mCanvas.sortingOrder = mOriSortOrder + 1;
        }
    }

    private void OnDestroy()
    {
        if (mListener != null)
        {
            mListener.RemoveListener(GARBEZO.EventTriggerType.Click);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (mCanvas != null)
        {
            mCanvas.sortingOrder = mOriSortOrder + 1;
        }
        ShowSelect(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        if (mCanvas != null)
        {
            mCanvas.sortingOrder = mOriSortOrder;
        }
        ShowSelect(false);
    }

    /// <summary>
    /// Must run before Show, Hide or a click, because ShowSelect writes the colour of mBtnImage
    /// without a null check. The image's current colour is kept so it can be restored.
    /// </summary>
    public void SetDoubleConfirm(UnityAction<GameObject, PointerEventData> handler,
        GARBEZOImage btnImage, GARBEZOText btnTextTitle, GARBEZOText btnTextConfirm)
    {
        mConfirmHandler = handler;
        mBtnImage = btnImage;
        if (mBtnImage != null)
        {
            mBtnOriColor = mBtnImage.color;
        }
        mBtnTextTitle = btnTextTitle;
        mBtnTextConfirm = btnTextConfirm;
    }

    private void OnClickEvent(GameObject go, PointerEventData data)
    {
        var parent = transform.parent as RectTransform;
        Vector2 point;
        // Maps the screen point into the parent's local space through the press camera, so the
        // Contains test below compares rect coordinates.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, data.position, data.pressEventCamera, out point);
        if (parent.rect.Contains(point))
        {
            mConfirmHandler?.Invoke(go, data);
            gameObject.SetActive(false);
            ShowSelect(false);
        }
        else
        {
            gameObject.SetActive(false);
            ShowSelect(false);
        }
    }

    private void ShowSelect(bool select)
    {
        if (select)
        {
            // The title and confirm texts are mutually exclusive: the selected state shows the
            // confirm text and the unselected state shows the title.
            mBtnImage.color = Color.green;
            if (mBtnTextTitle != null)
            {
                mBtnTextTitle.gameObject.SetActive(false);
            }
            if (mBtnTextConfirm != null)
            {
                mBtnTextConfirm.gameObject.SetActive(true);    
            }
        }
        else
        {
            mBtnImage.color = mBtnOriColor;
            if (mBtnTextTitle != null)
            {
                mBtnTextTitle.gameObject.SetActive(true);
            }
            if (mBtnTextConfirm != null)
            {
                mBtnTextConfirm.gameObject.SetActive(false);    
            }
        }
    }
}
