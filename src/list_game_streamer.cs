/*
 * Runs the lobby screen for live-hosted games. It lists lobbies, lets the player pick a host and
 * shows that host's bet tables. When the signed-in user is the host's moderator, it also shows
 * controls that send game-state changes and results to the server. Start wires every button and
 * calls addListener, whose server callbacks only enqueue work into ExecuteOnMainThread; the real
 * handlers run when Update drains that queue. Each server reply triggers the next request, from
 * the game list through lobbies, game and lobby subscription, the host list and the room type,
 * ending in InitRoom or the host controller. Navigation depth is kept in groupDisplay for OnBack,
 * and cross-scene values are read from and written to Global._G; removeListener must run before
 * any scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using System.Linq;


/// <summary>
/// Public fields are scene references used directly by Start and the handlers; btnTopup is the only
/// one tested for null before use.
/// </summary>
public class list_game_streamer : MonoBehaviour
{
    /// <summary>
    /// Shows the chosen host's rtmp_url; set when a host cell is clicked and again whenever
    /// onLoadStreamController reads a newer URL from the server.
    /// </summary>
    public Text showLinkStream;
    /// <summary>
    /// Q1, Q2 and Q3 are three rows of result buttons; a button's position in its list plus one
    /// becomes the value stored in taixiuline1..3, so the fourth button of Q2 sets taixiuline2 to
    /// 4.
    /// </summary>
    public List<Button> Q1;
    public List<Button> Q2;
    public List<Button> Q3;
    /// <summary>
    /// resetResultUI gives the picked button bgCircle[1] and every other button in the row
    /// bgCircle[0], so this list needs at least two sprites.
    /// </summary>
    public List<Sprite> bgCircle;
    /// <summary>
    /// Asks for confirmation and then calls onSendTaiXiuResult, but only once all three rows have a
    /// value.
    /// </summary>
    public Button btnSendTaiXiuResult;

    /// <summary>
    /// Sends STREAMER_STOP with red 0 and hides the deal button; the reply reaches
    /// onChangeStateDone, which only logs.
    /// </summary>
    public Button stopSession;

    /// <summary>
    /// Holds the UniversalMediaPlayer whose Path is set both in FixedUpdate and in
    /// onLoadStreamController; playback starts only when that Path is non-empty.
    /// </summary>
    public GameObject streamVideo;
    /// <summary>
    /// Hidden as soon as a host cell is clicked in InitStreamer.
    /// </summary>
    public GameObject streamBackgroundVideo;

    public SoundManager soundManager;

    public Button btnStopStream;
    public Button btnInsertLinkStream;

    // UI group
    public GameObject Canvas;


    /// <summary>
    /// OnLobbyTouch acts only on lobby names in this list; any other name shows a toast instead of
    /// subscribing.
    /// </summary>
    public static string[] availableLobby = new string[]
    {
        "XOCDIA_LIVE",
        "TAIXIU_LIVE"

    };

    /// <summary>
    /// InitZone builds cells only for lobby names in this list, so only these two lobbies can ever
    /// appear in the lobby list.
    /// </summary>
    public static string[] availableDisplayLobby = new string[]
    {
        "XOCDIA_LIVE",
        "TAIXIU_LIVE"
    };

    /// <summary>
    /// OnGameTouch requests a game subscription only for names in this list and shows a toast for
    /// the rest.
    /// </summary>
    private string[] availableGame = new string[]
    {
        "Casino",
        "Card",
        "Slot"
    };

    private string[] availableDisplayGame = new string[]
    {
        "Casino",
        "Card",
        "Slot"
    };

    public GameObject hudGroup;
    public GameObject botGroup;
    public GameObject lobbyGroup;
    public GameObject roomGroup;
    public GameObject roomGroupIn;
    public GameObject slotGroup;
    public GameObject settingGroup;
    /// <summary>
    /// Panel listing hosts; shown by onSubscribeLobbyDone for the two live lobbies and again by
    /// OnBack when stepping back from the tables.
    /// </summary>
    public GameObject streamerGroup;
    /// <summary>
    /// Host-only controls, turned on when the user is the host's moderator and turned off by every
    /// OnBack branch except sign-out.
    /// </summary>
    public GameObject streamControllerView;
    /// <summary>
    /// The red-count result form; the show helper opens it when OPENING_RESULT counts down to 0,
    /// and the confirm dialog closes it after sending.
    /// </summary>
    public GameObject xocDiaResultForm;
    public GameObject taiXiuResultForm;
    /// <summary>
    /// Form for entering a stream link, opened by btnInsertLinkStream and closed by OnBack.
    /// </summary>
    public GameObject updateLinkStream;

    /// <summary>
    /// The five toggles stand for 0 to 4 reds; both the send button and onSendXocDiaResult check
    /// them in the order 3, 1, 4, 0, 2, so if several are on, the first in that order wins.
    /// </summary>
    public Toggle cb2Up;
    public Toggle cb3Up;
    public Toggle cb1Up;
    public Toggle cb4Up;
    public Toggle cb0Up;
    public Button btnSendXocDiaResult;

    public popup_cashout popup_cashout;
    public popup_userInfo popup_info;
    public popup_topup popup_topup;
    public popup_message popup_message;
    public popup_friend popup_friend;
    public popup_dailylogin popup_dailylogin;
    public popup_annouce popup_annouce;
    public popup_giftcode popup_giftcode;
    /// <summary>
    /// Copies created from the prefabs above on first use and reused afterwards; Unity's bool test
    /// of a destroyed object is false, so a popup that has been destroyed is created again the next
    /// time it is opened.
    /// </summary>
    private popup_cashout _popup_cashout;
    private popup_userInfo _popup_info;
    private popup_topup _popup_topup;
    private popup_message _popup_message;
    private popup_friend _popup_friend;
    private popup_dailylogin _popup_dailylogin;
    private popup_annouce _popup_annouce;
    private popup_giftcode _popup_giftcode;

    /// <summary>
    /// Parent of the lobby cells; InitZone and InitSubZone destroy its children before adding new
    /// ones.
    /// </summary>
    public GameObject lobbyContent;
    /// <summary>
    /// goldBetGroup holds the bet cells for chip type 1 (gold) and chipBetGroup the cells for type
    /// 0; onListRoomDone and OnBetTouch pick between them by Global._G.currChipType.
    /// </summary>
    public GameObject goldBetGroup;
    public GameObject chipBetGroup;
    /// <summary>
    /// Its width is multiplied by the slot count in InitRoomsSlot, and divided back by the old
    /// count before the next rebuild.
    /// </summary>
    public GameObject slotContent;
    /// <summary>
    /// Parent of the host cells; InitStreamer appends to it and InitZone clears it.
    /// </summary>
    public GameObject streamerContent;

    //select game lobby//table//slot
    public GameObject normalGame;
    /// <summary>
    /// normalGame and casinoGame are alternative table panels; only the XOCDIA and BAUCUA lobbies
    /// get casinoGame.
    /// </summary>
    public GameObject casinoGame;

    /// <summary>
    /// Badge objects whose child Text shows a count; onUserMessageCountDone shows each badge only
    /// when its count is above zero.
    /// </summary>
    public GameObject achiCount;
    public GameObject dailyCount;
    public GameObject consCount;
    public GameObject messageCount;
    public GameObject headline;

    public _PlayerScript avatarGroup;
    // header buttons
    public Button btnBack;
    public Button btnCashout;
    public Button btnAchievement;
    public Button btnDailyQuest;
    public Button btnDailyLogin;
    public Button btnRanking;
    public Button btnFriend;
    public Button btnMessage;
    public Button btnTopup;
    public Button btnSetting;
    public Button btnAnnouce;

    public Button fadeSetting;
    public Button btnConfig;
    public Button btnFeedBack;
    public Button btnFanpage;
    public Button btnUsercp;

    public Button btnGold;

    public Button btnChip;

    public Button btnGoldBet;
    public Button btnChipBet;

    /// <summary>
    /// Both casino buttons join room id 1000, with type 1 for gold and type 0 for chip.
    /// </summary>
    public Button casinoGold;
    public Button casinoChip;

    // socket message host
    public Button btnCreateTable;
    public Button btnQuickPlay;
    /// <summary>
    /// Shown by the show helpers in STOP or an unknown state and hidden right after the deal
    /// request is sent.
    /// </summary>
    public Button btnCallDealState;
    /// <summary>
    /// Shown when a DEAL countdown reaches 0 and hidden as soon as BET is requested.
    /// </summary>
    public Button btnOpenBet;
    public GameObject btnGiftCode;

    // prefabs instance cell button
    public Button gameCell;
    public Button lobbyCell;
    public Button betCell;
    public Button topCell;
    public Button slotCell;
    public Button streamerCell;

    public Text displayName;
    public Text userId;
    public Text gold;
    public Text koin;
    public Text gameName;
    /// <summary>
    /// stateName shows the host's current state from StateName.stateDictionary; stateDuration shows
    /// the countdown and changes colour as it nears zero.
    /// </summary>
    public Text stateName;
    public Text stateDuration;


    public melderia_annoucement flash_annouce;
    public melderia_setting popup_setting;
    public melderia_feedback popup_feedback;

    public create_table_popup popup_create_table;

    public _ChatView_Helper chatViewHelper;

    /// <summary>
    /// Message dialog, only ever turned on here.
    /// </summary>
    [SerializeField]GameObject messDialog;

    private  Button[] listGame;
    /// <summary>
    /// Cells built by InitZone or InitSubZone; a non-empty array means lobbyContent still holds
    /// cells from an earlier build.
    /// </summary>
    private  Button[] listLobby;
    private  Button[] listBetGold;
    private  Button[] listBetChip;
    private  Button[] listTopUser;
    /// <summary>
    /// listSlot and listSlotId are parallel: entry i of each describes the same slot room, and
    /// onActionsInLobbyDone depends on that pairing.
    /// </summary>
    private  Button[] listSlot;

    private int[] listSlotId;
    /// <summary>
    /// Depth read by OnBack: 0 lobby list, 0.5 sub-lobby list, 1 host list, 2 tables. It is a
    /// double because of the 0.5 level; the .5f stored by InitSubZone converts exactly, so the ==
    /// 0.5 test in OnBack matches.
    /// </summary>
    double groupDisplay = 0;
    /// <summary>
    /// Lobby picked in OnLobbyTouch; onSubGameDone joins it and onUnsubGameDone subscribes its
    /// game.
    /// </summary>
    Lobby currentLobby;

    /// <summary>
    /// -1 means the row has no choice yet; a click stores a 1-based position, and sending resets
    /// all three to -1.
    /// </summary>
    int taixiuline1 = -1;
    int taixiuline2 = -1;
    int taixiuline3 = -1;

    // Use this for initialization
    void Start()
    {
        // Handlers are registered first so the replies to the requests sent later in Start find a
        // handler waiting.
        addListener();
        // UIHelper is given the canvas before any handler below can call ShowPopup or Toast.
        UIHelper.Init(Canvas);

        // foreach gives each lambda its own btnLine1, so each button records its own position.
        // IndexOf returns the first match, so a button listed twice always maps to its first
        // position.
        foreach (var btnLine1 in Q1)
        {
            btnLine1.onClick.AddListener(() => {
                // Example: clicking the third Q1 button stores 3, then resetResultUI(1, 2)
                // highlights the button at index 2 and the sound for 3 plays.
                taixiuline1 = Q1.IndexOf(btnLine1) + 1;
                resetResultUI(1, taixiuline1 - 1);

                // Values 1 to 6 play a number sound; any larger position plays nothing.
                playSoundTaiXiuByResult(taixiuline1);
            });
        }

        // Same as the Q1 loop, for the second row and taixiuline2.
        foreach (var btnLine2 in Q2)
        {
            btnLine2.onClick.AddListener(() => {
                taixiuline2 = Q2.IndexOf(btnLine2) + 1;
                resetResultUI(2, taixiuline2 - 1);

                playSoundTaiXiuByResult(taixiuline2);
            });
        }

        // Same as the Q1 loop, for the third row and taixiuline3.
        foreach (var btnLine3 in Q3)
        {
            btnLine3.onClick.AddListener(() => {
                taixiuline3 = Q3.IndexOf(btnLine3) + 1;
                resetResultUI(3, taixiuline3 - 1);

                playSoundTaiXiuByResult(taixiuline3);
            });
        }

        // The header buttons from here to btnFeedBack, and btnCreateTable and btnQuickPlay after
        // them, each only forward to a handler method below.
        btnBack.onClick.AddListener
        (
            () =>
            {
                OnBack();
            }
        );

        btnCashout.onClick.AddListener
        (
            () =>
            {
                OnCashout();
            }
        );

        btnAchievement.onClick.AddListener
        (
            () =>
            {
                OnAchievement();
            }
        );

        btnDailyQuest.onClick.AddListener
        (
            () =>
            {
                OnDailyQuest();
            }
        );

        btnDailyLogin.onClick.AddListener
        (
            () =>
            {
                OnDailyLogin();
            }
        );

        btnRanking.onClick.AddListener
        (
            () =>
            {
                OnRanking();
            }
        );

        btnFriend.onClick.AddListener
        (
            () =>
            {
                OnFriend();
            }
        );

        btnMessage.onClick.AddListener
        (
            () =>
            {
                OnMessage();
            }
        );

        // btnTopup may be absent from the scene, so it is wired only when assigned; the review
        // block at the end of Start checks it the same way.
        if (btnTopup != null)
            btnTopup.onClick.AddListener
            (
                () =>
                {
                    OnTopUp();
                }
            );

        btnSetting.onClick.AddListener
        (
            () =>
            {
                OnSetting();
            }
        );

        btnAnnouce.onClick.AddListener
        (
            () =>
            {
                OnAnnouce();
            }
        );

        fadeSetting.onClick.AddListener
        (
            () =>
            {
                OnHideSetting();
            }
        );

        btnConfig.onClick.AddListener
        (
            () =>
            {
                OnConfig();
            }
        );

        btnFeedBack.onClick.AddListener
        (
            () =>
            {
                OnFeedback();
            }
        );

        btnCreateTable.onClick.AddListener
        (
            () =>
            {
                OnCreateTable();
            }
        );

        btnQuickPlay.onClick.AddListener
        (
            () =>
            {
                OnQuickPlay();
            }
        );

        // Each host control builds a changeStateRequest with red 0 and the target state, sends it,
        // then hides a button so a second click cannot send the request again.
        stopSession.onClick.AddListener
        (
            () =>
            {

                var message = new changeStateRequest();
                message.stateId = (int)CASINOGameState.STREAMER_STOP;

                message.red = 0;
                TemplateWarpRequestBuilder.changeState(message);

                btnCallDealState.gameObject.SetActive(false);

            }
        );

        // The deal button comes back through onShowXocDiaStreamerUI or onShowTaiXiuStreamerUI when
        // the state is STOP or unknown.
        btnCallDealState.onClick.AddListener
        (
            () =>
            {

                var message = new changeStateRequest();
                message.stateId = (int)CASINOGameState.DEAL;

                message.red = 0;
                TemplateWarpRequestBuilder.changeState(message);

                btnCallDealState.gameObject.SetActive(false);

            }
        );

        // The bet button comes back only when a DEAL countdown reaches 0.
        btnOpenBet.onClick.AddListener
        (
            () =>
            {

                var message = new changeStateRequest();
                message.stateId = (int)CASINOGameState.BET;

                message.red = 0;
                TemplateWarpRequestBuilder.changeState(message);

                btnOpenBet.gameObject.SetActive(false);

            }
        );


        // A sound plays only when a toggle turns on. onSendXocDiaResult turns toggles off, which
        // also fires onValueChanged, but isOn is then false, so nothing plays.
        cb0Up.onValueChanged.AddListener
        (
            (a) =>
            {
                if (cb0Up.isOn)
                {
                    soundManager.Play(AudioList.khongdo);
                }
            }
        );

        cb1Up.onValueChanged.AddListener
        (
            (a) =>
            {
                if (cb1Up.isOn)
                {
                    soundManager.Play(AudioList.motdo);
                }
            }
        );

        cb2Up.onValueChanged.AddListener
        (
            (a) =>
            {
                if (cb2Up.isOn)
                {
                    soundManager.Play(AudioList.haido);
                }
            }
        );

        cb3Up.onValueChanged.AddListener
        (
            (a) =>
            {
                if (cb3Up.isOn)
                {
                    soundManager.Play(AudioList.bado);
                }
            }
        );

        cb4Up.onValueChanged.AddListener
        (
            (a) =>
            {
                if (cb4Up.isOn)
                {
                    soundManager.Play(AudioList.bondo);
                }
            }
        );

        // feed back and fanpage
        btnFanpage.GetComponent<melderia_button_web>().url = Global._G.fanpage;

        btnUsercp.onClick.AddListener
        (
            () =>
            {
                OnUserCP();
            }
        );

        // btnGold and btnChip both open the top-up popup, so OnTopUp's location and login-count
        // check applies to them too.
        btnGold.onClick.AddListener
        (
            () =>
            {
                OnTopUp();
            }
        );

        btnChip.onClick.AddListener
        (
            () =>
            {
                OnTopUp();
            }
        );


        // OnRoomTouch needs Global._G.currStreamer to be set, because it reads the host id.
        casinoGold.onClick.AddListener
        (
            () =>
            {
                OnRoomTouch(1000, 1);
            }
        );

        casinoChip.onClick.AddListener
        (
            () =>
            {
                OnRoomTouch(1000, 0);
            }
        );

        // Switches the table list between gold (1) and chip (0); OnBetTouch asks the server for
        // the matching rooms.
        btnGoldBet.onClick.AddListener
        (
            () =>
            {
                OnBetTouch(1);
            }
        );

        btnChipBet.onClick.AddListener
        (
            () =>
            {
                OnBetTouch(0);
            }
        );

        btnInsertLinkStream.onClick.AddListener
           (
               () =>
               {
                   updateLinkStream.SetActive(true);
               }
           );


        // Finds the first toggle that is on, in the order 3, 1, 4, 0, 2, to build the confirmation
        // text. With none on, it shows a prompt and returns; Yes sends the result and closes the
        // form.
        btnSendXocDiaResult.onClick.AddListener
           (
               () =>
               {
                   string msg = string.Empty;
                   if (cb3Up.isOn)
                       msg = "Bạn chắc chắn chọn 3 đỏ không?";
                   else if (cb1Up.isOn)
                       msg = "Bạn chắc chắn chọn 1 đỏ không?";
                   else if (cb4Up.isOn)
                       msg = "Bạn chắc chắn chọn 4 đỏ không?";
                   else if (cb0Up.isOn)
                       msg = "Bạn chắc chắn chọn 0 đỏ không?";
                   else if (cb2Up.isOn)
                       msg = "Bạn chắc chắn chọn 2 đỏ không?";
                   else
                   {
                       UIHelper.ShowPopup("Xác nhận", "Vui lòng chọn 1 kết quả", "OK", null, string.Empty, null, string.Empty, null);
                       return;
                   }
                   UIHelper.ShowPopup("Xác nhận", msg, "Có", () => { onSendXocDiaResult(); xocDiaResultForm.SetActive(false); }, "Hủy", null, string.Empty, null);
               }
           );



        // All three rows must be set before sending; with picks 4, 2 and 6 the confirmation reads
        // "4-2-6". Yes sends the result and closes the form.
        btnSendTaiXiuResult.onClick.AddListener
        (
            () =>
            {

                string msg = string.Empty;
                if (taixiuline1 != -1 && taixiuline2 != -1 && taixiuline3 != -1)
                    msg = "Bạn chắc chắn chọn " + taixiuline1 + "-" + taixiuline2 + "-" + taixiuline3 + " không?";
                else
                {
                    UIHelper.ShowPopup("Xác nhận", "Vui lòng chọn 1 kết quả", "OK", null, string.Empty, null, string.Empty, null);
                    return;
                }
                UIHelper.ShowPopup("Xác nhận", msg, "Có", () => { onSendTaiXiuResult(); taiXiuResultForm.SetActive(false); }, "Hủy", null, string.Empty, null);
            }
        );

        // Header fields are filled from the cached user first; onGetUserInfoDone later replaces
        // the balances with server values.
        avatarGroup.SetData(Global._G.user, false);
        displayName.text = Global._G.user.displayName;
        // Names longer than 12 characters show their first 10 plus "..". A 15-character name
        // becomes 10 characters plus "..", while names of 11 or 12 characters are shown whole.
        if (Global._G.user.displayName.Length > 12)
            displayName.text = Global._G.user.displayName.Substring(0, 10) + "..";
        userId.text = "ID: " + Global._G.user.id;
        gold.text = Ultility.FormatNumber(Global._G.user.gold);
        koin.text = Ultility.FormatNumber(Global._G.user.koin);
        Global._G.firstLogin = false;

        // Requests fresh balances for the signed-in user; the reply is handled by
        // onGetUserInfoDone.
        var data = new userRequest();
        data.userId = Global._G.user.id;
        TemplateWarpRequestBuilder.getUserInfo(data);

        // Keeps the currentRoom object but sets its room id to 0; InitRoom still reads its
        // chipType to reopen the last bet tab.
        if (Global._G.currentRoom != null)
            Global._G.currentRoom.room.id = 0;

        // When returning from a game with goChosser set, goRoom rebuilds the table view directly.
        // Otherwise the list chain starts; a cached rootGame is replayed through onListGameDone
        // with status 0, which requests the lobbies again.
        if (Global._G.rootRoom != null && Global._G.goChosser)
            goRoom();
        else
        {
            if (Global._G.rootGame == null)
                TemplateWarpRequestBuilder.getListGame();
            else
                onListGameDone(0, Global._G.rootGame);

            // The promotion config is only fetched on this branch; OnDailyLogin shows a toast
            // while its fields are still null.
            TemplateWarpRequestBuilder.getPromotionConfigure();
        }

        // System messages are fetched once per sign-in, because isDisplayOnce is reset only by the
        // sign-out path in OnBack. PlayerPrefs "display" defaults to 1, which asks for the
        // important message first (mode 1); onGetSystemMessageDone then chains the headline
        // request (mode 3).
        if (!Global._G.isDisplayOnce)
        {
            if (PlayerPrefs.GetInt("display", 1) == 1)
            {
                var requestData = new configRequest();
                requestData.type = (int)GLOBAL_DEFINE.typeHeadline.IMPORTANT_MESSAGE;
                if (!Global._G.user.isMod)
                    TemplateWarpRequestBuilder.getSystemMessage(requestData);
                // currentSystemMessage is set even for moderators, who send no request, so it is
                // only read when a reply arrives.
                Global._G.currentSystemMessage = 1;
            }
            else
            {
                var requestData = new configRequest();
                requestData.type = (int)GLOBAL_DEFINE.typeHeadline.HEADLINE_MESSAGE;
                if (!Global._G.user.isMod)
                    TemplateWarpRequestBuilder.getSystemMessage(requestData);
                Global._G.currentSystemMessage = 3;
            }
        }

        // The reply sets the badge counts in onUserMessageCountDone.
        TemplateWarpRequestBuilder.getUserMessageCount();

        // set headline scale for screen
        headline.GetComponent<melderia_headline>().totalScaleX = Canvas.transform.localScale.x;

        // Under review
        if (Global._G.underReview || Global._G.location != "VN")
        {
            // When underReview is set or location is not "VN", the money, gift, fan page and chat
            // controls are hidden; OnCashout, OnTopUp and _wc_OnWorldChat apply the same kind of
            // check on their own.
            btnCashout.gameObject.SetActive(false);
            btnFanpage.gameObject.SetActive(false);
            btnAnnouce.gameObject.SetActive(false);
            btnGiftCode.SetActive(false);
            chatViewHelper.gameObject.SetActive(false);
            if (btnTopup != null)
                btnTopup.gameObject.SetActive(false);
            btnGold.gameObject.SetActive(false);
            btnChip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads; callbacks set up in
    /// addListener enqueue into it and Update runs the queued actions.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    // Update is called once per frame
    void Update()
    {
        // Runs actions in arrival order until the queue is empty, including any that a handler
        // enqueues during this loop.
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    /// <summary>
    /// Maps a row value to its number sound; values outside 1 to 6 play nothing.
    /// </summary>
    private void playSoundTaiXiuByResult(int index)
    {
        switch (index)
        {
            case 1:
                soundManager.Play(AudioList.mot);
                break;
            case 2:
                soundManager.Play(AudioList.hai);
                break;
            case 3:
                soundManager.Play(AudioList.ba);
                break;
            case 4:
                soundManager.Play(AudioList.bon);
                break;
            case 5:
                soundManager.Play(AudioList.nam);
                break;
            case 6:
                soundManager.Play(AudioList.sau);
                break;
        }
    }

    /// <summary>
    /// Runs every physics step. The player gets a URL only while its Path is empty and the host has
    /// a non-null rtmp_url.
    /// </summary>
    void FixedUpdate()
    {
        if (Global._G.currStreamer != null && Global._G.currStreamer.rtmp_url != null)
        {
            // An empty rtmp_url, which onSubStreamerDone stores when the config has no RTMP key,
            // leaves Path empty, so this check repeats every step.
            if (streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length == 0)
            {
                streamVideo.GetComponent<UniversalMediaPlayer>().gameObject.SetActive(true);
                streamVideo.GetComponent<UniversalMediaPlayer>().Path = Global._G.currStreamer.rtmp_url;
                if (streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length > 0)
                {
                    streamVideo.GetComponent<UniversalMediaPlayer>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Assigns the client delegates with =, replacing any earlier handler. OnWorldChat is the
    /// exception: it uses += and removeListener undoes it with -=, so those two must stay paired.
    /// </summary>
    public void addListener()
    {
        // Each wrapper only enqueues; the named handler runs inside the next Update.
        TemplateWarpClient._wc.onSignOutDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onSignOutDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onGetUserInfoDone = (int status, RootUserInfo data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {
                    onGetUserInfoDone(status, data);
                }
            );
        };

        TemplateWarpClient._wc.onListGameDone = (int status, RootGame data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onListGameDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onListLobbiesDone = (int status, RootLobby data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onListLobbiesDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onSubGameDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onSubGameDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onUnsubGameDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onUnsubGameDone(status);

                }
            );

        };

        TemplateWarpClient._wc.onJoinLobbyDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onJoinLobbyDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onChangeStateDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onChangeStateDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onListRoomDone = (int status, JSONObject data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onListRoomDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onSubscribeLobbyDone = (int status, RootRoom data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onSubscribeLobbyDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onUnsubscribeLobbyDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onUnsubscribeLobbyDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onLeaveLobbyDone = (int status) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onLeaveLobbyDone(status);

                }
            );
        };

        TemplateWarpClient._wc.onJoinRoomDone = (int status, Room data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onJoinRoomDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onJoinRoomTypeDone = (int status, JSONObject data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onJoinRoomTypeDone(status, data);

                }
            );
        };


        // Pushes of the host state arrive without a status code; onLoadStreamController is also
        // called directly by onJoinRoomTypeDone.
        TemplateWarpClient._wc.onLoadStreamController = (JSONObject data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onLoadStreamController(data);

                }
            );
        };

        TemplateWarpClient._wc.onGetRoomsDone = (int status, RootRoomSlot data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onGetRoomsDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onGetPromotionConfigureDone = (int status, PromotionConfig data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onGetPromotionConfigureDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onGetSystemMessageDone = (int status, RootSystemMessage data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onGetSystemMessageDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onUserMessageCountDone = (int status, UserMessageCount data) =>
        {
            ExecuteOnMainThread.Enqueue
            (
                () =>
                {

                    onUserMessageCountDone(status, data);

                }
            );
        };

        TemplateWarpClient._wc.onActionsInLobbyDone = (SlotJacpot data) =>
       {
           ExecuteOnMainThread.Enqueue
           (
               () =>
               {

                   onActionsInLobbyDone(data);
               }
           );
       };

        TemplateWarpClient._wc.onNewHeadLine = (SystemMessage data) =>
       {
           ExecuteOnMainThread.Enqueue
           (
               () =>
               {

                   onNewHeadLine(data);
               }
           );
       };

        // Attached directly, not through ExecuteOnMainThread like the other handlers.
        TemplateWarpClient._wc.OnWorldChat += _wc_OnWorldChat;

        TemplateWarpClient._wc.onGetStreamerDone = (int status, JSONObject data) =>
       {
           ExecuteOnMainThread.Enqueue
           (
               () =>
               {

                   onSubStreamerDone(status, data);

               }
           );
       };
    }


    private void resetResultUI(int line, int index)
    {
        Debug.Log("line=" + line +" idx=" +index);

        var lineButtons = new List<Button>();
        if (line == 1)
            lineButtons = Q1;
        else if (line == 2)
            lineButtons = Q2;
        else lineButtons = Q3;

        // IndexOf is used rather than a counter, so a button listed twice gets the highlight
        // decision of its first position.
        foreach (var item in lineButtons)
        {
            if (lineButtons.IndexOf(item) == index)
                item.image.sprite = bgCircle[1];
            else
                item.image.sprite = bgCircle[0];
        }
    }

    /// <summary>
    /// Sends END with the red count from the first toggle that is on (3, 1, 4, 0, 2 order) and
    /// turns that toggle off for the next round. The send button only calls this after confirming
    /// that some toggle is on.
    /// </summary>
    private void onSendXocDiaResult()
    {
        var message = new changeStateRequest();
        message.stateId = (int)CASINOGameState.END;
        if (cb3Up.isOn)
        {
            message.red = 3;
            cb3Up.isOn = false;
        }
        else if (cb1Up.isOn)
        {
            message.red = 1;
            cb1Up.isOn = false;
        }
        else if (cb4Up.isOn)
        {
            message.red = 4;
            cb4Up.isOn = false;
        }
        else if (cb0Up.isOn)
        {
            message.red = 0;
            cb0Up.isOn = false;
        }
        else if (cb2Up.isOn)
        {
            message.red = 2;
            cb2Up.isOn = false;
        }
        else
        {
            Debug.Log("Need check any box");
        }
        // Sent even when no toggle is on; in that case red is left unset and only a log line marks
        // it.
        TemplateWarpRequestBuilder.changeState(message);
    }

    /// <summary>
    /// Sends TaiXiu END with red 0 and the three row values; after sending, rows and highlights are
    /// cleared for the next round.
    /// </summary>
    private void onSendTaiXiuResult()
    {
        var message = new changeStateRequest();

        message.stateId = (int)TaiXiuGameState.END;
        message.red = 0;
        // Example: picks 4, 2 and 6 are sent as value {4, 2, 6}.
        message.value = new int[] { taixiuline1, taixiuline2, taixiuline3 };
        TemplateWarpRequestBuilder.changeState(message);

        taixiuline1 = -1;
        taixiuline2 = -1;
        taixiuline3 = -1;

        // Passing -1 matches no button, so each row goes back to the unselected sprite.
        resetResultUI(1, taixiuline1);
        resetResultUI(2, taixiuline2);
        resetResultUI(3, taixiuline3);
    }

    /// <summary>
    /// Chat
    /// </summary>
    /// <param name="data"></param>
    private void _wc_OnWorldChat(RootWorldChat data)
    {

        // Chat is dropped under the same condition that hides chatViewHelper in Start.
        if (Global._G.underReview || Global._G.location != "VN")
        {
            return;
        }

        // Only the text, sender name and sender id are copied before the message is passed to
        // SetChat.
        RootChatData rootChatData = new RootChatData();
        rootChatData.message = data.message;
        rootChatData.userName = data.user.displayName;
        rootChatData.userId = data.user.id;

        this.SetChat(rootChatData);
    }

    /// <summary>
    /// Clears the handlers so the client no longer calls into this scene object; OnGotoScene and
    /// OnChangeScene call it before loading another scene.
    /// </summary>
    private void removeListener()
    {
        TemplateWarpClient._wc.onSignOutDone = null;
        TemplateWarpClient._wc.onGetUserInfoDone = null;
        TemplateWarpClient._wc.onListGameDone = null;
        TemplateWarpClient._wc.onListLobbiesDone = null;
        TemplateWarpClient._wc.onSubGameDone = null;
        TemplateWarpClient._wc.onUnsubGameDone = null;
        TemplateWarpClient._wc.onJoinLobbyDone = null;
        TemplateWarpClient._wc.onSubscribeLobbyDone = null;
        TemplateWarpClient._wc.onUnsubscribeLobbyDone = null;
        TemplateWarpClient._wc.onLeaveLobbyDone = null;
        TemplateWarpClient._wc.onTopUserDone = null;
        TemplateWarpClient._wc.onGetRoomsDone = null;
        TemplateWarpClient._wc.onGetPromotionConfigureDone = null;
        TemplateWarpClient._wc.onGetSystemMessageDone = null;
        TemplateWarpClient._wc.onUserMessageCountDone = null;
        TemplateWarpClient._wc.onActionsInLobbyDone = null;
        TemplateWarpClient._wc.onNewHeadLine = null;
        TemplateWarpClient._wc.onJoinRoomDone = null;
        TemplateWarpClient._wc.onJoinRoomTypeDone = null;
        TemplateWarpClient._wc.onChangeStateDone = null;
        TemplateWarpClient._wc.onListRoomDone = null;
        TemplateWarpClient._wc.onGetStreamerDone = null;
        TemplateWarpClient._wc.onLoadStreamController = null;

        TemplateWarpClient._wc.OnWorldChat -= _wc_OnWorldChat;
    }



    /// <summary>
    /// Closes the socket whatever resultCode is.
    /// </summary>
    void onSignOutDone(int resultCode)
    {
        WarpChannel.Channel.socket_close();
    }

    void onGetUserInfoDone(int resultCode, RootUserInfo data)
    {
        // On success, copies koin, gold, passport and mobile into Global._G.user and redraws both
        // balance labels; other codes change nothing.
        if (resultCode == 0)
        {
            Global._G.user.koin = data.user.koin;
            Global._G.user.gold = data.user.gold;
            Global._G.user.passport = data.passport;
            Global._G.user.mobile = data.mobile;

            gold.text = Ultility.FormatNumber(Global._G.user.gold);
            koin.text = Ultility.FormatNumber(Global._G.user.koin);
        }
    }

    /// <summary>
    /// The game list is cached even when the call fails; only a success goes on to request every
    /// lobby, using gameId -1.
    /// </summary>
    void onListGameDone(int resultCode, RootGame data)
    {
        Global._G.rootGame = data;

        if (resultCode == 0)
        {
            var message = new gameRequest();
            message.gameId = -1;
            TemplateWarpRequestBuilder.listLobbies(message);
        }
    }

    void onListLobbiesDone(int resultCode, RootLobby data)
    {
        if (resultCode == 0)
        {
            // Lobbies are stored only on success, and InitZone reads them from
            // Global._G.listLobby.
            Global._G.listLobby = data;
            InitZone();
        }
    }

    void onSubGameDone(int resultCode)
    {
        // Joins the lobby picked in OnLobbyTouch, or the user's moderator zone when none is
        // picked. Either way, lobbyId and lobbyName are recorded for onJoinLobbyDone and
        // onSubscribeLobbyDone.
        if (resultCode == 0)
        {
            var message = new lobbyRequest();

            if (currentLobby != null)
            {
                message.lobbyId = currentLobby.id;
                Global._G.lobbyId = currentLobby.id;
                Global._G.lobbyName = currentLobby.name;
            }
            else
            {
                // The moderator zone is used when this chain starts without a lobby click.
                message.lobbyId = Global._G.user.modZoneId;
                Global._G.lobbyId = Global._G.user.modZoneId;
                Global._G.lobbyName = Global._G.user.modZone;
                Debug.Log("onsubgame===" + Global._G.user.modZone);
            }

            
            TemplateWarpRequestBuilder.joinLobby(message);
        }
    }

    void onUnsubGameDone(int resultCode)
    {
        // Second half of a game switch started in OnLobbyTouch: the old game is unsubscribed, so
        // this subscribes the game of currentLobby, which OnLobbyTouch set before unsubscribing.
        if (resultCode == 0)
        {
            var message = new gameRequest();
            message.gameId = currentLobby.gameId;
            Global._G.gameId = message.gameId;
            TemplateWarpRequestBuilder.getSubGame(message);
        }

    }

    void onJoinLobbyDone(int resultCode)
    {
        // On success, subscribes to the joined lobby; BAD_REQUEST shows an error and hides both
        // panels; any other code does nothing.
        if (resultCode == 0)
        {
            var message = new lobbyRequest();
            message.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.subscribeLobby(message);
        }
        else if (resultCode == (int)WarpResponseResultCode.BAD_REQUEST)
        {
            // Can't join lobby
            UIHelper.Toast("Có lỗi xảy ra! Vui lòng thử lại!");
            lobbyGroup.SetActive(false);
            roomGroup.SetActive(false);
        }
    }

    void onListRoomDone(int resultCode, JSONObject listRoom)
    {
        // Rebuilds the bet cells in the group chosen by currChipType, with non-zero meaning gold.
        if (resultCode == 0)
        {
            GameObject groupToAdd = Global._G.currChipType != 0 ? goldBetGroup : chipBetGroup;

            // Clear data hold
            foreach (Transform child in groupToAdd.transform)
            {
                // Old cells are destroyed before the new ones are added; OnBetTouch has usually
                // emptied the group already.
                Destroy(child.gameObject);
            }

            var list = listRoom["rooms"];

            for (int i = 0; i < list.Count; i++)
            {
                JSONObject room = list[i];
                // Each room's "bet" must parse as an int.
                int betAmt = int.Parse(room["bet"].ToString());
                Button cell = Instantiate(betCell);
                Text[] texts = cell.GetComponentsInChildren<Text>();
                texts[0].text = Ultility.FormatNumber(betAmt);

                // A cell gets a click handler only when its bet is strictly below the matching
                // balance: bet 5000 with gold 5000 stays inactive, while bet 4000 joins at 4000.
                if (betAmt < (Global._G.currChipType != 0 ? Global._G.user.gold : Global._G.user.koin))
                {
                    // Active
                    Color c = cell.GetComponent<Image>().color;
                    c.g = 193.0f;
                    c.b = 193.0f;
                    cell.GetComponent<Image>().color = c;
                    cell.onClick.AddListener(() => { OnRoomTouch(betAmt, Global._G.currChipType); });
                }

                cell.transform.SetParent(groupToAdd.transform, false);
            }

        }
    }

    void onSubStreamerDone(int result, JSONObject data)
    {
        // Builds a ListStreamer from the reply; a non-zero result leaves the cached list and the
        // host cells unchanged.
        if (result == 0)
        {
            char[] quotes = new char[] { '\"' };
            JSONObject streamers = data["streamers"];
            ListStreamer streamerList = new ListStreamer();

            for (int i = 0; i < streamers.Count; i++)
            {
                StreamerData streamer = new StreamerData();
                JSONObject streamerJson = streamers[i];
                streamer.id = int.Parse(streamerJson["id"].ToString());
                streamer.maxBlind = int.Parse(streamerJson["maxBlind"].ToString());
                streamer.maxLevel = int.Parse(streamerJson["maxLevel"].ToString());
                streamer.maxPlayer = int.Parse(streamerJson["maxPlayer"].ToString());
                streamer.minBlind = int.Parse(streamerJson["minBlind"].ToString());
                streamer.minLevel = int.Parse(streamerJson["minLevel"].ToString());
                streamer.modId = int.Parse(streamerJson["modId"].ToString());
                streamer.name = streamerJson["name"].ToString().Trim(quotes);

                JSONObject rawConfig = streamerJson["config"];
                // The config is a JSON document sent as a string, so the outer quotes are trimmed
                // and every backslash is removed before it is parsed again; an escaped value like
                // {\"avatar\":\"a\"} becomes {"avatar":"a"}.
                JSONObject config = new JSONObject(rawConfig.ToString().Trim(quotes).Replace("\\", string.Empty));
                JSONObject avatar = config["avatar"];
                JSONObject video_hls = config["video_url_hls"];
                JSONObject video_rtmp = config["video_url_rtmp"];

                // Keys that return null become string.Empty, which FixedUpdate and InitStreamer
                // test for.
                if (video_hls != null)
                {
                    streamer.hls_url = video_hls.ToString().Trim(quotes);
                }
                else
                    streamer.hls_url = string.Empty;

                if (video_rtmp != null)
                {
                    streamer.rtmp_url = video_rtmp.ToString().Trim(quotes);
                }
                else
                    streamer.rtmp_url = string.Empty;

                Debug.Log("hls====" + streamer.hls_url);
                Debug.Log("rtmp====" + streamer.rtmp_url);

                if (avatar != null)
                {
                    streamer.avatar = avatar.ToString().Trim(quotes);
                }
                else
                    streamer.avatar = string.Empty;

                streamerList.streamers.Add(streamer);
            }

            // Cached so goRoom can rebuild the host cells after returning from a game.
            Global._G.listStreamer = streamerList;
            InitStreamer(streamerList);
        }
    }

    private void InitStreamer(ListStreamer data)
    {
        // Adds one clickable cell per host without clearing earlier cells; InitZone is what
        // empties streamerContent.
        foreach (var st in data.streamers)
        {
            Button cell = Instantiate(streamerCell);
            cell.onClick.AddListener
            (
                () =>
                {
                    // A click makes this host current, shows its URL and asks to join its room
                    // type; the reply goes to onJoinRoomTypeDone.
                    joinRoomTypeRequest request = new joinRoomTypeRequest();
                    request.streamer_id = st.id;
                    Global._G.currStreamer = st;
                    streamBackgroundVideo.SetActive(false);
                    showLinkStream.text = Global._G.currStreamer.rtmp_url;
                    TemplateWarpRequestBuilder.joinRoomType(request);
                }
            );
            cell.transform.SetParent(streamerContent.transform, false);

            // GetComponentsInChildren also returns components on the cell itself, so index 0 is
            // the cell's own Image if it has one.
            Image avatarImage = cell.GetComponentsInChildren<Image>()[0];
            string avatarUrl = st.avatar;
            if (avatarUrl != string.Empty)
                ZenDownloadHelper.GetImageFromUrl(avatarImage, avatarUrl);
            Text[] texts = cell.GetComponentsInChildren<Text>();
            texts[0].text = st.name;
        }
        // GetComponentInChildren also searches the content object itself, so this moves the list
        // back to x 100 in world space.
        var pos = streamerContent.GetComponentInChildren<RectTransform>().position;
        pos.x = 100.0f;
        streamerContent.GetComponentInChildren<RectTransform>().position = pos;
    }


    void onShowXocDiaStreamerUI(int time)
    {
        // Called on every Countdown tick. Sounds and forms appear only at time 0, the last tick of
        // a phase, while STOP and unknown states keep the deal button visible on every tick.
        switch (Global._G.currStreamer.currentState)
        {
            case (int)CASINOGameState.STOP:
                {
                    btnCallDealState.gameObject.SetActive(true);
                    // At the end of STOP the shaking sound plays; the host still has to press
                    // deal.
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.xocdia);
                    }
                }
                break;
            case (int)CASINOGameState.DEAL:
                {
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.datcuoc);

                        btnOpenBet.gameObject.SetActive(true);
                    }
                }
                break;
            case (int)CASINOGameState.BET:
            case (int)CASINOGameState.CELL_POT:
            case (int)CASINOGameState.BUY_POT:
                break;
            case (int)CASINOGameState.OPENING_RESULT:
                {
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.mobat);

                        xocDiaResultForm.SetActive(true);
                    }
                }
                break;
            case (int)CASINOGameState.END:
            case (int)CASINOGameState.CALCULATE:
                break;
            // Any state not listed above keeps the deal button available.
            default:
                {
                    btnCallDealState.gameObject.SetActive(true);
                }
                break;
        }
    }

    void onHideXocDiaStreamerUI()
    {
        // Called once when a new state arrives from onLoadStreamController, before Countdown
        // starts; it hides the controls that do not belong to that state.
        switch (Global._G.currStreamer.currentState)
        {
            case (int)CASINOGameState.STOP:
                {
                    xocDiaResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)CASINOGameState.DEAL:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                }
                break;
            case (int)CASINOGameState.BET:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)CASINOGameState.CELL_POT:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                }
                break;
            case (int)CASINOGameState.BUY_POT:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                }
                break;
            // OPENING_RESULT is the only state that leaves the result form as it is, because the
            // show helper opens it when the countdown ends.
            case (int)CASINOGameState.OPENING_RESULT:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)CASINOGameState.END:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)CASINOGameState.CALCULATE:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    xocDiaResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            default:
                {
                    xocDiaResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
        }
    }

    void onShowTaiXiuStreamerUI(int time)
    {
        // Same schedule as onShowXocDiaStreamerUI, using the TaiXiu states: SELL_POT takes the
        // place of the two pot states, and the three-row form takes the place of the toggles.
        switch (Global._G.currStreamer.currentState)
        {
            case (int)TaiXiuGameState.STOP:
                {
                    btnCallDealState.gameObject.SetActive(true);
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.xocdia);
                    }
                }
                break;
            case (int)TaiXiuGameState.DEAL:
                {
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.datcuoc);

                        btnOpenBet.gameObject.SetActive(true);
                    }
                }
                break;
            case (int)TaiXiuGameState.BET:
            case (int)TaiXiuGameState.SELL_POT:
                break;
            case (int)TaiXiuGameState.OPENING_RESULT:
                {
                    if (time == 0)
                    {
                        soundManager.Play(AudioList.mobat);
                        taiXiuResultForm.SetActive(true);
                    }
                }
                break;
            case (int)TaiXiuGameState.END:
            case (int)TaiXiuGameState.CALCULATE:
                break;

            default:
                {
                    btnCallDealState.gameObject.SetActive(true);
                }
                break;
        }
    }

    void onHideTaiXiuStreamerUI()
    {
        // TaiXiu counterpart of onHideXocDiaStreamerUI; again only OPENING_RESULT leaves the
        // result form open.
        switch (Global._G.currStreamer.currentState)
        {
            case (int)TaiXiuGameState.STOP:
                {
                    taiXiuResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.DEAL:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    taiXiuResultForm.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.BET:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    taiXiuResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.SELL_POT:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                    taiXiuResultForm.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.OPENING_RESULT:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.END:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    taiXiuResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
            case (int)TaiXiuGameState.CALCULATE:
                {
                    btnCallDealState.gameObject.SetActive(false);
                    taiXiuResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;

            default:
                {
                    taiXiuResultForm.SetActive(false);
                    btnOpenBet.gameObject.SetActive(false);
                }
                break;
        }
    }

    void onLoadStreamController(JSONObject data)
    {

        // The state may come as a quoted string, so the quotes are trimmed before parsing;
        // timeCountDown must already be a bare integer.
        char[] quotes = new char[] { '\"' };
        JSONObject roomType = data["roomType"];
        int state = int.Parse(roomType["state"].ToString().Trim(quotes));
        Global._G.currStreamer.currentState = state;
        int timeCountDown = int.Parse(roomType["timeCountDown"].ToString());
        // The config sits under roomType.roomType and is unescaped in the same way as in
        // onSubStreamerDone.
        JSONObject rawConfig = roomType["roomType"]["config"];
        JSONObject config = new JSONObject(rawConfig.ToString().Trim(quotes).Replace("\\", string.Empty));
        // The URL is replaced only when the config has one; otherwise the host's earlier URL is
        // reused.
        if (config["video_url_rtmp"] != null)
        {
            Global._G.currStreamer.rtmp_url = config["video_url_rtmp"].ToString().Trim(quotes);
        }
        showLinkStream.text = Global._G.currStreamer.rtmp_url;

        // The Path is set on each push, and playback starts only when it is non-empty.
        streamVideo.GetComponent<UniversalMediaPlayer>().Path = Global._G.currStreamer.rtmp_url;
        if (streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length > 0)
        {
            streamVideo.GetComponent<UniversalMediaPlayer>().Play();
        }

        stateName.text = StateName.stateDictionary[state];

        // Any lobby other than XOCDIA_LIVE is handled with the TaiXiu helpers.
        if (Global._G.lobbyName == "XOCDIA_LIVE")
        {
            onHideXocDiaStreamerUI();
        }
        else
        {
            onHideTaiXiuStreamerUI();
        }

        // StopCoroutine with a string stops coroutines started with the same string, so the
        // previous countdown ends before the new one starts.
        StopCoroutine("Countdown");
        StartCoroutine("Countdown", timeCountDown);
    }

    public IEnumerator Countdown(int time)
    {
        // Runs one tick per second from time down to 0 inclusive, so 10 gives 11 ticks; each tick
        // calls the show helper with the value before it is decreased.
        while (time >= 0)
        {


            if (Global._G.lobbyName == "XOCDIA_LIVE")
            {
                onShowXocDiaStreamerUI(time);
            }
            else
            {
                onShowTaiXiuStreamerUI(time);
            }



            // Shows the current value, then decreases it. The colour is chosen from the decreased
            // value: shown 1 or 2 is red, 3 or 4 yellow, 5 or 6 green, and 7 or more black.
            stateDuration.text = (time--).ToString();

            if (time < 2)
            {
                stateDuration.color = Color.red;
            }
            else if (time < 4)
            {
                stateDuration.color = Color.yellow;
            }
            else if (time < 6)
            {
                stateDuration.color = Color.green;
            }
            else
            {
                stateDuration.color = Color.black;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    void onJoinRoomTypeDone(int resultCode, JSONObject data)
    {
        // On success, opens the table view at depth 2. The user is moderator only when their id
        // equals the host's modId.
        if (resultCode == 0)
        {
            streamerGroup.SetActive(false);
            roomGroup.SetActive(true);

            normalGame.SetActive(true);
            casinoGame.SetActive(false);

            groupDisplay = 2;
            if (Global._G.user.id == Global._G.currStreamer.modId)
            {
                Global._G.user.isMod = true;
            }
            else
            {
                Global._G.user.isMod = false;
            }

            if (Global._G.user.isMod)
            {
                btnQuickPlay.gameObject.SetActive(false);
                btnCreateTable.gameObject.SetActive(false);
                // Disables the Button on the betCell template, so cells that onListRoomDone
                // creates from it later cannot be clicked.
                betCell.enabled = false;
                streamControllerView.SetActive(true);
                stateName.gameObject.SetActive(true);
                stateDuration.gameObject.SetActive(true);
                btnInsertLinkStream.gameObject.SetActive(true);
                // The join reply carries the same roomType data as a state push, so the controller
                // starts at once.
                onLoadStreamController(data);
            }

            // Builds the tables from the cached rootRoom, which onSubscribeLobbyDone stored.
            InitRoom(Global._G.rootRoom);
        }
        else
        {
            // On failure the host choice is cleared again.
            Global._G.currStreamer = null;
        }
    }

    void onSubscribeLobbyDone(int resultCode, RootRoom data)
    {
        // On success, stores the rooms and moves to depth 1. Live lobbies ask for their hosts,
        // XOCDIA and BAUCUA get the casino panel with a top list, and any other lobby goes
        // straight to InitRoom.
        if (resultCode == 0)
        {
            groupDisplay = 1;
            lobbyGroup.SetActive(false);
            roomGroup.SetActive(false);
            Global._G.rootRoom = data;

            // The reply to getStreamerByGame reaches onSubStreamerDone, which fills the host list.
            if (Global._G.lobbyName == "XOCDIA_LIVE" || Global._G.lobbyName == "TAIXIU_LIVE")
            {
                streamerGroup.SetActive(true);
                gameName.text = GameName.gameDictionary[Global._G.lobbyName];
                var message = new getStreamerRequest();
                message.zone_id = Global._G.lobbyId;
                TemplateWarpRequestBuilder.getStreamerByGame(message);
            }
            else
            {
                roomGroupIn.SetActive(true);

                // xocdia & baucua
                if (Global._G.lobbyName == "XOCDIA" || Global._G.lobbyName == "BAUCUA")
                {
                    normalGame.SetActive(false);
                    casinoGame.SetActive(true);

                    gameName.text = GameName.gameDictionary[Global._G.lobbyName];

                    getTopRequest topMessage = new getTopRequest();
                    topMessage.zone_id = Global._G.lobbyId;
                    TemplateWarpRequestBuilder.getTopLevelByGame(topMessage);

                }
                else
                {
                    normalGame.SetActive(true);
                    casinoGame.SetActive(false);
                    InitRoom(data);
                }
            }
        }
    }

    void onUnsubscribeLobbyDone(int resultCode)
    {
        // Returns to the lobby list after unsubscribing.
        if (resultCode == 0)
        {
            lobbyGroup.SetActive(true);
            roomGroup.SetActive(false);
        }
    }

    void onLeaveLobbyDone(int resultCode)
    {
        // Leaving a lobby is followed by unsubscribing from it; OnBack at depth 1 starts this
        // chain but redraws the lobby list at once without waiting.
        if (resultCode == 0)
        {
            var msg = new lobbyRequest();
            msg.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.unsubscribeLobby(msg);
        }
    }

    void onChangeStateDone(int resultCode)
    {
        // Only logs; the UI changes come from the later state push to onLoadStreamController.
        if (resultCode == 0)
        {
            Debug.Log("send change state done");
        }
    }



    public void onJoinRoomDone(int resultCode, Room _room)
    {
        // On success, stores the room, replaces Global._G.user with the room's entry that has the
        // same id, and loads the game scene. INVALID_CHIP reports that the balance is too low;
        // other codes show a general error.
        if (resultCode == 0)
        {
            // Counts joins up to 2 and saves the count (0 to 1, then 1 to 2, then it stops);
            // OnCashout and OnTopUp stay blocked until it reaches 2.
            if (Global._G.timeLogin <= 1)
            {
                Global._G.timeLogin += 1;
                PlayerPrefs.SetInt("timeLogin", Global._G.timeLogin);
            }

            Global._G.currentRoom = _room;
            // No matching user leaves the cached user as it was.
            foreach (UserData user in _room.users)
            {
                if (user.id == Global._G.user.id)
                {
                    Global._G.user = user;
                }
            }

            // sceneName is only logged; XOCDIA_LIVE is the only lobby that loads a scene, and any
            // other lobby shows a toast.
            string sceneName = Global._G.lobbyName + "_Scene";
            if (Global._G.lobbyName == "XOCDIA_LIVE")
            {
                OnGotoScene("Game_Xocdia_V2");
            }
            else
            {
                UIHelper.Toast("Game do not support !!!");
            }

            UIHelper.Log("DONE GO INGAME " + sceneName, false);
            // OnGotoScene has just cleared goChosser, and this sets it again because LoadScene
            // finishes on a later frame. When this screen's Start runs again, it goes straight to
            // goRoom.
            Global._G.goChosser = true;
        }
        else if (resultCode == (int)WarpResponseResultCode.INVALID_CHIP)
        {
            // Khong du tien khi join
            UIHelper.Toast("Tiền của bạn không đủ để tham gia bàn chơi này !!!");
        }
        else
        {
            UIHelper.Toast("Có lỗi xảy ra vui lòng quay trở về màn hình chính !!!");
        }
    }

    /// <summary>
    /// SLOT
    /// </summary>
    /// <param name="resultCode"></param>
    /// <param name="_room"></param>
    void onGetRoomsDone(int resultCode, RootRoomSlot _room)
    {
        // Only a success rebuilds the slot cells.
        if (resultCode == 0)
        {
            InitRoomsSlot(_room);
        }
    }

    /// <summary>
    /// DAILY LOGIN
    /// </summary>
    /// <param name="resultCode"></param>
    /// <param name="_data"></param>
    void onGetPromotionConfigureDone(int resultCode, PromotionConfig _data)
    {
        // _data.data is read before resultCode is checked. On success, both login-day fields are
        // stored for OnDailyLogin.
        DailyLogin rootData = _data.data;

        if (resultCode == 0)
        {

            Global._G.consecutive_days_login = rootData.consecutive_days_login;

            Global._G.days_login = rootData.days_login;

        }
    }

    /// <summary>
    /// Headline
    /// </summary>
    /// <param name="resultCode"></param>
    /// <param name="_data"></param>
    void onGetSystemMessageDone(int resultCode, RootSystemMessage _data)
    {
        // Replies come in pairs. In mode 1, the important messages are shown in a popup and a
        // headline request is sent (mode 3); in mode 3, the headlines are stored. Either success
        // sets isDisplayOnce so Start does not ask again.
        List<SystemMessage> rootData = _data.messages;
        if (resultCode == 0)
        {
            Global._G.isDisplayOnce = true;

            // Mode 3 is reached either directly from Start or through the request sent below.
            if (Global._G.currentSystemMessage == 3)
            {
                Global._G.systemHeadline = rootData;
            }
            else
            {
                var requestData = new configRequest();
                requestData.type = (int)GLOBAL_DEFINE.typeHeadline.HEADLINE_MESSAGE;
                TemplateWarpRequestBuilder.getSystemMessage(requestData);
                Global._G.currentSystemMessage = 3;

                // The headline request is already sent before this check, so under review or
                // outside "VN" the headlines are still stored and only the popup is skipped.
                if (Global._G.underReview || Global._G.location != "VN")
                {
                    return;
                }

                flash_annouce.FillData(rootData);
                flash_annouce.PopUp.Show("THÔNG BÁO", "", "", null, "", null, true);
            }
        }
    }

    /// <summary>
    /// News
    /// </summary>
    /// <param name="resultCode"></param>
    /// <param name="data"></param>
    void onUserMessageCountDone(int resultCode, UserMessageCount data)
    {
        // Each badge shows its number and is visible only when that number is above zero.
        achiCount.GetComponentInChildren<Text>().text = data.countAchi.ToString();
        achiCount.SetActive(data.countAchi > 0 ? true : false);
        dailyCount.GetComponentInChildren<Text>().text = data.countTask.ToString();
        dailyCount.SetActive(data.countTask > 0 ? true : false);
        consCount.GetComponentInChildren<Text>().text = data.countCons.ToString();
        consCount.SetActive(data.countCons > 0 ? true : false);
        messageCount.GetComponentInChildren<Text>().text = data.countMsg.ToString();
        messageCount.SetActive(data.countMsg > 0 ? true : false);
    }

    void onActionsInLobbyDone(SlotJacpot data)
    {
        // Returns early only when both slot arrays are null; InitRoomsSlot sets or clears them
        // together.
        if ((listSlot == null) && (listSlotId == null))
            return;

        for (int i = 0; i < listSlotId.Length; i++)
        {
            if (data.roomId == listSlotId[i])
            {
                // The label is read back as a number after removing dots, so "1.250.000" becomes
                // 1250000; the label must hold only digits and dots.
                int sourceScore = Convert.ToInt32(listSlot[i].GetComponentInChildren<Text>().text.Replace(".", ""));
                int targetScore = data.jackpot;

                // The step is one fiftieth of the gap, so the count takes about 50 frames. From
                // 1,250,000 to 1,300,000 the step is 1,000; when the target is lower, the loop
                // never runs and the label jumps to the target.
                StartCoroutine(CountUpToTarget(sourceScore, targetScore, listSlot[i].GetComponentInChildren<Text>(), Convert.ToInt32((targetScore - sourceScore) / 50.0f)));
            }
        }
    }

    void onNewHeadLine(SystemMessage data)
    {
        // The message is only appended to Global._G.piorityHeadline and is not shown here.
        Global._G.piorityHeadline.Add(data);
    }

    void ChangeContentPopup(Text _Text, string content)
    {
        _Text.text = content;
    }

    /// <summary>
    /// Controlling
    /// </summary>
    /// <param name="_sceneName"></param>
    /// <returns></returns>
    IEnumerator OnChangeScene(string _sceneName)
    {
        // Waits 0.1 s, then clears the handlers and loads the scene; unlike OnGotoScene, it does
        // not hide the groups or reset any flags.
        yield return new WaitForSeconds(0.1f);
        removeListener();
        SceneManager.LoadScene(_sceneName);
    }

    void OnGotoScene(string _sceneName)
    {
        // Clears the static instance and goChosser before leaving; onJoinRoomDone sets goChosser
        // again straight after this call.
        instance = null;
        Global._G.goChosser = false;
        botGroup.GetComponent<Animator>().SetBool("isHidden", true);
        hudGroup.GetComponent<Animator>().SetBool("isHidden", true);
        // The handlers must be cleared before the load so no reply reaches this screen after it is
        // gone.
        removeListener();
        SceneManager.LoadScene(_sceneName);
    }

    public static list_game_streamer instance;

    void Awake()
    {
        // The static instance always points to the latest screen to wake, until OnGotoScene clears
        // it.
        instance = this;
    }


    /// <summary>
    /// Each press steps back one level: tables (2) to the host list (1), a lobby (1 or 0.5) to the
    /// lobby list (0), and the lobby list to the sign-out prompt.
    /// </summary>
    void OnBack()
    {
        // At depth 0, a confirmation opens; its second button, "Đồng ý", signs out.
        if (groupDisplay == 0)
        {
            UIHelper.ShowPopup
            (
                "Đăng xuất",
                "Bạn muốn thoát không?",
                "Từ chối", null,
                "Đồng ý", () =>
                {
                    // Signs out, resets the system-message flags so the next sign-in fetches them
                    // again, deletes the saved login keys from PlayerPrefs and loads the scene
                    // named by Global._G.login.
                    TemplateWarpRequestBuilder.signOut();

                    // reset flag
                    Global._G.isDisplayOnce = false;
                    Global._G.systemHeadline = null;

                    PlayerPrefs.DeleteKey("userFBId");
                    PlayerPrefs.DeleteKey("fbAccessToken");
                    PlayerPrefs.DeleteKey("username");
                    PlayerPrefs.DeleteKey("password");
                    PlayerPrefs.DeleteKey("loginType");
                    PlayerPrefs.Save();
                    OnGotoScene(Global._G.login);
                }
            );
        }
        else if (groupDisplay == 0.5)
        {
            // Depth 0.5 needs no server call; the sub-lobby list is simply replaced with the full
            // list.
            InitZone();
            streamControllerView.SetActive(false);
            updateLinkStream.SetActive(false);
        }
        else if (groupDisplay == 1)
        {
            // Depth 1 leaves the lobby on the server; onLeaveLobbyDone then unsubscribes, while
            // InitZone redraws at once.
            var message = new lobbyRequest();
            message.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.leaveLobby(message);
            InitZone();
            streamControllerView.SetActive(false);
            updateLinkStream.SetActive(false);
        }
        else if (groupDisplay == 2)
        {
            // Depth 2 returns to the host list with no server call; the host cells are still in
            // streamerContent.
            roomGroup.SetActive(false);
            streamerGroup.SetActive(true);
            groupDisplay = 1;
            streamControllerView.SetActive(false);
            updateLinkStream.SetActive(false);
        }
    }

    void OnGameTouch(Game _game)
    {
        // Subscribes to a game only if its name is in availableGame; the reply goes to
        // onSubGameDone.
        if (Array.IndexOf(availableGame, _game.name) != -1)
        {
            var message = new gameRequest();
            message.gameId = _game.id;
            Global._G.gameId = message.gameId;
            TemplateWarpRequestBuilder.getSubGame(message);
        }
        else
        {
            UIHelper.Toast("Chức năng này sẽ được mở trong thời gian sớm nhất!");
        }
    }

    void OnLobbyTouch(Lobby _lobby)
    {
        // The lobby name must be in availableLobby.
        if (Array.IndexOf(availableLobby, _lobby.name) != -1)
        {
            // Switching to a lobby of a different game unsubscribes the old game first;
            // onUnsubGameDone then subscribes the new one from currentLobby and updates
            // Global._G.gameId.
            if (currentLobby != null && Global._G.gameId != _lobby.gameId)
            {
                //unsub
                var msg = new gameRequest();
                msg.gameId = Global._G.gameId;
                TemplateWarpRequestBuilder.getUnsubGame(msg);

                //sub
                currentLobby = _lobby;
            }
            else
            {
                // The first pick, or a pick in the same game, subscribes the game directly.
                currentLobby = _lobby;
                var message = new gameRequest();
                message.gameId = _lobby.gameId;
                Global._G.gameId = message.gameId;
                TemplateWarpRequestBuilder.getSubGame(message);
            }

        }
        else
        {
            UIHelper.Toast("Chức năng này sẽ được mở trong thời gian sớm nhất!");
        }
    }

    void OnRoomTouch(int _roomId, int _roomType)
    { //room ~ bet
        // _roomId carries the bet amount for bet and slot cells, or 1000 for the casino buttons;
        // _roomType is 1 for gold and 0 for chip.
        var request = new joinRoomRequest();
        request.streamer_id = Global._G.currStreamer.id;
        request.room_id = _roomId;
        request.type = _roomType;
        TemplateWarpRequestBuilder.joinRoom(request);
    }

    void OnQuickPlay()
    {
        // Joins with no room id; only the host and the current chip type are sent.
        var request = new joinRoomRequest();
        request.streamer_id = Global._G.currStreamer.id;
        request.type = Global._G.currChipType;
        TemplateWarpRequestBuilder.joinRoom(request);
    }

    void OnBetTouch(int _group)
    {
        // Stores the chip type for onListRoomDone and OnQuickPlay, then asks for the host's rooms
        // of that type.
        Global._G.currChipType = _group;
        var message = new listRoomRequest();
        message.streamer_id = Global._G.currStreamer.id;
        message.chip_type = _group;
        TemplateWarpRequestBuilder.getListRoom(message);

        // Index 1 is used because GetComponentsInChildren can return the button's own Image at
        // index 0.
        Image goldImg = btnGoldBet.GetComponentsInChildren<Image>()[1];
        Image chipImg = btnChipBet.GetComponentsInChildren<Image>()[1];

        Color goldColor = goldImg.color;
        Color chipColor = chipImg.color;

        if (_group == 1)
        {
            chipBetGroup.SetActive(false);
            goldBetGroup.SetActive(true);

            // The selected group is emptied now, so old cells vanish before the reply refills it.
            foreach (Transform child in goldBetGroup.transform)
            {
                Destroy(child.gameObject);
            }

            // Moving the selected tab to the last sibling draws it above the other tab; its inner
            // image gets alpha 0 while the other tab's image is made opaque.
            btnGoldBet.transform.SetAsLastSibling();

            goldColor.a = 0f;
            chipColor.a = 255f;
        }
        else
        {
            chipBetGroup.SetActive(true);
            goldBetGroup.SetActive(false);

            foreach (Transform child in chipBetGroup.transform)
            {
                Destroy(child.gameObject);
            }
            btnChipBet.transform.SetAsLastSibling();

            goldColor.a = 255f;
            chipColor.a = 0f;
        }

        goldImg.color = goldColor;
        chipImg.color = chipColor;
    }

    void OnCashout()
    {
        // Blocked outside "VN" or before two saved game joins; see onJoinRoomDone.
        if (Global._G.location != "VN" || Global._G.timeLogin < 2)
        {
            UIHelper.ShowPopup
            (
                "THÔNG BÁO",
                "Vui lòng vào chơi game và quay lại sau để sử dụng chức năng!",
                "",
                null,
                "",
                null,
                "",
                null
            );

            return;
        }

        // The popup is created under Canvas on first use and shown again on later calls.
        if (!_popup_cashout)
        {
            _popup_cashout = Instantiate(popup_cashout);
            _popup_cashout.transform.SetParent(Canvas.transform, false);
        }

        _popup_cashout.OnShow();
    }

    void OnAchievement()
    {
        // OnAchievement, OnDailyQuest and OnUserCP share one popup. Its data is set only when it
        // is created, so later opens show the user as they were at that moment; the tab is chosen
        // by OnShow (2, 3 or 0).
        var msg = new RootUserInfo { user = Global._G.user };

        if (!_popup_info)
        {
            _popup_info = Instantiate(popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(msg);
            _popup_info.displayType(false);
        }

        _popup_info.OnShow(2);
    }

    void OnDailyQuest()
    {
        var msg = new RootUserInfo { user = Global._G.user };

        if (!_popup_info)
        {
            _popup_info = Instantiate(popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(msg);
            _popup_info.displayType(false);
        }

        _popup_info.OnShow(3);
    }

    void OnDailyLogin()
    {
        // Both fields come from onGetPromotionConfigureDone, which is only requested on Start's
        // list branch; until then a toast asks for a restart.
        if (Global._G.days_login != null && Global._G.consecutive_days_login != null)
        {
            if (!_popup_dailylogin)
            {
                _popup_dailylogin = Instantiate(popup_dailylogin);
                _popup_dailylogin.transform.SetParent(Canvas.transform, false);
            }

            _popup_dailylogin.OnShow();
        }
        else
        {
            UIHelper.Toast("Vui lòng khởi động lại game để làm mới dữ liệu");
        }
    }

    void OnRanking()
    {
        // Leaves this screen through OnGotoScene, so handlers are removed and goChosser is
        // cleared.
        OnGotoScene("topUser");
    }

    void OnFriend()
    {
        if (!_popup_friend)
        {
            _popup_friend = Instantiate(popup_friend);
            _popup_friend.transform.SetParent(Canvas.transform, false);
        }

        _popup_friend.OnShow();
    }

    void OnMessage()
    {
        // Only turns the dialog on; nothing in this screen turns it off.
        messDialog.SetActive(true);
    }

    void OnTopUp()
    {
        // Same gate as OnCashout.
        if (Global._G.location != "VN" || Global._G.timeLogin < 2)
        {
            UIHelper.ShowPopup
            (
                "THÔNG BÁO",
                "Vui lòng vào chơi game và quay lại sau để sử dụng chức năng!",
                "",
                null,
                "",
                null,
                "",
                null
            );

            return;
        }

        if (!_popup_topup)
        {
            _popup_topup = Instantiate(popup_topup);
            _popup_topup.transform.SetParent(Canvas.transform, false);
        }

        _popup_topup.OnShow();
    }

    public void OnUserCP()
    {
        var msg = new RootUserInfo { user = Global._G.user };

        if (!_popup_info)
        {
            _popup_info = Instantiate(popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(msg);
            _popup_info.displayType(false);
        }

        _popup_info.OnShow(0);
    }

    void OnSetting()
    {
        // fadeSetting closes this group again through OnHideSetting.
        settingGroup.SetActive(true);
    }

    void OnHideSetting()
    {
        settingGroup.SetActive(false);
    }

    void OnAnnouce()
    {
        if (!_popup_annouce)
        {
            _popup_annouce = Instantiate(popup_annouce);
            _popup_annouce.transform.SetParent(Canvas.transform, false);
        }

        _popup_annouce.OnShow();
    }

    void OnConfig()
    {
        // popup_setting, popup_feedback and popup_create_table are scene objects that are shown
        // directly, not created from prefabs.
        popup_setting.Show();
    }

    void OnFeedback()
    {
        popup_feedback.Show();
    }

    void OnCreateTable()
    {
        popup_create_table.Show();
    }

    void InitZone()
    {
        // Resets the view to depth 0 with only the lobby list visible.
        groupDisplay = 0;
        lobbyGroup.SetActive(true);
        roomGroup.SetActive(false);
        streamerGroup.SetActive(false);

        //load agency sort
        Global._G.lobbiesOrder = PlayerPrefs.GetString("lobbiesOrder", string.Empty);

        // A saved order is a JSON array of objects with a "zoneId" field; its length is found by
        // indexing until an entry is null.
        JSONObject lobbiesOrder = new JSONObject(Global._G.lobbiesOrder);

        int lenghtLobbiesOrder = 0;
        // The count stays 0 when nothing is saved, so the zoneId loop below is skipped.
        if (!string.IsNullOrEmpty(Global._G.lobbiesOrder))
        {
            while (true)
            {
                if (lobbiesOrder[lenghtLobbiesOrder] != null)
                    lenghtLobbiesOrder++;
                else
                    break;
            }
        }

        //sap xep agency theo thu tu 1,2,3,4......
        List<Lobby> filterData = new List<Lobby>();
        RootLobby rootData = Global._G.listLobby;
        // Lobbies are sorted by their server order in place, so Global._G.listLobby keeps this
        // order.
        rootData.lobbies = rootData.lobbies.OrderBy(x => x.order).ToList();
        foreach (Lobby lobby in rootData.lobbies)
        {
            // Lobbies not named in availableDisplayLobby get no cell.
            if (Array.IndexOf(availableDisplayLobby, lobby.name) == -1)
                continue;

            // A saved zoneId sets the lobby's level and win to 0, which drops it from the list
            // unless one of the fixed levels below sets level again.
            if (lenghtLobbiesOrder > 0)
            {
                for (int i = 0; i < lenghtLobbiesOrder; i++)
                {
                    if (lobby.id == Convert.ToInt32(lobbiesOrder[i]["zoneId"].ToString()))
                    {
                        lobby.level = 0;
                        lobby.win = 0;
                    }
                        
                }

            }

            // Fixed levels: XOCDIA and XOCDIA_LIVE get 17 and TAIXIU_LIVE 18. Both lobby names
            // allowed by the filter get a non-zero level, so both stay listed.
            if (lobby.name == "XOCDIA")
            {
                lobby.level = 17;
            }
            else if (lobby.name == "XOCDIA_LIVE")
            {
                lobby.level = 17;
            }
            else if(lobby.name =="TAIXIU_LIVE")
            {
                lobby.level = 18;
            }
            // Lobbies left at level 0 are not shown.
            if (lobby.level !=0)
            {
                filterData.Add(lobby);

            }

        }

        // Highest level first, then lowest win, so TAIXIU_LIVE (18) comes before XOCDIA_LIVE (17).
        filterData = filterData.OrderByDescending(x => x.level).ThenBy(x => x.win).ToList();
        int index = 0;

        // Clear data hold
        if (listLobby != null && listLobby.Length > 0)
        {
            // Old cells are destroyed only when an earlier build left some.
            foreach (Transform child in lobbyContent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        // Each cell's lambda gets its own _tempLobby, so each click routes its own lobby through
        // initializeZone.
        listLobby = new Button[filterData.Count];
        foreach (Lobby _lobby in filterData)
        {
            Lobby _tempLobby = _lobby;
            listLobby[index] = Instantiate(lobbyCell);
            listLobby[index].onClick.AddListener(() => { initializeZone(_tempLobby, filterData); });
            UIHelper.Log("InitZone " + _lobby.id + " " + _lobby.name + " " + _lobby.level + " " + _lobby.win, false);
            listLobby[index].transform.SetParent(lobbyContent.transform, false);
            // The sprite key is "icon_lobby_" plus the lobby id, and it must exist in
            // ImageSheet.instance.gameicon.
            listLobby[index].image.sprite = ImageSheet.instance.gameicon["icon_lobby_" + _lobby.id];
            index++;
        }

        //set about homport
        var pos = lobbyContent.GetComponentInChildren<RectTransform>().position;
        // Moves the list back to x 100 in world space, as InitStreamer does for the host list.
        pos.x = 100.0f;
        lobbyContent.GetComponentInChildren<RectTransform>().position = pos;

        //khoi tao lai streamerList
        foreach (Transform child in streamerContent.transform)
        {
            // Host cells from a previous lobby are removed so InitStreamer starts from an empty
            // list.
            Destroy(child.gameObject);
        }
    }

    void InitSubZone(List<Lobby> lobby, string lobbyName)
    {
        // Depth 0.5 tells OnBack to return to the full lobby list.
        groupDisplay = .5f;
        lobbyGroup.SetActive(true);
        roomGroup.SetActive(false);

        List<Lobby> filterData = new List<Lobby>();
        RootLobby rootData = Global._G.listLobby;
        // The lobby argument is not read; matches are taken from Global._G.listLobby by name
        // substring, in server order.
        rootData.lobbies = rootData.lobbies.OrderBy(x => x.order).ToList();
        foreach (Lobby loby in rootData.lobbies)
        {
            if (loby.name.Contains(lobbyName))
                filterData.Add(loby);
        }


        // Clear data hold
        foreach (Transform child in lobbyContent.transform)
        {
            Destroy(child.gameObject);
        }

        // Exactly two cells are built from the first two matches, so at least two lobby names must
        // contain lobbyName.
        listLobby = new Button[2];
        Global._G.subListLobby = filterData;
        for (int i = 0; i < 2; i++)
        {
            Lobby _tempLobby = filterData[i];
            listLobby[i] = Instantiate(lobbyCell);
            listLobby[i].onClick.AddListener(() => { OnLobbyTouch(_tempLobby); });
            listLobby[i].transform.SetParent(lobbyContent.transform, false);
            listLobby[i].image.sprite = ImageSheet.instance.gameDics["icon_lobby_" + _tempLobby.id];
        }
    }

    void InitRoom(RootRoom data)
    {
        // Sets the title and asks for the game's top list; the data argument is not read.
        gameName.text = GameName.gameDictionary[Global._G.lobbyName];
        getTopRequest topMessage = new getTopRequest();
        topMessage.zone_id = Global._G.lobbyId;
        TemplateWarpRequestBuilder.getTopLevelByGame(topMessage);

        // A room kept from the last game reopens its chip-type tab once and is then cleared;
        // otherwise the gold tab (1) opens.
        if (Global._G.currentRoom != null)
        {
            OnBetTouch(Global._G.currentRoom.room.chipType);
            Global._G.currentRoom = null;
        }
        else
        {
            OnBetTouch(1);
        }
    }


    void InitRoomsSlot(RootRoomSlot _data)
    {
        // Rebuilds one slot cell per room, and listSlot and listSlotId are filled at the same
        // index.
        List<RoomSlot> data = _data.rooms;

        // Clear data hold
        if (listSlot != null && listSlot.Length > 0)
        {
            foreach (Transform child in slotContent.transform)
            {
                Destroy(child.gameObject);
            }

            // Divides the width by the previous count to get back the base width; for example,
            // base 300 with 4 slots was 1200, and returns to 300 here.
            RectTransform slotContentTemp = slotContent.GetComponent(typeof(RectTransform)) as RectTransform;
            slotContentTemp.sizeDelta = new Vector2(slotContentTemp.sizeDelta.x / listSlot.Length, slotContentTemp.sizeDelta.y);
            listSlot = null;
            listSlotId = null;
        }


        int count = data.Count;
        int index = 0;

        // Continuing the example, 6 new rooms make the width 300 × 6 = 1800.
        listSlot = new Button[count];
        listSlotId = new int[count];

        RectTransform slotContentRect = slotContent.GetComponent(typeof(RectTransform)) as RectTransform;
        slotContentRect.sizeDelta = new Vector2(slotContentRect.sizeDelta.x * data.Count, slotContentRect.sizeDelta.y);

        foreach (RoomSlot _room in data)
        {
            listSlot[index] = Instantiate(slotCell);
            listSlotId[index] = _room.id;
            Text fundsText = listSlot[index].GetComponentInChildren<Text>();
            // roomValue is a fresh local per room, so each click joins with its own bet, using
            // type 1.
            int roomValue = _room.bet;
            fundsText.text = Ultility.CoinToStringNoMark(_room.funds);

            listSlot[index].transform.SetParent(slotContent.transform, false);
            listSlot[index].image.sprite = ImageSheet.instance.slotDics["icon_slot_" + _room.id];

            listSlot[index].onClick.AddListener
            (
                () =>
                {
                    // Every slot cell joins with type 1, whatever the current chip type.
                    OnRoomTouch(roomValue, 1); //Chip
                }
            );

            index++;
        }
    }

    IEnumerator CountUpToTarget(int currentDisplayScore, int targetScore, Text displayText, int CountUpValue)
    {
        // Don't allow a count up rate of less than 1
        if (CountUpValue < 1)
        {
            // With a step of 1, a gap of 49 takes 49 frames.
            CountUpValue = 1;
        }

        // Count score toward the target
        while (currentDisplayScore < targetScore)
        {
            // The count can pass the target on its last step; the final assignment below sets the
            // exact target.
            currentDisplayScore += CountUpValue;

            // Unity treats a destroyed Text as null, so the count keeps running even if its cell
            // is destroyed mid-count.
            if (displayText != null)
            {
                displayText.text = Ultility.CoinToStringNoMark(currentDisplayScore);
            }

            yield return null;
        }

        // Sett display score to the target
        if (displayText != null)
            displayText.text = Ultility.CoinToStringNoMark(targetScore);
    }

    //share talk
    public void SetChat(RootChatData data)
    {
        // The second argument is always true from this screen, for world chat forwarded by
        // _wc_OnWorldChat.
        chatViewHelper.FillData(data, true);
    }

    // show on login
    public void goRoom()
    {
        // Rebuilds the table view at depth 2 after returning from a game, without a server round
        // trip for the host list.
        groupDisplay = 2;
        lobbyGroup.SetActive(false);
        roomGroup.SetActive(true);

        // SLOT lobbies show the slot panel, request the room list for InitRoomsSlot and subscribe
        // to lobby events.
        if (Global._G.lobbyName == "SLOT")
        { // SLOT
            roomGroupIn.SetActive(false);
            slotGroup.SetActive(true);

            var message = new lobbyRequest();
            message.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.getRooms(message);

            var subscribeMessage = new lobbyRequest();
            subscribeMessage.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.subscribeLobby(subscribeMessage);
        }
        else
        {
            roomGroupIn.SetActive(true);
            slotGroup.SetActive(false);


            if (Global._G.lobbyName == "XOCDIA_LIVE")
            {
                // Rebuilds the host cells from the cached list and reopens the tables of
                // Global._G.currStreamer, which must still be set.
                InitStreamer(Global._G.listStreamer);
                streamerGroup.SetActive(false);
                normalGame.SetActive(true);
                casinoGame.SetActive(false);
                InitRoom(Global._G.rootRoom);
                gameName.text = GameName.gameDictionary[Global._G.lobbyName];
                getTopRequest topMessage = new getTopRequest();
                topMessage.zone_id = Global._G.lobbyId;
                TemplateWarpRequestBuilder.getTopLevelByGame(topMessage);

                // Moderator status is worked out again here as in onJoinRoomTypeDone, but the link
                // button and onLoadStreamController are left out, so the controller waits for the
                // next state push.
                if (Global._G.currStreamer.modId == Global._G.user.id)
                {
                    Global._G.user.isMod = true;
                }
                else
                {
                    Global._G.user.isMod = false;
                }

                if (Global._G.user.isMod)
                {
                    btnQuickPlay.gameObject.SetActive(false);
                    btnCreateTable.gameObject.SetActive(false);
                    betCell.enabled = false;
                    streamControllerView.SetActive(true);
                    stateName.gameObject.SetActive(true);
                    stateDuration.gameObject.SetActive(true);
                }
            }
            else
            {
                // Other lobbies, including TAIXIU_LIVE, reopen the tables without host controls.
                normalGame.SetActive(true);
                casinoGame.SetActive(false);
                InitRoom(Global._G.rootRoom);
                streamControllerView.SetActive(false);
                updateLinkStream.SetActive(false);
            }
        }
    }

    public void ShowGiftCodePopup()
    {
        // Created on first use under Canvas and reused afterwards.
        if (!_popup_giftcode)
        {
            _popup_giftcode = Instantiate(popup_giftcode);
            _popup_giftcode.transform.SetParent(Canvas.transform, false);
        }

        _popup_giftcode.OnShow();
    }

    void initializeZone(Lobby tempLobby, List<Lobby> filterData)
    {
        // Sets GAME_MODE to 0 on every lobby click before routing.
        Global._G.GAME_MODE = 0;
        // TLMNDL, SAM and PHOM open a two-entry sub-lobby list, and every other name goes to
        // OnLobbyTouch; filterData is passed on, but InitSubZone does not read it.
        if (tempLobby.name == "TLMNDL")
        {
            InitSubZone(filterData, "TLMNDL");
        }
        else if (tempLobby.name == "SAM")
        {
            InitSubZone(filterData, "SAM");
        }
        else if (tempLobby.name == "PHOM")
        {
            InitSubZone(filterData, "PHOM");
        }
        else
        {
            OnLobbyTouch(tempLobby);
        }

    }
}
