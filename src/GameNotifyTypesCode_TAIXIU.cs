/// <summary>
/// TAIXIU notification codes 1 to 4: info update, match start and end, and unsubscribe.
/// </summary>
public enum GameNotifyTypesCode_TAIXIU
{
    UPDATE_INFO = 1,
    START_MATCH = 2,
    END_MATCH = 3,
    UNSUBSCRIBE = 4
}
