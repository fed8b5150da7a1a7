/*
 * Fills a history row with one round's face sprites and dims it to half opacity when `isFade` is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaucuaHistoryItem : MonoBehaviour
{
	public Image[] images;

	private void Start()
	{
	}

	public void SetData(bool isFade, Sprite[] sprites)
	{
		for (int i = 0; i < images.Length; i++)
		{
			// `sprites` needs at least `images.Length` entries.
			images[i].sprite = sprites[i];
			Color color = images[i].color;
			color.a = (isFade ? 0.5f : 1f);
			images[i].color = color;
		}
	}
}
