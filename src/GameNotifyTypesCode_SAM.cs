/// <summary>
/// SAM notification codes for match end, turn flow, white win, turn requests and red alert.
/// </summary>
public enum GameNotifyTypesCode_SAM
{
    END_MATCH = 10,

    SUBMIT_TURN = 11,
    PASS_TURN = 12,
    SET_TURN = 13,

    WHITE_WIN = 22,

    REQUEST_TURN = 26,
    CANCEL_TURN = 27,

    RED_ALERT = 28,
}
