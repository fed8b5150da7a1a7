/*
 * Fills and shows a popup of past rounds, with one item per round and count labels. For XOCDIA it
 * shows each round's main pot and counts odd and even pots. For other types it shows each round's
 * faces and how often each face value came up. Every item except the newest is faded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPopup : MonoBehaviour
{
	public Text[] potsCountTxt;

	public Transform historyPanel;

	public Sprite[] spriteImages;

	public GameObject itemPrefab;

	public CASINOGameType gameType;

	private List<GameObject> historyItems = new List<GameObject>();

	private void Start()
	{
	}

	public void SetData(List<CasinoVi> history)
	{
		foreach (GameObject historyItem in historyItems)
		{
			Object.Destroy(historyItem);
		}
		historyItems.Clear();
		if (gameType == CASINOGameType.XOCDIA)
		{
			foreach (CasinoVi item in history)
			{
				GameObject historyItem = Object.Instantiate(itemPrefab);
				historyItem.transform.SetParent(historyPanel, false);
				// `mainPot` is 1-based. The fade test runs before `Add`, so the check is true for
				// every item but the last.
				historyItem.GetComponent<XocdiaHistoryItem>().SetData(spriteImages[item.mainPot - 1], historyItems.Count < history.Count - 1);
				historyItems.Add(historyItem);
			}
			// Label 0 counts odd main pots and label 1 counts even ones.
			potsCountTxt[0].text = string.Empty + history.Count((CasinoVi x) => x.mainPot % 2 == 1);
			potsCountTxt[1].text = string.Empty + history.Count((CasinoVi x) => x.mainPot % 2 == 0);
		}
		else
		{
			foreach (CasinoVi item in history)
			{
				GameObject historyItem = Object.Instantiate(itemPrefab);
				historyItem.transform.SetParent(historyPanel, false);
				historyItem.GetComponent<BaucuaHistoryItem>().SetData(historyItems.Count < history.Count - 1, (from f in item.faces
					select spriteImages[f - 1]).ToArray());
				historyItems.Add(historyItem);
			}
			for (int i = 0; i < potsCountTxt.Length; i++)
			{
				// Label i totals how often face value i+1 appeared across all rounds.
				int slot = i;
				potsCountTxt[i].text = string.Empty + history.Sum((CasinoVi x) => x.faces.Count((int f) => f == slot + 1));
			}
		}
		base.gameObject.SetActive(true);
	}

	public void QuitClick()
	{
		base.gameObject.SetActive(false);
	}
}
