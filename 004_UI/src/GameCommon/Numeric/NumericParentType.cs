namespace GameCommon.Numeric
{
    /// <summary>
    /// Parent numerics whose sub-numerics CBuffTemplate.Parent2SubNumericIDs lists: the attack and
    /// defence percents are NumericType.ATK/DEF, the flat soldier bonuses NumericType.SoldierATK/DEF
    /// (the ids GetSoldierAtk/GetSoldierDef read per soldier type).
    /// </summary>
    public enum NumericParentType : long
    {
        SOLDIER_ATK_PCT = NumericType.ATK,
        SOLDIER_DEF_PCT = NumericType.DEF,
        SOLDIER_ATK_ABS = NumericType.SoldierATK,
        SOLDIER_DEF_ABS = NumericType.SoldierDEF,
    }
}
