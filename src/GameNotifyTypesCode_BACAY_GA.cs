/// <summary>
/// The three BACAY notification codes, plus NOTIFY_ON_CHICKEN_BET at 39.
/// </summary>
public enum GameNotifyTypesCode_BACAY_GA
{
    END_MATCH = 10,
    SUBMIT_TURN = 11,
    NOTIFY_USER_SET_BET = 38,
    NOTIFY_ON_CHICKEN_BET = 39
}
