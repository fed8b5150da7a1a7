using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the table's player list.
/// </summary>
public class _PlayerInListData : MonoBehaviour
{
	public Image AvatarImage;

	public Text NameTxt;

	public Text MoneyTxt;
}
