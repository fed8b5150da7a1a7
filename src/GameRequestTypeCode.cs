/// <summary>
/// Notify codes of the card and casino games, as in the GameNotifyTypesCode_* enums.
/// </summary>
public enum GameRequestTypeCode
{
    USER_GET_CARD = 29,
    USER_TAKE_CARD = 30,
    ATTACH_CARD_TO_SUITE = 31,
    USER_SUBMIT_SUITE = 32,
    CARDS_CHANGE = 33,
    CANCEL_KEY_TURN = 34,
    SHOW_HAND = 35,
    SET_SUBMIT_SUITE = 36,
    SET_KEY_TURN = 37,
    NOTIFY_USER_SET_BET = 38,
    NOTIFY_ON_CHICKEN_BET = 39,
    USER_RAISE = 40,
    USER_CALL = 41,
    USER_FOLD = 42,
    CALCULATE_POT = 43,
    NOTIFY_CANCEL_SUBMIT_SUITE = 44,
    NOTIFY_COMPARE_CHI = 45,
    U_K = 48,
    NOTIFY_USER_CLEAR_BET = 58
}
