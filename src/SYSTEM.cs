/// <summary>
/// Enum holding one code, NOTIFY_NEW_HEADLINE, fixed at 60.
/// </summary>
public enum SYSTEM
{
    NOTIFY_NEW_HEADLINE = 60
}
