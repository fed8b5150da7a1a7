/// <summary>
/// Enum holding one code, NOTIFY, fixed at 59.
/// </summary>
public enum TAIXIU
{
    NOTIFY = 59
}
