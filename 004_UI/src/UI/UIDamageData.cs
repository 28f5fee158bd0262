/*
 * Carries one floating text: a number or fixed string, an anchor point or unit, a type, and layout
 * hints.
 */
using Map;
using UnityEngine;

namespace UI
{
public class BattleDamageData : UIData
{
    public long id;
    public long damage;
    public string damageShowStr;
    public Vector3 position;
    public Unit followUnit;
    public DamageType typ;
    public bool isOwn;
    public BattleFloatRandomType randomType = BattleFloatRandomType.MinXMinY;
    /// <summary>
    /// Only positive values override FollowUnitPosition's scaleFactor.
    /// </summary>
    public float scaleFactor = -1;
    public Color damageColor;
    public int randomPosIndex = 0;

    public string ShowDamage
    {
        get
        {
            if (!string.IsNullOrEmpty(damageShowStr))
            {
                return damageShowStr;
            }
            // Zero and negative values are formatted as they are; positive ones get a leading '+'.
            if (damage <= 0)
            {
                return (UIHelper.ThreeDigitsCommaSeparated(damage) ?? "");
            }
            return ("+" + UIHelper.ThreeDigitsCommaSeparated(damage)); 
        }
    }
}
}
