/// <summary>
/// BACAY notification codes: match end, turn submitted, and a user's bet set.
/// </summary>
public enum GameNotifyTypesCode_BACAY
{
    END_MATCH = 10,
    SUBMIT_TURN = 11,
    NOTIFY_USER_SET_BET = 38
}
