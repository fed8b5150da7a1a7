/// <summary>
/// LIENG notification codes for match end, turns, raise, call, fold, chicken bet and pot
/// calculation.
/// </summary>
public enum GameNotifyTypesCode_LIENG
{
    END_MATCH = 10,
    SET_TURN = 13,
    USER_RAISE = 40,
    USER_CALL = 41,
    USER_FOLD = 42,
    NOTIFY_ON_CHICKEN_BET = 39,
    CALCULATE_POT = 43
}
