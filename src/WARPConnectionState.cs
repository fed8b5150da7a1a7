/// <summary>
/// Int copies of WarpConnectionState for TemplateWarpClient.connectionState.
/// </summary>
public static class WARPConnectionState
{
    public const int CONNECTED = (int)WarpConnectionState.CONNECTED;
    public const int CONNECTING = (int)WarpConnectionState.CONNECTING;
    public const int DISCONNECTED = (int)WarpConnectionState.DISCONNECTED;
    public const int RECOVERING = (int)WarpConnectionState.RECOVERING;
}
