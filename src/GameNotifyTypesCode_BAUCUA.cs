/// <summary>
/// BAUCUA notification codes: match start and end, bet set and cleared, and room state changes.
/// </summary>
public enum GameNotifyTypesCode_BAUCUA
{
    END_MATCH = 10,
    START_MATCH = 6,
    NOTIFY_USER_SET_BET = 38,
    NOTIFY_USER_CLEAR_BET = 58,
    ROOM_STATE_CHANGED = 14
}
