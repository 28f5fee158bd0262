/*
 * Arrow direction choices and a trigger effect's position, Euler rotation and id.
 */
using UnityEngine;

public enum ArrowDir
{
    Left = 0,
    Right = 1,
    Top = 2,
    Down = 3,
    XAxis = 4,
    YAxis = 5,
	Auto = 6,
}

public struct TriggerEffectProp
{
    public Vector3 Pos;
    //euler degree
    public Vector3 Euler;
    public int Id;
}
