/// <summary>
/// The TLMN codes, plus the event messages 55 and 56.
/// </summary>
public enum GameNotifyTypesCode_TLMNDL
{
    END_MATCH = 10,

    SUBMIT_TURN = 11,
    PASS_TURN = 12,
    SET_TURN = 13,

    WHITE_WIN = 22,

    DUT_3_BICH = 55, // custom message for events
    THOI_3_BICH = 56,
}
