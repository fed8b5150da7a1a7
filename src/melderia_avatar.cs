using UnityEngine;
using UnityEngine.UI;

/// <summary>An avatar cell: shows the avatar sprite of a key ("1", "f1".., "m1"..); the cell is named after its key.</summary>
public class melderia_avatar : MonoBehaviour
{
    public Image avatar;

    public void ChangeImage(string key)
    {
        avatar.sprite = ImageSheet.instance.avaDics[key];
        gameObject.name = "ava_" + key;
    }
}
