/*
 * Rebuilds the even/odd history strip from the round list and shows the share of even results.
 * Each round's result is its number of faces above zero, and its parity picks the cell sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryController : MonoBehaviour
{
	public Text evenRatio;

	public Text oddRatio;

	public GameObject historyContent;

	public Sprite[] dices;

	public Image hisCell;

	public void SetData(List<CasinoVi> history)
	{
		if (historyContent != null)
		{
			foreach (Transform child in historyContent.transform)
			{
				// Unity destroys objects at the end of the frame, so the children can be destroyed
				// while the loop walks them.
				UnityEngine.Object.Destroy(child.gameObject);
			}
			int evenCount = 0;
			foreach (CasinoVi vi in history)
			{
				int positiveFaces = 0;
				foreach (int face in vi.face)
				{
					if (face > 0)
					{
						positiveFaces++;
					}
				}
				Image image = UnityEngine.Object.Instantiate(hisCell);
				if (positiveFaces % 2 == 0)
				{
					evenCount++;
					image.sprite = dices[0];
				}
				else
				{
					image.sprite = dices[1];
					image.GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 255f);
				}
				image.GetComponentInChildren<Text>().text = positiveFaces.ToString();
				image.transform.SetParent(historyContent.transform, false);
			}
			// `Math.Round` rounds halves to even: 7 of 12 gives 58.33, shown as 58% and 42%; 1 of
			// 8 gives 12.5, shown as 12%. An empty history shows 0% and 100%.
			int evenPercent = (history.Count == 0) ? 0 : (int)Math.Round((double)evenCount * 100 / history.Count);
			evenRatio.text = evenPercent + "%";
			oddRatio.text = (100 - evenPercent) + "%";
		}
	}
}
