/*
 * Loads sprite folders from Resources at startup and indexes the sprites by name in dictionaries
 * that other code reads through the static instance. Awake replaces any earlier instance, keeps
 * this object across scene loads, loads the folders and then fills the dictionaries. Several
 * sprite arrays are filled from the same or overlapping folders, and two of them feed one
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageSheet : MonoBehaviour
{

    Sprite[] avatar;
    Sprite[] game;
    Sprite[] extra;
    Sprite[] frame;
    Sprite[] button;
    Sprite[] layout;
    Sprite[] cards;
    Sprite[] slot;
    Sprite[] other;
    Sprite[] icon;
    Sprite[] slotItem;
    Sprite[] efx;
    Sprite[] card;
    Sprite[] minigame;
    Sprite[] icongame;

    // dict
    public Dictionary<string, Sprite> cardsDics;
    public Dictionary<string, Sprite> extraDics;
    /// <summary>
    /// Created empty in Awake; nothing in this class adds to it.
    /// </summary>
    public Dictionary<string, Sprite> webSpriteDics;
    public Dictionary<string, Sprite> avaDics;
    public Dictionary<string, Sprite> gameDics;
    public Dictionary<string, Sprite> gameicon;
    public Dictionary<string, Sprite> buttonDics;
    public Dictionary<string, Sprite> slotDics;
    public Dictionary<string, Sprite> otherDics;
    public Dictionary<string, Sprite> iconDics;
    public Dictionary<string, Sprite> cardDics;
    public Dictionary<string, Sprite> miniDics;

    public static ImageSheet instance;

    void Awake()
    {
        // A newer ImageSheet destroys the older object, so instance always points at the one whose
        // Awake ran last.
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;
        DontDestroyOnLoad(this.gameObject);

        avatar = Resources.LoadAll<Sprite>("Avatar");
        // game and slot both load Icon_v2, so gameDics and slotDics start out with the same
        // sprites.
        game = Resources.LoadAll<Sprite>("Icon_v2");
        button = Resources.LoadAll<Sprite>("Button");
        slot = Resources.LoadAll<Sprite>("Icon_v2");
        icongame = Resources.LoadAll<Sprite>("IconGame");
        other = Resources.LoadAll<Sprite>("Other");
        icon = Resources.LoadAll<Sprite>("Icon");
        slotItem = Resources.LoadAll<Sprite>("Slot");
        efx = Resources.LoadAll<Sprite>("efx");
        card = Resources.LoadAll<Sprite>("cards");
        minigame = Resources.LoadAll<Sprite>("Minigame");
        avaDics = new Dictionary<string, Sprite>();
        extraDics = new Dictionary<string, Sprite>();
        gameDics = new Dictionary<string, Sprite>();
        gameicon = new Dictionary<string, Sprite>();
        buttonDics = new Dictionary<string, Sprite>();
        slotDics = new Dictionary<string, Sprite>();
        otherDics = new Dictionary<string, Sprite>();
        iconDics = new Dictionary<string, Sprite>();
        cardDics = new Dictionary<string, Sprite>();
        miniDics = new Dictionary<string, Sprite>();
        webSpriteDics = new Dictionary<string, Sprite>();

        foreach (Sprite item in avatar)
        {
            // Dictionary.Add throws on a duplicate key, so two sprites with one name in a folder
            // stop Awake here and leave the later dictionaries unfilled.
            avaDics.Add(item.name, item);
        }
        foreach (Sprite item in game)
        {
            gameDics.Add(item.name, item);
        }
        foreach (Sprite item in button)
        {
            buttonDics.Add(item.name, item);
        }

        foreach (Sprite item in slot)
        {
            slotDics.Add(item.name, item);
        }
        foreach (Sprite item in other)
        {
            otherDics.Add(item.name, item);
        }
        foreach (Sprite item in icon)
        {
            iconDics.Add(item.name, item);
        }

        foreach (Sprite item in slotItem)
        {
            // Slot sprites go into slotDics after the Icon_v2 sprites; a name present in both
            // folders throws at this Add.
            slotDics.Add(item.name, item);
        }

        foreach (Sprite item in efx)
        {
            extraDics.Add(item.name, item);
        }

        foreach (Sprite item in card)
        {
            cardDics.Add(item.name, item);
        }
        foreach (Sprite item in minigame)
        {
            miniDics.Add(item.name, item);
        }
        foreach (Sprite item in icongame)
        {
            gameicon.Add(item.name, item);
        }
    }
}
