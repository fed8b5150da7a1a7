using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZenDownloadHelper : MonoBehaviour
{
    private static ZenDownloadHelper instance;
    private Dictionary<Image, Coroutine> handleDict;
    private List<string> urlPendingList;
    private CoroutineQueue coroutineQueue;

    #region PUBLIC METHODS

    void Awake()
    {
        // GetImageFromUrl needs a helper to have run Awake first.
        instance = this;

        urlPendingList = new List<string>();
        handleDict = new Dictionary<Image, Coroutine>();
        // Downloads run on this object's coroutines through the queue, with 5 as its limit.
        coroutineQueue = new CoroutineQueue(5, StartCoroutine);
    }

    public static void GetImageFromUrl(Image img, string url)
    {
        instance.coroutineQueue.Run(instance.LoadPNGFromWeb(img, url));
    }

    public IEnumerator Fill(Image img, string url)
    {
        // Polls once a frame until the sheet holds a sprite for url.
        while (ImageSheet.instance.webSpriteDics[url] == null)
            yield return 0;
        img.sprite = ImageSheet.instance.webSpriteDics[url];
    }

    IEnumerator LoadPNGFromWeb(Image img, string url)
    {
        var www = new WWW(url);
        yield return www;  //Download the PNG file  
        Texture2D texture2d = new Texture2D(1, 1); //Create a texture with a size that will be overwritten  
        www.LoadImageIntoTexture(texture2d);

        // Each read of www.texture makes a new texture, so the size comes from texture2d.
        Sprite sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height),
                                                 new Vector2(0.5f, 0.5f));
        //Create a sprite and put the texture into it  

        if (img != null && sprite != null && string.IsNullOrEmpty(www.error))
        {
            // Unity's == treats a destroyed Image as null, so a cell removed mid-download is
            // skipped, and a failed download leaves the image as it was.
            img.sprite = sprite; //Adjust the Image component  
        }

        DestroyImmediate(www.texture);
        www.Dispose();
        www = null;
    }

    string getPath(string fileName)
    {
        // No separator is added, so fileName must start with "/".
        return Application.persistentDataPath + fileName;
    }

    string GetiPhoneDocumentsPath()
    {
        // Drops "/Data", then the last folder. For example, "/a/App.app/Data" becomes
        // "/a/Documents".
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
    #endregion
}
