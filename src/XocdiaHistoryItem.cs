/*
 * Shows one history entry: SetData swaps in a non-null sprite and sets alpha to 0.5 when faded,
 * else 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class XocdiaHistoryItem : MonoBehaviour {

    public Image image;

    void Start () {
		
	}

    public void SetData(Sprite sprite, bool isFade){
        if (sprite != null) {
            image.sprite = sprite;
        }

        Color c = image.color;
        c.a = isFade ? 0.5f : 1f;
        image.color = c;
    }
}
