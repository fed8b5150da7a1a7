/*
 * Holds a chip selector's toggle, image and label, and sets the label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipButton : MonoBehaviour
{
	public Toggle toggle;

	public Image image;

	public Text text;

	public GameObject lightChip;

	public void SetImage(Sprite sprite)
	{
	}

	public void SetText(string value)
	{
		text.text = value;
	}
}
