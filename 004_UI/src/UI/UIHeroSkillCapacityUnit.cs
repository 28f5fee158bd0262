/*
 * A single capacity row widget that shows a title and a number, formatted through
 * UIHelper.SetLongText. UIHeroSkillCapacity fills it for both the total row and the list rows.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
[UINodeDescribe(typeof(UIHeroSkillCapacity), "Root/List/UIHeroSkillCapacityUnit")]
public class UIHeroSkillCapacityUnit : UIWidget
{
    private GARBEZOImage mGARBEZOImageAffixIcon;
    private GARBEZOText mGARBEZOTextTitle;
    private GARBEZOText mGARBEZOTextAffixVal;
    
    #region auto code !please do not modify!
    public UIHeroSkillCapacityUnit() { }
    /// <summary>
    /// Binds the widget to an existing GameObject, whose child paths OnAutoLoad then resolves.
    /// </summary>
    public UIHeroSkillCapacityUnit(GameObject go) { GameObject = go; }

    private void OnAutoLoad()
    {
        mGARBEZOImageAffixIcon = GameObject.GetComponent<GARBEZOImage>($"Root/AffixVal/AffixIcon");
        mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>($"Root/Title");
        mGARBEZOTextAffixVal = GameObject.GetComponent<GARBEZOText>($"Root/AffixVal");
    }
    #endregion

    protected override void OnLoad()
    {
        OnAutoLoad();
    }
    
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
    }
    
    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        // Removes this row from the global EventMgr as well as doing the base unregistering.
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }
    
    /// <summary>
    /// The caller passes the title already localized or as a raw key. The number is written as a
    /// long, so totals above int range still display.
    /// </summary>
    public void Refresh(string title, long num)
    {
        mGARBEZOTextTitle.text = title;
        UIHelper.SetLongText(mGARBEZOTextAffixVal, num);
    }
}
}
