/*
 * Runs the spin animation of one mini poker reel built on ZenLoopingList. DoSpin appends one card
 * item per result code. It then scrolls the reel down past those items with a random overshoot and
 * settles back by that overshoot. When both tweens finish, it recycles the oldest items, hides the
 * reel and restores its position. It then passes the card data of the items left to the result
 * panel, which it shows. Both tweens carry the minigame tween id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniPokerLoopingList : ZenLoopingList
{
    /// <summary>
    /// Copied from the GridLayoutGroup in Start, and added to cellSize in DoSpin to get the height
    /// of one row.
    /// </summary>
    [HideInInspector]
    public Vector2 spacing;
    public MiniPokerLoopingList()
    {
    }

    public override void Start()
    {
        base.Start();

        this.spacing = base.GetComponent<GridLayoutGroup>().spacing;
    }

    public override IEnumerator DoSpin(float time, int[] results)
    {
        // Random overshoot in pixels; Random.Range with ints excludes the upper bound, so the
        // value lies in -50 to 49.
        int offset = UnityEngine.Random.Range(-50, 50);
        int count = results.Length;
        for (int i = 0; i < results.Length; i++)
        {
            // Each result code packs a card and a face: card = code / 4 + 1 and face = code % 4 +
            // 1, so code 13 gives card 4, face 2.
            this.allItems.Add(this.CreateItem(base.transform, Mathf.FloorToInt(results[i] / 4) + 1, results[i] % 4 + 1));
        }

        yield return new WaitForSeconds(0.1f);

        // Kept so the reel can be put back at its starting position once the spin ends.
        Vector3 origin = this.rect.localPosition; 
        float yNext = this.rect.localPosition.y;
        // The target drops by one row height per new item plus the overshoot; 5 items with cell
        // height 100 and spacing 10 give 550 below the start, shifted by the offset.
        yNext += -count * (this.cellSize.y + spacing.y) + offset;

        this.rect.DOLocalMoveY(yNext, time)
            .SetEase(Ease.InOutCubic)
            .OnComplete(delegate ()
                {
                    // The second tween takes out the overshoot, so the reel ends exactly count
                    // rows below where it started.
                    yNext = this.rect.localPosition.y - offset;

                    this.rect.DOLocalMoveY(yNext, UnityEngine.Random.Range(0.3f, 0.6f))
                        .SetEase(Ease.InOutSine)
                        .OnComplete(() =>
                            {

                                // Remove items.
                                List<GameObject> removeList = new List<GameObject>();
                                // Collects the first count entries, the oldest in allItems, before
                                // removing any, so the list is not changed while it is being
                                // indexed.
                                for (int i = 0; i < count; i++)
                                {
                                    removeList.Add(this.allItems[i]);
                                }
                                for (int i = 0; i < removeList.Count; i++)
                                {
                                    this.allItems.Remove(removeList[i]);
                                    removeList[i].Recycle();
                                }
                                // Deactive item and reset position
                                this.gameObject.SetActive(false);
                                this.rect.localPosition = origin;
                                // Get data card and show result.
                                this.resultPanel.GetComponent<MiniPokerLoopingListResult>().SetData(this.allItems.Select(x => x.GetComponent<Card>().cardData).ToArray());
                                this.resultPanel.SetActive(true);
                            }).SetId(Minigame.MinigameTweenId);
                }).SetId(Minigame.MinigameTweenId);
    }

    /// <summary>
    /// Spawns a pooled item, sets its card data and parents it without keeping world position; an
    /// exception is logged and the item is still returned, so DoSpin always gets an entry to add.
    /// </summary>
    GameObject CreateItem(Transform transform, int card, int face)
    {
        GameObject item = itemPrefab.Spawn();

        try
        {
            item.GetComponent<Card>().SetData(new CardData(card, face));
            item.transform.SetParent(transform, false);
        }
        catch (Exception ex)
        {
            UIHelper.Log("LoopingList / CreateItem ex: " + ex.Message);
        }

        return item;
    }


}
