/*
 * Turns warp-client events for a Tài Xỉu room into calls on TaiXiuUIController. Server payloads
 * are decoded from MessagePack into CasinoTurnData and routed to the matching UI actions.
 * Room-state changes set the status text, shake animation, timer and result reveal. End of match
 * starts a coroutine that plays the chip movements in three steps, two seconds apart. Room info
 * also starts the stream video, using a URL taken from the room type's nested config JSON.
 */
using DG.Tweening;
using MsgPack;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TaiXiuGameManager : CasinoGameManager
{
    /// <summary>
    /// Adds two game-specific events on top of the base set. RemoveListener must detach the same
    /// pair; a new delegate with the same target and method compares equal, so it does.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        TemplateWarpClient._wc.OnNotifyOwnerReturnBet += new TemplateWarpClient.NotifyOwnerReturnBet(this._wc_OnNotifyOwnerReturnBet);
        TemplateWarpClient._wc.OnInvalidChipMaxBet += new TemplateWarpClient.InvalidChipMaxBet(this._wc_OnInvalidChipMaxBet);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        TemplateWarpClient._wc.OnNotifyOwnerReturnBet -= new TemplateWarpClient.NotifyOwnerReturnBet(this._wc_OnNotifyOwnerReturnBet);
        TemplateWarpClient._wc.OnInvalidChipMaxBet -= new TemplateWarpClient.InvalidChipMaxBet(this._wc_OnInvalidChipMaxBet);
    }
    
    /// <summary>
    /// Shown when the server rejects a bet above the maximum.
    /// </summary>
    public void _wc_OnInvalidChipMaxBet()
    {
        TaiXiuUIController.Instance.toastMessage.SetText("Không được đặt quá cược tối đa!", 2);
    }

    public override void _wc_OnNotifyJoinRoom(Room data)
    {
        base._wc_OnNotifyJoinRoom(data);
        TaiXiuUIController.Instance.OnNotifyJoinRoom(data);
    }

    public void _wc_OnNotifyOwnerReturnBet(JSONObject data)
    {
        TaiXiuUIController.Instance.OnNotifyOwnerReturnBet(data);
    }

    public override void _wc_OnEndMatch(byte[] payLoadBytes)
    {
        base._wc_OnEndMatch(payLoadBytes);
        // The timer and per-user bet totals are cleared first. History and the chip animation
        // follow only when the payload carries a vi result.
        TaiXiuUIController.SetTime(0);
        TaiXiuUIController.Instance.ResetTotalUserBet();

        CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
        if (casinoTurn != null && casinoTurn.vi != null)
        {
            TaiXiuUIController.AddHistory(casinoTurn.vi);
            TaiXiuUIController.Instance.UpdateHistory();
            StartCoroutine(EndedMatch(casinoTurn));
        }

    }

    /// <summary>
    /// The config field holds JSON encoded as a string. Trimming the outer quotes and removing
    /// backslashes unescapes it so it can be parsed a second time. video_url_rtmp is then read,
    /// with its quotes stripped.
    /// </summary>
    public static void onLoadStreamVideo(JSONObject roomData)
    {
        JSONObject room = roomData["room"];
        char[] charToTrim = { '\"' };

        JSONObject roomType = room["roomType"]["roomType"];

        JSONObject config = roomType["config"];
        string configFormat = config.ToString().Trim(charToTrim);
        configFormat = configFormat.Replace("\\", string.Empty);
        JSONObject configJson = new JSONObject(configFormat);
        string url = configJson["video_url_rtmp"].ToString().Trim(charToTrim);

        TaiXiuUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path = url;
        TaiXiuUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().gameObject.SetActive(true);

        TaiXiuUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path = url;

        // Playback starts only when a non-empty path was found.
        if (TaiXiuUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length > 0)
        {
            TaiXiuUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Play();
        }
    }

    /// <summary>
    /// Timeline: room data updates at once. After 2 s, chips move to the host and result markers
    /// appear. After 2 s more, the host pays chips into winning pots. After a final 2 s, player
    /// effects, sounds and balances update.
    /// </summary>
    IEnumerator EndedMatch(CasinoTurnData data)
    {
        TaiXiuUIController.UpdateRoomData(data);

        #region Add chip to host

        float delay = 2f;
        yield return new WaitForSeconds(delay);

        // take all chip to host
        TaiXiuUIController.Instance.TakeChipToHost(new int[] { data.vi.mainPot, data.vi.smallPot });
        // One result marker is set for the main pot, then one for each entry in smallPots.
        TaiXiuUIController.SetResult(new []{data.vi.mainPot}); 
        for (int i = 0; i <  data.vi.smallPots.Count; i++)
        {
            TaiXiuUIController.SetResult(new[] { data.vi.smallPots[i] }); 
        }

        yield return new WaitForSeconds(delay);
        
        // if host win, add chip to pot or not; get data to host ui
        if (data.mainPot != 0)
        {
            List<int> toChips = Ultility.ConvertBet2Chip(data.mainPot, Global._G.currentRoom.room.chipType);
            TaiXiuUIController.Instance.AddChipFromHost(data.vi.mainPot, toChips, false);
        }
        if (data.smallPot != 0)
        {
            List<int> toChips = Ultility.ConvertBet2Chip(data.smallPot, Global._G.currentRoom.room.chipType);
            TaiXiuUIController.Instance.AddChipFromHost(data.vi.smallPot, toChips, false);
        }

        #region user win = add chip to user

        #region main pot

        if (data.user != null && data.user.properties != null)
        {
            #region main pot
            // Any main-pot id other than 1 is treated as pot 2. The user's own stake on the
            // winning pot is drawn from the host with the flag set to true.
            if (data.vi.mainPot == 1)
            {
                List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_1, Global._G.currentRoom.room.chipType);
                TaiXiuUIController.Instance.AddChipFromHost(1, toChips, true);
            }
            else
            {
                List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_2, Global._G.currentRoom.room.chipType);
                TaiXiuUIController.Instance.AddChipFromHost(2, toChips, true);
            }
            #endregion

            #region small pot
            // Small-pot ids 3 to 9 map to pot_bet_3 through pot_bet_9; any other id adds no chips
            // for the user.
            switch (data.vi.smallPot)
            {
                case 3:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_3, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(3, toChips, true);
                        break;
                    }
                case 4:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_4, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(4, toChips, true);
                        break;
                    }
                case 5:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_5, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(5, toChips, true);
                        break;
                    }
                case 6:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_6, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(6, toChips, true);
                        break;
                    }
                case 7:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_7, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(7, toChips, true);
                        break;
                    }
                case 8:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_8, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(8, toChips, true);
                        break;
                    }
                case 9:
                    {
                        List<int> toChips = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_9, Global._G.currentRoom.room.chipType);
                        TaiXiuUIController.Instance.AddChipFromHost(9, toChips, true);
                        break;
                    }
            }
            #endregion
        }
        #endregion
        #endregion

        #endregion

        #region add chip to player

        yield return new WaitForSeconds(delay);

        // take all chip from pot to winner
        if (data.user != null)
        {
            _PlayerScript user = TaiXiuUIController.GetUser();
            if (user != null)
            {
                // The win or lose effect and sound play only for a non-zero change, but
                // SetChipChange is called even when it is zero.
                if (data.user.chipChange != 0)
                {
                    user.SetEffect(data.user.chipChange > 0 ? "Thắng" : "Thua", true, data.user.chipChange > 0);
                    if (data.user.chipChange > 0)
                    {
                        SoundManager.instance.Play(AudioList.win);
                    }
                    else
                    {
                        SoundManager.instance.Play(AudioList.lost);
                    }
                }
                user.SetChipChange(data.user.chipChange, data.user, TaiXiuUIController.GetRoomData().chipType);
            }
        }

        // Other players are matched by id against listUserToShow, skipping empty slots; they get
        // the effect but no sound.
        if (data.users != null)
        {
            foreach (UserData wUser in data.users)
            {
                foreach (_PlayerScript p in TaiXiuUIController.Instance.listUserToShow)
                {
                    if (p != null)
                    {
                        if (p.Data.id == wUser.id)
                        {
                            if (wUser.chipChange != 0)
                            {
                                p.SetEffect(wUser.chipChange > 0 ? "Thắng" : "Thua", true, wUser.chipChange > 0);
                            }
                            p.SetChipChange(wUser.chipChange, wUser, TaiXiuUIController.GetRoomData().chipType);
                        }
                    }
                }
            }
        }

        // Chips leave the winning pots for players even when data.users is null; only the balance
        // refresh depends on it.
        TaiXiuUIController.Instance.TakeChipToUser(new[] { data.vi.mainPot, data.vi.smallPot }, data.users);
        // update players' money balance
        if (data.users != null)
        {
            TaiXiuUIController.Instance.UpdatePlayersUI(data.users);
        }
        #endregion

    }

    public override void _wc_OnGetRoomInfo(int requestType, int resultCode, byte[] payLoad)
    {
        base._wc_OnGetRoomInfo(requestType, resultCode, payLoad);
        // The same payload is decoded twice: as a JSONObject for the video URL and as
        // CasinoTurnData for the room state.
        if (resultCode == 0)
        {
            JSONObject roomJson = ZenMessagePack.DeserializeObject(payLoad);

            onLoadStreamVideo(roomJson);

            CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);

            if (casinoTurn == null)
            {
                UIHelper.Log("Instance_OnGetRoomInfo: data is null!", true);
                return;
            }

            if (casinoTurn.room != null)
            {
                TaiXiuUIController.SetRoomData(casinoTurn.room);

            }
            else
            {
                UIHelper.Log("Instance_OnGetRoomInfo: Room is null!", true);
            }

            // History is replaced only when the server sends at least one entry, so an empty list
            // leaves the shown history as it is.
            if (casinoTurn.history != null && casinoTurn.history.Any())
            {
                TaiXiuUIController.SetHistory(casinoTurn.history);
            }
        }
        else
        {
            UIHelper.Log(GetType().Name + " - Instance_OnGetRoomInfo: Error(resultCode: " + resultCode + ")", true);
        }
    }

    /// <summary>
    /// A leave with code 0 clears currentRoom and returns to the game list when it is the local
    /// user. For another player, the name is read before RemovePlayerUI, so the log line can still
    /// show it.
    /// </summary>
    public override void _wc_OnLeaveRoom(int userId, int resultCode)
    {
        UIHelper.Log("Instance_OnLeaveRoom: " + userId + " - code " + resultCode); 
        if (resultCode == 0)
        {
            if (Global._G.user.id == userId)
            {
                Global._G.currentRoom = null;
                OnGotoScene(Global._G.list_game);
            }
            else
            {
                _PlayerScript player = TaiXiuUIController.GetUserById(userId);
                if (player != null)
                {
                    TaiXiuUIController.Instance.logActive.SetData(player.nameTxt.text + " đã rời phòng");
                }
                TaiXiuUIController.Instance.RemovePlayerUI(userId);
            }

            // After the local user leaves, currentRoom is null, so this removal is skipped for
            // them.
            if (Global._G.currentRoom?.users != null)
            {
                TaiXiuUIController.Instance.RemoveUserCurrRoom(userId);
            }
        }
        else if (resultCode == (int)ResultCode.USER_LEAVED_WHILE_PLAYING || resultCode == (int)ResultCode.LEAVE_ROOM_FAIL)
        {
            UIHelper.Log("Casino  _wc_OnLeaveRoom  resultCode:" + resultCode, true);
            UIHelper.ShowPopup("Rời bàn thất bại", "Vui lòng đợi ván chơi kết thúc!", string.Empty, null);
        }
    }

    public override void _wc_OnGetPlayers(List<UserData> users)
    {
        TaiXiuUIController.SetPlayersInRoom(users);
    }

    public override void _wc_OnRoomStateChanged(byte[] payloads, int payloadType)
    {
        CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payloads, (int)WarpContentTypeCode.MESSAGE_PACK);
        UIHelper.Log("=======================>> State onchange: " + casinoTurn?.room?.state);

        // A payload that fails to decode, or has no room, is logged and changes nothing.
        if (casinoTurn == null)
        {
            UIHelper.Log(GetType().Name + " casinoTurn: room is null", true);
            return;
        }

        if (casinoTurn.room == null)
        {
            UIHelper.Log(GetType().Name + " _wc_OnRoomStateChanged: room is null", true);
            return;
        }


        // The state is pushed to the UI only once room data has been loaded.
        if (TaiXiuUIController.Instance.roomData != null)
        {
            TaiXiuUIController.Instance.SetState(casinoTurn.room.state);
        }
        int countDown = casinoTurn.room.timeCountDown;
        // The timer is first set from the server countdown. The call at the end repeats it, except
        // that DEAL and END force it to 0.
        TaiXiuUIController.SetTime(casinoTurn.room.timeCountDown);

        #region state

        switch ((TaiXiuGameState)casinoTurn.room.state)
        {
            case TaiXiuGameState.STREAMER_STOP:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Em Xóc sẽ dừng. Vui lòng chọn em Xóc khác!");
                }
                break;
            case TaiXiuGameState.STOP:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Vui lòng đợi ván tiếp theo!");
                    // A leave the user requested during play is sent once the round reaches STOP.
                    if (TaiXiuUIController.Instance.subLeaveRoom)
                        TaiXiuUIController.Instance.LeaveRoomReq();

                    // update info
                    TaiXiuUIController.UpdateRoomInfo(casinoTurn.room);
                }
                break;
            case TaiXiuGameState.DEAL:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.ResetBoard();
                    TaiXiuUIController.Instance.stateMessage.SetText("Xóc nào! Xóc nào!");
                }
                // Shaking starts at DEAL and stops when BET begins.
                TaiXiuUIController.StartShake();
                countDown = 0;
                break;
            case TaiXiuGameState.BET:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Đặt cược!");
                }
                TaiXiuUIController.StopShake();
                break;
            case TaiXiuGameState.SELL_POT:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Đang cân cửa!");
                    // The bet form is closed while pots are being balanced, so no stake can be
                    // submitted in this state.
                    TaiXiuUIController.Instance.betForm.gameObject.SetActive(false);
                }
                break;
            case TaiXiuGameState.OPENING_RESULT:
                break;
            case TaiXiuGameState.END:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Kết quả");
                    DOVirtual.DelayedCall(1.5f, () =>
                    {
                        TaiXiuUIController.Instance.stateMessage.SetText(string.Empty);
                    });
                }
                // The result faces are set and opened at once; the spoken result follows 1.5 s
                // later, when the status text is also cleared.
                TaiXiuUIController.SetVis(casinoTurn.room.vi);
                TaiXiuUIController.Open();
                StartCoroutine(DelayCallReadResult(casinoTurn.room.vi));
                countDown = 0;
                break;
            case TaiXiuGameState.CALCULATE:
                if (TaiXiuUIController.Instance != null)
                {
                    TaiXiuUIController.Instance.stateMessage.SetText("Xin vui lòng chờ ván mới!");
                    // The board resets after 2.5 s, and the result view closes at 3 s.
                    DOVirtual.DelayedCall(2.5f, () =>
                    {
                        TaiXiuUIController.Instance.ResetBoard();
                    });

                }

                DOVirtual.DelayedCall(3f, () =>
                {
                    TaiXiuUIController.Close();
                });
                break;
        }

        #endregion

        TaiXiuUIController.SetTime(countDown);
    }

    IEnumerator DelayCallReadResult(CasinoVi vi)
    {
        yield return new WaitForSeconds(1.5f);
        TaiXiuUIController.SetSound(vi);
    }

    public override void _wc_OnClearBet(CasinoTurnData data)
    {
        if (data != null)
        {
            TaiXiuUIController.Instance.UpdateRoomBet(data.room, data.user);
            // The single returned user is wrapped in a list because SetUsers takes a list.
            List<UserData> users = new List<UserData>();
            users.Add(data.user);
            TaiXiuUIController.SetUsers(users);
            UIHelper.Toast("Hủy cược thành công");
            TaiXiuUIController.Instance.ClearBet(data.user);
        }
    }

    public override void _wc_OnSetBet(CasinoTurnData casinoTurn)
    {
        base._wc_OnSetBet(casinoTurn);
        // The bet is split into chips before the UI check. The own-user branch reads toChips[0],
        // so the conversion must yield at least one chip.
        List<int> toChips = Ultility.ConvertBet2Chip(casinoTurn.bet, Global._G.currentRoom.room.chipType);
        if (TaiXiuUIController.Instance != null)
        {
            TaiXiuUIController.Instance.UpdateTotalUserBet(casinoTurn.room.slots);
            // The local user's bet passes its first chip and its user data to UpdateRoomBet. Other
            // players' bets are tagged with their id, falling back to casinoTurn.userId, and pass
            // null instead.
            if (casinoTurn.user != null && casinoTurn.user.id == Global._G.user.id)
            {
                // show user's chip 
                TaiXiuUIController.Instance.AddChipsFromUser(casinoTurn.pot, toChips, toChips[0]);
                TaiXiuUIController.Instance.UpdateRoomBet(casinoTurn.room, casinoTurn.user);
            }
            else
            {
                // add chips view other users
                TaiXiuUIController.Instance.AddChipsFromUser(casinoTurn.pot, toChips, -1, true, casinoTurn.user != null ? casinoTurn.user.id : casinoTurn.userId);
                TaiXiuUIController.Instance.UpdateRoomBet(casinoTurn.room, null);
            }
        }
        else
        {
            UIHelper.Log("_wc_OnSetBet: TaiXiu UI Controller has been destroyed", true);
        }
    }

    public override void _wc_OnChat(RootChatData data)
    {
        TaiXiuUIController.SetChat(data);
        // A sender not found among the other players is checked against the local user's seat.
        _PlayerScript player = TaiXiuUIController.GetUserById(data.userId);
        if (player != null)
        {
            player.SetStatus(data.message);
        }
        else
        {
            if (TaiXiuUIController.GetUser().Data.id == data.userId)
            {
                TaiXiuUIController.GetUser().SetStatus(data.message);
            }
        }
    }

    public override void _wc_OnKickUser(int userId, int reason)
    {
        if (Global._G.user.id == userId)
        {

            string notification = string.Empty;
            // Reasons 0 and 10 have texts; any other reason shows the popup with an empty message.
            switch (reason)
            {
                case 0:
                    notification = "Em Xóc bị gián đoạn!\n Trận bị hủy, vui lòng chọn em Xóc khác!";
                    break;
                case 10:
                    notification = "Quản trị reset phòng. Vui lòng chọn phòng khác!";
                    break;
            }

            UIHelper.ShowPopup("Thông báo", notification, "Đồng ý", () =>
            {
                // The scene changes only if the player is not already on the login scene.
                if (SceneManager.GetActiveScene().name != Global._G.login)
                {
                    OnGotoScene(Global._G.list_game);
                }

            });
        }
        else
        {
            // For another player, the display name is read before their UI and room entry are
            // removed.
            TaiXiuUIController.Instance.toastMessage.SetText(TaiXiuUIController.Instance.GetDisplayNameById(userId) + " bị kích khỏi phòng chơi", 2);
            TaiXiuUIController.Instance.RemovePlayerUI(userId);
            TaiXiuUIController.Instance.RemoveUserCurrRoom(userId);
        }
    }
}
