/*
 * Builds and sends client requests to the game server over the shared connection
 * TemplateWarpClient._wc. Most request methods turn their request object into JSON with Unity's
 * JsonUtility, pack that JSON as one MessagePack string in a new MemoryStream, and pass it to Send
 * with a WarpRequestTypeCode and a callback that in most methods only logs an error. Login takes
 * two calls: login fills the request, stores it in the static lRData and marks the connection
 * CONNECTING, and then onLogin(true) sends it as AUTH. signOut sends SIGNOUT and then clears
 * session and channel state and closes the socket.
 */
using MsgPack;
using MsgPack.Serialization;
using System.IO;
using UnityEngine;

public static class TemplateWarpRequestBuilder
{
	/// <summary>
	/// Set by login and read by onLogin, so onLogin sends the request that login stored most
	/// recently. onLogin relies on login having run before it.
	/// </summary>
	public static loginRequest lRData;

	/// <summary>
	/// The JSON is packed as a MessagePack string rather than as a map, so the server gets the JSON
	/// text as one string value and must parse it after unpacking. Each call makes a new stream and
	/// returns it as written, without rewinding it. Callers pass it straight to Send and keep no
	/// other reference to it.
	/// </summary>
	public static MemoryStream buildParamsRequest(string message)
	{
		MemoryStream memoryStream = new MemoryStream();
		MessagePackSerializer<string> messagePackSerializer = MessagePackSerializer.Get<string>();
		messagePackSerializer.Pack(memoryStream, message);
		return memoryStream;
	}

	/// <summary>
	/// Packs the same way as buildParamsRequest, using the fixed text {}, so requests without
	/// parameters still carry an empty JSON object. Under MessagePack's fixstr form for a
	/// two-character string, this is three bytes: one header byte followed by the two characters.
	/// </summary>
	public static MemoryStream buildNonParamsRequest()
	{
		var	message = "{}";
		MemoryStream memoryStream = new MemoryStream();
		MessagePackSerializer<string> messagePackSerializer = MessagePackSerializer.Get<string>();
		messagePackSerializer.Pack(memoryStream, message);
		return memoryStream;
	}

	/// <summary>
	/// Nothing is sent when flag is false. When it is true, the request stored by the last login
	/// call is serialized and sent as AUTH. Unlike the other requests here, its callback gives the
	/// user feedback: it shows a toast message and turns off the loading indicator instead of only
	/// logging.
	/// </summary>
	public static void onLogin(bool flag)
	{
		if (flag)
		{
			string message = JsonUtility.ToJson(lRData);
			TemplateWarpClient._wc.Send(WarpRequestTypeCode.AUTH, buildParamsRequest(message), delegate
			{
				UIHelper.Toast("Kết nối server thất bại, vui lòng thử lại..");
				UIHelper.Loading(false);
			});
		}
	}

	/// <summary>
	/// Sends nothing itself. It prepares the login request and moves the connection to CONNECTING
	/// with timeToConnecting reset to 0, and the AUTH send is left to onLogin(true). The loginType
	/// argument and the version, platform, device, provider, referral and API key fields overwrite
	/// whatever the caller put in lData. Their values are read from Global._G and InitializeAPI at
	/// the moment of the call.
	/// </summary>
	public static void login(loginRequest lData, int loginType)
	{
		TemplateWarpClient._wc.connectionState = WARPConnectionState.CONNECTING;
		TemplateWarpClient._wc.timeToConnecting = 0;
		lData.loginType = loginType;
		lData.client_version = Global._G.clientVersion;
		lData.platform = Global._G.platform;
		lData.os_version = Global._G.osVersion;
		lData.model = Global._G.model;
		lData.device_uuid = Global._G.deviceId;
		lData.provider_code = Global._G.providerCode;
		lData.refcode = Global._G.refCode;
		lData.apiKey = InitializeAPI.api_key;
		// A later login call replaces this, so only the latest prepared request is kept for
		// onLogin.
		lRData = lData;
	}

	public static void signOut()
	{
		// Send is called first, while the channel is still open. The resets below do not wait for
		// any reply from the server.
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.SIGNOUT, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
		// Setting the session id to 0, the pending keep-alive count to 0 and the kicked-out flag
		// to false means a later login starts from cleared values instead of those left by this
		// session.
		WarpConfig.session_id = 0;
		TemplateWarpClient._wc.countPendingKeepAlives = 0;
		WarpChannel.Channel.isConnected = false;
		TemplateWarpClient._wc.getKickedOut = false;
		TemplateWarpClient._wc.connectionState = WARPConnectionState.DISCONNECTED;
		// The socket is closed last, after the connection state has already been set to
		// DISCONNECTED and the channel marked not connected.
		WarpChannel.Channel.socket_close();
	}

	public static void getUserInfo(userRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_USER_INFO, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void updateAvatar(avaRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UPDATE_AVATAR, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void claimReward(claimRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CLAIM_REWARD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getConfig(configRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_CONFIG, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Takes a stream that is already packed instead of a request object, so the caller builds the
	/// payload, for example with buildParamsRequest. getHistoryXu below works the same way but
	/// sends the GET_HISTORY_KOIN code.
	/// </summary>
	public static void getHistoryGold(MemoryStream _params)
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_HISTORY_GOLD, _params, delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getHistoryXu(MemoryStream _params)
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_HISTORY_KOIN, _params, delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void joinLobby(lobbyRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.JOIN_LOBBY, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void subscribeLobby(lobbyRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.SUBSCRIBE_LOBBY, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void unsubscribeLobby(lobbyRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UNSUBSCRIBE_LOBBY, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Also writes the JSON payload to the Unity log before sending. addFriends does the same.
	/// </summary>
	public static void leaveLobby(lobbyRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		Debug.Log(message);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.LEAVE_LOBBY, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Takes a gameRequest rather than the lobbyRequest used by the other lobby calls above.
	/// </summary>
	public static void listLobbies(gameRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.LIST_LOBBIES, buildParamsRequest(message), delegate
		{
			Debug.LogError("listLobbies is Timeout");
		});
	}

	public static void joinRoom(joinRoomRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.JOIN_ROOM, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Uses the same lobbyRequest shape as joinLobby and leaveLobby, so one request object can be
	/// reused across these calls.
	/// </summary>
	public static void getRooms(lobbyRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_ROOMS, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Sent with the default {"z":""} payload and no timeout delegate, so a lost keep-alive produces no log here.
	/// </summary>
	public static void sendKeepAlive()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.SEND_KEEP_ALIVE, null, null);
	}

	public static void changeState(changeStateRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UPDATE_STATE, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// No request object is needed, so the empty JSON object from buildNonParamsRequest is sent.
	/// getFriends, getSMSConfig and the other methods without parameters below do the same, except
	/// the two that pass null.
	/// </summary>
	public static void getUserAchievement()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_USER_ACHIEVEMENT, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void addFriends(friendRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		Debug.Log(message);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.ADD_FRIENDS, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getFriends()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_FRIENDS, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void sendMessage(sendMessageRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.SEND_MESSAGE, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getMessages(getMessageRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_MESSAGES, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void changePassword(changepassRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CHANGE_PASS, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void updateUserInfo(updateinfoRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UPDATE_INFO, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void readMessage(messageRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.READ_MESSAGE, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void deleteMessages(deleteMessRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.DELETE_MESSAGES, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Reuses configRequest, the same request type as getConfig, but sends the GET_SYSTEM_MESSAGE
	/// code.
	/// </summary>
	public static void getSystemMessage(configRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_SYSTEM_MESSAGE, buildParamsRequest(message), delegate
		{
			Debug.LogError("getSystemMessage is Timeout");
		});
	}

	public static void getSMSConfig()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_SMS_CONFIG, buildNonParamsRequest(), delegate
		{
			Debug.LogError("getSMSConfig is Timeout");
		});
	}

	public static void cardTopup(topupRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CARD_TOPUP, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getKoinExchange()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_KOIN_EXCHANGE, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Takes the same userRequest type as getUserInfo and getUserStat; only the request code
	/// differs.
	/// </summary>
	public static void changeOwner(userRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CHANGE_OWNER, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getTopLevelByGame(getTopRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.TOP_LEVEL_BY_GAME, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getUserStat(userRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_USER_STAT, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getDailyMission()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_DAILY_MISSION, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// The method name says daily quest, but the code sent is GET_DAILY_BONUS.
	/// </summary>
	public static void claimDailyQuestBonus(idRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_DAILY_BONUS, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void claimAchievementBonus(idRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_ACHIEVEMENT_BONUS, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getUserMessageCount()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_USER_MESSAGE_COUNT, buildNonParamsRequest(), delegate
		{
			Debug.LogError("getUserMessageCount is Timeout");
		});
	}

	public static void getCurrentDailyLogin()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CURRENT_DAILY_LOGIN, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getPromotionConfigure()
	{
		// Passes null instead of the packed empty object that buildNonParamsRequest gives other
		// requests without parameters. getListGame does the same.
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.PROMOTION_CONFIGURE, null, delegate
		{
			Debug.LogError("getPromotionConfigure is Timeout");
		});
	}

	public static void feedback(feedbackRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.FEEDBACK, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void iapTopup(iapRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.IAP_TOPUP, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void deleteFriend(friendRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.DELETE_FRIEND, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getTopLevel()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_TOP_ALLLEVEL, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// convertGoldToCoin, transferGold and donateTransferGold all take a transferRequest. They
	/// differ only in the request code, here GOLD_TO_KOIN.
	/// </summary>
	public static void convertGoldToCoin(transferRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GOLD_TO_KOIN, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void cashOut(cashoutRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CASHOUT, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getTopGold(idRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.TOP_GOLD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getCashoutHistory()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CASHOUT_HISTORY, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getListReward()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.REWARD_LIST, buildNonParamsRequest(), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getListGame()
	{
		// Second of the two requests that pass a null stream rather than buildNonParamsRequest().
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.LIST_GAMES, null, delegate
		{
			Debug.LogError("get list game is Timeout");
		});
	}

	public static void getSubGame(gameRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.SUBSCRIBE_GAME, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getUnsubGame(gameRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UNSUBSCRIBE_GAME, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void taiXiuRequest(taixiuRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.TAI_XIU, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void transferGold(transferRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.TRANSFER_GOLD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Uses the same DONATE_STREAMER code as onDonateStreamer, but sends a transferRequest instead
	/// of a donateRequest.
	/// </summary>
	public static void donateTransferGold(transferRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.DONATE_STREAMER, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void enterGiftCode(giftCodeRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GIFT_CODE, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getCardProviderConfig()
	{
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_CARD_PROVIDER_CONFIG, buildNonParamsRequest(), delegate
		{
			Debug.LogError("getCardProviderConfig Timeout");
		});
	}

	public static void upDateSecondPass(secondPassRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.USER_PROFILE_UPDATE_SECOND_PASSWORD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Serializes a TranferSecondGoldRequest and sends it with the TRANSFER_SECOND_GOLD code.
	/// </summary>
	public static void tranferSecondGold(TranferSecondGoldRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.TRANSFER_SECOND_GOLD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void unlockPassSecond(UnlockPassSecond _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.UNLOCK_BY_SECOND_PASSWORD, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getStreamerByGame(getStreamerRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.GET_STREAMER_BY_GAME, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void createTable(createTableRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.CREATE_ROOM, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	public static void getListRoom(listRoomRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.LIST_ROOM, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}

	/// <summary>
	/// Chooses the request code from global state at call time. Example: with Global._G.lobbyName
	/// equal to "TAIXIU_LIVE" and a user who is not a mod, JOIN_ROOM is sent. A mod in that lobby,
	/// or any user in any other lobby, gets JOIN_ROOMTYPE.
	/// </summary>
	public static void joinRoomType(joinRoomTypeRequest _params)
	{
		// Serialized once before the branch, so both codes carry the same payload.
		var message = JsonUtility.ToJson(_params);
		if (Global._G.lobbyName == "TAIXIU_LIVE" && !Global._G.user.isMod)
		{
			TemplateWarpClient._wc.Send(WarpRequestTypeCode.JOIN_ROOM, buildParamsRequest(message), delegate
			{
				Debug.LogError("Timeout");
			});
		}
		else
		{
			TemplateWarpClient._wc.Send(WarpRequestTypeCode.JOIN_ROOMTYPE, buildParamsRequest(message), delegate
			{
				Debug.LogError("Timeout");
			});
		}
	}

	// update link stream
	public static void onUpdateLinkStream(sendStreamLinkTypeRequest _params)
	{
		// Sends the request with the ROOMTYPE_UPDATE_STREAM_URL code and no other handling.
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.ROOMTYPE_UPDATE_STREAM_URL, buildParamsRequest(message), delegate
			{
				Debug.LogError("Timeout");
			});
	}

	/// <summary>
	/// Shares the DONATE_STREAMER code with donateTransferGold. The two differ only in the request
	/// type that is serialized.
	/// </summary>
	public static void onDonateStreamer(donateRequest _params)
	{
		var message = JsonUtility.ToJson(_params);
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.DONATE_STREAMER, buildParamsRequest(message), delegate
		{
			Debug.LogError("Timeout");
		});
	}
}
