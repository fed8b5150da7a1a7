/// <summary>
/// PHOM notification codes for match end, turn changes, getting and taking cards, suites, key
/// turns, showing the hand, and U_K.
/// </summary>
public enum GameNotifyTypesCode_PHOM
{
    END_MATCH = 10,
    SUBMIT_TURN = 11,
    SET_TURN = 13,
    WHITE_WIN = 22,
    USER_GET_CARD = 29,
    USER_TAKE_CARD = 30,
    ATTACH_CARD_TO_SUITE = 31,
    USER_SUBMIT_SUITE = 32,
    CARDS_CHANGE = 33,
    CANCEL_KEY_TURN = 34,
    SHOW_HAND = 35,
    SET_SUBMIT_SUITE = 36,
    SET_KEY_TURN = 37,
    U_K = 48
}
