/*
 * Base manager for casino rooms; it connects the shared network client's events to handlers.
 * `AddListener` and `RemoveListener` must subscribe and unsubscribe the same handlers in pairs.
 * Leaving a scene unsubscribes them before the next scene loads. Most handlers are empty virtual
 * hooks for game-specific subclasses. The base class only keeps the local user's available amount
 * in step with bets and match results. Actions queued on `ExecuteOnMainThread` run during
 * `FixedUpdate`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CasinoGameManager : GameManager
{
	/// <summary>
	/// Drained on `FixedUpdate`, so queued actions run inside Unity's update loop.
	/// </summary>
	public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

	private static Action roomInfoTimeout;

	public override void Start()
	{
		base.Start();
	}

	private void FixedUpdate()
	{
		// The count is checked again after each action, so actions queued during the drain run in
		// the same pass.
		while (ExecuteOnMainThread.Count > 0)
		{
			ExecuteOnMainThread.Dequeue()();
		}
	}

	public override void OnGotoScene(string _sceneName)
	{
		if (XocdiaUIController.Instance != null)
		{
			XocdiaUIController.Instance.OnLeaveScene();
		}
		RemoveListener();
		// Kills every tween except those with the minigame tween id, so those survive the scene
		// change.
		DOTween.KillAll(false, Minigame.MinigameTweenId);
		SceneManager.LoadScene(_sceneName);
	}

	public override void AddListener()
	{
		TemplateWarpClient._wc.OnGetRoomInfo += _wc_OnGetRoomInfo;
		TemplateWarpClient._wc.OnStartMatch += _wc_OnStartMatch;
		TemplateWarpClient._wc.OnEndMatch += _wc_OnEndMatch;
		TemplateWarpClient._wc.OnSetBet += _wc_OnSetBet;
		TemplateWarpClient._wc.OnClearBet += _wc_OnClearBet;
		TemplateWarpClient._wc.OnRoomStateChanged += _wc_OnRoomStateChanged;
		TemplateWarpClient._wc.OnLeaveRoom += _wc_OnLeaveRoom;
		TemplateWarpClient._wc.OnKickUser += _wc_OnKickUser;
		TemplateWarpClient._wc.OnGetPlayers += _wc_OnGetPlayers;
		TemplateWarpClient._wc.OnReconnected += _wc_OnReconnected;
		TemplateWarpClient._wc.OnJoinRoom += _wc_OnNotifyJoinRoom;
		TemplateWarpClient._wc.OnChat += _wc_OnChat;
		TemplateWarpClient._wc.OnWorldChat += _wc_OnWorldChat;
		TemplateWarpClient._wc.OnHeadline += _wc_OnHeadline;
	}

	public override void RemoveListener()
	{
		TemplateWarpClient._wc.OnGetRoomInfo -= _wc_OnGetRoomInfo;
		TemplateWarpClient._wc.OnStartMatch -= _wc_OnStartMatch;
		TemplateWarpClient._wc.OnEndMatch -= _wc_OnEndMatch;
		TemplateWarpClient._wc.OnSetBet -= _wc_OnSetBet;
		TemplateWarpClient._wc.OnClearBet -= _wc_OnClearBet;
		TemplateWarpClient._wc.OnRoomStateChanged -= _wc_OnRoomStateChanged;
		TemplateWarpClient._wc.OnLeaveRoom -= _wc_OnLeaveRoom;
		TemplateWarpClient._wc.OnKickUser -= _wc_OnKickUser;
		TemplateWarpClient._wc.OnGetPlayers -= _wc_OnGetPlayers;
		TemplateWarpClient._wc.OnReconnected -= _wc_OnReconnected;
		TemplateWarpClient._wc.OnJoinRoom -= _wc_OnNotifyJoinRoom;
		TemplateWarpClient._wc.OnChat -= _wc_OnChat;
		TemplateWarpClient._wc.OnWorldChat -= _wc_OnWorldChat;
		TemplateWarpClient._wc.OnHeadline -= _wc_OnHeadline;
	}

	private void _wc_OnReconnected(int resultCode)
	{
		// Result code 4 is passed on as a lost connection, and room info is not requested.
		if (resultCode == 4)
		{
			UIHelper.Log("CardGameManager  Instance_OnReconnected  resultCode:" + resultCode, true);
			TemplateWarpClient._wc.onLostConnection(4);
			return;
		}
		if (Global._G.currentRoom != null)
		{
			Room room = Global._G.currentRoom;
			// The timeout callback is created once and kept in a static field, so repeated
			// reconnects reuse it.
			if (roomInfoTimeout == null)
			{
				roomInfoTimeout = delegate
				{
					UIHelper.Log("GetRoomInfo is time out.", true);
				};
			}
			// Asks the server for the current room's state again after a reconnect.
			BuildWarpHelper.GetRoomInfo(room, roomInfoTimeout);
		}
		else
		{
			UIHelper.Log("Instance_OnReconnected: You have left this room.", true);
		}
	}

	public virtual void _wc_OnNotifyJoinRoom(Room data)
	{
	}

	public virtual void _wc_OnLeaveRoom(int userId, int resultCode)
	{
	}

	public virtual void _wc_OnGetPlayers(List<UserData> users)
	{
	}

	public virtual void _wc_OnGetRoomInfo(int requestType, int resultCode, byte[] payLoad)
	{
		UIHelper.Log(GetType().Name + " _wc_OnGetRoomInfo", false);
	}

	private void _wc_OnStartMatch(byte[] payLoadBytes)
	{
		UIHelper.Log(GetType().Name + " _wc_OnStartMatch", false);
	}

	public virtual void _wc_OnRoomStateChanged(byte[] payloads, int payloadType)
	{
	}

	public virtual void _wc_OnClearBet(CasinoTurnData data)
	{
	}

	public virtual void _wc_OnSetBet(CasinoTurnData casinoTurn)
	{
		// Only a bet placed by the local user changes that user's available amount.
		if (Global._G.user.id == casinoTurn.user.id)
		{
			Global._G.user.avaiableAmount = casinoTurn.user.avaiableAmount;
		}
	}

	public void _wc_OnHeadline(RootChatData data)
	{
	}

	public void _wc_OnWorldChat(RootWorldChat data)
	{
	}

	public virtual void _wc_OnChat(RootChatData data)
	{
	}

	public virtual void _wc_OnEndMatch(byte[] payLoadBytes)
	{
		UIHelper.Log(GetType().Name + " _wc_OnEndMatch", false);
		// The payload is MessagePack; the user's `gold` from the result becomes the new available
		// amount.
		CasinoTurnData casinoTurnData = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
		Global._G.user.avaiableAmount = casinoTurnData.user.gold;
	}

	public virtual void _wc_OnKickUser(int userId, int reason)
	{
	}
}
