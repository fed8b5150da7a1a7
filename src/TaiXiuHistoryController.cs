/*
 * Rebuilds the history strip from a list of past results, creating one cell per result.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaiXiuHistoryController : MonoBehaviour
{
    public GameObject historyContent;
    public TaiXiuHistoryTtem hisCell;

    public void SetData(List<CasinoVi> history)
    {
        if (historyContent != null)
        {
            // Unity destroys objects at the end of the frame, so the old cells still exist while
            // the new ones are added.
            foreach (Transform child in historyContent.transform)
            {
                Destroy(child.gameObject);
            }
            foreach(CasinoVi item in history)
            {
                // Entries without dice faces are skipped. SetParent with false keeps the cell's
                // local layout.
                if (item.faces.Count > 0)
                {
                    TaiXiuHistoryTtem hisCellUi = Instantiate(hisCell);
                    hisCellUi.SetDataItem(item.faces);
                    hisCellUi.transform.SetParent(historyContent.transform, false);
                }
            }
        }
    }
}
