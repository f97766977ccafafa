/// <summary>
/// Five platform kinds; Nothing is first, so it is the default.
/// </summary>
public enum PlatformType
{
    Nothing,
    x2,
    x5,
    minus1,
    minus5
}
