using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slots of one chat row: sender name, message, time and the row background.
/// </summary>
public class _ChatInListData : MonoBehaviour
{
    public Text NameTxt;
    public Text ChatTxt;
    public Text TimeTxt;
    public Image BackgroundImage;
}
