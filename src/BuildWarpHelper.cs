/*
 * Turns each chat and table call into one payload serialized with JsonUtility, wraps it with
 * TemplateWarpRequestBuilder, and hands it to TemplateWarpClient._wc together with a timer key and
 * a timeout callback. Send and Game are the two funnels: each public method picks a request code,
 * a key and only the fields it needs, leaving the rest at their defaults.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds and sends the chat and table requests. Table actions go out as UPDATE_PEERS with the
/// action's code in "type"; the timer of each is keyed on the reply or notification that ends it.
/// </summary>
public static class BuildWarpHelper
{
	[Serializable]
	private class RoomRequest
	{
		public int room_id;
	}

	[Serializable]
	private class ChatRequest
	{
		public int room_id;
		public string message;
		public int type;
		public string data;
	}

	[Serializable]
	private class GameRequest
	{
		/// <summary>
		/// JsonUtility writes every public field, so fields an action leaves unused still go out as
		/// 0 or false.
		/// </summary>
		public int type;
		public int pot;
		public long value;
		public bool shouldPlay;
	}

	/// <summary>
	/// A timeout of -1 is passed through unchanged when the caller gives none; only the two chat
	/// sends set one, 2 seconds.
	/// </summary>
	private static void Send(object request, object timerKey, object payload, Action onTimeout, float timeout = -1)
	{
		TemplateWarpClient._wc.Send(request, timerKey, TemplateWarpRequestBuilder.buildParamsRequest(JsonUtility.ToJson(payload)), onTimeout, timeout);
	}

	private static void Game(object timerKey, int type, Action onTimeout, int pot = 0, long value = 0, bool shouldPlay = false)
	{
		// For example, CASINO_SetBet(2, 500) sends UPDATE_PEERS with type USER_SET_BET, pot 2,
		// value 500 and shouldPlay false, and its timer is keyed on NOTIFY_USER_SET_BET.
		Send(WarpRequestTypeCode.UPDATE_PEERS, timerKey, new GameRequest { type = type, pot = pot, value = value, shouldPlay = shouldPlay }, onTimeout);
	}

	public static void GetRoomInfo(Room room, Action onTimeout)
	{
		// Only the room's id goes out, read from room.room.id.
		Send(WarpRequestTypeCode.GET_ROOM_INFO, WarpRequestTypeCode.GET_ROOM_INFO, new RoomRequest { room_id = room.room.id }, onTimeout);
	}

	public static void LeaveRoom(Action onTimeout)
	{
		// Leaving carries no parameters and goes through the client's other Send overload, which
		// takes no timer key.
		TemplateWarpClient._wc.Send(WarpRequestTypeCode.LEAVE_ROOM, TemplateWarpRequestBuilder.buildNonParamsRequest(), onTimeout);
	}

	// Nothing answers a chat request but the chat notification, so the timer only paces the sends.
	public static void SendChat(int roomId, string message, int type, string data, Action onTimeout)
	{
		Send(WarpRequestTypeCode.CHAT, WarpRequestTypeCode.CHAT, new ChatRequest { room_id = roomId, message = message, type = type, data = data }, onTimeout, 2f);
	}

	public static void SendChat(string message, Action onTimeout)
	{
		// The global chat fills only message; room_id and type stay 0 and data is never set.
		Send(WarpRequestTypeCode.GLOBAL_CHAT, WarpRequestTypeCode.GLOBAL_CHAT, new ChatRequest { message = message }, onTimeout, 2f);
	}

	public static void CASINO_SetBet(int pot, long bet, Action onTimeout)
	{
		Game(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_SET_BET, (int)GameRequestTypesCode_XOCDIA.USER_SET_BET, onTimeout, pot, bet);
	}

	public static void CASINO_ClearBet(Action onTimeout)
	{
		Game(GameNotifyTypesCode_XOCDIA.NOTIFY_USER_CLEAR_BET, (int)GameRequestTypesCode_XOCDIA.USER_CLEAR_BET, onTimeout);
	}

	public static void CASINO_ShouldPlay(bool shouldPlay, long buyIn, Action onTimeout)
	{
		// buyIn travels in the value field alongside the flag.
		Game(WarpPeerTypeCode.UPDATE_SHOULD_PLAY, (int)WarpPeerTypeCode.UPDATE_SHOULD_PLAY, onTimeout, 0, buyIn, shouldPlay);
	}

	public static void CASINO_UpdateBuyIn(long value, Action onTimeout)
	{
		Game(WarpPeerTypeCode.UPDATE_BUY_IN, (int)WarpPeerTypeCode.UPDATE_BUY_IN, onTimeout, 0, value);
	}

	public static void CASINO_OwnerSellPot(int pot, Action onTimeout)
	{
		Game(WarpPeerTypeCode.OWNER_SELL_POT, (int)WarpPeerTypeCode.OWNER_SELL_POT, onTimeout, pot);
	}

	public static void CASINO_UserBuyPot(int pot, long value, Action onTimeout)
	{
		Game(WarpPeerTypeCode.USER_BUY_POT, (int)WarpPeerTypeCode.USER_BUY_POT, onTimeout, pot, value);
	}

	public static void CASINO_UserEatPot(int pot, long value, Action onTimeout)
	{
		Game(WarpPeerTypeCode.USER_EAT_BET, (int)WarpPeerTypeCode.USER_EAT_BET, onTimeout, pot, value);
	}

	public static void CASINO_ReturnForecast(int pot, Action onTimeout)
	{
		Game(WarpPeerTypeCode.OWNER_RETURN_POT, (int)WarpPeerTypeCode.OWNER_RETURN_POT, onTimeout, pot);
	}

	public static void CASINO_OwnerBetPot(int pot, long value, Action onTimeout)
	{
		Game(WarpPeerTypeCode.OWNER_BET_POT, (int)WarpPeerTypeCode.OWNER_BET_POT, onTimeout, pot, value);
	}

	public static void CASINO_GetPlayerInRoom(Action onTimeout)
	{
		// The player list request also goes out as UPDATE_PEERS, with its timer keyed on its own
		// request code.
		Game(WarpRequestTypeCode.GET_PLAYERS_IN_ROOM, (int)WarpRequestTypeCode.GET_PLAYERS_IN_ROOM, onTimeout);
	}

	public static void SLOT_GetSlotHistory(Action onTimeout)
	{
		// The slot history request follows the same pattern, keyed on GET_JACKPOT_HISTORY itself.
		Game(GameRequestTypesCode_SLOT.GET_JACKPOT_HISTORY, (int)GameRequestTypesCode_SLOT.GET_JACKPOT_HISTORY, onTimeout);
	}
}
