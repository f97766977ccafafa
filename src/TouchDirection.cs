/// <summary>
/// Three touch directions; the default value is left, not none.
/// </summary>
public enum TouchDirection
{
    left,
    right,
    none
}
