/// <summary>
/// LEAVE_ROOM reply codes for a refused leave.
/// </summary>
public enum ResultCode
{
    LEAVE_ROOM_FAIL = 68,
    USER_LEAVED_WHILE_PLAYING = 69
}
