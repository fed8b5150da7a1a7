public class GLOBAL_DEFINE
{
    /// <summary>
    /// configRequest.type of getSystemMessage.
    /// </summary>
    public enum typeHeadline
    {
        IMPORTANT_MESSAGE = 1,
        HEADLINE_MESSAGE = 3
    }
}
