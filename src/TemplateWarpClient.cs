/*
 * Keeps one persistent connection object that talks to the game server over a binary socket and to
 * a few HTTP endpoints, and turns what the server sends into C# events and callback fields for the
 * UI. Update drives the socket: it retries connecting, polls for received bytes, sends keep-alives
 * after quiet periods and counts unanswered ones to move between the connected, recovering and
 * disconnected states. Received chunks enter ResponseData(byte[]) and are buffered until whole
 * frames are present. Each frame then goes to OnResponse if it is a response or to OnNotify if it
 * is a notification, and both deserialize MessagePack payloads and invoke subscribers. Outgoing
 * requests go through Send, which can start a per-key timeout coroutine that the matching reply
 * cancels through StopTimeOut. The HTTP coroutines share the status and dataJSON fields and need
 * getAPIToken to have filled apiToken first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// A MonoBehaviour used as a process-wide singleton through _wc. Awake marks its GameObject with
/// DontDestroyOnLoad, so the socket state, counters and subscriber lists survive scene changes,
/// including the switch to the login scene in onLostConnection.
/// </summary>
public class TemplateWarpClient : MonoBehaviour
{
    #region MyWarp
    /// <summary>
    /// Set in Awake to the newest instance after the previous instance's GameObject is destroyed,
    /// so at most one client keeps polling the socket. checkLocation starts its follow-up coroutine
    /// through this field rather than through this.
    /// </summary>
    public static TemplateWarpClient _wc;
    /// <summary>
    /// Time.time of the last socket_recv call. Update compares it with recieveDelay to throttle
    /// receive polling.
    /// </summary>
    private float recieveLastTime;
    /// <summary>
    /// Minimum gap in seconds between receive polls. Update needs the elapsed time to be strictly
    /// greater, so with the default 1 and a poll at t=5.0, the next poll happens on the first frame
    /// after t=6.0.
    /// </summary>
    public float recieveDelay = 1f;
    /// <summary>
    /// Default timeout in seconds for Send. It is used when the caller leaves timeOutDuration at
    /// its -1 sentinel.
    /// </summary>
    public float recieveTimeOut = 10f;
    [HideInInspector]
    public string currentGame;

    [HideInInspector]
    public bool getKickedOut = false;
    /// <summary>
    /// Time.time at which serverCloseSocket or sendTimeOut last put the client into recovery.
    /// </summary>
    [HideInInspector]
    public float timeToRecovery;
    /// <summary>
    /// Seconds accumulated by Update while the socket is unconnected in the CONNECTING state. It
    /// goes back to 0 each time it reaches 2, right after the "cannot connect" toast, so the toast
    /// repeats about every two seconds.
    /// </summary>
    [HideInInspector]
    public float timeToConnecting;
    [HideInInspector]
    public bool isInGame;
    /// <summary>
    /// Token returned by getAPIToken with its surrounding quotes removed. forgotPassword,
    /// LoaddingCapcha, register and getDealerConfigure send it as the "token" header, so
    /// getAPIToken has to finish first or those requests carry a null or stale token.
    /// </summary>
    [HideInInspector]
    public string apiToken;
    [HideInInspector]
    public bool getApiFailed;
    /// <summary>
    /// Kept as an int holding a WarpConnectionState value. Update picks the connect branch, the
    /// keep-alive period (4 s connected, 2 s recovering) and the recovery calls from it.
    /// </summary>
    public int connectionState = (int)WarpConnectionState.DISCONNECTED; //0: connected, 1: connecting, 2: disconnected, 4: recovering
    /// <summary>
    /// Keep-alives sent outside recovery since the last keep-alive response. Only a SEND_KEEP_ALIVE
    /// response in OnResponse resets it. Once it exceeds WarpConfig.pendingKeepAliveIntervalsLimit,
    /// incrementKeepAlives closes the socket and switches to RECOVERING.
    /// </summary>
    [HideInInspector]
    public int countPendingKeepAlives = 0;
    /// <summary>
    /// Recovery attempts made since RECOVERING began. Update uses it modulo 3 for the flag it
    /// passes to socket_recovering, and exceeding WarpConfig.recoveryInterval ends recovery in
    /// sendTimeOut.
    /// </summary>
    private int countPendingRecovery = 0;
    /// <summary>
    /// True after serverCloseSocket or sendTimeOut. A successful AUTH response clears it.
    /// </summary>
    private bool isRecovery = false;
    /// <summary>
    /// Parsed body of the most recent HTTP response. Every HTTP coroutine writes it, so two of them
    /// running at once overwrite each other's result before their callbacks read it.
    /// </summary>
    private JSONObject dataJSON;
    /// <summary>
    /// Despite the name, this is refreshed both when Update sends a keep-alive and whenever
    /// OnResponse or OnNotify receives anything. Keep-alives therefore go out only after a quiet
    /// period with no traffic in either direction.
    /// </summary>
    private float tcpLastSendTime;
    /// <summary>
    /// Filled by initialize and read only by getAPIToken, together with secretKey.
    /// </summary>
    private string apiKey;
    private string secretKey;
    /// <summary>
    /// Last result code, shared by the HTTP coroutines and by OnResponse. Each writer overwrites it
    /// just before invoking its own callback, so a callback should use its status argument rather
    /// than read this later.
    /// </summary>
    private int status;
    private byte[] pendingBuffer;
    #endregion

    #region Connect and disconnect
    /// <summary>
    /// These events are raised from OnResponse and OnNotify only after a null check. A notification
    /// or response that arrives with no subscriber is dropped, although most branches still stop
    /// their timeout first.
    /// </summary>
    public event ReconnectedDelegate OnReconnected;
    public event ChatDelegate OnChat;
    public event WorldChatDelegate OnWorldChat;
    public event HeadlineDelegate OnHeadline;

    /* ---EVENTNOTIFY--- */
    public event KickUserDelegate OnKickUser;
    public event JoinRoomDelegate OnJoinRoom;
    public event LeaveRoomDelegate OnLeaveRoom;
    public event GetRoomInfoDelegate OnGetRoomInfo;
    public event StartMatchDelegate OnStartMatch;
    public event EndMatchDelegate OnEndMatch;
    public event SetTurnDelegate OnSetTurn;
    public event PassTurnDelegate OnPassTurn;
    public event SubmitTurnDelegate OnSubmitTurn;
    public event WhiteWinDelegate OnWhiteWin;
    public event SetReadyDelegate OnReady;
    public event SetUnreadyDelegate OnUnready;
    public event PassOwnerDelegate OnPassOwner;
    public event ChipChangedDelegate OnChipChanged;
    /// <summary>
    /// Raised both for a CASINO_INVALID_CHIP_MAX_BET result and for an INVALID_CHIP_MAX_BET result
    /// whose BadData type is CASINO_CANNOT_SET_BET_AS_ROOM_STARTED.
    /// </summary>
    public event InvalidChipMaxBet OnInvalidChipMaxBet;

    /* ---SAMGAME--- */
    public event Dut3BichDelegate OnDut3Bich;
    public event Thoi3BichDelegate OnThoi3Bich;
    public event SubmitTurnFailedDelegate OnSubmitFailed;
    public event RequestTurnDelegate OnRequestTurn;
    public event CancelTurnDelegate OnCancelTurn;
    public event RedAlertDelegate OnRedAlert;

    /* ---XOCDIA--- */
    public event NotifyUserSetBetDelegate OnSetBet;
    public event NotifyUserClearBetDelegate OnClearBet;
    public event RoomStateChangedDelegate OnRoomStateChanged;
    public event GetPlayerDelegate OnGetPlayers;

    /// <summary>
    /// The response-side events here are raised from the UPDATE_PEERS branch of OnResponse. That
    /// branch picks one of them by the "type" field inside the payload, not by the request type.
    /// </summary>
    public event ShouldPlay OnShouldPlay;
    public event ReturnBet OnReturnBet;
    public event OwnerBetPot OnOwnerBetPot;
    public event OwnerSellPot OnOwnerSellPot;


    // event xọc đĩa
    public event NotifyOwnerSellPot OnNotifyOwnerSellPot;
    public event NotifyOwnerReturnBet OnNotifyOwnerReturnBet;
    public event NotifyShowResult OnNotifyShowResult;
    public event UserBuyPot OnBuyPotDone;
    public event UserEatPot OnEatPotDone;
    public event NotifyUserBuyPot OnNotifyUserBuyPot;
    public event NotifyUserBuyPot OnNotifyUserEatPot;
    public event NotifyOwnerBetPot OnNotifyOwnerBetPot;
    public event NotifyOwnerShouldPlay OnNotifyOwnerShouldPlay;

    public event UpdateBuyIn OnUpdateBuyInDone;

    /* ---SLOTGAME--- */
    public event SlotStartMatchDelegate OnSlotStart;
    public event SlotHuHistoryDelegate OnSlotHuHistory;
    public event SlotHuHistoryDelegate OnSlotUserHistory;
    public event SlotStartFailed OnSlotStartFailed;

    // Mậu Binh
    public event UserSubmitSuiteDelegate OnUserSubmitSuite;
    public event UserCancelSubmitSuiteDelegate OnUserCancelSubmitSuite;
    public event CompareChiDelegate OnCompareChi;

    // Phom
    public event UserGetCardDelegate OnUserGetCard;
    public event UserTakeCardDelegate OnUserTakeCard;
    public event AttachCardToSuiteDelegate OnAttachCardToSuite;
    public event PHOM_UserSubmitSuiteDelegate OnPHOMUserSubmitSuite;
    public event CardsChangedDelegate OnCardsChanged;
    public event SetSubmitSuiteDelegate OnSetSubmitSuite;
    public event SetKeyTurnDelegate OnSetKeyTurn;
    public event CancelKeyTurnDelegate OnCancelKeyTurn;
    public event UKDelegate OnUK;
    public event ShowHandDelegate OnShowHand;

    // blackjack
    public event NotifySetBetDelegate OnNotifySetBet;
    public event NotifyOnChickenBetDelegate OnNotifyChickenBet;

    // lieng
    public event UserRaiseDelegate OnUserRaise;
    public event UserCallDelegate OnUserCall;
    public event UserFoldDelegate OnUserFold;
    public event CalculatePotDelegate OnCalculatePot;

    public event MinigameResponseDelegate OnMinigameResponse;
    public event MiniRoomChangedDelegate OnMiniRoomChanged;

    public event NotifyStreamerOnline OnNotifyStreamerOnline;
    public event NotifyCreateTable OnNotifyCreateTable;



    /// <summary>
    /// Ends the session and returns to the login scene with a message chosen by status: 3 gives the
    /// session-expired text, 2 the timeout text, 4 the generic error text, and any other value,
    /// including the 0 from serverCloseSocket, the lost-connection text. The socket is disconnected
    /// and session_id is zeroed before the scene load, so any request sent afterwards carries
    /// session id 0 until a new AUTH succeeds.
    /// </summary>
    public void onLostConnection(int status)
    {
        // Hides the loading indicator first, so a request still waiting on a timeout does not
        // leave a spinner over the popup.
        UIHelper.Loading(false);
        string error = "Mất kết nối với máy chủ, Vui lòng kiểm tra lại đường truyền";
        if (status == 3)
        {
            error = "Phiên làm việc hết hạn, Vui lòng đăng nhập lại";
        }
        else if (status == 2)
        {
            error = "Quá thời gian kết nối, Vui lòng đăng nhập lại";
        }
        else if (status == 4)
        {
            error = "Có lỗi xảy ra. Vui lòng đăng nhập lại";
        }
        UIHelper.Log(status + " Lost Connection", true);
        WarpChannel.Channel.socket_disconnect();
        connectionState = (int)WarpConnectionState.DISCONNECTED;
        WarpConfig.session_id = 0;
        Global._G.goChosser = false;
        // Loads the login scene only when another scene is active, so a loss while already on the
        // login screen does not reload it.
        if (SceneManager.GetActiveScene().name != Global._G.login)
        {
            SceneManager.LoadScene(Global._G.login);
        }

        UIHelper.ShowPopup("Thông báo", error, string.Empty, null, string.Empty, null, string.Empty, null);
        
    }
    /// <summary>
    /// Acts only for true; false does nothing. The sole caller in this class, sendTimeOut, always
    /// passes true, which ends in onLostConnection(2).
    /// </summary>
    public void sendTimeOutError(bool status)
    {
        if (status)
        {
            onLostConnection(2);
        }
    }
    /// <summary>
    /// Reached from OnResponse whenever any response carries INVALID_SESSION, whatever its request
    /// type.
    /// </summary>
    public void onSessionExpired()
    {
        onLostConnection(3);
    }
    /// <summary>
    /// Handles a socket closed by the server. It resets the keep-alive counter and flags recovery,
    /// then runs the full lost-connection path with status 0 before closing the socket, so the
    /// state and the socket are already down when the popup appears.
    /// </summary>
    public void serverCloseSocket()
    {
        Debug.Log(" **************** SERVER CLOSED SOCKET *****************");
        connectionState = (int)WarpConnectionState.DISCONNECTED;
        countPendingKeepAlives = 0;
        timeToRecovery = Time.time;
        isRecovery = true;
        WarpChannel.Channel.isConnected = false;
        getKickedOut = true;
        onLostConnection(0);
        WarpChannel.Channel.socket_close();
    }

    /// <summary>
    /// Applies a server money update. chipType 0 sets the user's koin total and names the currency
    /// with chipName. Any other chipType sets the gold total and uses goldName. The totals are
    /// replaced with data.total rather than adjusted by data.change.
    /// </summary>
    public void onUpdatedMoneyDone(UpdatedMoneyData data)
    {
        string goldName = "";
        string message = "";
        string amount = Ultility.CoinToStringNoMark(data.change);
        if (data.chipType == 0)
        {
            goldName = Global._G.chipName;
            Global._G.user.koin = data.total;
        }
        else
        {
            goldName = Global._G.goldName;
            Global._G.user.gold = data.total;
        }
        // The lobby label always shows the gold total, even when only koin changed.
        if (list_game.instance != null)
        {
            list_game.instance.gold.text = Ultility.FormatNumber(Global._G.user.gold);

        }
        // Only a positive change gets a message chosen by the update type. A change of zero or
        // below always shows the deduction message.
        if (data.change > 0)
        {
            if (data.type == (int)MoneyUpdateType.VIDEO_REWARD)
            {
                message = "Xem video thành công, nhận thưởng " + amount + " " + goldName;
            }
            else if (data.type == (int)MoneyUpdateType.INVITE_REWARD)
            {
                message = "Mời bạn thành công, nhận thưởng " + amount + goldName;
            }
            else if (data.type == (int)MoneyUpdateType.SMS_TOPUP)
            {
                message = "Tài khoản vừa nạp thành công " + amount + " " + goldName + " từ giao dịch tin nhắn SMS.";
            }
            else if (data.type == (int)MoneyUpdateType.CARD_TOPUP)
            {
                message = "Tài khoản vừa nạp thành công " + amount + " " + goldName + " từ giao dịch thẻ cào.";
                // A card top-up also reports revenue to the analytics SDK, using the formatted
                // amount string rather than the number.
                AppsFlyer.trackRevenue(amount);
            }
            else if (data.type == (int)MoneyUpdateType.IAP_TOPUP)
            {
                message = "Tài khoản vừa nạp thành công " + amount + " " + goldName + " từ giao dịch IAP.";
            }
            else if (data.type == (int)MoneyUpdateType.TOPUP_BY_ADMIN)
            {
                message = "Tài khoản vừa nạp thành công " + amount + " " + goldName + " từ hệ thống.";
            }
            else if (data.type == (int)MoneyUpdateType.TRANSFER_FROM_OTHERS)
            {
                message = "Tài khoản vừa được nhận " + amount + " " + goldName + " từ giao dịch chuyển Bem.";
            }
            else if (data.type == (int)MoneyUpdateType.DAILY_BONUS)
            {
                message = "Tài khoản vừa được nạp thành công " + amount + " " + goldName + " từ cổng thanh toán" + Global._G.gameName + ".";
            }
            else if (data.type == (int)MoneyUpdateType.GIRT_REWARD)
            {
                message = "Nhận thưởng thành công " + amount + " " + goldName + " từ Giftcode!";
            }
            else
            {
                message = "Tài khoản vừa nạp thành công " + amount + " " + goldName;
            }
        }
        else
        {
            message = "Tài khoản vừa bị trừ " + amount + " " + goldName + ". Liên hệ hotline để biết thêm chi tiết.";
        }


        UIHelper.ShowPopup("Thông báo", message, string.Empty, null, string.Empty, null, string.Empty, null);

    }
    /// <summary>
    /// Shows the server's free-text message in a plain notice popup with no buttons or callbacks
    /// set.
    /// </summary>
    public void onGeneralMessageNotificationDone(GeneralMessage dataObject)
    {  
        string message = dataObject.message;

        UIHelper.ShowPopup("Thông báo", message, string.Empty, null, string.Empty, null, string.Empty, null);
    }
    #endregion


    /// <summary>
    /// Replaces any earlier instance and creates timeOutHelper here, because Send and StopTimeOut
    /// use it and would fail if a request were sent before Awake.
    /// </summary>
    void Awake()
    {
        if (_wc != null) GameObject.Destroy(_wc.gameObject);
        _wc = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
        timeOutHelper = new TimeOutHelper();


        // Starts the receive throttle from now, so the first socket_recv happens only after
        // recieveDelay has passed.
        recieveLastTime = Time.time;
    }
    void Start()
    {

    }
    /// <summary>
    /// Runs once per frame and drives the socket. Connecting and receiving exclude each other; the
    /// keep-alive step is checked independently afterwards. Example: connected, last traffic at
    /// t=10, frame at t=14.1 gives 4.1 &gt; 4, so a keep-alive is sent and tcpLastSendTime becomes
    /// 14.1.
    /// </summary>
    void Update()
    {
        // While the channel is not connected and the state is CONNECTING, a connect is attempted
        // on every frame.
        if (!WarpChannel.Channel.isConnected && connectionState == (int)WarpConnectionState.CONNECTING)
        {
            timeToConnecting += Time.deltaTime;
            
			WarpChannel.Channel.socket_connect();
			// Toasts after 2 s of accumulated connect attempts and starts counting again, so the
			// toast keeps repeating until the connection succeeds or the state changes.
			if (timeToConnecting >= 2f)
			{
				UIHelper.Toast("Không thể kết nối với máy chủ", -130);
				timeToConnecting = 0f;
			}

            

        }
        else if (WarpChannel.Channel.isConnected && (Time.time - recieveLastTime) > recieveDelay)
        {
            WarpChannel.Channel.socket_recv();
            recieveLastTime = Time.time;
        }
        // Time since the last keep-alive or any received message, since OnResponse and OnNotify
        // also refresh tcpLastSendTime.
        float timeElapsed = Time.time - tcpLastSendTime;
        // A connected client pings after 4 s of quiet and a recovering client after 2 s. In the
        // DISCONNECTED and CONNECTING states no keep-alive is sent.
        if ((connectionState == (int)WarpConnectionState.CONNECTED && timeElapsed > 4f) || (connectionState == (int)WarpConnectionState.RECOVERING && timeElapsed > 2f))
        {
            if(connectionState == (int)WarpConnectionState.RECOVERING)
            {
                // The flag is true when the count is 1, 4, 7 and so on, that is, on every third
                // recovery attempt starting with the first.
                WarpChannel.Channel.socket_recovering(countPendingRecovery % 3==1);
                UIHelper.Toast("Mất kết nối tới máy chủ, đang thử lại ..", -130);
            }
            
            // A keep-alive is sent in RECOVERING too, and its SEND_KEEP_ALIVE response is what
            // moves the state back to CONNECTED in OnResponse.
            TemplateWarpRequestBuilder.sendKeepAlive();
            tcpLastSendTime = Time.time;
            incrementKeepAlives();
            
        }
    }

    /// <summary>
    /// Counts the keep-alive that was just sent. In RECOVERING it counts recovery attempts and
    /// gives up through sendTimeOut. Otherwise it counts unanswered keep-alives and starts
    /// recovery. Example with a limit of 3: the fourth unanswered keep-alive makes the count 4 &gt;
    /// 3 and triggers recovery.
    /// </summary>
    void incrementKeepAlives()
    {
        if (connectionState == (int)WarpConnectionState.RECOVERING)
        {
            
            UIHelper.Log("recovering++" + countPendingRecovery, true);
            countPendingRecovery++;
            if (countPendingRecovery > WarpConfig.recoveryInterval)
            {
                // Resets the counter before sendTimeOut so a later recovery begins again from
                // zero. sendTimeOut also clears it.
                countPendingRecovery = 0;
                sendTimeOut();
            }
        }
        else
        {
            countPendingKeepAlives++;
            if (countPendingKeepAlives > WarpConfig.pendingKeepAliveIntervalsLimit)
            {
                UIHelper.Log("reach limit keepalive", true);
                // Both counters go back to zero, so the new RECOVERING phase counts its attempts
                // from the start.
                countPendingKeepAlives = 0;
                countPendingRecovery = 0;
                UIHelper.Log("set status to RECOVERING", true);
                WarpChannel.Channel.socket_close();
                WarpChannel.Channel.isConnected = false;
                // RECOVERING does not match the connect branch in Update, so from here
                // reconnection happens only through socket_recovering and the keep-alives sent in
                // the recovery step.
                connectionState = (int)WarpConnectionState.RECOVERING;
                // The popup's confirm button reloads scene index 0. Until the player presses it,
                // recovery attempts keep running in the background.
                UIHelper.ShowPopup("Lỗi kết nối", "Kết nối của bạn bị gián đoạn, vui lòng đăng nhập lại để tiếp tục chơi game!", "Đồng ý", delegate () {
                    Application.LoadLevel(0);
                }, string.Empty, null, string.Empty, null);
            }
        }
    }



    /// <summary>
    /// Gives up on recovery. It marks everything disconnected and zeroes both counters, shows the
    /// lost-connection path with status 2 (timeout message, login scene), and only then closes the
    /// socket. An exception from the close is logged, not rethrown.
    /// </summary>
    void sendTimeOut()
    {
        Debug.Log("**************** SEND TIME OUT, RESET THE GAME ************");
        connectionState = (int)WarpConnectionState.DISCONNECTED;
        countPendingKeepAlives = 0;
        countPendingRecovery = 0;
        timeToRecovery = Time.time;
        isRecovery = true;
        WarpChannel.Channel.isConnected = false;
        getKickedOut = true;
        this.sendTimeOutError(true);
        try
        {
            WarpChannel.Channel.socket_close();
        }
        catch (Exception e)
        {
            UIHelper.Log(GetType().Name + " -- sendTimeOut: " + e.Message, true);


        }
    }
    /// <summary>
    /// The sign-out request is written before the socket is closed, because the request can only go
    /// out while the socket is still open.
    /// </summary>
    void OnApplicationQuit()
    {
        UIHelper.Log("Application ending after " + Time.time + " seconds", true);
        TemplateWarpRequestBuilder.signOut();
        WarpChannel.Channel.socket_close();
    }
    /// <summary>
    /// Stores the key pair that getAPIToken posts, so it must run before getAPIToken. The host
    /// argument is not stored here.
    /// </summary>
    public void initialize(string _api, string _secret, string _host)
    {
        apiKey = _api;
        secretKey = _secret;
    }
    /// <summary>
    /// Posts api_key and api_secret and reports the outcome through the callback, which runs in
    /// every case. A transport error gives CONNECT_FAIL and leaves apiToken as it was. Any reply
    /// without a transport error counts as SUCCESS, whatever its body says.
    /// </summary>
    public IEnumerator getAPIToken(System.Action<int> _callbackfunction)
    {
        var url = HttpURL.API_INITIALIZE;
        WWWForm form = new WWWForm();
        form.AddField("api_key", apiKey);
        form.AddField("api_secret", secretKey);
        WWW www = new WWW(url, form);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            UnityEngine.Debug.Log("Error " + www.error);
            status = ErrorCode.CONNECT_FAIL;
        }
        else
        {
            dataJSON = new JSONObject(www.text);
            status = ErrorCode.SUCCESS;
            var token = dataJSON["data"].ToString();
            // The token string keeps its JSON quotes in ToString, so they are trimmed: a body
            // {"data":"abc"} gives "\"abc\"" and then abc.
            apiToken = token.Trim('"');
        }
        _callbackfunction(status);
    }

    /// <summary>
    /// Posts the username and mobile number with the token header. onForgotPasswordDone, if set,
    /// gets CONNECT_FAIL on a transport error, or else the integer parsed from the body's "status"
    /// field. A missing "username" or "mobile" entry in _params throws before anything is sent.
    /// </summary>
    public IEnumerator forgotPassword(Hashtable _params)
    {
        var url = HttpURL.FORGOT_PASSWORD;
        WWWForm form = new WWWForm();
        form.AddField("username", _params["username"].ToString());
        // Removes every leading zero, so "0912345" becomes "912345" and "00912" becomes "912".
        string mobile = _params["mobile"].ToString().TrimStart(new char[] { '0' });
        form.AddField("mobile", mobile);
        // The headers come from the form and get the form content type and the token added, then
        // the raw form bytes are posted with them.
        var headers = form.headers;
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        headers["token"] = apiToken;
        WWW www = new WWW(url, form.data, headers);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            status = ErrorCode.CONNECT_FAIL;
        }
        else
        {
            dataJSON = new JSONObject(www.text);
            var statusText = dataJSON["status"].ToString();
            // int.Parse throws if the status field is not a plain integer, and the callback below
            // would then not run.
            status = int.Parse(statusText);


        }
        if (onForgotPasswordDone != null)
        {
            onForgotPasswordDone(status);



        }
    }

    /// <summary>
    /// Asks for version settings, using osType, version and providerCode from _params; a missing
    /// key throws before the request. The callback always gets a JSONObject, never null: an empty
    /// one when the request failed or the body has no "data", otherwise a new object parsed from
    /// the printed "data" value.
    /// </summary>
    public IEnumerator getVersionConfigure(Hashtable _params)
    {


        var _osType = _params["osType"].ToString();
        var _version = _params["version"].ToString();
        var _providerCode = _params["providerCode"].ToString();

        var url = HttpURL.VERSION_CONFIGURE;
        WWWForm form = new WWWForm();
        form.AddField("os_type", _osType);
        form.AddField("version", _version);
        form.AddField("providerCode", _providerCode);
        WWW www = new WWW(url, form);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            status = ErrorCode.CONNECT_FAIL;
            dataJSON = null;
        }
        else
        {
            dataJSON = new JSONObject(www.text);
            status = ErrorCode.SUCCESS;

        }
        if (onGetVersionConfigureDone != null)
        {
            JSONObject config = new JSONObject();
            if (dataJSON != null && dataJSON["data"] != null)
            {
                config = new JSONObject(dataJSON["data"].ToString());
            }
            onGetVersionConfigureDone.Invoke(status, config);
        }
    }

    /// <summary>
    /// Gets a captcha image with a GET request carrying the token header. On success the bytes are
    /// both parsed as JSON for the callback and loaded as an image into Global._G.textureCapcha.
    /// The _params argument is not read.
    /// </summary>
    public IEnumerator LoaddingCapcha(Hashtable _params)
    {
        var url = HttpURL.GET_CAPCHA;
        WWWForm form = new WWWForm();
        var headers = form.headers;
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        headers["token"] = apiToken;
        WWW www = new WWW(url, null, headers);


        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            status = ErrorCode.CONNECT_FAIL;
            dataJSON = null;
        }
        else
        {
            dataJSON = new JSONObject(www.text);
            status = ErrorCode.SUCCESS;
            // A 4x4 placeholder. LoadImageIntoTexture resizes it to the downloaded image's size.
            Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(tex);
            Global._G.textureCapcha = tex;
        }
        if (onGetCapchaDone != null)
        {

            onGetCapchaDone(status, dataJSON);
        }
    }

    /// <summary>
    /// Registers an account. The "mobile" field is always posted: it holds the given number, or an
    /// empty string when _params has no "mobile" entry or it is empty. Device, platform, version
    /// and referral fields come from Global._G. The callback receives the "status" from the body,
    /// or CONNECT_FAIL with null data.
    /// </summary>
    public IEnumerator register(Hashtable _params)
    {
        var _username = _params["username"].ToString();
        var _password = _params["password"].ToString();
        var _capcha = _params["captcha"].ToString();
        var _mobile = string.Empty;
        if (_params["mobile"] != null)
        {
            _mobile = _params["mobile"].ToString();
        }

        var url = HttpURL.REGISTER;
        WWWForm form = new WWWForm();
        form.AddField("username", _username);
        form.AddField("password", _password);
        form.AddField("captcha", _capcha);
        if (_mobile != string.Empty)
        {
            form.AddField("mobile", _mobile);
        }else
        {
            form.AddField("mobile", string.Empty);
        }
        form.AddField("provider_code", Global._G.providerCode);
        form.AddField("client_version", Global._G.clientVersion);
        form.AddField("platform", Global._G.platform);
        form.AddField("model", Global._G.model);
        form.AddField("device_uuid", Global._G.deviceId);
        form.AddField("refCode", Global._G.refCode);
        var headers = form.headers;
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        headers["token"] = apiToken;
        WWW www = new WWW(url, form.data, headers);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            status = ErrorCode.CONNECT_FAIL;
            dataJSON = null;
        }
        else
        {
            Debug.Log("REGISTER: " + www.text);
            dataJSON = new JSONObject(www.text);
            var statusText = dataJSON["status"].ToString();
            status = int.Parse(statusText);


        }
        if (onRegisterDone != null)
        {

            onRegisterDone(status, dataJSON);
        }

    }

    /// <summary>
    /// Gets the dealer configuration with a GET request carrying only the token header. The
    /// callback receives the body's integer "status", or CONNECT_FAIL with null data.
    /// </summary>
    public IEnumerator getDealerConfigure()
    {

        var url = HttpURL.DEALER_CONFIG;
        Dictionary<string, string> header = new Dictionary<string, string>();
        header.Add("token", apiToken);
        WWW www = new WWW(url, null, header);


        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            status = ErrorCode.CONNECT_FAIL;
            dataJSON = null;
        }
        else
        {
            Debug.Log("REGISTER: " + www.text);
            dataJSON = new JSONObject(www.text);
            var statusText = dataJSON["status"].ToString();
            status = int.Parse(statusText);


        }
        if (onGetDealerConfigureDone != null)
        {

            onGetDealerConfigureDone(status, dataJSON);
        }
    }

    /// <summary>
    /// Looks up the player's country from WarpConfig.geo_url with no token. On success it stores
    /// the "country" value, without quotes, in Global._G.location. Whatever the outcome, it then
    /// chains getVersionConfigure with the client's OS type, version and provider code, so a failed
    /// lookup still continues to the version check.
    /// </summary>
    public IEnumerator checkLocation()
    {

        var url = WarpConfig.geo_url;
        WWW www = new WWW(url);


        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            status = ErrorCode.CONNECT_FAIL;
            dataJSON = null;
        }
        else
        {
            dataJSON = new JSONObject(www.text);

            status = ErrorCode.SUCCESS;


            // A reply with no "country" field would throw here, and the callback and the
            // version-check chain below would then not run.
            Global._G.location = dataJSON["country"].ToString().Trim('"');


        }
        if (onCheckLocation != null)
        {

            onCheckLocation(status, dataJSON);
        }
        Hashtable _params = new Hashtable();
        _params.Add("osType", Global._G.osType.ToString());
        _params.Add("version", Global._G.clientVersion);
        _params.Add("providerCode", Global._G.providerCode);


        StartCoroutine(_wc.getVersionConfigure(_params));


    }

    /// <summary>
    /// Appends a received chunk to currentData and, unless a parse pass is already running, parses
    /// a private copy of the whole buffer. The parse coroutine has no yield before its end, so
    /// StartCoroutine runs every complete frame, including the nested passes, before returning.
    /// Only after that does the finally block close the reader.
    /// </summary>
    public void ResponseData(byte[] data)
    {
        // A null or empty chunk adds nothing but still triggers a parse of whatever is buffered.
        if (data != null && data.Length > 0)
        {
            if (currentData == null)
            {
                // Nothing of a fresh buffer is consumed yet, even when the last one was dropped
                // in the middle of a parse.
                currentData = data;
                readedCount = 0;
            }
            else
            {
                // Bytes arriving while earlier ones are still buffered go after them, so a frame
                // split across two chunks is joined.
                currentData = currentData.Concat(data).ToArray();
            }
        }
        if (currentData != null && currentData.Length > 0)
        {
            // The reader field is non-null only while a pass runs, so this keeps a call made
            // during dispatch from starting a second pass over the same bytes.
            if (reader == null)
            {
                try
                {
                    // Parsing a copy keeps the reader's stream fixed while dispatch code replaces
                    // or trims currentData.
                    byte[] readData = new byte[currentData.Length];
                    Array.Copy(currentData, readData, currentData.Length);
                    reader = new BinaryReader(new MemoryStream(readData));
                    StartCoroutine(ResponseData(reader));
                }
                catch (Exception e)
                {
                    UIHelper.Log("ResponseData(byte[] data) throw: " + e.Message, true);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                    reader = null;
                }

            }
        }
    }

    /// <summary>
    /// Bytes received but not yet consumed as whole frames. A partial frame stays here, header
    /// included, until later chunks complete it.
    /// </summary>
    byte[] currentData;
    /// <summary>
    /// Bytes of currentData consumed by complete frames in the current parse pass. The pass trims
    /// them off currentData and resets this to 0.
    /// </summary>
    int readedCount;
    /// <summary>
    /// Non-null only during a parse pass. The recovery branch of OnResponse closes it and sets it
    /// to null to drop buffered data.
    /// </summary>
    BinaryReader reader;
    /// <summary>
    /// Parses the frames at the front of the buffered bytes, each next one in a nested call. A
    /// response header is 9 bytes: call type, request type, result code, reserved, payload type,
    /// and a 4-byte length. A notification header is 8 bytes because it has no result code. Call
    /// type 1 is a response, 2 is a notification. Any other value throws away everything buffered.
    /// </summary>
    IEnumerator ResponseData(BinaryReader reader)
    {
        byte calltype = reader.ReadByte();
        if (calltype == (int)WarpMessageTypeCode.RESPONSE) // response
        {
            byte requestType = reader.ReadByte();
            byte resultCode = reader.ReadByte();
            byte reservedType = reader.ReadByte();
            byte payloadType = reader.ReadByte();
            // The length is big-endian on the wire and is reversed before BitConverter on a
            // little-endian host. The bytes 00 00 01 2C become 2C 01 00 00, which is 300.
            byte[] buffLength = reader.ReadBytes(4).Reverse().ToArray();
            int length = BitConverter.ToInt32(buffLength, 0);
            int bufferLength = (int)reader.BaseStream.Length;
            // Dispatch only happens once the whole frame is buffered. With a 300-byte payload, at
            // least 309 bytes must be present after the frames already consumed. Otherwise nothing
            // more is consumed and the bytes wait for the next chunk from the socket.
            if (readedCount + length + 9 <= bufferLength)
            {
                UIHelper.Log("--WarpMessageTypeCode.RESPONSE: " + calltype + " requestType: " + requestType);
                byte[] payLoad = reader.ReadBytes(length);
                OnResponse(requestType, resultCode, payLoad);
                readedCount += length + 9;
                // Another pass starts only when more than 9 bytes remain. Example: a 320-byte
                // buffer after one 309-byte frame leaves 11 bytes, so parsing continues; with 8
                // bytes left it stops and waits for more data.
                if (bufferLength - readedCount > 9)
                {
                    // The nested pass reads on from the reader's current position and adds to the
                    // same readedCount, so frame two starts right after frame one.
                    StartCoroutine(ResponseData(reader));
                }
            }
        }
        else if (calltype == (int)WarpMessageTypeCode.UPDATE) // notify
        {
            // Notifications have no result code, so the second byte is the notification type and
            // the header is one byte shorter than a response's.
            byte notifyType = reader.ReadByte();
            UIHelper.Log("--WarpMessageTypeCode.UPDATE: " + calltype + " requestType: " + notifyType);
            byte reservedType = reader.ReadByte();
            byte payloadType = reader.ReadByte();
            byte[] buffLength = reader.ReadBytes(4).Reverse().ToArray();
            int length = BitConverter.ToInt32(buffLength, 0);
            int bufferLength = (int)reader.BaseStream.Length;
            // Notification frames have an 8-byte header, so a 300-byte payload needs 308 bytes
            // buffered after the frames already consumed.
            if (readedCount + length + 8 <= bufferLength)
            {
                byte[] payLoad = reader.ReadBytes(length);
                OnNotify(notifyType, payLoad);
                readedCount += length + 8;
                // As with responses, the next pass starts only when more than 8 bytes remain after
                // the frames consumed so far.
                if (bufferLength - readedCount > 8)
                {
                    StartCoroutine(ResponseData(reader));
                }
            }
        }
        else
        {
            // An unknown call type leaves the stream position unreliable, so all buffered bytes
            // are dropped instead of guessing where the next frame begins.
            currentData = null;
            readedCount = 0;
        }
        // Trims consumed bytes once per pass. The innermost nested call trims the total and zeroes
        // readedCount, so outer calls find 0 and do not trim again. Example: two frames of 309 and
        // 150 bytes set readedCount to 459, the inner call removes 459 bytes, and the outer call
        // skips.
        if (readedCount > 0 && currentData != null && currentData.Length > 0)
        {
            currentData = currentData.Skip(readedCount).ToArray();
            readedCount = 0;
        }

        yield return 0;
    }

    /// <summary>
    /// Sends a notification to the handler for its type. Each handler is wrapped in one try, so a
    /// failing deserialization or subscriber is logged with the type and does not stop later frames
    /// in the same buffer. The first checks are separate ifs, while the later else-if chains stop
    /// at their first matching type.
    /// </summary>
    void OnNotify(int notifyType, byte[] payLoadBytes)
    {
        try
        {
            // A received notification counts as traffic, so it postpones the next keep-alive in
            // Update.
            tcpLastSendTime = Time.time;
            if (notifyType == (int)MoneyUpdateType.UPDATE_MONEY)
            {
                var dataObject = ZenMessagePack.DeserializeObject<UpdatedMoneyData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                onUpdatedMoneyDone(dataObject);
            }
            else if (notifyType == (int)SlotNotifyGameString.SLOT_UPDATE_JACKPOT)
            {
                if (onActionsInLobbyDone != null)
                {
                    SlotJacpot actions = ZenMessagePack.DeserializeObject<SlotJacpot>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    onActionsInLobbyDone(actions);
                }
            }

            if (notifyType == (int)NOTIFICATION.GENERAL_MESSAGE_NOTIFICATION)
            {
                var dataObject = ZenMessagePack.DeserializeObject<GeneralMessage>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                onGeneralMessageNotificationDone(dataObject);
            }

            // The stream-URL change goes to onLoadStreamController as generic JSON, and only when
            // it deserializes to a non-null object.
            if (notifyType == (int)STREAMER_REQUEST.CHANGE_URL_VIDEO)
            {
                var responseBodyJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                if (responseBodyJson != null && onLoadStreamController != null)
                    onLoadStreamController(responseBodyJson);
            }

            if (notifyType == (int)TAIXIU.NOTIFY)
            {
                if (onTaiXiuNotifyDone != null)
                {
                    var dataObject = ZenMessagePack.DeserializeObject<TaiXiuData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    onTaiXiuNotifyDone(dataObject);
                }
            }
            if (notifyType == (int)SYSTEM.NOTIFY_NEW_HEADLINE)
            {
                if (onNewHeadLine != null)
                {
                    var dataObject = ZenMessagePack.DeserializeObject<SystemMessage>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    onNewHeadLine(dataObject);
                }
            }
            if (notifyType == (int)StreamerRequestCode.NOTIFY_STREAMER_ONLINE)
            {
                UIHelper.Log("------------NOTIFY_STREAMER_ONLINE---------------");
                if (OnNotifyStreamerOnline != null)
                {
                    var responseJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyStreamerOnline(responseJson);
                }

            }
            // The else-if chain from here on covers room and game-table notifications; at most one
            // of its branches runs per call.
            if (notifyType == (int)StreamerRequestCode.NOTIFY_CREATE_TABLE)
            {
                UIHelper.Log("------------NOTIFY_CREATE_TABLE---------------");
                if (OnNotifyCreateTable != null)
                {
                    var responseJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyCreateTable(responseJson);
                }

            }
            else if (notifyType == (int)WarpNotifyTypeCode.JOIN_ROOM)
            {
                UIHelper.Log("------------JOIN_ROOM---------------");
                if (OnJoinRoom != null)
                {
                    Room data = ZenMessagePack.DeserializeObject<Room>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnJoinRoom(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.LEAVE_ROOM)
            {
                UIHelper.Log("------------LEAVE_ROOM---------------");
                // Both LEAVE_ROOM and USER_UNSUBSCRIBE_ROOM notifications raise OnLeaveRoom with
                // result 0. The LEAVE_ROOM response instead passes the local user id and the real
                // result code.
                if (OnLeaveRoom != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnLeaveRoom(data.userId, 0);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.USER_UNSUBSCRIBE_ROOM)
            {
                UIHelper.Log("------------USER_UNSUBSCRIBE_ROOM---------------");
                if (OnLeaveRoom != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnLeaveRoom(data.userId, 0);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.KICK_USER)
            {
                UIHelper.Log("----------------KICK_USER----------------------");
                if (OnKickUser != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnKickUser(data.userId, data.reason);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.SET_READY)
            {
                // StopTimeOut runs before the subscriber check, so the timer and loading indicator
                // are cleared even if no screen is listening.
                StopTimeOut(WarpNotifyTypeCode.SET_READY);
                UIHelper.Log("------------SET_READY---------------");
                if (OnReady != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnReady(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.SET_UNREADY)
            {
                StopTimeOut(WarpNotifyTypeCode.SET_UNREADY);
                UIHelper.Log("------------SET_UNREADY---------------");
                if (OnUnready != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnUnready(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.PASS_OWNER)
            {
                UIHelper.Log("------------PASS_OWNER---------------");
                if (OnPassOwner != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnPassOwner(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.START_MATCH)
            {
                StopTimeOut(WarpNotifyTypeCode.START_MATCH);
                UIHelper.Log("------------START_MATCH---------------");
                if (OnStartMatch != null)
                {
                    // Start and end of a match pass the raw payload bytes, so each game screen
                    // deserializes them into its own type.
                    OnStartMatch(payLoadBytes);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.CHIP_CHANGE)
            {
                UIHelper.Log("------------CHIP_CHANGE---------------");
                if (OnChipChanged != null)
                {
                    var data = ZenMessagePack.DeserializeObject<Room>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    // A chip change is forwarded only when the room's user list has at least one
                    // entry; otherwise it is only logged.
                    if (data.users != null && data.users.Any())
                    {
                        OnChipChanged(data.users);
                    }
                    else
                    {
                        UIHelper.Log("CHIP_CHANGE: users is null or empty", true);
                    }
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.END_MATCH)
            {
                // StopTimeOut keys on the enum member's name, so this TLMNDL END_MATCH value
                // clears the same timer as any other enum's END_MATCH member. The value passed
                // here must format to the text Send used as the key.
                StopTimeOut(GameNotifyTypesCode_TLMNDL.END_MATCH);
                UIHelper.Log("------------END_MATCH---------------");
                if (OnEndMatch != null)
                {
                    OnEndMatch(payLoadBytes);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.SET_TURN)
            {
                StopTimeOut(GameNotifyTypesCode_TLMNDL.SET_TURN);
                UIHelper.Log("------------SET_TURN---------------");
                if (OnSetTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnSetTurn(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.PASS_TURN)
            {
                StopTimeOut(GameNotifyTypesCode_TLMNDL.PASS_TURN);
                UIHelper.Log("------------PASS_TURN---------------");
                if (OnPassTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnPassTurn(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.SUBMIT_TURN)
            {
                StopTimeOut(GameNotifyTypesCode_TLMNDL.SUBMIT_TURN);
                UIHelper.Log("------------SUBMIT_TURN---------------");

                if (OnSubmitTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnSubmitTurn(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.WHITE_WIN)
            {
                UIHelper.Log("------------WHITE_WIN---------------");
                if (OnWhiteWin != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnWhiteWin(data);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.CHAT)
            {
                if (OnChat != null)
                {
                    RootChatData data = ZenMessagePack.DeserializeObject<RootChatData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnChat(data);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.WORLD_CHAT)
            {
                if (OnWorldChat != null)
                {
                    RootWorldChat data = ZenMessagePack.DeserializeObject<RootWorldChat>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnWorldChat(data);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.HEADLINE)
            {
                if (OnHeadline != null)
                {
                    RootChatData data = ZenMessagePack.DeserializeObject<RootChatData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnHeadline(data);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.DUT_3_BICH)
            {
                UIHelper.Log("------------DUT_3_BICH---------------");
                if (OnDut3Bich != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnDut3Bich(data.userId);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.THOI_3_BICH)
            {
                UIHelper.Log("------------THOI_3_BICH---------------");
                if (OnThoi3Bich != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    // For the three-spades penalty the handler gets the loser and then the winner
                    // id from the same TurnData.
                    OnThoi3Bich(data.loserId, data.winnerId);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.REQUEST_TURN)
            {
                StopTimeOut(GameNotifyTypesCode_SAM.REQUEST_TURN);
                UIHelper.Log("------------REQUEST_TURN---------------");
                if (OnRequestTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnRequestTurn(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.CANCEL_TURN)
            {
                StopTimeOut(GameNotifyTypesCode_SAM.CANCEL_TURN);
                UIHelper.Log("------------CANCEL_TURN---------------");
                if (OnCancelTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnCancelTurn(data);
                }
            }
            else if (notifyType == (int)WarpNotifyTypeCode.RED_ALERT)
            {
                UIHelper.Log("------------RED_ALERT---------------");
                if (OnRedAlert != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnRedAlert(data);
                }
            }
            // A separate chain starts here, so these game request types are tested even after a
            // notification from the chain above has matched.
            if (notifyType == (int)GameRequestTypeCode.USER_SUBMIT_SUITE)
            {

                // The same USER_SUBMIT_SUITE type means different things per game: a lobby name
                // containing MAUBINH gives a typed TurnData, one containing PHOM gives a
                // hand-built PHOM_TurnData. Any other lobby ignores it without stopping a timer.
                if (Global._G.lobbyName.Contains("MAUBINH"))
                {
                    StopTimeOut(GameRequestTypesCode_MAUBINH.SUBMIT_SUITE);
                    UIHelper.Log("----------------USER_SUBMIT_SUITE----------------------");
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    if (OnUserSubmitSuite != null)
                    {
                        OnUserSubmitSuite(data);
                    }
                }
                else if (Global._G.lobbyName.Contains("PHOM"))
                {
                    UIHelper.Log("------------PHOM_USER_SUBMIT_SUITE---------------");
                    StopTimeOut(GameRequestTypesCode_PHOM.SUBMIT_SUITE);
                    if (OnPHOMUserSubmitSuite != null)
                    {
                        var responseBody = ZenMessagePack.DeserializeObject(payLoadBytes);

                        if (responseBody != null)
                        {
                            try
                            {
                                PHOM_TurnData turnData = new PHOM_TurnData();
                                // The PHOM payload is read as generic JSON, and each suite's cards
                                // are printed and parsed again with JsonUtility into CardData.
                                // Example: suites [[a,b,c],[d,e,f]] becomes two lists of three
                                // cards each.
                                turnData.userId = (int)responseBody["userId"].n;
                                turnData.suites = responseBody["suites"].list.Select(suite =>
                                {

                                    List<CardData> cards = new List<CardData>();
                                    for (int i = 0; i < suite.list.Count; i++)
                                    {
                                        cards.Add(JsonUtility.FromJson<CardData>(suite[i].Print(false)));
                                    }
                                    return cards;
                                }).ToList();

                                OnPHOMUserSubmitSuite(turnData);
                            }catch(Exception e)
                            {
                                UIHelper.Log("PHOM_USER_SUBMIT_SUITE data in parsing: " + e.Message,true);
                            }
                            
                            
                            
                        }
                        else
                        {
                            UIHelper.Log("PHOM_USER_SUBMIT_SUITE data is null",true);
                        }
                    }
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.NOTIFY_CANCEL_SUBMIT_SUITE)
            {
                StopTimeOut(GameRequestTypesCode_MAUBINH.CANCEL_SUBMIT_SUITE);
                UIHelper.Log("----------------NOTIFY_CANCEL_SUBMIT_SUITE----------------------");
                TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnUserCancelSubmitSuite != null)
                {
                    OnUserCancelSubmitSuite(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.NOTIFY_COMPARE_CHI)
            {
                UIHelper.Log("----------------NOTIFY_COMPARE_CHI----------------------");
                MAUBINH_Chi data = ZenMessagePack.DeserializeObject<MAUBINH_Chi>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnCompareChi != null)
                {
                    OnCompareChi(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.USER_GET_CARD)
            {
                UIHelper.Log("------------USER_GET_CARD---------------");
                StopTimeOut(GameRequestTypesCode_PHOM.GET_CARD);
                if (OnUserGetCard != null)
                {
                    PHOM_TurnData data = ZenMessagePack.DeserializeObject<PHOM_TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnUserGetCard(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.USER_TAKE_CARD)
            {
                UIHelper.Log("------------USER_TAKE_CARD---------------");
                StopTimeOut(GameRequestTypesCode_PHOM.TAKE_CARD);
                if (OnUserTakeCard != null)
                {
                    PHOM_TurnData data = ZenMessagePack.DeserializeObject<PHOM_TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnUserTakeCard(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.ATTACH_CARD_TO_SUITE)
            {
                UIHelper.Log("------------ATTACH_CARD_TO_SUITE---------------");
                StopTimeOut(GameRequestTypesCode_PHOM.ATTACH_CARD_TO_SUITE);
                if (OnAttachCardToSuite != null)
                {
                    PHOM_TurnData data = ZenMessagePack.DeserializeObject<PHOM_TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnAttachCardToSuite(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.CARDS_CHANGE)
            {
                UIHelper.Log("------------CARDS_CHANGE---------------");
                if (OnCardsChanged != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnCardsChanged(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.SET_SUBMIT_SUITE)
            {
                UIHelper.Log("------------SET_SUBMIT_SUITE---------------");
                if (OnSetSubmitSuite != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnSetSubmitSuite(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.SET_KEY_TURN)
            {
                UIHelper.Log("------------SET_KEY_TURN---------------");
                if (OnSetKeyTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnSetKeyTurn(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.CANCEL_KEY_TURN)
            {
                UIHelper.Log("------------CANCEL_KEY_TURN---------------");
                if (OnCancelKeyTurn != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnCancelKeyTurn(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.U_K)
            {
                UIHelper.Log("------------U_K---------------");
                if (OnUK != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnUK(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.SHOW_HAND)
            {
                UIHelper.Log("------------SHOW_HAND---------------");
                if (OnShowHand != null)
                {
                    TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnShowHand(data);
                }
            }
            // xóc đĩa chặn set cược
            else if (notifyType == (int)GameRequestTypeCode.NOTIFY_USER_SET_BET)
            {
                UIHelper.Log("------------NOTIFY_USER_SET_BET---------------");
                if (OnSetBet != null)
                {
                    StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                    CasinoTurnData data = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnSetBet(data);
                }
                else if (OnNotifySetBet != null)
                {
                    CasinoTurnData data = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    StopTimeOut(GameRequestTypesCode_BACAY.USER_SET_BET);
                    OnNotifySetBet(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.NOTIFY_USER_CLEAR_BET)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_CLEAR_BET);
                UIHelper.Log("------------NOTIFY_USER_CLEAR_BET---------------");
                if (OnClearBet != null)
                {
                    CasinoTurnData data = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnClearBet(data);
                }
            }
            // phòng thay đổi trạng thái
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_ROOM_STATE_CHANGED)
            {
                UIHelper.Log("------------ROOM_STATE_CHANGED---------------");
                if (OnRoomStateChanged != null)
                {
                    // The room-state change is passed as raw bytes together with the MessagePack
                    // content type, so the subscriber chooses its own data type.
                    OnRoomStateChanged(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                }

            }
            // owner xọc đĩa cầm tiền
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_SELL_POT)
            {
                UIHelper.Log("------------ROOM_NOTIFY_SELL_POT---------------");
                if (OnNotifyOwnerSellPot != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyOwnerSellPot(dataJson);
                }

            }
            // owner đã hoàn thành chia bài
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_SHOW_RESULT)
            {
                UIHelper.Log("------------ROOM_NOTIFY_SHOW_RESULT---------------");
                if (OnNotifyShowResult != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyShowResult(dataJson);
                }

            }
            // owner trả lại cược
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_RETURN_BET)
            {
                UIHelper.Log("------------ROOM_NOTIFY_RETURN_BET---------------");
                if (OnNotifyOwnerReturnBet != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyOwnerReturnBet(dataJson);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_USER_BUY_POT)
            {
                UIHelper.Log("------------NOTIFY_USER_BUY_POT---------------");
                if (OnNotifyUserBuyPot != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyUserBuyPot(dataJson);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_USER_EAT_POT)
            {
                UIHelper.Log("------------NOTIFY_USER_EAT_POT---------------");
                if (OnNotifyUserEatPot != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyUserEatPot(dataJson);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_OWNER_BET_POT)
            {
                UIHelper.Log("------------NOTIFY_OWNER_BET_POT---------------");
                if (OnNotifyOwnerBetPot != null)
                {
                    var dataJson = ZenMessagePack.DeserializeObject(payLoadBytes);
                    OnNotifyOwnerBetPot(dataJson);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_OWNER_SHOULD_PLAY)
            {
                UIHelper.Log("------------NOTIFY_OWNER_SHOULD_PLAY---------------");
                if (OnNotifyOwnerShouldPlay != null)
                {
                    var data = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnNotifyOwnerShouldPlay(data);
                }
            }
            else if (notifyType == (int)NotifyTypeGameString.NOTIFY_MINI_ROOM_CHANGED)
            {
                UIHelper.Log("------------NOTIFY_MINI_ROOM_CHANGED---------------");
                if (OnMiniRoomChanged != null)
                {
                    var data = ZenMessagePack.DeserializeObject<Mini_RootData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                    OnMiniRoomChanged(data);
                }
            }
            // blackjack
            else if (notifyType == (int)GameRequestTypeCode.NOTIFY_ON_CHICKEN_BET)
            {
                UIHelper.Log("----------------NOTIFY_ON_CHICKEN_BET----------------------");
                // Here the payload is deserialized before the subscriber check, so a malformed
                // payload throws into the outer catch even with no listener.
                CasinoTurnData data = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnNotifyChickenBet != null)
                {
                    OnNotifyChickenBet(data);
                }

            }
            // lieng
            else if (notifyType == (int)GameRequestTypeCode.USER_RAISE)
            {
                UIHelper.Log("----------------USER_RAISE----------------------");
                // The lieng actions stop their timers and deserialize before the subscriber check.
                StopTimeOut(GameRequestTypesCode_LIENG.USER_RAISE);
                TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnUserRaise != null)
                {
                    OnUserRaise(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.USER_CALL)
            {
                UIHelper.Log("----------------USER_CALL----------------------");
                StopTimeOut(GameRequestTypesCode_LIENG.USER_CALL);
                TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnUserCall != null)
                {
                    OnUserCall(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.USER_FOLD)
            {
                UIHelper.Log("----------------USER_FOLD----------------------");
                StopTimeOut(GameRequestTypesCode_LIENG.USER_FOLD);
                TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnUserFold != null)
                {
                    OnUserFold(data);
                }
            }
            else if (notifyType == (int)GameRequestTypeCode.CALCULATE_POT)
            {
                UIHelper.Log("----------------CALCULATE_POT----------------------");
                TurnData data = ZenMessagePack.DeserializeObject<TurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (OnCalculatePot != null)
                {
                    OnCalculatePot(data);
                }
            }
        }
        catch (Exception e)
        {
            UIHelper.Log("notifyType: " + notifyType + "---throw Exception: " + e.Message, true);
        }
    }

    /// <summary>
    /// Sends a response to the handler for its request type. Most branches follow the same pattern.
    /// StopTimeOut comes first and clears the timer and the loading indicator even with no
    /// listener. status takes the result code, the payload is deserialized only on SUCCESS, and the
    /// callback gets null otherwise. A second chain after the first handles UPDATE_PEERS and the
    /// minigame types.
    /// </summary>
    void OnResponse(int requestType, int resultCode, byte[] payLoad)
    {

        // A received response counts as traffic, so Update waits another full period before the
        // next keep-alive.
        tcpLastSendTime = Time.time;
        //KEEP ALIVE
        if (resultCode == (int)WarpResponseResultCode.INVALID_SESSION)
        {
            Debug.Log("Session Expired: INVALID_SESSION from sendKeepAlive");
            onSessionExpired();
        }

        // sau khi đã có api token
        if (requestType == (int)WarpRequestTypeCode.AUTH)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            status = resultCode;
            RootUserData data;
            if (status == (int)WarpResponseResultCode.SUCCESS)
            {
                data = ZenMessagePack.DeserializeObject<RootUserData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // Later SendRequest calls put this session id into their frame header.
                WarpConfig.session_id = data.sessionid;
                if (isRecovery)
                {
                    isRecovery = false;
                }
            }
            else
            {
                // A failed login marks the channel disconnected, and onLoginDone receives null
                // data.
                WarpChannel.Channel.isConnected = false;
                connectionState = (int)WarpConnectionState.DISCONNECTED;
                data = null;
            }
            UIHelper.Log("--AUTH: " + data);

            if (onLoginDone != null)
            {
                onLoginDone(status, data);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.SIGNOUT)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onSignOutDone != null)
            {
                status = resultCode;
                if (resultCode == (int)WarpResponseResultCode.SUCCESS)
                {
                    Debug.Log("SIGNOUT DONE");
                }
                onSignOutDone(resultCode);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_USER_INFO)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetUserInfoDone != null)
            {
                status = resultCode;
                RootUserInfo dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootUserInfo>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetUserInfoDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_HISTORY_GOLD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            // One request type serves three history screens, but only the first non-null callback
            // in the order getHistoryDone, getHistoryExchangeBemDone, getHistorySpendBemDone gets
            // the response. A screen that leaves its callback set hides the response from the ones
            // after it.
            if (getHistoryDone != null)
            {

                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                getHistoryDone(status, dataObject);
            }
            else if (getHistoryExchangeBemDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                getHistoryExchangeBemDone(status, dataObject);
            }
            else if (getHistorySpendBemDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                getHistorySpendBemDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_HISTORY_KOIN)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            // The koin history goes to getHistoryXuDone when it is set, otherwise to
            // getHistoryGetXuDone.
            if (getHistoryXuDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                getHistoryXuDone(status, dataObject);
            }
            else if (getHistoryGetXuDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                getHistoryGetXuDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.UPDATE_AVATAR)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onUpdateAvatarDone != null)
            {
                status = resultCode;
                onUpdateAvatarDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.USER_PROFILE_UPDATE_SECOND_PASSWORD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (updateSecondPassDone != null)
            {
                status = resultCode;
                // The second-password branches deserialize the payload whatever the result code,
                // so failure responses also reach the callback as JSON.
                JSONObject dataObject = ZenMessagePack.DeserializeObject(payLoad);
                updateSecondPassDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.TRANSFER_SECOND_GOLD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (tranferSecondGold != null)
            {
                status = resultCode;
                JSONObject dataObject = ZenMessagePack.DeserializeObject(payLoad);
                tranferSecondGold(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.UNLOCK_BY_SECOND_PASSWORD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (unlockBuyScondePassDone != null)
            {
                status = resultCode;
                JSONObject dataObject = ZenMessagePack.DeserializeObject(payLoad);
                unlockBuyScondePassDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CLAIM_REWARD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onClaimRewardDone != null)
            {
                status = resultCode;
                onClaimRewardDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_CONFIG)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            // Both config callbacks run only on SUCCESS. When both are set, the same payload is
            // deserialized into two different types.
            if (onGetConfigDone != null && resultCode == (int)WarpResponseResultCode.SUCCESS)
            {
                status = resultCode;
                RootConfig dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootConfig>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetConfigDone(status, dataObject);
            }
            if (onGetConfigCreateTable != null && resultCode == (int)WarpResponseResultCode.SUCCESS)
            {
                status = resultCode;
                RootConFigCreateTable dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootConFigCreateTable>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetConfigCreateTable(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.JOIN_LOBBY)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onJoinLobbyDone != null)
            {
                status = resultCode;
                onJoinLobbyDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.UPDATE_STATE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onChangeStateDone != null)
            {
                status = resultCode;
                onChangeStateDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.ROOMTYPE_UPDATE_STREAM_URL)
        {
            // A stream URL update response only clears its timeout; no callback is raised.
            StopTimeOut((WarpRequestTypeCode)requestType);
        }

        else if (requestType == (int)WarpRequestTypeCode.SUBSCRIBE_LOBBY)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onSubscribeLobbyDone != null)
            {
                status = resultCode;
                RootRoom dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootRoom>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onSubscribeLobbyDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.UNSUBSCRIBE_LOBBY)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onUnsubscribeLobbyDone != null)
            {
                status = resultCode;
                onUnsubscribeLobbyDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.LEAVE_LOBBY)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onLeaveLobbyDone != null)
            {
                status = resultCode;
                onLeaveLobbyDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.LIST_LOBBIES)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onListLobbiesDone != null)
            {
                status = resultCode;
                RootLobby dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootLobby>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onListLobbiesDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.JOIN_ROOM)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onJoinRoomDone != null)
            {
                status = resultCode;
                Room dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<Room>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onJoinRoomDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.JOIN_ROOMTYPE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onJoinRoomTypeDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);

                }
                else
                {
                    if (status == (int)WarpResponseResultCode.STREAMER_NOT_ONLINE)
                    {
                        // A streamer-offline failure shows a popup here before onJoinRoomTypeDone
                        // gets the status and null data.
                        UIHelper.ShowPopup("Thông Báo", MSG_Common.STREAMMER_NOT_ONLINE, string.Empty, null, string.Empty, null, string.Empty, null);
                    }
                    dataObject = null;

                }
                onJoinRoomTypeDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.GET_ROOMS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetRoomsDone != null)
            {
                status = resultCode;
                RootRoomSlot dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootRoomSlot>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetRoomsDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.SEND_KEEP_ALIVE)
        {
            // Any keep-alive response means the link works, so both pending counters go back to
            // zero.
            StopTimeOut((WarpRequestTypeCode)requestType);
            countPendingKeepAlives = 0;
            countPendingRecovery = 0;
            if (connectionState == (int)WarpConnectionState.RECOVERING)
            {
                // Ending recovery drops the reader and every buffered byte, so partial data from
                // before the outage is not parsed into the new session.
                reader.Close();
                reader = null;
                currentData = null;
                UIHelper.Log("RECOVERING: Done!", true);
                connectionState = (int)WarpConnectionState.CONNECTED;
                // After recovery the client logs in again, then notifies OnReconnected subscribers
                // with the keep-alive result code.
                TemplateWarpRequestBuilder.onLogin(true);
                if (OnReconnected != null)
                {
                    OnReconnected(resultCode);
                }
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_USER_ACHIEVEMENT)
        {

            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetUserAchievementDone != null)
            {
                status = resultCode;
                RootAchievement dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootAchievement>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onGetUserAchievementDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.ADD_FRIENDS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onAddFriendsDone != null)
            {
                status = resultCode;
                onAddFriendsDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_FRIENDS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetFriendsDone != null)
            {
                status = resultCode;
                RootFriend dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootFriend>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onGetFriendsDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.SEND_MESSAGE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onSentMessageDone != null)
            {
                status = resultCode;
                onSentMessageDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_MESSAGES)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetMessagesDone != null)
            {
                status = resultCode;
                RootMessage dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootMessage>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onGetMessagesDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CHANGE_PASS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onChangePasswordDone != null)
            {
                status = resultCode;
                onChangePasswordDone(status);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.UPDATE_INFO)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onUpdateUserInfoDone != null)
            {
                status = resultCode;
                onUpdateUserInfoDone(status);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.CHANGE_OWNER)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onChangeOwnerDone != null)
            {
                status = resultCode;
                onChangeOwnerDone(status);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.READ_MESSAGE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onReadMessageDone != null)
            {
                status = resultCode;
                RootMessage dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootMessage>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onReadMessageDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.DELETE_MESSAGES)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onDeleteMessagesDone != null)
            {
                status = resultCode;
                onDeleteMessagesDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_SYSTEM_MESSAGE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetSystemMessageDone != null)
            {
                status = resultCode;
                RootSystemMessage dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject<RootSystemMessage>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }

                onGetSystemMessageDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_SMS_CONFIG)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetSMSConfig != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {

                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                onGetSMSConfig(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CARD_TOPUP)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onCardTopupDone != null)
            {
                status = resultCode;
                onCardTopupDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_KOIN_EXCHANGE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetKoinExchangeDone != null)
            {
                status = resultCode;
                RootTopup dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootTopup>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetKoinExchangeDone(status, dataObject);
            }
        }

        else if (requestType == (int)WarpRequestTypeCode.TOP_LEVEL_BY_GAME)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            // TOP_LEVEL_BY_GAME, TOP_GOLD and GET_TOP_ALLLEVEL all report through onTopUserDone,
            // so the listener cannot tell from the arguments which request answered.
            if (onTopUserDone != null)
            {
                status = resultCode;
                RootTopUser dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootTopUser>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onTopUserDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CASHOUT_HISTORY)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onCashoutHistoryDone != null)
            {
                status = resultCode;
                RootCashoutHistory dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootCashoutHistory>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onCashoutHistoryDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.GET_USER_STAT)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetUserStatDone != null)
            {
                status = resultCode;
                RootStat dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootStat>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    // Unlike the other branches, a failed stat request gives the callback an empty
                    // RootStat instead of null.
                    dataObject = new RootStat();
                }
                onGetUserStatDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_DAILY_MISSION)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetDailyMissionDone != null)
            {
                status = resultCode;
                RootAchievement dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootAchievement>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetDailyMissionDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_DAILY_BONUS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetDailyBonusDone != null)
            {
                status = resultCode;
                Reward dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<Reward>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetDailyBonusDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_ACHIEVEMENT_BONUS)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetAchievementBonusDone != null)
            {
                status = resultCode;
                Reward dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<Reward>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetAchievementBonusDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_USER_MESSAGE_COUNT)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onUserMessageCountDone != null)
            {
                status = resultCode;
                UserMessageCount dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<UserMessageCount>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onUserMessageCountDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CURRENT_DAILY_LOGIN)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetCurrentDailyLoginDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                    Debug.Log("DATA: " + dataObject);
                }
                else
                {
                    dataObject = null;
                }
                onGetCurrentDailyLoginDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.PROMOTION_CONFIGURE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetPromotionConfigureDone != null)
            {
                status = resultCode;
                PromotionConfig dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<PromotionConfig>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onGetPromotionConfigureDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.FEEDBACK)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onFeedbackDone != null)
            {
                Debug.Log("FEEDBACK DONE");
                status = resultCode;
                onFeedbackDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.IAP_TOPUP)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onIAPTopupDone != null)
            {
                status = resultCode;
                onIAPTopupDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.DELETE_FRIEND)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onDeleteFriendDone != null)
            {
                status = resultCode;
                onDeleteFriendDone(status);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.TOP_GOLD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onTopUserDone != null)
            {
                status = resultCode;
                RootTopUser dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootTopUser>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onTopUserDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.GOLD_TO_KOIN)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onConvertGoldToCoinDone != null)
            {
                status = resultCode;
                UserData dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<UserData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onConvertGoldToCoinDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.CASHOUT)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onCashOutDone != null)
            {
                status = resultCode;
                CashoutData dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<CashoutData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onCashOutDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_TOP_ALLLEVEL)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onTopUserDone != null)
            {
                status = resultCode;
                RootTopUser dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootTopUser>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onTopUserDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.REWARD_LIST)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onRewardListDone != null)
            {
                status = resultCode;
                RootCashout dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootCashout>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onRewardListDone(status, dataObject);
            }

        }
        else if (requestType == (int)WarpRequestTypeCode.LIST_GAMES)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onListGameDone != null)
            {
                status = resultCode;
                RootGame dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootGame>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onListGameDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.SUBSCRIBE_GAME)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onSubGameDone != null)
            {
                status = resultCode;
                onSubGameDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.UNSUBSCRIBE_GAME)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onUnsubGameDone != null)
            {
                status = resultCode;
                onUnsubGameDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.TAI_XIU)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onTaiXiuRequestDone != null)
            {
                status = resultCode;
                // TAI_XIU deserializes even on failure, and also passes the raw payload so the
                // listener can read fields the typed object lacks.
                var dataObject = ZenMessagePack.DeserializeObject<TaiXiuData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                onTaiXiuRequestDone(status, dataObject, payLoad);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.TRANSFER_GOLD)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onTransferGoldDone != null)
            {
                status = resultCode;
                // A gold transfer also deserializes the payload whatever the result code before
                // calling onTransferGoldDone.
                var dataObject = ZenMessagePack.DeserializeObject<UserData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                onTransferGoldDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GIFT_CODE)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGiftCodeDone != null)
            {
                status = resultCode;
                onGiftCodeDone(status);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_CARD_PROVIDER_CONFIG)
        {
            Debug.Log("GET_CARD_PROVIDER_CONFIG");
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onCardProviderConfigDone != null)
            {
                status = resultCode;
                RootCardProvider dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<RootCardProvider>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                }
                onCardProviderConfigDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_STREAMER_BY_GAME)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onGetStreamerDone != null)
            {
                status = resultCode;
                JSONObject data;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    data = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    data = null;
                }
                onGetStreamerDone(status, data);
            }
        }



        // xoc dia
        else if (requestType == (int)WarpRequestTypeCode.CREATE_ROOM)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onCreateTableDone != null)
            {
                status = resultCode;
                Room dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject<Room>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                }
                else
                {
                    dataObject = null;
                    // The error text is looked up in MSG_ErrorCreateTable.achiDic by the result
                    // code, and the popup appears before onCreateTableDone gets null.
                    string text = MSG_ErrorCreateTable.achiDic[status];
                    UIHelper.ShowPopup("Thông Báo", text, string.Empty, null, string.Empty, null, string.Empty, null);
                }

                onCreateTableDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.LIST_ROOM)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            if (onListRoomDone != null)
            {
                status = resultCode;
                JSONObject dataObject;
                if (status == (int)WarpResponseResultCode.SUCCESS)
                {
                    dataObject = ZenMessagePack.DeserializeObject(payLoad);
                }
                else
                {
                    dataObject = null;
                }
                onListRoomDone(status, dataObject);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.GET_ROOM_INFO)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            UIHelper.Log("------------GET_ROOM_INFO---------------");
            if (OnGetRoomInfo != null)
            {
                // Room info passes the request type, result code and raw payload; each game
                // decides how to read it.
                OnGetRoomInfo(requestType, resultCode, payLoad);
            }
        }
        else if (requestType == (int)WarpRequestTypeCode.LEAVE_ROOM)
        {
            StopTimeOut((WarpRequestTypeCode)requestType);
            UIHelper.Log("------------LEAVE_ROOM_request---------------");
            if (OnLeaveRoom != null)
            {
                // A leave-room response is reported as the local user leaving, with the server's
                // result code.
                OnLeaveRoom(Global._G.user.id, resultCode);
            }
        }

        // UPDATE_PEERS carries many game operations. On SUCCESS the payload's "type" field picks
        // the handler. Failures are grouped by result code, and most of them clear the set-bet
        // timeout key.
        if (requestType == (int)WarpRequestTypeCode.UPDATE_PEERS)
        {
            if (resultCode == (int)WarpResponseResultCode.SUCCESS)
            {
                // Only a lobby named exactly SLOT uses the slot handlers; every other lobby goes
                // through the table handlers below.
                if (Global._G.lobbyName == "SLOT")
                {
                    var responseBody = ZenMessagePack.DeserializeObject(payLoad);
                    if (responseBody == null)
                    {
                        UIHelper.Log("OnResponse: slot data is null",true);
                    }
                    else if ((int)responseBody["type"].n == (int)GameRequestTypesCode_SLOT.START_MATCH)
                    {
                        // Slot timers are keyed by GameRequestTypesCode_SLOT member names, which
                        // has to match the key the slot screen passed to Send.
                        StopTimeOut(GameRequestTypesCode_SLOT.START_MATCH);
                        UIHelper.Log("------------GameRequestTypesCode_SLOT.START_MATCH---------------");
                        if (OnSlotStart != null)
                        {
                            OnSlotStart(responseBody);
                        }
                    }
                    else if ((int)responseBody["type"].n == (int)GameRequestTypesCode_SLOT.GET_JACKPOT_HISTORY)
                    {
                        StopTimeOut(GameRequestTypesCode_SLOT.GET_JACKPOT_HISTORY);
                        UIHelper.Log("------------GameRequestTypesCode_SLOT.GET_JACKPOT_HISTORY---------------");
                        var data = ZenMessagePack.DeserializeObject<SLOT_ResultData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                        if (OnSlotHuHistory != null)
                        {
                            OnSlotHuHistory(data);
                        }
                    }
                    else if ((int)responseBody["type"].n == (int)GameRequestTypesCode_SLOT.GET_USER_HISTORY)
                    {
                        StopTimeOut(GameRequestTypesCode_SLOT.GET_USER_HISTORY);
                        UIHelper.Log("------------GameRequestTypesCode_SLOT.GET_USER_HISTORY---------------");
                        var data = ZenMessagePack.DeserializeObject<SLOT_ResultData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                        if (OnSlotUserHistory != null)
                        {
                            OnSlotUserHistory(data);
                        }
                    }
                }
                else
                {
                    JSONObject responseBody = ZenMessagePack.DeserializeObject(payLoad);
                    // get list
                    if ((int)responseBody["type"].n == (int)WarpRequestTypeCode.GET_PLAYERS_IN_ROOM)
                    {
                        // The player list is deserialized into UpdatePeerData from the same
                        // payload that was first read as generic JSON to find the type.
                        UpdatePeerData data = ZenMessagePack.DeserializeObject<UpdatePeerData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);

                        StopTimeOut(WarpRequestTypeCode.GET_PLAYERS_IN_ROOM);
                        UIHelper.Log("------------GET_PLAYERS_IN_ROOM---------------");
                        if (OnGetPlayers != null)
                        {
                            OnGetPlayers(data.users);
                        }
                    }
                    //  hỏi chủ bàn có còn người chơi xọc đĩa?
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.UPDATE_SHOULD_PLAY)
                    {
                        // Each owner or pot operation stops the timer named after its
                        // WarpPeerTypeCode member, matching the notifyTypeCode key of the two-code
                        // Send overload.
                        StopTimeOut(WarpPeerTypeCode.UPDATE_SHOULD_PLAY);
                        var result = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                        if (OnShouldPlay != null)
                        {
                            OnShouldPlay(resultCode, result);
                        }
                    }
                    // chủ bàn xọc đĩa trả cược
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.OWNER_RETURN_POT)
                    {
                        StopTimeOut(WarpPeerTypeCode.OWNER_RETURN_POT);
                        if (OnReturnBet != null)
                        {
                            OnReturnBet(resultCode, responseBody);
                        }
                    }
                    // chủ bàn xọc đĩa cược tiền
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.OWNER_BET_POT)
                    {
                        StopTimeOut(WarpPeerTypeCode.OWNER_BET_POT);
                        if (OnOwnerBetPot != null)
                        {
                            OnOwnerBetPot(resultCode, responseBody);
                        }
                    }
                    // chủ bàn xọc đĩa cầm tiền
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.OWNER_SELL_POT)
                    {
                        StopTimeOut(WarpPeerTypeCode.OWNER_SELL_POT);
                        if (OnOwnerSellPot != null)
                        {
                            OnOwnerSellPot(resultCode, responseBody);
                        }
                    }
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.USER_BUY_POT)
                    {
                        StopTimeOut(WarpPeerTypeCode.USER_BUY_POT);
                        if (OnBuyPotDone != null)
                        {
                            OnBuyPotDone(resultCode, responseBody);
                        }
                    }
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.USER_EAT_BET)
                    {
                        StopTimeOut(WarpPeerTypeCode.USER_EAT_BET);
                        if (OnEatPotDone != null)
                        {
                            OnEatPotDone(resultCode, responseBody);
                        }
                    }
                    else if ((int)responseBody["type"].n == (int)WarpPeerTypeCode.UPDATE_BUY_IN)
                    {
                        StopTimeOut(WarpPeerTypeCode.UPDATE_BUY_IN);
                        if (OnUpdateBuyInDone != null)
                        {
                            OnUpdateBuyInDone(resultCode, responseBody);
                        }
                    }
                }
            }


            // xóc đĩa
            else if (resultCode == (int)WarpResponseResultCode.CASINO_GAME_NO_MORE_BET)
            {
                // When no more bets are accepted, the set-bet timer is cleared and, if a xoc dia
                // screen exists, its own toast shows the message.
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                if (XocdiaUIController.Instance != null) XocdiaUIController.Instance.toastMessage.SetText("Hết thời gian đặt cược!", 2);
            }
            // xoc dia
            else if (resultCode == (int)WarpResponseResultCode.CASINO_INVALID_CHIP_MAX_BET)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);

                if (OnInvalidChipMaxBet != null)
                {
                    OnInvalidChipMaxBet();
                }
            }

            // Room Casino Owner Is Disconnected
            else if (resultCode == (int)WarpResponseResultCode.CASINO_OWNER_DISCONNECTED)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);


                if (XocdiaUIController.Instance != null) XocdiaUIController.Instance.toastMessage.SetText("Chủ bàn mất kết nối. Không thể đặt cược!", 2);
            }

            // sm phat hien chu ban khong su dung chip
            else if (resultCode == (int)WarpResponseResultCode.NOT_USER_CHIP)
            {

                StopTimeOut(WarpPeerTypeCode.UPDATE_SHOULD_PLAY);
                if (XocdiaUIController.Instance != null) XocdiaUIController.Instance.toastMessage.SetText("Tiền mang vào bàn không hợp lệ!", 2);

            }

            else if (resultCode == (int)WarpResponseResultCode.CASINO_CANNOT_SET_BET_ON_SAME_CAT)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // Only the BadData type CASINO_CANNOT_SET_BET_AS_ROOM_STARTED produces a toast
                // here; other types only clear the set-bet timer.
                if (data.type == (int)GameResponseResultsCode.CASINO_CANNOT_SET_BET_AS_ROOM_STARTED)
                {
                    UIHelper.Toast("Bạn không thể đặt quá 3 cửa");
                }
            }
            // chan set nut neu tay mo ngat chan hoac chan sai
            else if (resultCode == (int)WarpResponseResultCode.BAD_REQUEST)
            {
                UIHelper.Log("------------BAD_REQUEST---------------");
                // A bad request carries a BadData payload whose type selects which timer to clear
                // and which toast to show. A type not listed shows a generic toast with its number
                // and logs the description.
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // loi BAD_REQUEST
                if (data.type == (int)GameResponseResultsCode.CANNOT_SET_CHICKEN_BET)
                {
                    StopTimeOut(WarpRequestTypeCode.SET_UNREADY);
                    UIHelper.Toast("Đang trong ván chơi, không thể bỏ sẵn sàng");
                }
                else if (data.type == (int)GameResponseResultsCode.CANNOT_SUBMIT_TURN)
                {
                    StopTimeOut(GameNotifyTypesCode_TLMNDL.SUBMIT_TURN);
                    UIHelper.Toast("Đánh bài không hợp lệ");
                    if (OnSubmitFailed != null)
                    {
                        OnSubmitFailed();
                    }
                }
                else if (data.type == (int)GameResponseResultsCode.CANNOT_PASS_TURN)
                {
                    StopTimeOut(GameNotifyTypesCode_TLMNDL.PASS_TURN);
                    UIHelper.Toast("Không thể bỏ lượt");
                }
                else if (data.type == (int)GameResponseResultsCode.CANNOT_START_GAME)
                {
                    StopTimeOut(WarpNotifyTypeCode.START_MATCH);
                    // A failed game start is told apart by its description text: one containing
                    // "enough" reports too few players, any other reports players not ready.
                    if (data.desc.Contains("enough"))
                    {
                        UIHelper.Toast("Chưa đủ người chơi");
                    }
                    else
                    {
                        UIHelper.Toast("Người chơi chưa sẵn sàng");
                    }

                }
                else if (data.type == (int)GameResponseResultsCode.PHOM_CANNOT_PICK_CARD || data.type==(int)GameResponseResultsCode.PHOM_NOT_PICK_CARD)
                {
                    StopTimeOut(GameRequestTypesCode_PHOM.TAKE_CARD);
                    UIHelper.Toast("Không thể ăn được");
                }
                else if (data.type == (int)GameResponseResultsCode.PHOM_NOT_GET_CARD)
                {
                    StopTimeOut(GameRequestTypesCode_PHOM.GET_CARD);
                    UIHelper.Toast("Không thể bốc được");
                }
                else if (data.type == (int)GameResponseResultsCode.PHOM_ATTACH_CARD_TO_SUITE_FAILED)
                {
                    StopTimeOut(GameRequestTypesCode_PHOM.ATTACH_CARD_TO_SUITE);
                    UIHelper.Toast("Không thể gửi được");
                }
                else if (data.type == (int)GameResponseResultsCode.PHOM_SUBMIT_SUITE_FAILS)
                {
                    StopTimeOut(GameRequestTypesCode_PHOM.SUBMIT_SUITE);
                    UIHelper.Toast("Phỏm ko hợp lệ");
                }
                else
                {
                    UIHelper.Log("BAD_REQUEST: (" + data.type + ")" + data.desc,true);
                    UIHelper.Toast("Có lỗi xảy ra, vui lòng thử lại (" + data.type + ")");
                }
            }
            // chan set cuoc
            else if (resultCode == (int)WarpResponseResultCode.ROOM_STARTED)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                UIHelper.Log("------------ROOM_STARTED---------------");
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // loi BAD_REQUEST
                if (data.type == (int)GameResponseResultsCode.CASINO_CANNOT_SET_BET_AS_ROOM_STARTED)
                {
                    StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                    UIHelper.Toast("Hiện tại chưa thể đặt cửa");
                }
            }
            // vuot muc cuoc
            else if (resultCode == (int)WarpResponseResultCode.INVALID_CHIP_MAX_BET)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                UIHelper.Log("------------INVALID_CHIP_MAX_BET---------------");
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                if (data.type == (int)GameResponseResultsCode.CASINO_CANNOT_SET_BET_AS_ROOM_STARTED)
                {
                    StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                    UIHelper.Toast("Không đủ tiền");
                    if (OnInvalidChipMaxBet != null)
                    {
                        OnInvalidChipMaxBet();
                    }
                }

            }
            // duoi muc cuoc
            else if (resultCode == (int)WarpResponseResultCode.INVALID_CHIP_MIN_BET || resultCode == (int)WarpResponseResultCode.INVALID_CHIP)
            {
                StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                UIHelper.Log("------------INVALID_CHIP_MIN_BET | INVALID_CHIP---------------");
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // Both checks below run independently on the same type. CANNOT_START_GAME here
                // means a slot spin failed for lack of money, so OnSlotStartFailed is raised.
                if (data.type == (int)GameResponseResultsCode.CASINO_CANNOT_SET_BET_AS_ROOM_STARTED)
                {
                    StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                    UIHelper.Toast("Không đủ tiền");
                }
                if (data.type == (int)GameResponseResultsCode.CANNOT_START_GAME)
                {
                    StopTimeOut(GameRequestTypesCode_SLOT.START_MATCH);
                    UIHelper.Toast("Không đủ tiền");
                    if(OnSlotStartFailed != null)
                    {
                        OnSlotStartFailed();
                    }
                }
                

            }
            // cai khong du tien
            else if (resultCode == (int)WarpResponseResultCode.OWNER_NOT_ENOUGH_CHIP)
            {
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                UIHelper.Log("------------OWNER_NOT_ENOUGH_CHIP---------------");
                // An owner-not-enough-chip response affects the UI only for the
                // CANNOT_SET_BET_AS_BANKER_NOT_ENOUGH_CHIP type; with any other type the set-bet
                // timer keeps running.
                if (data.type == (int)GameResponseResultsCode.CANNOT_SET_BET_AS_BANKER_NOT_ENOUGH_CHIP)
                {
                    StopTimeOut(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET);
                    UIHelper.Toast("Cái không đủ tiền");

                    if (XocdiaUIController.Instance != null) XocdiaUIController.Instance.toastMessage.SetText("Cái không đủ tiền!", 2);
                }
            }
        }
        // minigame
        else if (requestType == (int)MINIGAME.BAO_CAO || requestType == (int)MINIGAME.LOC_XOAY || requestType == (int)MINIGAME.TAIXIU_NHACAI)
        {
            if (resultCode==(int)WarpResponseResultCode.SUCCESS)
            {
                var data = ZenMessagePack.DeserializeObject<Mini_RootData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                StopTimeOut((MINIGAME)data.type);
                if (OnMinigameResponse != null)
                {
                    OnMinigameResponse(data);
                }
            }
            else if (resultCode == (int)WarpResponseResultCode.INVALID_CHIP_MIN_BET)
            {
                BadData data = ZenMessagePack.DeserializeObject<BadData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);
                // The toast is moved onto the current canvas so it is drawn with the minigame UI.
                Text text = UIHelper.Toast("Không đủ tiền");
                text.gameObject.transform.SetParent(UIHelper.instance.currentCanvas.transform);
                StopTimeOut((MINIGAME)data.type);
            }
            else if (resultCode == (int)WarpResponseResultCode.BAD_REQUEST)
            {
                // On a bad minigame request no payload is read. Listeners get a locally built
                // Mini_RootData with type UNSUBSCRIBE_ROOM and every other field at its default,
                // and no timer is stopped here.
                Mini_RootData data = new Mini_RootData()
                {
                    type = (int)MINIGAME.UNSUBSCRIBE_ROOM,

                };
                if (OnMinigameResponse != null)
                {
                    OnMinigameResponse(data);
                }
                Text error = UIHelper.Toast("Có lỗi xảy ra. Vui lòng thử lại...");
                error.gameObject.transform.SetParent(UIHelper.instance.currentCanvas.transform);

            }
            else
            {
                // Other minigame result codes are only logged, so their timeout keeps running
                // until it fires.
                UIHelper.Log("MINIGAME requestType: " + (MINIGAME_ID)requestType + "    resultCode: " + resultCode,true);
            }
        }

    }

    /// <summary>
    /// Writes one request frame: call type byte, request type byte, 4-byte session id, 4-byte
    /// request id, reserved byte, payload type byte, 4-byte payload length, then the payload. The
    /// three 4-byte fields are reversed to big-endian. The header is 16 bytes, so a 5-byte payload
    /// gives a 21-byte frame.
    /// </summary>
    void SendRequest(int calltype, int requestType, int requestId, long sessionId, int reserved, int payloadType, MemoryStream stream)
    {
        try
        {

            // A frame is written only when the socket reports connected. Otherwise it is dropped
            // without retry, and a timer started by Send still fires after its duration.
            if (WarpChannel.Channel.client_socket != null && WarpChannel.Channel.client_socket.isConnected)
            {
                BinaryWriter bw = new BinaryWriter(new MemoryStream());
                byte[] binaryData = stream.ToArray();
                bw.Write((byte)calltype);
                bw.Write((byte)requestType);
                // The session id is cut to 32 bits before writing, so only its low 32 bits reach
                // the server.
                var sessionIdBytes = BitConverter.GetBytes((int)sessionId).Reverse().ToArray();
                bw.Write(sessionIdBytes);
                var requestIdBytes = BitConverter.GetBytes(requestId).Reverse().ToArray();
                bw.Write(requestIdBytes);
                bw.Write((byte)reserved);
                bw.Write((byte)payloadType);
                var lengthBytes = BitConverter.GetBytes(binaryData.Length).Reverse().ToArray();
                bw.Write(lengthBytes);
                bw.Write(binaryData);
                Byte[] sendBytes = ((MemoryStream)bw.BaseStream).ToArray();
                WarpChannel.Channel.socket_send(sendBytes);
            }
            else
            {
                Debug.Log("Socket write failed with error:  " + WarpChannel.Channel.client_socket.isConnected);
            }
        }
        catch (Exception ex)
        {
            UIHelper.Log("Socket write failed with Exception:  " + ex.Message,true);
        }
    }

    /// <summary>
    /// Frames a request with request id and reserved byte 0, MessagePack content and the current
    /// session id, which is 0 before login and after onLostConnection.
    /// </summary>
    void SendRequest(int requestTypeCode, MemoryStream stream)
    {
        int requestid = 0;
        int reserved = 0;
        if (stream != null)
        {
            SendRequest((int)WarpMessageTypeCode.REQUEST, requestTypeCode, requestid, WarpConfig.session_id, reserved, (int)WarpContentTypeCode.MESSAGE_PACK, stream);
        }
        else
        {
            // A null stream is replaced by a one-entry map, so every request carries a non-empty
            // MessagePack body.
            ZenDictionary data = new ZenDictionary();
            data.Add("z", string.Empty);
            SendRequest((int)WarpMessageTypeCode.REQUEST, requestTypeCode, requestid, WarpConfig.session_id, reserved, (int)WarpContentTypeCode.MESSAGE_PACK, data.ToStream());
        }
    }
    #region Time Out
    /// <summary>
    /// Maps string keys (enum member names) to running timeout coroutines. Send adds entries and
    /// StopTimeOut removes them.
    /// </summary>
    TimeOutHelper timeOutHelper;
    /// <summary>
    /// Waits with WaitForSeconds, which follows Time.timeScale, so a paused or slowed game
    /// stretches every request timeout.
    /// </summary>
    IEnumerator CreateTimeOut(float timeOutDuration, Action onTimeOut)
    {
        yield return new WaitForSeconds(timeOutDuration);
        onTimeOut();
    }
    /// <summary>
    /// Always hides the loading indicator, even when no timer exists for the key. The key is the
    /// value's formatted name, so enum values from different types with the same member name clear
    /// the same timer.
    /// </summary>
    void StopTimeOut(System.Object requestType)
    {
        UIHelper.Loading(false);
        Coroutine coroutine;
        if (timeOutHelper.TryGetValue((String.Format("{0}", requestType)), out coroutine))
        {
            StopCoroutine(coroutine);
            timeOutHelper.Remove(String.Format("{0}", requestType));
        }
    }
    /// <summary>
    /// A negative resultCode marks a notification, which has no result code, so the line is labeled
    /// OnNotify instead of OnRequest.
    /// </summary>
    void PrintDebug(int type, int resultCode, byte[] payLoadBytes)
    {
        try
        {
            string line = string.Empty;
            if (resultCode >= 0)
            {
                line = string.Format("OnRequest resultCode:{0} type:{1}", resultCode, type);
            }
            else
            {
                line = string.Format("OnNotify type:{0}", type);
            }
            UIHelper.Log("---------------" + line);
        }
        catch (Exception ex)
        {
            UIHelper.Log("---------------PrintDebug: " + ex.Message, true);
        }
    }
    #endregion
    /// <summary>
    /// Sends a request, optionally guarded by a timeout keyed by requestTypeCode.ToString(). While
    /// a timer with that key is running, a repeat call is logged and dropped. Without
    /// onTimeOutAction no timer is registered, so such calls are never blocked and never time out.
    /// </summary>
    public void Send(object requestTypeCode, MemoryStream data, Action onTimeOutAction, float timeOutDuration = -1)
    {

        if (timeOutHelper.IsWorking(requestTypeCode.ToString()))
        {
            UIHelper.Log(requestTypeCode.ToString() + " is requesting...", true);
            return;
        }
        if (onTimeOutAction != null)
        {
            // The key is captured so the timeout delegate removes the same entry it was registered
            // under before running the caller's action.
            var key = requestTypeCode;
            // A timeOutDuration of -1 means recieveTimeOut: Send(x, data, onFail) waits 10 s by
            // default, while Send(x, data, onFail, 3f) waits 3 s.
            IEnumerator enumerator = CreateTimeOut(timeOutDuration != -1 ? timeOutDuration : recieveTimeOut, delegate ()
            {

                StopTimeOut(key);
                onTimeOutAction();


            });
            timeOutHelper.Start(requestTypeCode.ToString(), StartCoroutine(enumerator));
        }

        // The boxed code must be an int or an enum backed by int; any other boxed type throws
        // InvalidCastException here, after the timer has already started.
        SendRequest((int)requestTypeCode, data);
    }
    /// <summary>
    /// Sends a frame with requestTypeCode but guards and times it under notifyTypeCode. This lets
    /// several operations that share one request type, such as the UPDATE_PEERS sub-operations,
    /// each have their own timer, cleared by the reply handler that stops the same sub-type key.
    /// </summary>
    public void Send(object requestTypeCode, object notifyTypeCode, MemoryStream data, Action onTimeOutAction, float timeOutDuration = -1)
    {

        if (timeOutHelper.IsWorking(notifyTypeCode.ToString()))
        {
            UIHelper.Log(notifyTypeCode.ToString() + " is requesting..", true);
            return;
        }
        if (onTimeOutAction != null)
        {
            var key = notifyTypeCode;
            IEnumerator enumerator = CreateTimeOut(timeOutDuration != -1 ? timeOutDuration : recieveTimeOut, delegate ()
            {
                StopTimeOut(key);
                onTimeOutAction();
            });
            timeOutHelper.Start(notifyTypeCode.ToString(), StartCoroutine(enumerator));
        }

        SendRequest((int)requestTypeCode, data);
    }

    #region delegate
    /// <summary>
    /// Handler signatures for the events above. Most receive a typed object; the raw byte[] and
    /// JSONObject forms leave parsing to the subscriber.
    /// </summary>
    public delegate void ReconnectedDelegate(int resultCode);
    public delegate void LoginDelegate(byte[] data);
    public delegate void ChatDelegate(RootChatData data);
    public delegate void WorldChatDelegate(RootWorldChat data);
    public delegate void HeadlineDelegate(RootChatData data);
    public delegate void KickUserDelegate(int userId, int reason);
    public delegate void JoinRoomDelegate(Room data);
    public delegate void LeaveRoomDelegate(int userId, int resultCode);
    public delegate void GetRoomInfoDelegate(int requestType, int resultCode, byte[] payLoad);

    public delegate void StartMatchDelegate(byte[] payLoadBytes);
    public delegate void EndMatchDelegate(byte[] payLoadBytes);

    // turn
    public delegate void SetTurnDelegate(TurnData data);
    public delegate void PassTurnDelegate(TurnData data);
    public delegate void SubmitTurnDelegate(TurnData data);
    public delegate void WhiteWinDelegate(TurnData data);//đặt biệt
    public delegate void SetReadyDelegate(TurnData data);
    public delegate void SetUnreadyDelegate(TurnData data);
    public delegate void PassOwnerDelegate(TurnData data);
    public delegate void ChipChangedDelegate(List<UserData> data);
    public delegate void InvalidChipMaxBet();

    // sam game
    public delegate void Dut3BichDelegate(int userId);
    public delegate void Thoi3BichDelegate(int loserId, int winnerId);
    public delegate void SubmitTurnFailedDelegate();
    public delegate void RequestTurnDelegate(TurnData turn);
    public delegate void CancelTurnDelegate(TurnData turn);
    public delegate void RedAlertDelegate(TurnData turn);
    // xoc dia
    public delegate void NotifySetBetDelegate(CasinoTurnData turn);
    public delegate void NotifyUserSetBetDelegate(CasinoTurnData casinoTurn);
    public delegate void NotifyUserClearBetDelegate(CasinoTurnData casinoTurn);
    /// <summary>
    /// The room-state handler gets undecoded bytes plus their content type code, which OnNotify
    /// sets to MessagePack.
    /// </summary>
    public delegate void RoomStateChangedDelegate(byte[] payloads, int payloadType);
    public delegate void GetPlayerDelegate(List<UserData> users);

    public delegate void ShouldPlay(int result, CasinoTurnData data);
    public delegate void ReturnBet(int resultCode, JSONObject data);
    public delegate void OwnerBetPot(int resultCode, JSONObject data);
    public delegate void OwnerSellPot(int resultCode, JSONObject data);
    public delegate void NotifyOwnerSellPot(JSONObject data);
    public delegate void NotifyOwnerReturnBet(JSONObject data);
    public delegate void NotifyShowResult(JSONObject data);
    public delegate void UserBuyPot(int resultCode, JSONObject data);
    public delegate void UserEatPot(int resultCode, JSONObject data);
    public delegate void NotifyUserBuyPot(JSONObject data);
    public delegate void NotifyUserEatPot(JSONObject data);
    public delegate void NotifyOwnerBetPot(JSONObject data);
    public delegate void NotifyOwnerShouldPlay(CasinoTurnData data);

    public delegate void UpdateBuyIn(int code, JSONObject data);
    // mau binh
    public delegate void UserSubmitSuiteDelegate(TurnData data);
    public delegate void UserCancelSubmitSuiteDelegate(TurnData data);
    public delegate void CompareChiDelegate(MAUBINH_Chi data);

    // slot game
    public delegate void SlotStartMatchDelegate(JSONObject data);
    public delegate void SlotHuHistoryDelegate(SLOT_ResultData data);
    public delegate void SlotUserHistoryDelegate(SLOT_ResultData data);
    public delegate void SlotStartFailed();

    // phom
    public delegate void UserGetCardDelegate(PHOM_TurnData turn);
    public delegate void UserTakeCardDelegate(PHOM_TurnData turn);
    public delegate void AttachCardToSuiteDelegate(PHOM_TurnData turn);
    public delegate void PHOM_UserSubmitSuiteDelegate(PHOM_TurnData turn);
    public delegate void CardsChangedDelegate(TurnData turn);
    public delegate void SetSubmitSuiteDelegate(TurnData turn);
    public delegate void SetKeyTurnDelegate(TurnData turn);
    public delegate void CancelKeyTurnDelegate(TurnData turn);
    public delegate void UKDelegate(TurnData turn);
    public delegate void ShowHandDelegate(TurnData turn);

    // lieng
    public delegate void UserRaiseDelegate(TurnData turn);
    public delegate void UserCallDelegate(TurnData turn);
    public delegate void UserFoldDelegate(TurnData turn);
    public delegate void CalculatePotDelegate(TurnData turn);

    public delegate void MinigameResponseDelegate(Mini_RootData data);
    public delegate void MiniRoomChangedDelegate(Mini_RootData data);

    public delegate void NotifyOnChickenBetDelegate(CasinoTurnData turn);

    public delegate void NotifyStreamerOnline(JSONObject data);
    public delegate void NotifyCreateTable(JSONObject data);
    #endregion
    #region api
    /// <summary>
    /// The fields from here on are plain delegate fields, not events, so assigning one replaces the
    /// previous handler. OnResponse and the HTTP coroutines skip a callback that is null, and most
    /// response branches still clear their timeout when it is.
    /// </summary>
    public System.Action<int> onReconnectDone;
    //API
    public System.Action<int> onForgotPasswordDone;
    public System.Action<int, JSONObject> onGetCapchaDone;
    public System.Action<int, JSONObject> onRegisterDone;
    public System.Action<int, JSONObject> onGetVersionConfigureDone;
    public System.Action<int, JSONObject> onGetDealerConfigureDone;
    public System.Action<int, JSONObject> onCheckLocation;

    /// <summary>
    /// Receives the AUTH result code and, on success, the user data whose session id has already
    /// been stored in WarpConfig.
    /// </summary>
    public System.Action<int, RootUserData> onLoginDone;
    public System.Action<int> onSignOutDone;
    public System.Action<int> onChangeStateDone;
    public System.Action<int, RootUserInfo> onGetUserInfoDone;
    public System.Action<int> onUpdateAvatarDone;
    public System.Action<int> onClaimRewardDone;
    public System.Action<int, RootConfig> onGetConfigDone;
    public System.Action<int, RootConFigCreateTable> onGetConfigCreateTable;
    public System.Action<int> onJoinLobbyDone;
    public System.Action<int, RootRoom> onSubscribeLobbyDone; //RootRoom dataResult
    public System.Action<int> onUnsubscribeLobbyDone;
    public System.Action<int> onLeaveLobbyDone;
    public System.Action<int, RootLobby> onListLobbiesDone;

    public System.Action<int, JSONObject> onListRoomDone;
    public System.Action<int, JSONObject> onJoinRoomTypeDone;
    /// <summary>
    /// The history callbacks share request types. OnResponse gives a gold history response to the
    /// first non-null of getHistoryDone, getHistoryExchangeBemDone and getHistorySpendBemDone, so
    /// screens should clear theirs when closing.
    /// </summary>
    public System.Action<int, JSONObject> getHistoryDone;
    public System.Action<int, JSONObject> getHistorySpendBemDone;
    public System.Action<int, JSONObject> getHistoryXuDone;
    public System.Action<int, JSONObject> getHistoryGetXuDone;
    public System.Action<int, JSONObject> getHistoryExchangeBemDone;
    public System.Action<int, Room> onCreateTableDone;
    public System.Action<int, Room> onJoinRoomDone;
    public System.Action<int, RootRoomSlot> onGetRoomsDone;
    public Action<JSONObject> onLoadStreamController;
    public System.Action<int, RootAchievement> onGetUserAchievementDone;
    public System.Action<int> onAddFriendsDone;
    public System.Action<int, RootFriend> onGetFriendsDone;
    public System.Action<int> onSentMessageDone;
    public System.Action<int, RootMessage> onGetMessagesDone;
    public System.Action<int> onChangePasswordDone;
    public System.Action<int> onUpdateUserInfoDone;
    public System.Action<int> onChangeOwnerDone;
    public System.Action<int, RootMessage> onReadMessageDone;

    public System.Action<int> onDeleteMessagesDone;
    public System.Action<int, RootSystemMessage> onGetSystemMessageDone;
    public Action<int, JSONObject> onGetSMSConfig;
    public System.Action<int> onCardTopupDone;
    public System.Action<int, RootTopup> onGetKoinExchangeDone;


    public System.Action<int, RootStat> onGetUserStatDone;
    public System.Action<int, RootAchievement> onGetDailyMissionDone;
    public System.Action<int, Reward> onGetDailyBonusDone;
    public System.Action<int, Reward> onGetAchievementBonusDone;
    public System.Action<int, UserMessageCount> onUserMessageCountDone;

    public Action<int, JSONObject> onGetCurrentDailyLoginDone;
    public Action<int, PromotionConfig> onGetPromotionConfigureDone;
    public System.Action<int> onFeedbackDone;
    public System.Action<int> onIAPTopupDone;
    public System.Action<int> onDeleteFriendDone;
    public System.Action<int, UserData> onConvertGoldToCoinDone;
    public System.Action<int, CashoutData> onCashOutDone;
    /// <summary>
    /// Shared by the by-game, gold and all-level ranking requests.
    /// </summary>
    public System.Action<int, RootTopUser> onTopUserDone;
    public System.Action<int, RootCashoutHistory> onCashoutHistoryDone;

    public System.Action<int, RootCashout> onRewardListDone;
    public System.Action<int, RootGame> onListGameDone;
    public System.Action<int> onSubGameDone;
    public System.Action<int> onUnsubGameDone;
    /// <summary>
    /// Receives the status, the deserialized data and the raw payload bytes of the same response.
    /// </summary>
    public System.Action<int, TaiXiuData, byte[]> onTaiXiuRequestDone;

    public System.Action<int, UserData> onTransferGoldDone;
    public System.Action<int> onGiftCodeDone;
    public System.Action<int, RootCardProvider> onCardProviderConfigDone;
    public Action<int, JSONObject> onGetStreamerDone;
    public Action<int, JSONObject> updateSecondPassDone;
    public Action<int, JSONObject> tranferSecondGold;
    public Action<int, JSONObject> unlockBuyScondePassDone;
    public Action<int, JSONObject> onLoadVideoLiveDone;

    // Global notify in Lobby
    public System.Action<SlotJacpot> onActionsInLobbyDone;
    public System.Action<TaiXiuData> onTaiXiuNotifyDone;
    public Action<SystemMessage> onNewHeadLine;
    #endregion
}
