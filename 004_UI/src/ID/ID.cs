namespace ID
{
    /// <summary>
    /// Item ids by group; the gem is ResID's.
    /// </summary>
    public enum ItemGroup
    {
        ItemGroupGemID = GameCommon.Const.ResID.GEM,
    }

    /// <summary>
    /// The param handed to UIHelper.ShowItemObtain; the empty one is 0, the "no param" it checks
    /// for. The code gives no other values.
    /// </summary>
    public enum ValueIcon
    {
        Icon_Empty = 0,
    }
}
