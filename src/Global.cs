/*
 * Keeps process-wide client state in one lazily created instance reached through Global._G: the
 * selected lobby, room, game and streamer, login rewards and headline messages, device details,
 * and client settings such as colours, font sizes and currency names. Fields are plain public
 * members that other code reads and writes directly, so values last as long as the process, across
 * scene loads. Device fields are filled from SystemInfo when the instance is built, except
 * deviceId, which stays empty until GetDeviceId runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Global
{
    public int GAME_MODE;
    static private Global _global;

    public int currentRoomReconnect;
    public int currentZoneReconnect;

    public string packagename;
    public bool underReview = false;
    public bool forceDownload = false;

    public RootLobby listLobby { get; set; }

    public List<Lobby> subListLobby = new List<Lobby>();

    public Room currentRoom;

    public bool goChosser = false;

    public bool isDisplayOnce = false;

    public RootGame rootGame;
    public RootRoom rootRoom;
    public int gameId;

    public int lobbyId;
    public string lobbyName;
    public ListStreamer listStreamer;
    public int currChipType;
    public StreamerData currStreamer;
    public ConFigCreateTable currConfig;

    public ConsecutiveDaysLogin consecutive_days_login;
    public DaysLogin days_login;
    public int currentSystemMessage;
    public List<SystemMessage> systemHeadline;
    public List<SystemMessage> piorityHeadline = new List<SystemMessage>();


    public Texture2D textureCapcha;

    public string lobbiesOrder;

    public int timeLogin;

    public static bool DEVELOPMENT_MODE = true;

    /// <summary>
    /// Builds the instance on first access and returns that same object afterwards; nothing here
    /// replaces or clears it.
    /// </summary>
    public static Global _G
    {
        get
        {
            if (_global == null)
            {
                _global = new Global();
            }
            return _global;
        }
    }


    #region AppsFlyer config

    public string AppsFlyerKey = "YOUR_APPSFLYER_KEY";

    #endregion

    #region OneSignal config

    public string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
    public string OneSignalApiKey = "YOUR_ONESIGNAL_API_KEY";

    #endregion

    #region Device Informations

    public string deviceId = string.Empty;
    public string model = SystemInfo.deviceModel;
    public string platform = "Android";
    public string osVersion = SystemInfo.operatingSystem;
    public int osType = 2;
    public string refCode = string.Empty;

    #endregion

    #region Constant

    public string hotline = "N/A";
    public string clientVersion = "1.1.3";
    /// <summary>
    /// Indexed lookup in Provider.providerCodes; a key missing from that table would throw while
    /// the singleton is being built.
    /// </summary>
    public string providerCode = Provider.providerCodes["CP20"];

    public string list_game = "List_game_Portable";
    public string list_game_streamer = "List_game_portable_streamer";

    public int LIST_GAME = 1;
    public int LIST_GAME_STREAMER = 4;

    #endregion

    #region Client Config

    public string APPFBID = "YOUR_FACEBOOK_APP_ID";
    public string fanpage = "https://www.facebook.com/ExampleGamePage/";
    public string downloadURL = string.Empty;
    public string latest_version = string.Empty;

    public string location = "US";

    /// <summary>
    /// Colours are RGB triples in the 0 to 1 range; for example 236/255 gives about 0.925 for the
    /// red part of mainTextColor.
    /// </summary>
    public double[] backgroundColor = { 1.0, 1.0, 1.0 };
    public double[] accentColor = { 1.0, 1.0, 1.0 };
    public double[] warningColor = { 1.0, 1.0, 1.0 };
    public double[] accentHighlightColor = { 1.0, 1.0, 1.0 };
    public double[] menuColor = { 1.0, 1.0, 1.0 };
    public double[] mainTextColor = { 236.0 / 255.0, 215.0 / 255.0, 142.0 / 255.0 };
    /// <summary>
    /// Allocated as three zeros, so these read as black until something assigns them.
    /// </summary>
    public double[] labelColor = new double[3];
    public double[] textFieldLabelColor = new double[3];
    public int normalTextFieldFontSize = 26;
    public int smallFontSize = 23;
    public int normalFontSize = 26;
    public int largeFontSize = 28;

    public string login = "Main_2";


    public string gameName = "valdeFen.com";
    public string goldName = "Bem";
    public string chipName = "Xu";

    public UserData user = new UserData();

    #endregion

    #region SHARED VARIABLES PREFERENCE REGION
    public bool hasSecondPassword = true;
    public bool firstLogin = true;
    #endregion SHARED VARIABLES PREFERENCE REGION

    /// <summary>
    /// Overwrites deviceId with SystemInfo.deviceUniqueIdentifier; code that needs the id must run
    /// this first.
    /// </summary>
    public void GetDeviceId()
    {
        deviceId = SystemInfo.deviceUniqueIdentifier;
    }
    public static void openCopyandPasteForUI(GameObject target)
    {
    }
}
