/// <summary>
/// XOCDIA notification codes covering room interruptions, owner events, bets set and cleared, state
/// changes, and the pot being sold, bought, shown, returned, bet or eaten.
/// </summary>
public enum GameNotifyTypesCode_XOCDIA
{
    ROOMTYPE_INTERRUPT = 0,
    END_MATCH = 10,
    START_MATCH = 6,
    ADMIN_RESET_ROOM = 10,

    ROOM_READY_TIMEOUT = 20,
    ROOM_OWNER_LEFT = 21,
    ROOM_SHOULD_NOT_PLAY = 22,
    ROOM_OWNER_OUT_OF_MONEY = 23,

    NOTIFY_USER_SET_BET = 38,

    NOTIFY_USER_CLEAR_BET = 58,

    ROOM_STATE_CHANGED = 14,
    XOCDIA_SELL_POT = 66,
    XOCDIA_BUY_POT = 67,
    XOCDIA_SHOW_RESULT = 72,

    XOCDIA_OWNER_SHOULD_PLAY = 73,

    XOCDIA_RETURN_POT = 74,

    XOCDIA_OWNER_BET_POT = 75,

    XOCDIA_USER_EAT_POT = 77,

}
