/*
 * Shows one past round as dice images, with a Tài or Xỉu label chosen from the face total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaiXiuHistoryTtem : MonoBehaviour
{
    public Text nameItem;
    public Image[] dices;
    public Sprite[] sprites;

    public void SetDataItem(List<int> data)
    {
        int sum = 0;
        // One face is read per dice image, so data must hold at least dices.Length entries.
        for(int i = 0; i < dices.Length; i++)
        {
            int face = data[i];
            sum += face;
            // Faces 1 to 6 map to sprites[0] to sprites[5].
            dices[i].sprite = sprites[face - 1];
        }

        // A total above 10 is Tài: 4+5+3 = 12 shows red TÀI, while 3+3+4 = 10 shows white XỈU.
        if(sum > 10)
        {
            nameItem.text = "TÀI";
            nameItem.color = Color.red;
        }
        else
        {
            nameItem.text = "XỈU";
            nameItem.color = Color.white;
        }
    }
}
