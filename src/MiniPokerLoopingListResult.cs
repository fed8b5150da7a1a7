/*
 * Shows the final cards of a spin by copying each CardData into the card at the same index.
 */
using UnityEngine;
public class MiniPokerLoopingListResult : MonoBehaviour
{
    public Card[] cards;
    public MiniPokerLoopingListResult()
    {
    }
    private void Start()
    {
    }
    public void SetData(params CardData[] cardDatas)
    {
        // cards must hold at least as many entries as cardDatas.
        for (int i = 0; i < cardDatas.Length; i++)
        {
            this.cards[i].SetData(cardDatas[i]);
        }
    }
}
