/// <summary>
/// Groups three strings for an emoticon: pack, path and message.
/// </summary>
[UnityEngine.SerializeField]
public class EmoticonData {
    public string pack;
    public string path;
    public string message;
}
