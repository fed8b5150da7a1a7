// Stand-in for the UMP library types that src/UMP names but does not define; nothing reads their members.
namespace UMP
{
    public class MediaTrackInfo { }
    public class PlayerManagerLogs { public class PlayerLog { } }
    public enum EventTypes { }
    public enum MediaMetadatas { }
    public enum MediaStates { }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct MediaDescriptorUnion { }
}
