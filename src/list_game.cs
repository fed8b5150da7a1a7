/*
 * Drives the lobby screen of a Unity client: it binds the menu buttons, asks the server (through
 * TemplateWarpRequestBuilder) for games, lobbies, streamers and rooms, and rebuilds the lobby,
 * streamer and room lists from the replies. Each server reply arrives as a TemplateWarpClient
 * callback that addListener wraps in an action on the static ExecuteOnMainThread queue, and Update
 * runs these actions each frame. The usual flow is a chain of requests and replies: game list,
 * lobby list, lobby cells, subscribe to game, join lobby, subscribe to lobby, streamer cells, join
 * room type, room cells, join room, then a scene load. The groupDisplay field records which level
 * of that chain is on screen, and OnBack uses it to step back one level. State that outlives the
 * scene, such as the user, current lobby, room and streamer, is read from and written to
 * Global._G.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Linq;

public class list_game : MonoBehaviour
{

    public GameObject Canvas;
    public GameObject roomPass;

    public GameObject hudGroup;
    public GameObject botGroup;
    public GameObject lobbyGroup;
    public GameObject roomGroup;
    public GameObject roomGroupIn;
    public GameObject settingGroup;
    public GameObject streamerGroup;
    public GameObject streamControllerView;
    public GameObject resultForm;
    /// <summary>
    /// The five toggles pick the result value that onSendXocDiaResult sends; they are checked in a
    /// fixed order, not in field order.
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

    public GameObject lobbyContent;
    public GameObject goldBetGroup;
    public GameObject chipBetGroup;
    public GameObject streamerContent;

    public GameObject normalGame;
    public GameObject casinoGame;
    public GameObject messageCount;
    public GameObject headline;

    public _PlayerScript avatarGroup;
    public Button btnBack;
    public Button btnCashout;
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
    public Button btnGoldBet;
    public Button btnChipBet;
    public Button casinoGold;
    public Button casinoChip;
    public Button btnCreateTable;
    public Button btnQuickPlay;
    public Button btnCallDealState;
    public Button btnOpenBet;
    public Button btnGiftCode;
    public Button btnRecharge;

    public Button lobbyCell;
    public Button betCellVip;
    public Button topCell;
    public Button streamerCell;

    public Text displayName;
    public Text userId;
    public Text gold;
    public Text gameName;

    Button[] listGame;

    /// <summary>
    /// Holds the lobby cells made by InitZone (one per filtered lobby) or InitSubZone (always two);
    /// InitZone uses a non-empty array as its signal to destroy the old cells first.
    /// </summary>
    Button[] listLobby;

    Button[] listBetGold;
    Button[] listBetChip;

    public Text stateName;
    public Text stateDuration;

    Button[] listTopUser;

    /// <summary>
    /// availableLobby gates OnLobbyTouch and availableDisplayLobby filters what InitZone lists;
    /// both hold the same two names, so only those two lobbies are listed and joinable.
    /// </summary>
    public static string[] availableLobby = { "XOCDIA_LIVE", "TAIXIU_LIVE" };
    public static string[] availableDisplayLobby = { "XOCDIA_LIVE", "TAIXIU_LIVE" };
    /// <summary>
    /// Only game names in availableGame pass OnGameTouch; any other name gets a toast instead of a
    /// subscribe request.
    /// </summary>
    string[] availableGame = { "Casino", "Card", "Slot" };
    string[] availableDisplayGame = { "Casino", "Card", "Slot" };

    public melderia_annoucement flash_annouce;

    public melderia_setting popup_setting;

    public melderia_feedback popup_feedback;

    public create_table_popup popup_create_table;

    public _ChatView_Helper chatViewHelper;

    public GameObject adsGroup;


    /// <summary>
    /// listSlot and listSlotId are read as parallel arrays by onActionsInLobbyDone: the cell at
    /// index i shows the jackpot of the room whose id is at index i.
    /// </summary>
    Button[] listSlot;
    int[] listSlotId;
    /// <summary>
    /// The underscore fields hold the popup copies made from the prefab fields above; each is
    /// instantiated on first use and then reused, so later clicks only call OnShow again.
    /// </summary>
    popup_cashout _popup_cashout;
    popup_userInfo _popup_info;
    popup_topup _popup_topup;
    popup_message _popup_message;
    popup_friend _popup_friend;
    popup_dailylogin _popup_dailylogin;
    popup_annouce _popup_annouce;
    popup_giftcode _popup_giftcode;
    /// <summary>
    /// Besides 0 and 1, InitSubZone sets 0.5 and the room list sets 2; OnBack compares against
    /// these exact values, so a new screen level needs both a value here and a branch there.
    /// </summary>
    double groupDisplay; // 0: lobby - 1: room
    /// <summary>
    /// Set by OnLobbyTouch before the subscribe chain starts; onSubGameDone and onUnsubGameDone
    /// read its id, name and gameId when their replies arrive.
    /// </summary>
    Lobby currentLobby;
    /// <summary>
    /// Set true when the gold tab is picked and false for the chip tab; InitRoom sets it to match
    /// the tab it opens.
    /// </summary>
    bool isViewVip = true;

    /// <summary>
    /// Set in Awake and set back to null in OnGotoScene just before a scene load, so other code
    /// that reads it finds null while no lobby screen is live.
    /// </summary>
    public static list_game instance;


    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Runs before any request below so that replies to getUserInfo, getListGame and the rest
        // reach this screen's handlers.
        addListener();
        // Opens the create-table popup once at start, before the buttons are bound.
        OnCreateTable();
        UIHelper.Init(Canvas);
        // Bind click event for button
        btnBack.onClick.AddListener(() =>
        {
            OnBack();
        });
        btnCashout.onClick.AddListener(() =>
        {
            OnCashout();
        });
        btnDailyLogin.onClick.AddListener(() =>
        {
            OnDailyLogin();
        });
        btnRanking.onClick.AddListener(() =>
        {
            OnRanking();
        });
        btnFriend.onClick.AddListener(() =>
        {
            OnFriend();
        });
        btnMessage.onClick.AddListener(() =>
        {
            OnMessage();
        });
        // btnTopup is the only button here checked for null, so it may be left unset in the scene;
        // every other button field must be assigned or Start throws.
        if (btnTopup != null)
        {
            btnTopup.onClick.AddListener(() =>
            {
                OnTopUp();
            });
        }
        btnSetting.onClick.AddListener(() =>
        {
            OnConfig();
        });
        btnAnnouce.onClick.AddListener(() =>
        {
            OnAnnouce();
        });
        fadeSetting.onClick.AddListener(() =>
        {
            OnHideSetting();
        });
        btnConfig.onClick.AddListener(() =>
        {
            OnConfig();
        });
        btnFeedBack.onClick.AddListener(() =>
        {
            OnFeedback();
        });
        btnCreateTable.onClick.AddListener(() =>
        {
            OnCreateTable();
        });
        btnQuickPlay.onClick.AddListener(() =>
        {
            OnQuickPlay();
        });
        btnCallDealState.onClick.AddListener(() =>
        {
            // Asks the server to move the table to the DEAL state; red is 0 because no result is
            // carried with this change.
            changeStateRequest r = new changeStateRequest();
            r.stateId = (int)CASINOGameState.DEAL;
            r.red = 0;
            TemplateWarpRequestBuilder.changeState(r);
        });
        btnOpenBet.onClick.AddListener(() =>
        {
            changeStateRequest r = new changeStateRequest();
            r.stateId = (int)CASINOGameState.BET;
            r.red = 0;
            TemplateWarpRequestBuilder.changeState(r);
        });
        // The fanpage button gets only a url; its own melderia_button_web component handles the
        // click.
        btnFanpage.GetComponent<melderia_button_web>().url = Global._G.fanpage;
        btnUsercp.onClick.AddListener(() =>
        {
            OnUserCP();
        });
        btnGold.onClick.AddListener(() =>
        {
            OnTopUp();
        });
        btnRecharge.onClick.AddListener(() =>
        {
            OnTopUp();
        });
        // Joins room id 1000 directly with chip type 1, the type that onListRoomDone files under
        // goldBetGroup; the chip button below uses type 0 for the same room id.
        casinoGold.onClick.AddListener(() =>
        {
            OnRoomTouch(1000, 1, false);
        });
        casinoChip.onClick.AddListener(() =>
        {
            OnRoomTouch(1000, 0, false);
        });
        btnGoldBet.onClick.AddListener(() =>
        {
            // The tab handler clears the old cells and then calls OnBetTouch, which clears the
            // same group again before the new room list arrives.
            isViewVip = true;
            foreach (Transform child in goldBetGroup.transform)
            {
                Destroy(child.gameObject);
            }
            OnBetTouch(1);
        });
        btnChipBet.onClick.AddListener(() =>
        {
            isViewVip = false;
            foreach (Transform child in chipBetGroup.transform)
            {
                Destroy(child.gameObject);
            }
            OnBetTouch(0);
        });
        btnSendXocDiaResult.onClick.AddListener(() =>
        {
            onSendXocDiaResult();
        });
        avatarGroup.SetData(Global._G.user, false);
        displayName.text = Global._G.user.displayName;
        // Names longer than 12 characters are cut to 10 plus "..": a 13-character name shows as
        // its first 10 characters followed by "..", while a 12-character name is shown whole.
        if (Global._G.user.displayName.Length > 12)
        {
            displayName.text = Global._G.user.displayName.Substring(0, 10) + "..";
        }
        userId.text = "ID: " + Global._G.user.id.ToString();
        gold.text = Ultility.FormatNumber(Global._G.user.gold);
        // Cleared here so later code can tell the lobby screen has been shown once this session.
        Global._G.firstLogin = false;

        // Requests fresh user info; onGetUserInfoDone then updates the gold label set just above
        // from the cached user.
        userRequest userRequest = new userRequest();
        userRequest.userId = Global._G.user.id;
        TemplateWarpRequestBuilder.getUserInfo(userRequest);

        // A room kept from a finished game has its id zeroed; InitRoom still reads its chipType to
        // reopen the matching tab.
        if (Global._G.currentRoom != null)
            Global._G.currentRoom.room.id = 0;

        // goChosser is set true by onJoinRoomDone after leaving for a game, so coming back with a
        // stored rootRoom skips the game and lobby requests and restores the room list through
        // goRoom.
        if (Global._G.rootRoom != null && Global._G.goChosser)
        {
            goRoom();
        }
        else
        {
            // The game list is cached in Global._G.rootGame, so it is fetched only once; a cached
            // copy is passed straight to the handler with result code 0.
            if (Global._G.rootGame == null)
            {
                TemplateWarpRequestBuilder.getListGame();
            }
            else
            {
                onListGameDone(0, Global._G.rootGame);
            }
            TemplateWarpRequestBuilder.getPromotionConfigure();
        }
        // System messages are fetched only until onGetSystemMessageDone sets isDisplayOnce. The
        // saved "display" preference, default 1, picks whether to start with the important message
        // (tracked as 1) or go straight to the headline (tracked as 3).
        if (!Global._G.isDisplayOnce)
        {
            if (PlayerPrefs.GetInt("display", 1) == 1)
            {
                configRequest requestInfo = new configRequest();
                requestInfo.type = (int)GLOBAL_DEFINE.typeHeadline.IMPORTANT_MESSAGE;
                TemplateWarpRequestBuilder.getSystemMessage(requestInfo);
                Global._G.currentSystemMessage = 1;
            }
            else
            {
                configRequest requestInfo = new configRequest();
                requestInfo.type = (int)GLOBAL_DEFINE.typeHeadline.HEADLINE_MESSAGE;
                TemplateWarpRequestBuilder.getSystemMessage(requestInfo);
                Global._G.currentSystemMessage = 3;
            }
        }

        // The reply goes to onUserMessageCountDone, which shows or hides the unread badge.
        TemplateWarpRequestBuilder.getUserMessageCount();
        // The headline is given the canvas x scale so its own scrolling can work in scaled units.
        headline.GetComponent<melderia_headline>().totalScaleX = Canvas.transform.localScale.x;

        // Under review or outside location "VN", the money, fanpage, announcement, gift code, chat
        // and gold buttons are hidden; _wc_OnWorldChat and onGetSystemMessageDone check the same
        // condition.
        if(Global._G.underReview || Global._G.location != "VN")
        {
            btnCashout.gameObject.SetActive(false);
            btnFanpage.gameObject.SetActive(false);
            btnAnnouce.gameObject.SetActive(false);
            btnGiftCode.gameObject.SetActive(false);
            chatViewHelper.gameObject.SetActive(false);
            btnGold.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every queued server reply in arrival order within this frame; a handler that
        // enqueues another action also has it run before the loop ends, because the count is
        // checked again each pass.
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    /// <summary>
    /// Binds every TemplateWarpClient reply this screen uses. Most are single-delegate fields
    /// assigned with =, so they replace whatever handler another screen set, and removeListener
    /// sets them back to null. Each wrapper only enqueues the real handler, so the handler runs
    /// later from Update and not inside the network callback.
    /// </summary>
    public void addListener()
    {
        TemplateWarpClient._wc.onSignOutDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onSignOutDone(status);
            });
        };

        TemplateWarpClient._wc.onGetUserInfoDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onGetUserInfoDone(status, data);
            });
        };

        TemplateWarpClient._wc.onListGameDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onListGameDone(status, data);
            });
        };

        TemplateWarpClient._wc.onListLobbiesDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onListLobbiesDone(status, data);
            });
        };

        TemplateWarpClient._wc.onSubGameDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onSubGameDone(status);
            });
        };

        TemplateWarpClient._wc.onUnsubGameDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onUnsubGameDone(status);
            });
        };

        TemplateWarpClient._wc.onJoinLobbyDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onJoinLobbyDone(status);
            });
        };
        TemplateWarpClient._wc.onChangeStateDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onChangeStateDone(status);
            });
        };

        TemplateWarpClient._wc.onListRoomDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onListRoomDone(status, data);
            });
        };

        TemplateWarpClient._wc.onSubscribeLobbyDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onSubscribeLobbyDone(status, data);
            });
        };

        TemplateWarpClient._wc.onUnsubscribeLobbyDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onUnsubscribeLobbyDone(status);
            });
        };

        TemplateWarpClient._wc.onLeaveLobbyDone = (status) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onLeaveLobbyDone(status);
            });
        };

        TemplateWarpClient._wc.onJoinRoomDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onJoinRoomDone(status, data);
            });
        };

        TemplateWarpClient._wc.onJoinRoomTypeDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onJoinRoomTypeDone(status, data);
            });
        };

        TemplateWarpClient._wc.onLoadStreamController = (data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onLoadStreamController(data);
            });
        };

        TemplateWarpClient._wc.onGetRoomsDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onGetRoomsDone(status, data);
            });
        };

        TemplateWarpClient._wc.onGetPromotionConfigureDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onGetPromotionConfigureDone(status, data);
            });
        };

        TemplateWarpClient._wc.onGetSystemMessageDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onGetSystemMessageDone(status, data);
            });
        };

        TemplateWarpClient._wc.onUserMessageCountDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onUserMessageCountDone(status, data);
            });
        };

        TemplateWarpClient._wc.onActionsInLobbyDone = (data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onActionsInLobbyDone(data);
            });
        };

        TemplateWarpClient._wc.onNewHeadLine = (data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onNewHeadLine(data);
            });
        };

        // World chat and the two notify events are multicast events joined with +=, so
        // removeListener must remove the same handlers with -= or they stay attached after the
        // scene changes.
        TemplateWarpClient._wc.OnWorldChat += new TemplateWarpClient.WorldChatDelegate(_wc_OnWorldChat);

        TemplateWarpClient._wc.onGetStreamerDone = (status, data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onSubStreamerDone(status, data);
            });
        };

        TemplateWarpClient._wc.OnNotifyStreamerOnline += OnNotifyStreamerOnline;
        TemplateWarpClient._wc.OnNotifyCreateTable += OnNotifyCreateTable;
    }

    /// <summary>
    /// Sends the table result as a state change with stateId 3. The first checked box in the order
    /// 3, 1, 4, 0, 2 sets red: with boxes 1 and 3 both on, red is 3. With none checked, only a log
    /// line is written and no request is sent.
    /// </summary>
    void onSendXocDiaResult()
    {
        changeStateRequest rq = new changeStateRequest();
        rq.stateId = 3;
        if (cb3Up.isOn) rq.red = 3;
        else
        if (cb1Up.isOn) rq.red = 1;
        else
        if (cb4Up.isOn) rq.red = 4;
        else
        if (cb0Up.isOn) rq.red = 0;
        else
        if (cb2Up.isOn) rq.red = 2;
        else
        {
            Debug.Log("Need check any box");
            return;
        }
        TemplateWarpRequestBuilder.changeState(rq);
    }

    /// <summary>
    /// Under review or outside "VN" chat messages are dropped; otherwise the reply is copied into
    /// the RootChatData shape that the chat view takes.
    /// </summary>
    void _wc_OnWorldChat(RootWorldChat data)
    {
        if (Global._G.underReview || Global._G.location != "VN")
        {
            return;
        }

        RootChatData newData = new RootChatData();
        newData.message = data.message;
        newData.userName = data.user.displayName;
        newData.userId = data.user.id;
        SetChat(newData);
    }

    /// <summary>
    /// Called before every scene load so the client no longer calls into this destroyed screen; it
    /// clears more callback fields than addListener sets, and clearing an unset field leaves it
    /// null.
    /// </summary>
    void removeListener()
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
        TemplateWarpClient._wc.OnWorldChat -= new TemplateWarpClient.WorldChatDelegate(_wc_OnWorldChat);
        TemplateWarpClient._wc.OnNotifyStreamerOnline -= OnNotifyStreamerOnline;
        TemplateWarpClient._wc.OnNotifyCreateTable -= OnNotifyCreateTable;
    }
    //
    // events callback
    //

    void onSignOutDone(int resultCode)
    {
        // Only closes the socket; the credential cleanup and scene change are done by OnBack
        // before the sign-out request is sent.
        WarpChannel.Channel.socket_close();
    }

    /// <summary>
    /// On success, copies koin, gold, passport and mobile into the cached user and refreshes the
    /// gold label; on failure the cached values and label stay as they were.
    /// </summary>
    void onGetUserInfoDone(int resultCode, RootUserInfo data)
    {
        if (resultCode == 0)
        {
            Global._G.user.koin = data.user.koin;
            Global._G.user.gold = data.user.gold;
            Global._G.user.passport = data.passport;
            Global._G.user.mobile = data.mobile;
            gold.text = Ultility.FormatNumber(Global._G.user.gold);
        }
    }

    /// <summary>
    /// Stores the reply even when resultCode is not 0; only a success goes on to ask for lobbies.
    /// </summary>
    void onListGameDone(int resultCode, RootGame data)
    {
        Global._G.rootGame = data;
        if (resultCode == 0)
        {
            gameRequest request = new gameRequest();
            // gameId -1 is sent to ask for lobbies without naming one game; the reply goes to
            // onListLobbiesDone.
            request.gameId = -1;
            TemplateWarpRequestBuilder.listLobbies(request);
        }
    }

    void onListLobbiesDone(int resultCode, RootLobby data)
    {
        if (resultCode == 0)
        {
            // The lobby list is cached globally; InitZone, InitSubZone and later returns to the
            // lobby all read this cached copy.
            Global._G.listLobby = data;
            InitZone();
        }
    }

    /// <summary>
    /// Second step after a lobby is picked: once subscribed to its game, the lobby id and name are
    /// saved globally and the lobby is joined; onJoinLobbyDone continues.
    /// </summary>
    void onSubGameDone(int resultCode)
    {
        if (resultCode == 0)
        {
            lobbyRequest request = new lobbyRequest();
            request.lobbyId = currentLobby.id;
            Global._G.lobbyId = currentLobby.id;
            Global._G.lobbyName = currentLobby.name;
            TemplateWarpRequestBuilder.joinLobby(request);
        }
    }

    /// <summary>
    /// Reply to unsubscribing from the old game, sent by OnLobbyTouch when the new lobby belongs to
    /// another game; it subscribes to currentLobby's game and saves that id as the current game.
    /// </summary>
    void onUnsubGameDone(int resultCode)
    {
        if (resultCode == 0)
        {
            gameRequest request = new gameRequest();
            request.gameId = currentLobby.gameId;
            Global._G.gameId = request.gameId;
            TemplateWarpRequestBuilder.getSubGame(request);
        }
    }

    /// <summary>
    /// After joining, the lobby is subscribed to, so onSubscribeLobbyDone receives its rooms. A
    /// BAD_REQUEST reply shows an error toast and hides both the lobby and room groups; other
    /// failure codes are ignored.
    /// </summary>
    void onJoinLobbyDone(int resultCode)
    {
        if (resultCode == 0)
        {
            lobbyRequest request = new lobbyRequest();
            request.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.subscribeLobby(request);
        }
        else if (resultCode == (int)WarpResponseResultCode.BAD_REQUEST)
        {
            UIHelper.Toast("Có lỗi xảy ra! Vui lòng thử lại!", -130);
            lobbyGroup.SetActive(false);
            roomGroup.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one cell per room from the JSON reply. Cells are appended, so the target group must
    /// already be empty, which OnBetTouch makes sure of before requesting the list.
    /// </summary>
    void onListRoomDone(int resultCode, JSONObject listRoom)
    {
        if (resultCode == 0)
        {
            JSONObject rooms = listRoom["rooms"];
            // JSONObject.ToString keeps the quotes around string values, so text fields are
            // trimmed with this array before display.
            char[] quotes = { '"' };
            for (int i = 0; i < rooms.Count; i++)
            {
                JSONObject room = rooms[i];
                int bet = Int32.Parse(room["bet"].ToString());
                Button tempBtn = Instantiate(betCellVip);
                tempBtn.transform.localScale = Vector3.one;
                int roomType = Int32.Parse(room["chipType"].ToString());
                // The cell's Text children are used by position: 0 owner buy-in, 1 name, 2 minimum
                // bet, 4 maximum bet, 6 players as current/max; the other indices keep the prefab
                // text.
                Text[] texts = tempBtn.GetComponentsInChildren<Text>();
                // The buy-in is read as a long and shown only when the owner has a buyinGold
                // entry; otherwise text 0 keeps the prefab value.
                if (room["ownerUser"]["buyinGold"] != null) texts[0].text = Ultility.FormatNumber(Convert.ToInt64(room["ownerUser"]["buyinGold"].ToString()));
                texts[1].text = room["name"].ToString().Trim(quotes);
                texts[2].text = Ultility.FormatNumber(Int32.Parse(room["minBet"].ToString()));
                texts[4].text = Ultility.FormatNumber(Int32.Parse(room["maxBet"].ToString()));
                texts[6].text = room["curr_num_of_player"].ToString() + '/' + room["max_player"].ToString();
                // A room with a password shows the Lock child, and its click routes to the
                // password panel through OnRoomTouch.
                if (bool.Parse(room["hasPassword"].ToString()))
                {
                    tempBtn.transform.Find("Lock").gameObject.SetActive(true); // roomType hasPassword
                }
                Color c = tempBtn.GetComponent<Image>().color;
                c.g = 193;
                c.b = 193;
                tempBtn.GetComponent<Image>().color = c;
                // roomId, roomType and room are declared inside the loop body, so each cell's
                // click handler captures its own room.
                int roomId = Int32.Parse(room["id"].ToString());
                tempBtn.onClick.AddListener(() =>
                {
                    // The join uses this room's chipType. hasPassword is read again from the captured
                    // room when clicked.
                    OnRoomTouch(roomId, roomType, bool.Parse(room["hasPassword"].ToString()));
                });

                // chipType 0 goes under the chip tab and any other value under the gold tab,
                // matching the type OnBetTouch requested.
                if (Int32.Parse(room["chipType"].ToString()) == 0)
                    tempBtn.transform.SetParent(chipBetGroup.transform, false);
                else
                    tempBtn.transform.SetParent(goldBetGroup.transform, false);
            }
        }
    }

    /// <summary>
    /// Turns the streamer reply into a ListStreamer, marks each streamer as online when its id
    /// appears in onlineStreamers, caches the list globally and builds the cells. A non-zero result
    /// leaves both the cache and the cells unchanged.
    /// </summary>
    void onSubStreamerDone(int result, JSONObject data)
    {
        if (result == 0)
        {
            char[] quotes = { '"' };
            List<int> listIsOnline = new List<int>();
            for (int i = 0; i < data["onlineStreamers"].Count; i++)
            {
                listIsOnline.Add(Int32.Parse(data["onlineStreamers"][i].ToString()));
            }
            JSONObject streamers = data["streamers"];
            ListStreamer streamerList = new ListStreamer();
            for (int i = 0; i < streamers.Count; i++)
            {
                StreamerData st = new StreamerData();
                JSONObject streamer = streamers[i];
                st.id = Int32.Parse(streamer["id"].ToString());
                st.maxBlind = Int32.Parse(streamer["maxBlind"].ToString());
                st.maxLevel = Int32.Parse(streamer["maxLevel"].ToString());
                st.maxPlayer = Int32.Parse(streamer["maxPlayer"].ToString());
                st.minBlind = Int32.Parse(streamer["minBlind"].ToString());
                st.minLevel = Int32.Parse(streamer["minLevel"].ToString());
                st.modId = Int32.Parse(streamer["modId"].ToString());
                st.name = streamer["name"].ToString().Trim(quotes);
                JSONObject rawConfig = streamer["config"];
                // The config field holds JSON text inside a JSON string, so the outer quotes are
                // trimmed and every backslash is removed before it is parsed again as its own
                // object.
                JSONObject config = new JSONObject(rawConfig.ToString().Trim(quotes).Replace(@"\", string.Empty));
                JSONObject avatar = config["avatar"];
                JSONObject hls_url = config["video_url_hls"];
                JSONObject rtmp_url = config["video_url_rtmp"];

                // The video urls and avatar fall back to an empty string when config lacks them,
                // so the cell code always gets a string.
                if (hls_url != null)
                {
                    st.hls_url = hls_url.ToString().Trim(quotes);
                }
                else
                    st.hls_url = string.Empty;
                if (rtmp_url != null)
                {
                    st.rtmp_url = rtmp_url.ToString().Trim(quotes);
                }
                else
                    st.rtmp_url = string.Empty;
                if (avatar != null)
                {
                    st.avatar = avatar.ToString().Trim(quotes);
                }
                else
                    st.avatar = string.Empty;
                // Birth year, online time and the menh field are optional; when absent, the
                // StreamerData defaults are left in place.
                if (config["birthyear"] != null) st.yearOfBirth = Int32.Parse(config["birthyear"].ToString().Trim(quotes));
                if (config["onlineTime"] != null) st.timeOnline = config["onlineTime"].ToString().Trim(quotes);
                if (config["menh"] != null) st.staggering = config["menh"].ToString().Trim(quotes);
                st.isOnline = listIsOnline.Contains(st.id);
                streamerList.streamers.Add(st);
            }
            Global._G.listStreamer = streamerList;
            InitStreamer(streamerList);
        }
    }

    /// <summary>
    /// Adds one cell per streamer in two passes, online streamers first and then offline ones, so
    /// online streamers appear at the top. Cells are only added: OnBack, goRoom and InitZone are
    /// where streamerContent is emptied first.
    /// </summary>
    void InitStreamer(ListStreamer data)
    {
        foreach (StreamerData st in data.streamers)
        {
            if (st.isOnline == true)
            {
                Button tempBtn = Instantiate(streamerCell);
                // The foreach variable is captured per iteration, so each click stores its own
                // streamer as currStreamer and asks to join that streamer's room type;
                // onJoinRoomTypeDone continues.
                tempBtn.onClick.AddListener(() =>
                {
                    joinRoomTypeRequest rq = new joinRoomTypeRequest();
                    rq.streamer_id = st.id;
                    Global._G.currStreamer = st;
                    TemplateWarpRequestBuilder.joinRoomType(rq);
                });

                tempBtn.transform.SetParent(streamerContent.transform, false);

                tempBtn.GetComponent<StreamerCell>().SetAvatar(st.avatar);
                tempBtn.GetComponent<StreamerCell>().SetName(st.name, st.yearOfBirth);
                tempBtn.GetComponent<StreamerCell>().SetStaggering(st.staggering);
                tempBtn.GetComponent<StreamerCell>().SetOnline(st.isOnline);
                tempBtn.GetComponent<StreamerCell>().SetTimeOnline(st.timeOnline);
            }
        }
        // Second pass with the same cell setup for offline streamers, added after every online
        // one.
        foreach (StreamerData st in data.streamers)
        {
            if (st.isOnline == false)
            {
                Button tempBtn = Instantiate(streamerCell);
                tempBtn.onClick.AddListener(() =>
                {
                    joinRoomTypeRequest rq = new joinRoomTypeRequest();
                    rq.streamer_id = st.id;
                    Global._G.currStreamer = st;
                    TemplateWarpRequestBuilder.joinRoomType(rq);
                });

                tempBtn.transform.SetParent(streamerContent.transform, false);

                tempBtn.GetComponent<StreamerCell>().SetAvatar(st.avatar);
                tempBtn.GetComponent<StreamerCell>().SetName(st.name, st.yearOfBirth);
                tempBtn.GetComponent<StreamerCell>().SetStaggering(st.staggering);
                tempBtn.GetComponent<StreamerCell>().SetOnline(st.isOnline);
                tempBtn.GetComponent<StreamerCell>().SetTimeOnline(st.timeOnline);
            }
        }
    }

    void OnNotifyStreamerOnline(JSONObject data)
    {
    }

    void OnNotifyCreateTable(JSONObject data)
    {
    }

    /// <summary>
    /// Shows the moderator controls for the table state sent by the server and restarts the
    /// countdown. States -1 and any unknown value show the deal button, 0 shows the open-bet
    /// button, 5 shows the result form, and 1 to 4 hide all three.
    /// </summary>
    void onLoadStreamController(JSONObject data)
    {
        char[] quotes = { '"' };
        JSONObject roomType = data["roomType"];
        // The state may arrive quoted, so it is trimmed before parsing; the countdown is parsed
        // untrimmed.
        int state = Int32.Parse(roomType["state"].ToString().Trim(quotes));
        int timeCountDown = Int32.Parse(roomType["timeCountDown"].ToString());
        switch (state)
        {
            case -1:
                btnCallDealState.gameObject.SetActive(true);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                break;
            case 0:
                btnCallDealState.gameObject.SetActive(false);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(true);
                break;
            case 1:
                btnCallDealState.gameObject.SetActive(false);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                break;
            case 2:
                btnCallDealState.gameObject.SetActive(false);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                break;
            case 3:
                btnCallDealState.gameObject.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                resultForm.SetActive(false);
                break;
            case 4:
                btnCallDealState.gameObject.SetActive(false);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                break;
            case 5:
                btnCallDealState.gameObject.SetActive(false);
                resultForm.SetActive(true);
                btnOpenBet.gameObject.SetActive(false);
                break;
            default:
                btnCallDealState.gameObject.SetActive(true);
                resultForm.SetActive(false);
                btnOpenBet.gameObject.SetActive(false);
                break;
        }
        // The state label is looked up in StateName.stateDictionary with the same number the
        // switch used.
        stateName.text = StateName.stateDictionary[state];
        // The countdown is started by name, so it must be stopped by name; stopping first means a
        // new state never leaves two countdowns writing to the same label.
        StopCoroutine("Countdown");
        StartCoroutine("Countdown", timeCountDown);
    }

    /// <summary>
    /// Updates the duration label once per second until it has shown 0, then ends;
    /// onLoadStreamController stops and restarts it for each new state.
    /// </summary>
    IEnumerator Countdown(int time)
    {
        while (time >= 0)
        {
            // Shows the value before it is decremented, so the colour follows the next value.
            // Example: start 5 shows "5" green, "4" and "3" yellow, "2", "1" and "0" red. That is
            // timeCountDown+1 ticks of one second each.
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
                // Values of 6 or more after the decrement show in black; for example, a start of 8
                // shows "8" and "7" in black.
                stateDuration.color = Color.black;
            }
            yield return new WaitForSeconds(1f);
        }
        Debug.Log("Countdown Complete!");
    }

    /// <summary>
    /// Reply to joining a streamer's room type. On success the streamer list gives way to the room
    /// list and groupDisplay becomes 2; a failure clears currStreamer so a stale choice is not
    /// reused.
    /// </summary>
    void onJoinRoomTypeDone(int resultCode, JSONObject data)
    {
        if (resultCode == 0)
        {
            streamerGroup.SetActive(false);
            roomGroup.SetActive(true);
            normalGame.SetActive(true);
            casinoGame.SetActive(false);
            groupDisplay = 2;
            // The user is a moderator only when their id equals the chosen streamer's modId; the
            // flag is reset on every join, so moving from a streamer the user moderates to one
            // they do not clears it.
            if(Global._G.currStreamer != null && Global._G.user.id == Global._G.currStreamer.modId)
            {
                Global._G.user.isMod = true;
            }
            else
            {
                Global._G.user.isMod = false;
            }
            // Moderators get the stream controls instead of quick play and create table, and the
            // same reply data is passed to onLoadStreamController to set the first state.
            if (Global._G.user.isMod)
            {
                btnQuickPlay.gameObject.SetActive(false);
                btnCreateTable.gameObject.SetActive(false);
                streamControllerView.SetActive(true);
                stateName.gameObject.SetActive(true);
                stateDuration.gameObject.SetActive(true);
                onLoadStreamController(data);
            }
            // The room list is built from the rootRoom saved by onSubscribeLobbyDone, not from
            // this reply.
            InitRoom(Global._G.rootRoom);
        }
        else
        {
            Global._G.currStreamer = null;
        }
    }

    /// <summary>
    /// Reply to subscribing to a lobby: saves its rooms and sets groupDisplay 1. Live lobbies then
    /// load their streamer list; XOCDIA and BAUCUA show the casino view; any other lobby shows its
    /// room list at once.
    /// </summary>
    void onSubscribeLobbyDone(int resultCode, RootRoom data)
    {
        if (resultCode == 0)
        {
            groupDisplay = 1;
            lobbyGroup.SetActive(false);
            roomGroup.SetActive(false);
            Global._G.rootRoom = data;
            // For the two live lobbies the next screen is the streamer list, filled by
            // onSubStreamerDone.
            if (Global._G.lobbyName == "XOCDIA_LIVE" || Global._G.lobbyName == "TAIXIU_LIVE")
            {
                streamerGroup.SetActive(true);
                gameName.text = GameName.gameDictionary[Global._G.lobbyName];
                getStreamerRequest rq = new getStreamerRequest();
                rq.zone_id = Global._G.lobbyId;
                TemplateWarpRequestBuilder.getStreamerByGame(rq);
            }
            else
            {
                roomGroupIn.SetActive(true);

                // XOCDIA and BAUCUA use the casino panel, whose two buttons join room 1000
                // directly, so no room list is built here.
                if (Global._G.lobbyName == "XOCDIA" || Global._G.lobbyName == "BAUCUA")
                {
                    normalGame.SetActive(false);
                    casinoGame.SetActive(true);

                    gameName.text = GameName.gameDictionary[Global._G.lobbyName];
                    getTopRequest topReq = new getTopRequest();
                    topReq.zone_id = Global._G.lobbyId;
                    TemplateWarpRequestBuilder.getTopLevelByGame(topReq);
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

    /// <summary>
    /// Last step of leaving a lobby: OnBack sends leaveLobby, onLeaveLobbyDone sends
    /// unsubscribeLobby, and this reply shows the lobby group again.
    /// </summary>
    void onUnsubscribeLobbyDone(int resultCode)
    {
        if (resultCode == 0)
        {
            lobbyGroup.SetActive(true);
            roomGroup.SetActive(false);
        }
    }

    /// <summary>
    /// Unsubscribes from the lobby that was just left, using the id still stored in
    /// Global._G.lobbyId.
    /// </summary>
    void onLeaveLobbyDone(int resultCode)
    {
        if (resultCode == 0)
        {
            lobbyRequest request = new lobbyRequest();
            request.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.unsubscribeLobby(request);
        }
    }

    void onChangeStateDone(int resultCode)
    {
        if (resultCode == 0)
        {
            Debug.Log("send change state done");
        }
    }

    /// <summary>
    /// Reply to joining a table. On success it saves the room and user state and loads the game
    /// scene for the current lobby; each failure code shows its own toast and the lobby screen
    /// stays.
    /// </summary>
    public void onJoinRoomDone(int resultCode, Room _room)
    {
        if (resultCode == 0)
        {
            // Counts logins up to 2 and stops: 0 becomes 1, 1 becomes 2, and at 2 the branch is
            // skipped. Each new value is saved in PlayerPrefs.
            if(Global._G.timeLogin <= 1)
            {
                Global._G.timeLogin++;
                PlayerPrefs.SetInt("timeLogin",Global._G.timeLogin);
            }
            Global._G.currentRoom = _room;
            // When the user owns the room, the cached user is replaced by the owner object sent
            // with the room.
            if (Global._G.user.id == Global._G.currentRoom.room.ownerUser.id)
            {
                Global._G.user = Global._G.currentRoom.room.ownerUser;
            }
            // Sets the amount the game scene treats as available to the user's current gold.
            Global._G.user.avaiableAmount = Global._G.user.gold;
            // The scene name built here is used only in the log line; the scene to load is picked
            // by the explicit name checks below.
            string sceneName = (Global._G.lobbyName + "_Scene");

            if (Global._G.lobbyName == "XOCDIA_LIVE")
            {
                OnGotoScene("Game_Xocdia_V2");
            }
            else if (Global._G.lobbyName == "TAIXIU_LIVE")
            {
                OnGotoScene("Game_TaiXiu");
            }
            else
            {
                // Any lobby other than the two live ones shows a toast and loads no scene, but
                // goChosser is still set below.
                UIHelper.Toast("Game do not support !!!", -130);
            }

            UIHelper.Log("DONE GO INGAME " + sceneName);

            // Set after OnGotoScene, which clears it, so the flag is true on return and Start
            // calls goRoom to restore the room list.
            Global._G.goChosser = true;
        }
        else if (resultCode == (int)WarpResponseResultCode.INVALID_CHIP || resultCode == (int)WarpResponseResultCode.JOIN_ROOM_NOT_ENOUGH_MONEY)
        {
            // Both the invalid-chip code and the not-enough-money code show the same toast.
            UIHelper.Toast("Tiền của bạn không đủ để tham gia bàn chơi này !!!", -130);
        }
        else if (resultCode == (int)WarpResponseResultCode.INVALID_TABLE_PASSWORD)
        {
            UIHelper.Toast("Mật khẩu không chính xác, vui lòng kiểm tra lại", -130);
        }
        else if (resultCode == (int)WarpResponseResultCode.TABLE_IS_FULL)
        {
            UIHelper.Toast("Bàn đã đầy vui lòng chọn bàn khác", -130);
        }
        else
        {
            UIHelper.Toast("Có lỗi xảy ra vui lòng quay trở về màn hình chính !!!", -130);
        }
    }

    void onGetRoomsDone(int resultCode, RootRoomSlot _room)
    {
        if (resultCode == 0)
        {
        }
    }

    /// <summary>
    /// Stores the daily-login data that OnDailyLogin checks before opening its popup; the data
    /// object is read before the result code is checked.
    /// </summary>
    void onGetPromotionConfigureDone(int resultCode, PromotionConfig _data)
    {
        DailyLogin data = _data.data;
        if (resultCode == 0)
        {
            Global._G.consecutive_days_login = data.consecutive_days_login;
            Global._G.days_login = data.days_login;
        }
    }

    /// <summary>
    /// Handles both system message requests, telling them apart by Global._G.currentSystemMessage.
    /// A reply to the important-message request (1) asks for the headline and then shows the
    /// messages in the announcement popup; a reply to the headline request (3) stores them as the
    /// headline.
    /// </summary>
    void onGetSystemMessageDone(int resultCode, RootSystemMessage _data)
    {
        List<SystemMessage> data = _data.messages;
        if (resultCode == 0)
        {
            // Set on any successful reply, so Start does not fetch the messages again when this
            // scene is loaded later.
            Global._G.isDisplayOnce = true;
            if (Global._G.currentSystemMessage == 3)
            {
                Global._G.systemHeadline = data;
            }
            else
            {
                // The headline request is sent and the marker set to 3 before the review check, so
                // the headline is fetched even where the announcement is not shown.
                configRequest requestInfo = new configRequest();
                requestInfo.type = (int)GLOBAL_DEFINE.typeHeadline.HEADLINE_MESSAGE;
                TemplateWarpRequestBuilder.getSystemMessage(requestInfo);
                Global._G.currentSystemMessage = 3;
                if (Global._G.underReview || Global._G.location != "VN")
                {
                    return;
                }
                flash_annouce.FillData(data);
                flash_annouce.PopUp.Show("THÔNG BÁO", string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// The badge is shown only for a count above 0, and only then does its text change; a count of
    /// 0 hides it.
    /// </summary>
    void onUserMessageCountDone(int resultCode, UserMessageCount data)
    {
        messageCount.SetActive(data.countMsg > 0 ? true : false);
        if (data.countMsg > 0) messageCount.GetComponentInChildren<Text>().text = data.countMsg.ToString();
    }

    /// <summary>
    /// Animates a slot jackpot cell toward the new jackpot for the room id in the reply; ids with
    /// no matching entry in listSlotId change nothing.
    /// </summary>
    void onActionsInLobbyDone(SlotJacpot data)
    {
        if (listSlot == null && listSlotId == null)
            return;

        for (int i = 0; i < listSlotId.Length; i++)
        {
            if (data.roomId == listSlotId[i])
            {
                // The shown number uses "." as a thousands mark, so the dots are removed before
                // parsing: "12.500" is read as 12500.
                int currentDisplayScore = System.Convert.ToInt32(listSlot[i].GetComponentInChildren<Text>().text.Replace(".", string.Empty));
                int targetScore = data.jackpot;
                // The step is a fiftieth of the gap, so the count takes about 50 frames: from 1000
                // to 6000 the step is 100. CountUpToTarget raises a step below 1 to 1.
                StartCoroutine(CountUpToTarget(currentDisplayScore, targetScore, listSlot[i].GetComponentInChildren<Text>(), System.Convert.ToInt32((targetScore - currentDisplayScore) / 50f)));
            }
        }
    }

    /// <summary>
    /// New headlines go onto the priority list in Global._G; this screen only collects them.
    /// </summary>
    void onNewHeadLine(SystemMessage data)
    {
        Global._G.piorityHeadline.Add(data);
    }

    void ChangeContentPopup(Text _Text, string content)
    {
        _Text.text = content;
    }

    /// <summary>
    /// Loads a scene after a 0.1 second wait, removing the listeners first the same way OnGotoScene
    /// does.
    /// </summary>
    IEnumerator OnChangeScene(string _sceneName)
    {
        yield return new WaitForSeconds(0.1f);
        removeListener();
        SceneManager.LoadScene(_sceneName);
    }

    //
    // game touch events
    //

    void OnGotoScene(string _sceneName)
    {
        // instance is cleared and the HUD and bottom bar are told to animate hidden before the
        // synchronous scene load.
        instance = null;
        Global._G.goChosser = false;
        botGroup.GetComponent<Animator>().SetBool("isHidden", true);
        hudGroup.GetComponent<Animator>().SetBool("isHidden", true);
        // Listeners are removed before loading so replies for the next scene do not run these
        // handlers.
        removeListener();
        SceneManager.LoadScene(_sceneName);
    }

    /// <summary>
    /// Steps back one screen level using groupDisplay: 0 asks to log out, 0.5 returns to the main
    /// lobby list, 1 leaves the lobby, and 2 goes from a streamer's room list back to the streamer
    /// list.
    /// </summary>
    void OnBack()
    {
        if (groupDisplay == 0)
        {
            UIHelper.ShowPopup("Đăng xuất", "Bạn muốn đăng xuất?", "Từ chối", null, "Đồng ý", () =>
            {
                // On confirm, the sign-out request is sent and the saved login keys are deleted
                // and saved before the login scene loads, so the next start shows the login screen
                // again.
                TemplateWarpRequestBuilder.signOut();
                Global._G.isDisplayOnce = false;
                Global._G.systemHeadline = null;
                PlayerPrefs.DeleteKey("userFBId");
                PlayerPrefs.DeleteKey("fbAccessToken");
                PlayerPrefs.DeleteKey("username");
                PlayerPrefs.DeleteKey("password");
                PlayerPrefs.DeleteKey("loginType");
                PlayerPrefs.Save();
                OnGotoScene(Global._G.login);
            }, string.Empty);
        }
        else
        {
            // From a sub lobby only the screen changes; the sub lobby list came from cached data,
            // so no server request is needed.
            if (groupDisplay == 0.5)
            {
                InitZone();
                streamControllerView.SetActive(false);
            }
            else
            {
                if (groupDisplay == 1)
                {
                    // Sends leaveLobby and rebuilds the lobby list at once without waiting for the
                    // reply; onLeaveLobbyDone and onUnsubscribeLobbyDone finish the exit and show
                    // the lobby group again.
                    lobbyRequest request = new lobbyRequest();
                    request.lobbyId = Global._G.lobbyId;
                    TemplateWarpRequestBuilder.leaveLobby(request);
                    InitZone();
                    streamControllerView.SetActive(false);
                    adsGroup.SetActive(true);
                }
                else
                {
                    if (groupDisplay == 2)
                    {
                        roomGroup.SetActive(false);
                        // Streamer cells are destroyed from the last child back to the first, then
                        // the list is requested again so it shows current online states;
                        // groupDisplay returns to 1.
                        for (int i = streamerContent.transform.childCount - 1; i >= 0; i--)
                        {
                            Destroy(streamerContent.transform.GetChild(i).gameObject);
                        }
                        getStreamerRequest rq = new getStreamerRequest();
                        rq.zone_id = Global._G.lobbyId;
                        TemplateWarpRequestBuilder.getStreamerByGame(rq);
                        streamerGroup.SetActive(true);
                        groupDisplay = 1;
                        streamControllerView.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only game names in availableGame subscribe to the game and store its id as the current game;
    /// other names only show a toast.
    /// </summary>
    void OnGameTouch(Game _game)
    {
        int idx = Array.IndexOf(availableGame, _game.name);
        if (idx != -1)
        {
            gameRequest request = new gameRequest();
            request.gameId = _game.id;
            Global._G.gameId = request.gameId;
            TemplateWarpRequestBuilder.getSubGame(request);
        }
        else
        {
            UIHelper.Toast("Chức năng này sẽ được mở trong thời gian sớm nhất!", -130);
        }
    }

    /// <summary>
    /// Starts the join chain for a lobby whose name is in availableLobby. If a lobby was chosen
    /// before and the new one belongs to a different game, the old game is unsubscribed first and
    /// onUnsubGameDone subscribes to the new game; otherwise the new game is subscribed at once.
    /// </summary>
    void OnLobbyTouch(Lobby _lobby)
    {
        int idx = Array.IndexOf(availableLobby, _lobby.name);
        if (idx != -1)
        {
            // On the first pick currentLobby is null, so the else branch runs even when
            // Global._G.gameId differs.
            if (currentLobby != null && Global._G.gameId != _lobby.gameId)
            {
                gameRequest unsub = new gameRequest();
                unsub.gameId = Global._G.gameId;
                TemplateWarpRequestBuilder.getUnsubGame(unsub);

                currentLobby = _lobby;
            }
            else
            {
                currentLobby = _lobby;
                gameRequest request = new gameRequest();
                request.gameId = _lobby.gameId;
                Global._G.gameId = request.gameId;
                TemplateWarpRequestBuilder.getSubGame(request);
            }
        }
        else
        {
            UIHelper.Toast("Chức năng này sẽ được mở trong thời gian sớm nhất!", -130);
        }
    }

    /// <summary>
    /// Joins an open table at once with the current streamer's id; a locked table hands its id and
    /// chip type to the password panel instead, which sends the join after the password is entered.
    /// </summary>
    void OnRoomTouch(int roomId, int roomType, bool isLocked)
    {
        if (isLocked == false)
        {
            joinRoomRequest request = new joinRoomRequest();
            request.streamer_id = Global._G.currStreamer.id;
            request.room_id = roomId;
            request.type = roomType;
            TemplateWarpRequestBuilder.joinRoom(request);
        }
        else
        {
            roomPass.GetComponent<joinRoomWithPassword>().roomId = roomId;
            roomPass.GetComponent<joinRoomWithPassword>().roomType = roomType;
            roomPass.SetActive(true);
        }
    }

    /// <summary>
    /// Sends a join with no room id so the server can choose a table for the current streamer.
    /// </summary>
    void OnQuickPlay()
    {
        joinRoomRequest request = new joinRoomRequest();
        request.streamer_id = Global._G.currStreamer.id;
        // The chip type of the tab shown (OnBetTouch shows the gold group for 1, the chip group for 0).
        request.type = goldBetGroup.activeSelf ? 1 : 0;
        TemplateWarpRequestBuilder.joinRoom(request);
    }

    /// <summary>
    /// Switches between the gold tab (1) and the chip tab (0): requests that chip type's room list
    /// for the current streamer, shows only that group, empties it for onListRoomDone, and styles
    /// the two tab buttons.
    /// </summary>
    void OnBetTouch(int _group)
    {
        listRoomRequest request = new listRoomRequest();
        request.streamer_id = Global._G.currStreamer.id;
        request.chip_type = _group;
        TemplateWarpRequestBuilder.getListRoom(request);
        // GetComponentsInChildren includes the button's own Image, so index 1 is the first child
        // Image used for tab styling.
        Image goldImg = btnGoldBet.GetComponentsInChildren<Image>()[1];
        Image chipImg = btnChipBet.GetComponentsInChildren<Image>()[1];
        Color goldColor = goldImg.color;
        Color chipColor = chipImg.color;
        // The chosen tab is moved to the last sibling so it draws above the other; its overlay
        // Image gets alpha 0 while the other tab's gets 255.
        if (_group == 1)
        {
            chipBetGroup.SetActive(false);
            goldBetGroup.SetActive(true);
            foreach (Transform child in goldBetGroup.transform)
            {
                Destroy(child.gameObject);
            }
            btnGoldBet.transform.SetAsLastSibling();
            goldColor.a = 0;
            chipColor.a = 255;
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
            goldColor.a = 255;
            chipColor.a = 0;
        }
        goldImg.color = goldColor;
        chipImg.color = chipColor;
    }

    /// <summary>
    /// Like the other popup openers below, makes the popup once under the canvas, keeping its local
    /// layout, and then reuses it; Unity's bool test also treats a destroyed copy as missing, so it
    /// is remade.
    /// </summary>
    void OnCashout()
    {
        if (!_popup_cashout)
        {
            _popup_cashout = Instantiate(this.popup_cashout);
            _popup_cashout.transform.SetParent(Canvas.transform, false);
        }
        _popup_cashout.OnShow();
    }

    void OnAchievement()
    {
        RootUserInfo user = new RootUserInfo();
        user.user = Global._G.user;
        // displayInfo runs only when the popup is first made; OnShow shows the user data again as
        // it is then. The number passed to OnShow picks the tab.
        if (!_popup_info)
        {
            _popup_info = Instantiate(this.popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(user);
            _popup_info.displayType(false, false);
        }

        _popup_info.OnShow(2);
    }

    /// <summary>
    /// Shares the user info popup with OnAchievement and OnUserCP and opens it on tab 3.
    /// </summary>
    void OnDailyQuest()
    {
        RootUserInfo user = new RootUserInfo();
        user.user = Global._G.user;
        if (!_popup_info)
        {
            _popup_info = Instantiate(this.popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(user);
            _popup_info.displayType(false, false);
        }

        _popup_info.OnShow(3);
    }

    /// <summary>
    /// The popup opens only after onGetPromotionConfigureDone has filled both daily-login fields;
    /// otherwise the player is told to restart.
    /// </summary>
    void OnDailyLogin()
    {
        if (Global._G.days_login != null && Global._G.consecutive_days_login != null)
        {
            if (!_popup_dailylogin)
            {
                _popup_dailylogin = Instantiate(this.popup_dailylogin);
                _popup_dailylogin.transform.SetParent(Canvas.transform, false);
            }

            _popup_dailylogin.OnShow();
        }
        else
            UIHelper.Toast("Vui lòng khởi động lại game để làm mới dữ liệu", -130);
    }

    void OnRanking()
    {
        OnGotoScene("topUser");
    }

    void OnFriend()
    {
        if (!_popup_friend)
        {
            _popup_friend = Instantiate(this.popup_friend);
            _popup_friend.transform.SetParent(Canvas.transform, false);
        }

        _popup_friend.OnShow();
    }

    /// <summary>
    /// Message panel set in the inspector; OnMessage only activates it.
    /// </summary>
    [SerializeField]
    GameObject messDialog;
    void OnMessage()
    {
        messDialog.SetActive(true);
    }

    void OnTopUp()
    {
        if (!_popup_topup)
        {
            _popup_topup = Instantiate(this.popup_topup);
            _popup_topup.transform.SetParent(Canvas.transform, false);
        }

        _popup_topup.OnShow();
    }

    /// <summary>
    /// Asks for fresh user info each time, but the popup uses the cached user; the reply updates
    /// the cache and the gold label through onGetUserInfoDone.
    /// </summary>
    public void OnUserCP()
    {
        userRequest userRequest = new userRequest();
        userRequest.userId = Global._G.user.id;
        TemplateWarpRequestBuilder.getUserInfo(userRequest);
        if (!_popup_info)
        {
            RootUserInfo user = new RootUserInfo();
            user.user = Global._G.user;
            _popup_info = Instantiate(this.popup_info);
            _popup_info.transform.SetParent(Canvas.transform, false);
            _popup_info.displayInfo(user);
            _popup_info.displayType(false, false);
        }

        _popup_info.OnShow(0);
    }

    void OnSetting()
    {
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
            _popup_annouce = Instantiate(this.popup_annouce);
            _popup_annouce.transform.SetParent(Canvas.transform, false);
        }

        _popup_annouce.OnShow();
    }

    void OnConfig()
    {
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

    //
    // screen related
    //

    void InitZone()
    {
        // Rebuilds the top lobby list from the cached lobbies and resets the screen level to 0,
        // hiding the room and streamer groups.
        groupDisplay = 0;
        lobbyGroup.SetActive(true);
        roomGroup.SetActive(false);
        streamerGroup.SetActive(false);
        // Reads the saved lobby order JSON; the loop below counts its entries by indexing from 0
        // until an index returns null.
        Global._G.lobbiesOrder = PlayerPrefs.GetString("lobbiesOrder", string.Empty);
        JSONObject lobbiesOrder = new JSONObject(Global._G.lobbiesOrder);
        int lobbyLength = 0;
        if(!String.IsNullOrEmpty(Global._G.lobbiesOrder))
        {
            while (lobbiesOrder[lobbyLength] != null)
            {
                lobbyLength++;
            }
        }
        List<Lobby> filterData = new List<Lobby>();
        // Lobbies are sorted by their server order field, and the sorted list is written back to
        // the cache.
        Global._G.listLobby.lobbies = Global._G.listLobby.lobbies.OrderBy(x => x.order).ToList();
        foreach (Lobby e in Global._G.listLobby.lobbies)
        {
            if (Array.IndexOf(availableDisplayLobby, e.name) != -1)
            {
                if (lobbyLength > 0)
                {
                    // A lobby found in the saved order gets level and win reset to 0, before the
                    // name checks below run.
                    for (int i = 0; i < lobbyLength; i++)
                    {
                        if (e.id == Convert.ToInt32(lobbiesOrder[i]["zoneId"].ToString()))
                        {
                            e.level = 0;
                            e.win = 0;
                        }
                    }
                }
                // The name checks run after that reset, so for XOCDIA_LIVE and TAIXIU_LIVE the
                // fixed level replaces 0 and both lobbies always pass the level test.
                if (e.name == "XOCDIA")
                {
                    e.level = 17;
                }
                else if (e.name == "XOCDIA_LIVE")
                {
                    e.level = 17;
                }
                else if (e.name == "TAIXIU_LIVE")
                {
                    e.level = 18;
                }
                // Lobbies left at level 0 are dropped from the list.
                if (e.level != 0)
                {
                    filterData.Add(e);
                }
            }
        }
        // Higher level first, then lower win count: TAIXIU_LIVE at 18 is placed before XOCDIA_LIVE
        // at 17.
        filterData = filterData.OrderByDescending(x => x.level).ThenBy(x => x.win).ToList();
        int cellIndex = 0;
        // Old cells are destroyed only when a previous list exists; on the first build
        // lobbyContent keeps whatever the scene placed there.
        if (listLobby != null && listLobby.Length > 0)
        {
            foreach (Transform child in lobbyContent.transform)
            {
                Destroy(child.gameObject);
            }
        }
        listLobby = new Button[filterData.Count];
        foreach (Lobby lobby in filterData)
        {
            // A copy for the closure; each cell's click runs initializeZone with its own lobby.
            Lobby _tempLobby = lobby;
            listLobby[cellIndex] = Instantiate(lobbyCell);
            listLobby[cellIndex].onClick.AddListener(() =>
            {
                initializeZone(_tempLobby, filterData);
            });
            UIHelper.Log("InitZone " + lobby.id + " " + lobby.name + " " + lobby.level + " " + lobby.win);
            listLobby[cellIndex].transform.SetParent(lobbyContent.transform, false);
            // The cell icon is looked up in ImageSheet.gameicon by the key "icon_lobby_" plus the
            // lobby id, so every listed lobby needs a matching entry.
            listLobby[cellIndex].image.sprite = ImageSheet.instance.gameicon["icon_lobby_" + lobby.id.ToString()];
            cellIndex++;
        }
        // Streamer cells from an earlier visit are also removed, so InitStreamer later starts from
        // an empty list.
        foreach (Transform child in streamerContent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Shows a second lobby list for one card game family with groupDisplay 0.5. Every cached lobby
    /// whose name contains lobbyName is collected, and the first two become cells; at least two
    /// must match because lst[0] and lst[1] are always read.
    /// </summary>
    void InitSubZone(List<Lobby> lobby, string lobbyName)
    {
        groupDisplay = 0.5;
        lobbyGroup.SetActive(true);
        roomGroup.SetActive(false);
        List<Lobby> lst = new List<Lobby>();
        Global._G.listLobby.lobbies = Global._G.listLobby.lobbies.OrderBy(x => x.order).ToList();
        foreach (Lobby e in Global._G.listLobby.lobbies)
        {
            // Matching is by substring, so "SAM" also picks up any lobby whose name contains it.
            if (e.name.Contains(lobbyName))
            {
                lst.Add(e);
            }
        }
        foreach (Transform child in lobbyContent.transform)
        {
            Destroy(child.gameObject);
        }
        // The subset is saved as Global._G.subListLobby; its cells open lobbies through
        // OnLobbyTouch and take icons from gameDics, not gameicon.
        listLobby = new Button[2];
        Global._G.subListLobby = lst;
        for (int i = 0; i < 2; i++)
        {
            Lobby _tempLobby = lst[i];
            listLobby[i] = Instantiate(lobbyCell);
            listLobby[i].onClick.AddListener(() =>
            {
                OnLobbyTouch(_tempLobby);
            });

            listLobby[i].transform.SetParent(lobbyContent.transform, false);
            listLobby[i].image.sprite = ImageSheet.instance.gameDics["icon_lobby_" + _tempLobby.id.ToString()];
        }
    }

    /// <summary>
    /// Fills the room list header and asks for the top players, then opens a tab. Returning from a
    /// room reopens that room's chip tab and clears currentRoom so this happens once; otherwise the
    /// gold tab (1) opens.
    /// </summary>
    void InitRoom(RootRoom data)
    {
        gameName.text = GameName.gameDictionary[Global._G.lobbyName];
        getTopRequest topReq = new getTopRequest();
        topReq.zone_id = Global._G.lobbyId;
        TemplateWarpRequestBuilder.getTopLevelByGame(topReq);
        if (Global._G.currentRoom != null)
        {
            isViewVip = false;
            OnBetTouch(Global._G.currentRoom.room.chipType);
            Global._G.currentRoom = null;
        }
        else
        {
            OnBetTouch(1);
            isViewVip = true;
        }
    }

    /// <summary>
    /// Raises the shown number by CountUpValue once per frame until it reaches targetScore, then
    /// writes the exact target.
    /// </summary>
    IEnumerator CountUpToTarget(int currentDisplayScore, int targetScore, Text displayText, int CountUpValue)
    {

        // A step below 1 is raised to 1 so the loop always moves forward; if the target is not
        // above the start, the loop is skipped and only the final line runs.
        if (CountUpValue < 1) CountUpValue = 1;
        //while not we have not counted to target keep adding the CountUpValue to the displayScore
        while (currentDisplayScore < targetScore)
        {
            // The last step may go past the target, for example 990 plus 20 becomes 1010, which is
            // why the exact target is written after the loop.
            currentDisplayScore += CountUpValue;
            if (displayText != null)
                displayText.text = Ultility.CoinToStringNoMark(currentDisplayScore);
            yield return null;
        }
        //finally, set the current score count and the target score to ensure they are exactly the same, 
        // because adding might have put us off by a little
        displayText.text = Ultility.CoinToStringNoMark(targetScore);
    }

    public void SetChat(RootChatData data)
    {
        chatViewHelper.FillData(data);
    }

    /// <summary>
    /// Restores the screen after a return from a game scene, without the lobby and game requests.
    /// SLOT asks for its rooms and subscribes again; TAIXIU_LIVE goes back to the streamer list at
    /// level 1; XOCDIA_LIVE rebuilds the cached streamer cells and shows the room list of the
    /// remembered streamer; any other lobby shows its room list.
    /// </summary>
    public void goRoom()
    {
        groupDisplay = 2;
        lobbyGroup.SetActive(false);
        roomGroup.SetActive(true);
        adsGroup.SetActive(false);
        if (Global._G.lobbyName == "SLOT")
        {
            roomGroupIn.SetActive(false);
            lobbyRequest roomsRequest = new lobbyRequest();
            roomsRequest.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.getRooms(roomsRequest);
            lobbyRequest request = new lobbyRequest();
            request.lobbyId = Global._G.lobbyId;
            TemplateWarpRequestBuilder.subscribeLobby(request);
        }
        else if (Global._G.lobbyName == "TAIXIU_LIVE")
        {
            // TAIXIU_LIVE returns to a freshly requested streamer list instead of the room list,
            // with the same steps as OnBack from level 2.
            roomGroup.SetActive(false);
            for (int i = streamerContent.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(streamerContent.transform.GetChild(i).gameObject);
            }
            getStreamerRequest rq = new getStreamerRequest();
            rq.zone_id = Global._G.lobbyId;
            TemplateWarpRequestBuilder.getStreamerByGame(rq);
            streamerGroup.SetActive(true);
            groupDisplay = 1;
            streamControllerView.SetActive(false);
        }
        else
        {
            roomGroupIn.SetActive(true);
            if (Global._G.lobbyName == "XOCDIA_LIVE")
            {
                // The streamer cells are rebuilt hidden from the cached list, so a later OnBack to
                // level 1 has a list even before the new request completes.
                InitStreamer(Global._G.listStreamer);
                streamerGroup.SetActive(false);
                normalGame.SetActive(true);
                casinoGame.SetActive(false);
                InitRoom(Global._G.rootRoom);
                gameName.text = GameName.gameDictionary[Global._G.lobbyName];
                getTopRequest topReq = new getTopRequest();
                topReq.zone_id = Global._G.lobbyId;
                TemplateWarpRequestBuilder.getTopLevelByGame(topReq);
                // The moderator check uses the streamer saved before leaving for the game, as
                // onJoinRoomTypeDone does.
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
                    streamControllerView.SetActive(true);
                    stateName.gameObject.SetActive(true);
                    stateDuration.gameObject.SetActive(true);
                }
            }
            else
            {
                normalGame.SetActive(true);
                casinoGame.SetActive(false);
                InitRoom(Global._G.rootRoom);
                streamControllerView.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the gift code popup, creating it once under the canvas; it is public so other objects
    /// can call it.
    /// </summary>
    public void ShowGiftCodePopup()
    {
        if (!_popup_giftcode)
        {
            _popup_giftcode = Instantiate(this.popup_giftcode);
            _popup_giftcode.transform.SetParent(Canvas.transform, false);
        }

        _popup_giftcode.OnShow();
    }

    /// <summary>
    /// Click target of every top lobby cell: hides the ads, sets game mode 0, and opens a sub list
    /// for the card game families TLMNDL, SAM and PHOM; any other lobby goes straight to
    /// OnLobbyTouch.
    /// </summary>
    void initializeZone(Lobby tempLobby, List<Lobby> filterData)
    {
        adsGroup.SetActive(false);
        Global._G.GAME_MODE = 0;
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
    /// <summary>
    /// Static, so it outlives this component and scene loads; any code can queue work here, and
    /// this class's Update runs it each frame.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();
}
