/// <summary>
/// One video entry that an IVideoHosting parser produces. IVideoHosting has no implementer in the
/// game, so no member of it is read anywhere.
/// </summary>
public class VideoHostingInfo
{
}
