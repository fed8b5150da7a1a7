/// <summary>
/// Holds an integer type code paired with a text description.
/// </summary>
[System.Serializable]
public class BadData {
    public int type;
    public string desc;
}
