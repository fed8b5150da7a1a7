/// <summary>
/// Notify codes travel in one byte, so these cannot be WarpNotifyTypeCode's 1001/1002.
/// </summary>
public enum StreamerRequestCode
{
    NOTIFY_STREAMER_ONLINE = 64,
    NOTIFY_CREATE_TABLE = 65
}
