/// <summary>
/// How RadarChart draws its values: filled quads or connecting lines.
/// </summary>
public enum FillType
{
    Fill,
    Line,
}
