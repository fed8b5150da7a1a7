using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round-state banner of a table. An empty text hides it.
/// </summary>
public class StateMessage : MonoBehaviour
{
	public Text message;

	public void SetText(string text)
	{
		message.text = text;
		message.gameObject.SetActive(!string.IsNullOrEmpty(text));
	}
}
